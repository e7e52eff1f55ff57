using Syncfusion.XForms.ComboBox;

namespace DaldaZa.Controls
{
    /// <summary>
    /// Combo box of countries; RandomCountry is the text shown before a country is chosen.
    /// </summary>
    public class CountryComboBox : SfComboBox
    {
        public string RandomCountry
        {
            get { return Watermark; }
            set { Watermark = value; }
        }
    }
}
