// Stand-in for the outside assembly Syncfusion.SfDataGrid.XForms: the data grid. It shows itself through
// standard Xamarin.Forms children (a ScrollView holding a StackLayout of Grids and Labels).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.Data;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    /// <summary>
    /// Data grid: a header row with the columns' HeaderText, then the ItemsSource rows. With a
    /// GroupColumnDescription the rows are grouped by that item property (groups ascending by
    /// key), each group under a caption "{ColumnName} : {Key} - {Count} Items" that a tap
    /// expands or collapses when AllowGroupExpandCollapse is true. Each group ends with its summary
    /// row, shown whether the group is expanded or not: one cell per GridSummaryColumn, made from
    /// its Template with the group's SummaryRecordEntry as BindingContext, under the column of the
    /// same MappingName. The grid is rebuilt when ItemsSource, its contents, the column lists or the
    /// grouping settings change.
    /// </summary>
    public class SfDataGrid : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid), null,
                propertyChanged: OnItemsSourceChanged);

        readonly DataGridStyle style = new DataGridStyle();
        readonly ScrollView scroll = new ScrollView();
        // Keys of the groups whose state differs from AutoExpandGroups (tapped by the user).
        readonly HashSet<object> toggledGroups = new HashSet<object>();
        bool allowGroupExpandCollapse;
        bool autoExpandGroups = true;

        public SfDataGrid()
        {
            View = new CollectionViewAdv(null);
            Columns.CollectionChanged += (s, e) => Refresh();
            GroupColumnDescriptions.CollectionChanged += (s, e) => Refresh();
            GroupSummaryRows.CollectionChanged += (s, e) => Refresh();
            Content = scroll;
            Refresh();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The grid's view of ItemsSource; never null.
        /// </summary>
        public CollectionViewAdv View { get; private set; }

        public ObservableCollection<GridTextColumn> Columns { get; } = new ObservableCollection<GridTextColumn>();

        public ObservableCollection<GroupColumnDescription> GroupColumnDescriptions { get; } = new ObservableCollection<GroupColumnDescription>();

        public ObservableCollection<GridGroupSummaryRow> GroupSummaryRows { get; } = new ObservableCollection<GridGroupSummaryRow>();

        /// <summary>
        /// A tap on a group caption expands or collapses the group.
        /// </summary>
        public bool AllowGroupExpandCollapse
        {
            get { return allowGroupExpandCollapse; }
            set
            {
                allowGroupExpandCollapse = value;
                Refresh();
            }
        }

        /// <summary>
        /// Groups start expanded when true, collapsed when false. Setting it forgets earlier taps.
        /// </summary>
        public bool AutoExpandGroups
        {
            get { return autoExpandGroups; }
            set
            {
                autoExpandGroups = value;
                toggledGroups.Clear();
                Refresh();
            }
        }

        public ColumnSizer ColumnSizer { get; set; } = ColumnSizer.Star;

        public SelectionMode SelectionMode { get; set; } = SelectionMode.None;

        public VerticalOverScrollMode VerticalOverScrollMode { get; set; }

        // Accepted but without effect here: columns come only from Columns, and there is no
        // sorting, column resizing or pull-to-refresh.
        public bool AutoGenerateColumns { get; set; }

        public bool AllowSorting { get; set; }

        public bool AllowResizingColumn { get; set; }

        public bool AllowPullToRefresh { get; set; }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (SfDataGrid)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= grid.OnItemsCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += grid.OnItemsCollectionChanged;
            }
            grid.View = new CollectionViewAdv((IEnumerable)newValue);
            grid.toggledGroups.Clear();
            grid.Refresh();
        }

        void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                toggledGroups.Clear();
            }
            Refresh();
        }

        bool IsExpanded(object key)
        {
            return autoExpandGroups != toggledGroups.Contains(key);
        }

        void ToggleGroup(object key)
        {
            if (!toggledGroups.Remove(key))
            {
                toggledGroups.Add(key);
            }
            Refresh();
        }

        /// <summary>
        /// Builds the rows again from the current items and settings.
        /// </summary>
        void Refresh()
        {
            var rows = new StackLayout { Spacing = 0 };
            rows.Children.Add(CreateHeaderRow());

            List<object> items = ItemsSource == null ? new List<object>() : ItemsSource.Cast<object>().ToList();
            GroupColumnDescription description = GroupColumnDescriptions.FirstOrDefault();
            if (description == null)
            {
                AddRecordRows(rows, items);
            }
            else
            {
                var groups = items
                    .GroupBy(item => View.GetPropertyValue(item, description.ColumnName))
                    .OrderBy(group => group.Key, Comparer<object>.Default)
                    .ToList();
                foreach (var group in groups)
                {
                    List<object> records = group.ToList();
                    rows.Children.Add(CreateCaption(description.ColumnName, group.Key, records.Count));
                    if (IsExpanded(group.Key))
                    {
                        AddRecordRows(rows, records);
                    }
                    foreach (GridGroupSummaryRow summaryRow in GroupSummaryRows)
                    {
                        rows.Children.Add(CreateSummaryRow(new SummaryRecordEntry(group.Key, records, summaryRow)));
                    }
                }
            }

            scroll.Content = rows;
        }

        /// <summary>
        /// A Grid with one column definition per grid column: its Width if set, else a star share.
        /// </summary>
        Grid CreateRowGrid()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            foreach (GridTextColumn column in Columns)
            {
                GridLength width = double.IsNaN(column.Width) || column.Width <= 0
                    ? GridLength.Star
                    : new GridLength(column.Width);
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = width });
            }
            return grid;
        }

        View CreateHeaderRow()
        {
            Grid grid = CreateRowGrid();
            grid.BackgroundColor = style.GetHeaderBackgroundColor();
            for (int i = 0; i < Columns.Count; i++)
            {
                var label = new Label
                {
                    Text = Columns[i].HeaderText ?? Columns[i].MappingName,
                    TextColor = style.GetHeaderForegroundColor(),
                    FontAttributes = FontAttributes.Bold,
                    Padding = new Thickness(4)
                };
                Grid.SetColumn(label, i);
                grid.Children.Add(label);
            }
            return grid;
        }

        void AddRecordRows(StackLayout rows, IList<object> records)
        {
            for (int r = 0; r < records.Count; r++)
            {
                Grid grid = CreateRowGrid();
                if (r % 2 == 1)
                {
                    grid.BackgroundColor = style.GetAlternatingRowBackgroundColor();
                }
                for (int i = 0; i < Columns.Count; i++)
                {
                    object value = View.GetPropertyValue(records[r], Columns[i].MappingName);
                    var label = new Label
                    {
                        Text = string.Format("{0}", value),
                        Padding = new Thickness(4)
                    };
                    Grid.SetColumn(label, i);
                    grid.Children.Add(label);
                }
                rows.Children.Add(grid);
            }
        }

        View CreateCaption(string columnName, object key, int count)
        {
            var caption = new Label
            {
                Text = string.Format("{0} : {1} - {2} Items", columnName, key, count),
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(4)
            };
            if (allowGroupExpandCollapse)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => ToggleGroup(key);
                caption.GestureRecognizers.Add(tap);
            }
            return caption;
        }

        /// <summary>
        /// One cell per summary column that has a Template and a grid column of the same
        /// MappingName; the cell's BindingContext is the group's summary entry.
        /// </summary>
        View CreateSummaryRow(SummaryRecordEntry entry)
        {
            Grid grid = CreateRowGrid();
            foreach (GridSummaryColumn summaryColumn in entry.SummaryRow.SummaryColumns)
            {
                int index = IndexOfColumn(summaryColumn.MappingName);
                if (index < 0 || summaryColumn.Template == null)
                {
                    continue;
                }
                var cell = (View)summaryColumn.Template.CreateContent();
                cell.BindingContext = entry;
                Grid.SetColumn(cell, index);
                grid.Children.Add(cell);
            }
            return grid;
        }

        int IndexOfColumn(string mappingName)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                if (Columns[i].MappingName == mappingName)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
