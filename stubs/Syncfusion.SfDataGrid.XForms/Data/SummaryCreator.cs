// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms (namespace Syncfusion.Data): computes the
// text of a group summary cell.
using System;
using System.Globalization;
using Syncfusion.SfDataGrid.XForms;

namespace Syncfusion.Data
{
    /// <summary>
    /// Computes group summary texts.
    /// </summary>
    public static class SummaryCreator
    {
        /// <summary>
        /// Text of the summary column named <paramref name="summaryColumnName"/> in the record's
        /// summary row: the Sum of its MappingName over the group's records, put into Format in
        /// place of "{Sum}" (current culture, no exponent). Nulls and values that are not numbers
        /// count as 0. An unknown column name gives an empty text.
        /// </summary>
        public static string GetSummaryDisplayText(SummaryRecordEntry record, string summaryColumnName, CollectionViewAdv view)
        {
            GridSummaryColumn column = null;
            foreach (GridSummaryColumn candidate in record.SummaryRow.SummaryColumns)
            {
                if (candidate.Name == summaryColumnName)
                {
                    column = candidate;
                    break;
                }
            }
            if (column == null)
            {
                return string.Empty;
            }

            decimal sum = 0;
            foreach (object item in record.Records)
            {
                sum += ToNumber(view.GetPropertyValue(item, column.MappingName));
            }

            string format = column.Format ?? "{Sum}";
            return format.Replace("{Sum}", sum.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// The value as a number: numeric types convert, anything else (null, text, dates) is 0.
        /// </summary>
        static decimal ToNumber(object value)
        {
            switch (value)
            {
                case decimal d:
                    return d;
                case double x:
                    return double.IsNaN(x) || double.IsInfinity(x) ? 0 : (decimal)x;
                case float f:
                    return float.IsNaN(f) || float.IsInfinity(f) ? 0 : (decimal)f;
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                case ulong _:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                default:
                    return 0;
            }
        }
    }
}
