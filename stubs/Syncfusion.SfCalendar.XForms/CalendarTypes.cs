// Stand-in for the outside assembly Syncfusion.SfCalendar.XForms: the settings and selection types that
// the app's leave request pages give SfCalendar.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    /// <summary>
    /// A selected range of days, from StartDate to EndDate.
    /// </summary>
    public class SelectionRange
    {
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }

    /// <summary>
    /// Colours of the calendar's month view.
    /// </summary>
    public class MonthViewSettings
    {
        public Color DateSelectionColor { get; set; } = Color.Default;

        public Color SelectedDayTextColor { get; set; } = Color.Default;

        public Color BlackoutColor { get; set; } = Color.Default;

        public Color TodayBorderColor { get; set; } = Color.Default;
    }

    /// <summary>
    /// How days are selected; the pages select a range.
    /// </summary>
    public enum SelectionMode
    {
        RangeSelection
    }
}
