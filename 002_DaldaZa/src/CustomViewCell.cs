/*
 * Adds a bindable SelectedItemBackgroundColor to a list cell, defaulting to Color.Default; the
 * property only stores its value through the bindable-property system, so styles and bindings can
 * set it.
 */
using Xamarin.Forms;

namespace DaldaZa
{
    public class CustomViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedItemBackgroundColorProperty = BindableProperty.Create("SelectedItemBackgroundColor", typeof(Color), typeof(CustomViewCell), Color.Default);
        public Color SelectedItemBackgroundColor
        {
            get
            {
                return (Color)GetValue(SelectedItemBackgroundColorProperty);
            }
            set
            {
                SetValue(SelectedItemBackgroundColorProperty, value);
            }
        }
    }
}
