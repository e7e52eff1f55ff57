// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms: the grid's enums that the app's XAML names.
namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// How the grid sizes its columns. Star shares the width among the columns without a Width.
    /// </summary>
    public enum ColumnSizer
    {
        Star
    }

    /// <summary>
    /// Over-scroll effect of the grid; cosmetic here.
    /// </summary>
    public enum VerticalOverScrollMode
    {
        Bounce
    }
}
