/*
 * Picker that adds a bindable string Image property, backed by ImageProperty. It defaults to an
 * empty string and binds one-way, so XAML can set or bind it.
 */
using Xamarin.Forms;

namespace DaldaZa.CustomControls
{
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create("Image", typeof(string), typeof(CustomPicker), string.Empty, BindingMode.OneWay, null, null, null);
        public string Image
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }
    }
}
