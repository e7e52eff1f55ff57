/*
 * Shows the REP_HORAS group summary as a number preceded by a single space rather than a "TOTAL:"
 * label; anything other than a summary record converts to null, as does every ConvertBack.
 */
using System;
using Syncfusion.Data;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;


namespace DaldaZa
{
    public class GroupSummaryConverterAusenciasHor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            SummaryRecordEntry record = value != null ? value as SummaryRecordEntry : null;
            if (record != null)
            {
                SfDataGrid dataGrid = (SfDataGrid)parameter;
                // The SfDataGrid comes in as the parameter; a summary text of "8" is parsed and
                // shown as " 8.00" under a two-decimal culture.
                var total = decimal.Parse(SummaryCreator.GetSummaryDisplayText(record, "REP_HORAS", dataGrid.View));
                decimal? totall = total;
                return " " + string.Format("{0:F}", totall); ;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
