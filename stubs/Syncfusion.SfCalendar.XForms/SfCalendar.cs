// Stand-in for the outside assembly Syncfusion.SfCalendar.XForms: the range calendar of the app's leave
// request pages. It shows itself through standard children: a "Desde" and a "Hasta" DatePicker and a
// Label listing the blackout dates.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    /// <summary>
    /// Range calendar. The two date pickers open on MoveToDate. When the user sets one, SelectedRange
    /// becomes a new SelectionRange{StartDate = Desde, EndDate = Hasta}, written back through its
    /// binding; a Desde after Hasta (or a Hasta before Desde) moves the other picker along, so the
    /// range is one day. A date in BlackoutDates is refused as start or end: the picker goes back to
    /// its previous date. When code sets SelectedRange (a SelectionRange, or a List of DateTime taken
    /// as first..last) the pickers show it.
    /// </summary>
    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty SelectedRangeProperty =
            BindableProperty.Create(nameof(SelectedRange), typeof(object), typeof(SfCalendar), null,
                BindingMode.TwoWay, propertyChanged: OnSelectedRangeChanged);

        readonly DatePicker startPicker = new DatePicker();
        readonly DatePicker endPicker = new DatePicker();
        readonly Label blackoutLabel = new Label { IsVisible = false };
        List<DateTime> blackoutDates = new List<DateTime>();
        MonthViewSettings monthViewSettings = new MonthViewSettings();
        DateTime moveToDate = DateTime.Today;
        // The dates the calendar last put in the pickers. A picker change to these is the calendar's
        // own (a refused date is put back only after the picker's change handler returns).
        DateTime shownStart;
        DateTime shownEnd;
        // True while the calendar itself sets the pickers, so that their change is not taken as the
        // user's choice.
        bool settingPickers;

        public SfCalendar()
        {
            startPicker.DateSelected += OnStartDateSelected;
            endPicker.DateSelected += OnEndDateSelected;

            var layout = new StackLayout();
            layout.Children.Add(new Label { Text = "Desde" });
            layout.Children.Add(startPicker);
            layout.Children.Add(new Label { Text = "Hasta" });
            layout.Children.Add(endPicker);
            layout.Children.Add(blackoutLabel);
            Content = layout;
            SetPickers(moveToDate, moveToDate);
        }

        /// <summary>
        /// Selected days: a SelectionRange after a user's choice; code may also set a List of
        /// DateTime. TwoWay by default.
        /// </summary>
        public object SelectedRange
        {
            get { return GetValue(SelectedRangeProperty); }
            set { SetValue(SelectedRangeProperty, value); }
        }

        /// <summary>
        /// The date the calendar opens on: both pickers show it until a range is selected.
        /// </summary>
        public DateTime MoveToDate
        {
            get { return moveToDate; }
            set
            {
                moveToDate = value;
                if (SelectedRange == null)
                {
                    SetPickers(value, value);
                }
            }
        }

        /// <summary>
        /// Days that cannot be chosen as start or end. The list is read when it is assigned, so a
        /// new list must be assigned for a change to show.
        /// </summary>
        public List<DateTime> BlackoutDates
        {
            get { return blackoutDates; }
            set
            {
                blackoutDates = value ?? new List<DateTime>();
                UpdateBlackoutLabel();
            }
        }

        /// <summary>
        /// Colours of the month view; BlackoutColor colours the blackout dates.
        /// </summary>
        public MonthViewSettings MonthViewSettings
        {
            get { return monthViewSettings; }
            set
            {
                monthViewSettings = value ?? new MonthViewSettings();
                UpdateBlackoutLabel();
            }
        }

        public SelectionMode SelectionMode { get; set; }

        public bool ToggleDaySelection { get; set; }

        static void OnSelectedRangeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var calendar = (SfCalendar)bindable;
            if (newValue is SelectionRange range)
            {
                calendar.SetPickers(range.StartDate, range.EndDate);
            }
            else if (newValue is IEnumerable<DateTime> dates && dates.Any())
            {
                calendar.SetPickers(dates.First(), dates.Last());
            }
        }

        void OnStartDateSelected(object sender, DateChangedEventArgs e)
        {
            if (settingPickers || e.NewDate == shownStart)
            {
                return;
            }
            if (IsBlackout(e.NewDate))
            {
                SetPickers(shownStart, shownEnd);
                return;
            }
            DateTime end = shownEnd < e.NewDate ? e.NewDate : shownEnd;
            SelectRange(e.NewDate, end);
        }

        void OnEndDateSelected(object sender, DateChangedEventArgs e)
        {
            if (settingPickers || e.NewDate == shownEnd)
            {
                return;
            }
            if (IsBlackout(e.NewDate))
            {
                SetPickers(shownStart, shownEnd);
                return;
            }
            DateTime start = shownStart > e.NewDate ? e.NewDate : shownStart;
            SelectRange(start, e.NewDate);
        }

        /// <summary>
        /// The user's choice: shows it and writes it to SelectedRange.
        /// </summary>
        void SelectRange(DateTime start, DateTime end)
        {
            SetPickers(start, end);
            SelectedRange = new SelectionRange { StartDate = start.Date, EndDate = end.Date };
        }

        void SetPickers(DateTime start, DateTime end)
        {
            shownStart = start.Date;
            shownEnd = end.Date;
            settingPickers = true;
            try
            {
                startPicker.Date = start.Date;
                endPicker.Date = end.Date;
            }
            finally
            {
                settingPickers = false;
            }
        }

        bool IsBlackout(DateTime date)
        {
            return blackoutDates.Any(d => d.Date == date.Date);
        }

        void UpdateBlackoutLabel()
        {
            var days = blackoutDates.Select(d => d.Date).Distinct().OrderBy(d => d).ToList();
            blackoutLabel.IsVisible = days.Count > 0;
            blackoutLabel.Text = "No disponibles: " + string.Join(", ", days.Select(d => d.ToString("yyyy-MM-dd")));
            blackoutLabel.TextColor = monthViewSettings.BlackoutColor;
        }
    }
}
