/*
 * Formats the Total column's group summary as an unlabelled fixed-point number; only
 * SummaryRecordEntry values produce text, others give null, and ConvertBack always gives null.
 */
using System;
using Syncfusion.Data;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;


namespace DaldaZa
{
    public class GroupSummaryDedVariasTotal : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            SummaryRecordEntry record = value != null ? value as SummaryRecordEntry : null;
            if (record != null)
            {
                SfDataGrid dataGrid = (SfDataGrid)parameter;
                // Needs the SfDataGrid as parameter; the display text is parsed to decimal and
                // reformatted, e.g. "100" becomes "100.00" in a two-decimal culture.
                var total = decimal.Parse(SummaryCreator.GetSummaryDisplayText(record, "Total", dataGrid.View));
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
