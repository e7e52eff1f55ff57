// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms: the grid colour scheme that DaldaZa.Dark derives from.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Colours of the grid. Subclasses override the methods; the grid paints its header and
    /// alternate rows with them.
    /// </summary>
    public class DataGridStyle
    {
        public DataGridStyle()
        {
        }

        public virtual Color GetHeaderBackgroundColor()
        {
            return Color.LightGray;
        }

        public virtual Color GetHeaderForegroundColor()
        {
            return Color.Black;
        }

        public virtual Color GetSelectionBackgroundColor()
        {
            return Color.LightBlue;
        }

        public virtual Color GetSelectionForegroundColor()
        {
            return Color.Black;
        }

        public virtual Color GetAlternatingRowBackgroundColor()
        {
            return Color.Transparent;
        }
    }
}
