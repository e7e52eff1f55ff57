/*
 * Builds the "TOTAL: n" label for a grouped absence grid from the REP_DIAS summary column; null or
 * non-summary values give null, and the conversion works one way only.
 */
using System;
using Syncfusion.Data;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;


namespace DaldaZa
{
    public class GroupSummaryConverterAusencias : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            SummaryRecordEntry record = value != null ? value as SummaryRecordEntry : null;
            if (record != null)
            {
                SfDataGrid dataGrid = (SfDataGrid)parameter;
                // Expects the SfDataGrid as converter parameter; the summary text is parsed with
                // the current culture and reformatted with its default decimal places.
                var total = decimal.Parse(SummaryCreator.GetSummaryDisplayText(record, "REP_DIAS", dataGrid.View));
                decimal? totall = total;
                return "TOTAL: " + string.Format("{0:F}", totall); ;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
