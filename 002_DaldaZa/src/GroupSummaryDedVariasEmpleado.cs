/*
 * Formats the dss_valor group summary of a deductions grid as a bare fixed-point number with no
 * label; non-summary values give null and ConvertBack always returns null.
 */
using System;
using Syncfusion.Data;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;

namespace DaldaZa
{
    public class GroupSummaryDedVariasEmpleado : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            SummaryRecordEntry record = value != null ? value as SummaryRecordEntry : null;
            if (record != null)
            {
                SfDataGrid dataGrid = (SfDataGrid)parameter;
                // The parameter must be the SfDataGrid; the summary's display text is parsed to
                // decimal, so "12.5" is shown as "12.50" under a two-decimal culture.
                var total = decimal.Parse(SummaryCreator.GetSummaryDisplayText(record, "dss_valor", dataGrid.View));
                decimal? totall = total;
                return string.Format("{0:F}", totall); ;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
