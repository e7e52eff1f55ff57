// Stand-in for the outside assembly Syncfusion.Buttons.XForms: the button of the app's login and welcome
// pages. It is a Button, so a tap raises Clicked and runs Command; text, font, corner radius and border
// width are Button's own.
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// Button with a gradient background and text alignment settings.
    /// </summary>
    public class SfButton : Button
    {
        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.Create(nameof(BackgroundGradient), typeof(SfGradientBrush), typeof(SfButton), null,
                propertyChanged: (b, o, n) => GradientBrushOwner.Adopt((Element)b, (SfGradientBrush)o, (SfGradientBrush)n));

        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);

        public static readonly BindableProperty VerticalTextAlignmentProperty =
            BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);

        /// <summary>
        /// Gradient painted behind the text; its stops may use {DynamicResource} colours.
        /// </summary>
        public SfGradientBrush BackgroundGradient
        {
            get { return (SfGradientBrush)GetValue(BackgroundGradientProperty); }
            set { SetValue(BackgroundGradientProperty, value); }
        }

        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(HorizontalTextAlignmentProperty); }
            set { SetValue(HorizontalTextAlignmentProperty, value); }
        }

        public TextAlignment VerticalTextAlignment
        {
            get { return (TextAlignment)GetValue(VerticalTextAlignmentProperty); }
            set { SetValue(VerticalTextAlignmentProperty, value); }
        }
    }
}
