using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using ValmeZo;

namespace DorsaVel.Reports
{
    /// <summary>
    /// A query's result in a grid: its table (DataTable) with its columns (ColumnsSource), shown as
    /// a table, as cards or as a tree (ViewKind). The grid is the template's PART_DataGrid, which a
    /// program's template places. It hands on the selected rows, the grid's layout and the grid's
    /// selection and filter changes.
    /// </summary>
    public class SydadexDataGridView : Control, IControlConSeleccion
    {
        public static readonly DependencyProperty DataTableProperty = DependencyProperty.Register(nameof(DataTable), typeof(DataTable), typeof(SydadexDataGridView),
            new PropertyMetadata((d, e) => ((SydadexDataGridView)d).OnDataTableChanged((DataTable)e.NewValue)));
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(nameof(ColumnsSource), typeof(IEnumerable<QueryColumnViewModel>), typeof(SydadexDataGridView),
            new PropertyMetadata((d, e) => ((SydadexDataGridView)d).SetColumns()));
        public static readonly DependencyProperty ViewKindProperty = DependencyProperty.Register(nameof(ViewKind), typeof(SydadexDataGridViewKinds), typeof(SydadexDataGridView),
            new PropertyMetadata((d, e) => ((SydadexDataGridView)d).OnViewKindChanged(e)));

        public event GridSelectionChangedEventHandler SelectionChanged;
        public event RoutedEventHandler FilterChanged;

        public GridControl DataGrid { get; private set; }

        /// <summary>
        /// A layout restored before the grid stood, applied once it does.
        /// </summary>
        private string _PendingLayout;

        public DataTable DataTable
        {
            get => (DataTable)GetValue(DataTableProperty);
            set => SetValue(DataTableProperty, value);
        }

        public IEnumerable<QueryColumnViewModel> ColumnsSource
        {
            get => (IEnumerable<QueryColumnViewModel>)GetValue(ColumnsSourceProperty);
            set => SetValue(ColumnsSourceProperty, value);
        }

        public SydadexDataGridViewKinds ViewKind
        {
            get => (SydadexDataGridViewKinds)GetValue(ViewKindProperty);
            set => SetValue(ViewKindProperty, value);
        }

        protected virtual DataTable _DataTable { get; set; }

        private void OnDataTableChanged(DataTable table)
        {
            _DataTable = table;
            if (DataGrid != null)
                SetGridItemsSource();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DataGrid = (GridControl)GetTemplateChild("PART_DataGrid");
            Initialize();
        }

        protected virtual void Initialize()
        {
            DataGrid.SelectionChanged += (s, e) => OnDataGridSelectionChanged(e);
            DataGrid.FilterChanged += (s, e) => FilterChanged?.Invoke(this, e);
            DataGrid.View = CreateView();
            SetColumns();
            SetGridItemsSource();
            RestoreLayout(_PendingLayout);
        }

        private DataViewBase CreateView()
        {
            switch (ViewKind)
            {
                case SydadexDataGridViewKinds.Card:
                    return new CardView();
                case SydadexDataGridViewKinds.Hierarchical:
                    var tree = new TreeListView();
                    tree.CustomColumnSort += TreeListView_CustomSort;
                    tree.CustomUnboundColumnData += OnTreeListViewCustomUnboundColumnData;
                    return tree;
                default:
                    return new TableViewExtendido();
            }
        }

        /// <summary>
        /// One grid column per query column, named by its alias and holding its view model.
        /// </summary>
        private void SetColumns()
        {
            if (DataGrid == null)
                return;
            DataGrid.Columns.Clear();
            foreach (var vm in ColumnsSource ?? Enumerable.Empty<QueryColumnViewModel>())
                DataGrid.Columns.Add(new GridColumn { FieldName = vm.Column.AliasInterno, Header = vm.Column.AliasInterno, DataContext = vm });
        }

        protected virtual void SetGridItemsSource() => DataGrid.ItemsSource = _DataTable?.DefaultView;

        protected virtual void OnViewKindChanged(DependencyPropertyChangedEventArgs e)
        {
            if (DataGrid == null)
                return;
            DataGrid.View = CreateView();
            SetColumns();
            SetGridItemsSource();
        }

        /// <summary>
        /// With no column sorted, the grid takes the order of the query's columns.
        /// </summary>
        protected void EnsureSortExists()
        {
            if (DataGrid.Columns.Any(c => c.IsSorted))
                return;
            foreach (var c in DataGrid.Columns)
                if (c.DataContext is QueryColumnViewModel vm && vm.Column.ModoOrden != OrderMode.None)
                    c.SortOrder = vm.Column.ModoOrden == OrderMode.Asc ? DevExpress.Data.ColumnSortOrder.Ascending : DevExpress.Data.ColumnSortOrder.Descending;
        }

        public int CurrentRowsCount() => DataGrid?.VisibleRowCount ?? 0;

        public string CurrentLayout()
        {
            if (DataGrid == null)
                return _PendingLayout;
            var stream = new MemoryStream();
            DataGrid.SaveLayoutToStream(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public void RestoreLayout(string layout)
        {
            _PendingLayout = layout;
            if (DataGrid != null && !string.IsNullOrEmpty(layout))
                DataGrid.RestoreLayoutFromStream(new MemoryStream(Encoding.UTF8.GetBytes(layout)));
        }

        public virtual IEnumerable<DataRow> FilasSeleccionadas => (DataGrid?.SelectedItems.OfType<DataRowView>()).EmptyIfNull().Select(v => v.Row);

        public virtual void SetSeleccion(IEnumerable<DataRowView> rowViews) => SetSelectedItems(rowViews);

        protected void SetSelectedItems(IEnumerable items)
        {
            DataGrid.SelectedItems.Clear();
            foreach (var item in items)
                DataGrid.SelectedItems.Add(item);
        }

        public void ClearSelection() => DataGrid?.SelectedItems.Clear();

        protected virtual void OnDataGridSelectionChanged(GridSelectionChangedEventArgs e) => SelectionChanged?.Invoke(this, e);

        /// <summary>
        /// The tree's own sort, unless a program sorts some columns its way.
        /// </summary>
        protected virtual void TreeListView_CustomSort(object sender, TreeListCustomColumnSortEventArgs e)
        {
        }

        /// <summary>
        /// The values of the tree's unbound columns, which a program gives.
        /// </summary>
        protected virtual void OnTreeListViewCustomUnboundColumnData(object sender, TreeListUnboundColumnDataEventArgs e)
        {
        }
    }
}
