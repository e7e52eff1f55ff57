// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms: the column, grouping and summary
// descriptions that the app's XAML puts in SfDataGrid.
using System.Collections.ObjectModel;
using Syncfusion.Data;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// A text column: shows the item property named by MappingName under HeaderText.
    /// </summary>
    public class GridTextColumn
    {
        public string HeaderText { get; set; }

        public string MappingName { get; set; }

        /// <summary>
        /// Fixed width; NaN (the default) takes a star share of the grid width.
        /// </summary>
        public double Width { get; set; } = double.NaN;
    }

    /// <summary>
    /// Groups the rows by the item property named ColumnName.
    /// </summary>
    public class GroupColumnDescription
    {
        public string ColumnName { get; set; }
    }

    /// <summary>
    /// The summary row shown for each group.
    /// </summary>
    public class GridGroupSummaryRow
    {
        public bool ShowSummaryInRow { get; set; }

        public ObservableCollection<GridSummaryColumn> SummaryColumns { get; } = new ObservableCollection<GridSummaryColumn>();
    }

    /// <summary>
    /// One summary cell: the aggregate of MappingName over the group, text made from Format
    /// ("{Sum}" is replaced by the sum), shown through Template under the column of the same
    /// MappingName.
    /// </summary>
    public class GridSummaryColumn
    {
        public string Name { get; set; }

        public string MappingName { get; set; }

        public string Format { get; set; }

        public SummaryType SummaryType { get; set; }

        public DataTemplate Template { get; set; }
    }
}
