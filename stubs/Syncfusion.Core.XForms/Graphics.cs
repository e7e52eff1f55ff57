// Stand-in for the outside assembly Syncfusion.Core.XForms: the gradient brushes that the app's styles
// give buttons and gradient views, and the gradient view itself.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    /// <summary>
    /// Base of the gradient brushes. A brush is an Element: the view that uses it becomes its
    /// parent, so {DynamicResource} values on its stops resolve from that view's resources.
    /// </summary>
    public abstract class SfGradientBrush : Element
    {
    }

    /// <summary>
    /// Linear gradient from StartPoint to EndPoint (relative, 0..1) through its GradientStops.
    /// </summary>
    public class SfLinearGradientBrush : SfGradientBrush
    {
        public SfLinearGradientBrush()
        {
            GradientStops.CollectionChanged += OnGradientStopsChanged;
        }

        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; } = new Point(1, 0);

        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();

        void OnGradientStopsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (SfGradientStop stop in e.OldItems)
                {
                    if (stop.Parent == this)
                    {
                        stop.Parent = null;
                    }
                }
            }
            if (e.NewItems != null)
            {
                foreach (SfGradientStop stop in e.NewItems)
                {
                    stop.Parent = this;
                }
            }
        }
    }

    /// <summary>
    /// One colour of a gradient at Offset (0..1). An Element whose parent is its brush, so its
    /// Color may be a {DynamicResource}.
    /// </summary>
    public class SfGradientStop : Element
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SfGradientStop), Color.Default);

        public static readonly BindableProperty OffsetProperty =
            BindableProperty.Create(nameof(Offset), typeof(double), typeof(SfGradientStop), 0.0);

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public double Offset
        {
            get { return (double)GetValue(OffsetProperty); }
            set { SetValue(OffsetProperty, value); }
        }
    }

    /// <summary>
    /// A box painted with BackgroundBrush; it has no content of its own.
    /// </summary>
    public class SfGradientView : BoxView
    {
        public static readonly BindableProperty BackgroundBrushProperty =
            BindableProperty.Create(nameof(BackgroundBrush), typeof(SfGradientBrush), typeof(SfGradientView), null,
                propertyChanged: (b, o, n) => GradientBrushOwner.Adopt((Element)b, (SfGradientBrush)o, (SfGradientBrush)n));

        public SfGradientBrush BackgroundBrush
        {
            get { return (SfGradientBrush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }
    }

    /// <summary>
    /// Makes a view the parent of the brush it is given, so the brush's stops take part in that
    /// view's resources. A brush shared through a Style belongs to the view that got it last.
    /// Also used by the buttons stand-in (see AssemblyInfo.cs).
    /// </summary>
    internal static class GradientBrushOwner
    {
        public static void Adopt(Element owner, SfGradientBrush oldBrush, SfGradientBrush newBrush)
        {
            if (oldBrush != null && oldBrush.Parent == owner)
            {
                oldBrush.Parent = null;
            }
            if (newBrush != null)
            {
                newBrush.Parent = owner;
            }
        }
    }
}
