using Xamarin.Forms;

namespace DaldaZa.Controls
{
    /// <summary>
    /// Vector image named by Source. The app ships no drawings, so it shows as a blank space of
    /// its requested size.
    /// </summary>
    public class SVGImage : Xamarin.Forms.View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(SVGImage));

        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }
}
