// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms (namespace Syncfusion.Data): the summary kinds.
namespace Syncfusion.Data
{
    /// <summary>
    /// Kind of aggregate a summary column computes. DoubleAggregate gives the numeric Sum.
    /// </summary>
    public enum SummaryType
    {
        DoubleAggregate
    }
}
