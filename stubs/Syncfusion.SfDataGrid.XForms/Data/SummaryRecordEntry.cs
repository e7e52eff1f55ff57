// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms (namespace Syncfusion.Data): the summary
// row of one group, the BindingContext of each summary cell template.
using System.Collections.Generic;
using Syncfusion.SfDataGrid.XForms;

namespace Syncfusion.Data
{
    /// <summary>
    /// The summary row of one group: the group key, its records and the summary row description.
    /// </summary>
    public class SummaryRecordEntry
    {
        internal SummaryRecordEntry(object key, IList<object> records, GridGroupSummaryRow summaryRow)
        {
            Key = key;
            Records = records;
            SummaryRow = summaryRow;
        }

        internal object Key { get; }

        internal IList<object> Records { get; }

        internal GridGroupSummaryRow SummaryRow { get; }
    }
}
