// Stand-in for the outside assembly Syncfusion.SfListView.XForms: the list of cards on the app's health
// profile page. It is a StackLayout whose children are its items, made by BindableLayout from
// ItemsSource and ItemTemplate (a template whose content is a View).
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// List that shows one ItemTemplate view per ItemsSource item, each with ItemSpacing around it.
    /// Rows fit their content (AutoFitMode.Height); the list does not scroll by itself.
    /// </summary>
    public class SfListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(b, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
                propertyChanged: (b, o, n) => BindableLayout.SetItemTemplate(b, (DataTemplate)n));

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness),
                propertyChanged: OnItemSpacingChanged);

        public SfListView()
        {
            Spacing = 0;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Template of one item; its content must be a View.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Space around each item (its Margin).
        /// </summary>
        public Thickness ItemSpacing
        {
            get { return (Thickness)GetValue(ItemSpacingProperty); }
            set { SetValue(ItemSpacingProperty, value); }
        }

        /// <summary>
        /// Nominal row height; rows fit their content since AutoFitMode is Height.
        /// </summary>
        public double ItemSize { get; set; }

        public AutoFitMode AutoFitMode { get; set; }

        public SelectionMode SelectionMode { get; set; }

        public bool IsScrollingEnabled { get; set; }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is View view)
            {
                view.Margin = ItemSpacing;
            }
        }

        static void OnItemSpacingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            foreach (View view in ((SfListView)bindable).Children)
            {
                view.Margin = (Thickness)newValue;
            }
        }
    }

    /// <summary>
    /// How many items can be selected at once.
    /// </summary>
    public enum SelectionMode
    {
        Multiple
    }

    /// <summary>
    /// How row heights are found: Height fits each row to its content.
    /// </summary>
    public enum AutoFitMode
    {
        Height
    }
}
