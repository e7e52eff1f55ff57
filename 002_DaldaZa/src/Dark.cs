/*
 * Gives a Syncfusion data grid a fixed colour scheme: light green headers with black text, a
 * brighter green selection with white text, and pale green alternating rows. Each override returns
 * a constant, so the scheme never changes while the app runs.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace DaldaZa
{
    public class Dark : DataGridStyle
    {
        public Dark() { }

        public override Color GetHeaderBackgroundColor()
        {
            return Color.FromRgb(208, 255, 159);
        }

        public override Color GetHeaderForegroundColor()
        {
            return Color.FromRgb(0, 0, 0);
        }

        public override Color GetSelectionBackgroundColor()
        {
            return Color.FromRgb(110, 228, 110);
        }

        public override Color GetSelectionForegroundColor()
        {
            return Color.FromRgb(255, 255, 255);
        }

        public override Color GetAlternatingRowBackgroundColor()
        {
            return Color.FromRgb(209, 255, 212);
        }
    }
}
