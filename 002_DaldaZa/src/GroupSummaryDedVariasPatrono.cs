/*
 * Formats the dss_valor_patronal group summary as a plain fixed-point number with no label; it
 * returns null for null or non-summary input, and ConvertBack is one-way, returning null.
 */
using System;
using Syncfusion.Data;
using Xamarin.Forms;
using Syncfusion.SfDataGrid.XForms;


namespace DaldaZa
{
    public class GroupSummaryDedVariasPatrono : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            SummaryRecordEntry record = value != null ? value as SummaryRecordEntry : null;
            if (record != null)
            {
                SfDataGrid dataGrid = (SfDataGrid)parameter;
                // Casts the parameter to SfDataGrid, reads the group's summary text and parses it,
                // so a value of "7" comes out as "7.00" in a two-decimal culture.
                var total = decimal.Parse(SummaryCreator.GetSummaryDisplayText(record, "dss_valor_patronal", dataGrid.View));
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
