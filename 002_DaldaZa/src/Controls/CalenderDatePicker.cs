/*
 * DatePicker subclass adding placeholder text and two colours as plain properties, not bindable
 * ones, so changes send no notification.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DaldaZa.Controls
{
    [Preserve(AllMembers = true)]
    public class CalenderDatePicker : DatePicker
    {
        public string PlaceHolderText { get; set; }

        public Color BorderColor { get; set; }

        public Color PlaceholderColor { get; set; }
    }

}
