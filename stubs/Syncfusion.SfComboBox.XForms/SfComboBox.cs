// Stand-in for the outside assembly Syncfusion.SfComboBox.XForms: the combo box of the app's forms. It is
// a Picker: DataSource fills ItemsSource, DisplayMemberPath names the item property shown, Watermark is
// the Title shown while nothing is picked, and picking an item sets Picker's own SelectedItem (TwoWay).
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    /// <summary>
    /// Combo box that lists DataSource and shows each item through DisplayMemberPath. The drop-down
    /// and editable-text settings are kept for the look.
    /// </summary>
    public class SfComboBox : Picker
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null,
                propertyChanged: OnDataSourceChanged);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null,
                propertyChanged: OnDisplayMemberPathChanged);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfComboBox), null,
                propertyChanged: (b, o, n) => ((SfComboBox)b).Title = (string)n);

        public static readonly BindableProperty WatermarkColorProperty =
            BindableProperty.Create(nameof(WatermarkColor), typeof(Color), typeof(SfComboBox), Color.Default,
                propertyChanged: (b, o, n) => ((SfComboBox)b).TitleColor = (Color)n);

        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(SfComboBox), -1.0,
                propertyChanged: (b, o, n) => ((SfComboBox)b).FontSize = (double)n);

        public static readonly BindableProperty ShowBorderProperty =
            BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(SfComboBox), true);

        public static readonly BindableProperty DropDownWidthProperty =
            BindableProperty.Create(nameof(DropDownWidth), typeof(double), typeof(SfComboBox), -1.0);

        public static readonly BindableProperty EditableTextProperty =
            BindableProperty.Create(nameof(EditableText), typeof(string), typeof(SfComboBox), null);

        public static readonly BindableProperty EditableTextSizeProperty =
            BindableProperty.Create(nameof(EditableTextSize), typeof(double), typeof(SfComboBox), -1.0);

        public static readonly BindableProperty DropDownBackgroundColorProperty =
            BindableProperty.Create(nameof(DropDownBackgroundColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty DropDownTextColorProperty =
            BindableProperty.Create(nameof(DropDownTextColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty DropDownBorderColorProperty =
            BindableProperty.Create(nameof(DropDownBorderColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty DropListViewTextColorProperty =
            BindableProperty.Create(nameof(DropListViewTextColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty DropDownButtonPlacementProperty =
            BindableProperty.Create(nameof(DropDownButtonPlacement), typeof(DropDownButtonPlacement), typeof(SfComboBox), DropDownButtonPlacement.Inside);

        /// <summary>
        /// Items to choose from; they become the picker's ItemsSource.
        /// </summary>
        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        /// <summary>
        /// Name of the item property whose value is shown for each item.
        /// </summary>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// Text shown while nothing is picked (the picker's Title).
        /// </summary>
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public Color WatermarkColor
        {
            get { return (Color)GetValue(WatermarkColorProperty); }
            set { SetValue(WatermarkColorProperty, value); }
        }

        /// <summary>
        /// Font size of the shown item (the picker's FontSize).
        /// </summary>
        public double TextSize
        {
            get { return (double)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        public double DropDownWidth
        {
            get { return (double)GetValue(DropDownWidthProperty); }
            set { SetValue(DropDownWidthProperty, value); }
        }

        public string EditableText
        {
            get { return (string)GetValue(EditableTextProperty); }
            set { SetValue(EditableTextProperty, value); }
        }

        public double EditableTextSize
        {
            get { return (double)GetValue(EditableTextSizeProperty); }
            set { SetValue(EditableTextSizeProperty, value); }
        }

        public Color DropDownBackgroundColor
        {
            get { return (Color)GetValue(DropDownBackgroundColorProperty); }
            set { SetValue(DropDownBackgroundColorProperty, value); }
        }

        public Color DropDownTextColor
        {
            get { return (Color)GetValue(DropDownTextColorProperty); }
            set { SetValue(DropDownTextColorProperty, value); }
        }

        public Color DropDownBorderColor
        {
            get { return (Color)GetValue(DropDownBorderColorProperty); }
            set { SetValue(DropDownBorderColorProperty, value); }
        }

        public Color DropListViewTextColor
        {
            get { return (Color)GetValue(DropListViewTextColorProperty); }
            set { SetValue(DropListViewTextColorProperty, value); }
        }

        public DropDownButtonPlacement DropDownButtonPlacement
        {
            get { return (DropDownButtonPlacement)GetValue(DropDownButtonPlacementProperty); }
            set { SetValue(DropDownButtonPlacementProperty, value); }
        }

        /// <summary>
        /// The drop-down button's look (its View).
        /// </summary>
        public DropDownButtonSettings DropDownButtonSettings { get; set; }

        static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var comboBox = (SfComboBox)bindable;
            var source = (IEnumerable)newValue;
            // Picker needs an IList; an ObservableCollection keeps the picker in step with its changes.
            comboBox.ItemsSource = source as IList ?? source?.Cast<object>().ToList();
        }

        static void OnDisplayMemberPathChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var path = (string)newValue;
            ((SfComboBox)bindable).ItemDisplayBinding = string.IsNullOrEmpty(path) ? null : new Binding(path);
        }
    }

    /// <summary>
    /// Look of the combo box's drop-down button: the view drawn in its place.
    /// </summary>
    public class DropDownButtonSettings
    {
        public View View { get; set; }
    }

    /// <summary>
    /// Where the drop-down button sits.
    /// </summary>
    public enum DropDownButtonPlacement
    {
        Inside
    }
}
