// Stand-in for the outside assembly Syncfusion.Cards.XForms: the card on the app's health profile page.
// It is a ContentView, so its Content lays out and is shown as usual.
using Xamarin.Forms;

namespace Syncfusion.XForms.Cards
{
    /// <summary>
    /// Card around one child. Corner radius, border width and shadow are kept for the look.
    /// </summary>
    public class SfCardView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfCardView), default(Thickness));

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfCardView), 1.0);

        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(SfCardView), false);

        public Thickness CornerRadius
        {
            get { return (Thickness)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public double BorderWidth
        {
            get { return (double)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public bool HasShadow
        {
            get { return (bool)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }
    }
}
