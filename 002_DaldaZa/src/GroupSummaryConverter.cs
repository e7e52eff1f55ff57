/*
 * Turns a grid group's summary row into the label "TOTAL: n" for the Dias summary column; any
 * value that is not a summary record yields null, and ConvertBack always returns null.
 */
using System;
using Syncfusion.Data;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;


namespace DaldaZa
{
    public class GroupSummaryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            SummaryRecordEntry record = value != null ? value as SummaryRecordEntry : null;
            if (record != null)
            {
                SfDataGrid dataGrid = (SfDataGrid)parameter;
                // The parameter must be the SfDataGrid; its display text is parsed back to a
                // decimal, so "3.5" becomes "TOTAL: 3.50" under a two-decimal culture.
                var total = decimal.Parse(SummaryCreator.GetSummaryDisplayText(record, "Dias", dataGrid.View));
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
