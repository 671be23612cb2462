// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A grid of rows (ItemsSource) and columns, shown through its View.
    /// </summary>
    public class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(DataControlBase));
        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(nameof(ColumnsSource), typeof(IEnumerable), typeof(DataControlBase));
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(nameof(View), typeof(DataViewBase), typeof(DataControlBase),
            new PropertyMetadata(null, (d, e) => { if (e.NewValue is DataViewBase v) v.DataControl = (DataControlBase)d; }));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public IEnumerable ColumnsSource { get => (IEnumerable)GetValue(ColumnsSourceProperty); set => SetValue(ColumnsSourceProperty, value); }
        public DataViewBase View { get => (DataViewBase)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(nameof(SelectedItems), typeof(IList), typeof(DataControlBase), new PropertyMetadata(null));
        public IList SelectedItems { get => (IList)GetValue(SelectedItemsProperty) ?? (SelectedItems = new ObservableCollection<object>()); set => SetValue(SelectedItemsProperty, value); }

        /// <summary>
        /// Brackets changes to the data: the grid refreshes once, at the last EndDataUpdate.
        /// </summary>
        public void BeginDataUpdate() => updates++;
        public void EndDataUpdate() { if (updates > 0) updates--; }
        int updates;

        public event GridSelectionChangedEventHandler SelectionChanged;
        public event RoutedEventHandler FilterChanged;
        public int VisibleRowCount => (ItemsSource as IEnumerable)?.Cast<object>().Count() ?? 0;

        /// <summary>
        /// The layout is each column's field name, place and sort order, one column a line.
        /// </summary>
        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            var writer = new System.IO.StreamWriter(stream);
            foreach (var c in Columns) writer.WriteLine($"{c.FieldName}\t{c.VisibleIndex}\t{c.SortOrder}");
            writer.Flush();
        }

        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            var reader = new System.IO.StreamReader(stream);
            for (string line; (line = reader.ReadLine()) != null;)
            {
                var f = line.Split('\t');
                var c = Columns.FirstOrDefault(col => col.FieldName == f[0]);
                if (c != null) { c.VisibleIndex = int.Parse(f[1]); c.SortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), f[2]); }
            }
        }
    }

    public class GridControl : DataControlBase
    {
        public ObservableCollection<GridSummaryItem> TotalSummary { get; } = new ObservableCollection<GridSummaryItem>();
    }

    /// <summary>
    /// A summary of a column's values (FieldName) shown under the grid.
    /// </summary>
    public class GridSummaryItem
    {
        public string FieldName { get; set; }
        public SummaryItemType SummaryType { get; set; }
    }

    public abstract class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(ColumnBase));
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(ColumnBase));
        public static readonly DependencyProperty SortOrderProperty = DependencyProperty.Register(nameof(SortOrder), typeof(ColumnSortOrder), typeof(ColumnBase));
        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(nameof(VisibleIndex), typeof(int), typeof(ColumnBase));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public ColumnSortOrder SortOrder { get => (ColumnSortOrder)GetValue(SortOrderProperty); set => SetValue(SortOrderProperty, value); }
        public int VisibleIndex { get => (int)GetValue(VisibleIndexProperty); set => SetValue(VisibleIndexProperty, value); }
        public bool IsSorted => SortOrder != ColumnSortOrder.None;
    }

    public abstract class GridColumnBase : ColumnBase { }

    public class GridColumn : GridColumnBase { }

    /// <summary>
    /// How a grid shows its rows: sorting, the grid menu, copying, double clicks.
    /// </summary>
    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty ShowSearchPanelModeProperty = DependencyProperty.Register(nameof(ShowSearchPanelMode), typeof(ShowSearchPanelMode), typeof(DataViewBase));
        public ShowSearchPanelMode ShowSearchPanelMode { get => (ShowSearchPanelMode)GetValue(ShowSearchPanelModeProperty); set => SetValue(ShowSearchPanelModeProperty, value); }

        public DataControlBase DataControl { get; internal set; }
        public GridControl Grid => DataControl as GridControl;
        public ObservableCollection<GridColumn> Columns => DataControl?.Columns ?? new ObservableCollection<GridColumn>();
        public IEnumerable<GridColumn> VisibleColumns => Columns.OrderBy(c => c.VisibleIndex);
        public IList<GridSortInfo> SortInfo { get; } = new List<GridSortInfo>();

        public event GridMenuEventHandler ShowGridMenu;
        protected void RaiseShowGridMenu(GridMenuEventArgs e) => ShowGridMenu?.Invoke(this, e);

        protected virtual void OnColumnHeaderClick(ColumnBase column, bool isShift, bool isCtrl)
        {
            if (!isCtrl) foreach (var c in Columns) if (c != column) c.SortOrder = ColumnSortOrder.None;
            column.SortOrder = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
        }

        protected virtual bool RaiseCopyingToClipboard(CopyingToClipboardEventArgsBase e) => false;

        /// <summary>
        /// Raised before the view rebuilds its rows (RootRowsContainer).
        /// </summary>
        protected virtual void RaiseBeforeLayoutRefresh(Core.CancelRoutedEventArgs e) { }
        public DetailRowsContainer RootRowsContainer { get; } = new DetailRowsContainer();

        /// <summary>
        /// The text a cell shows: its value's text.
        /// </summary>
        public string GetRowCellDisplayText(int rowHandle, int visibleColumnIndex) =>
            Convert.ToString(GetRowCellValue(rowHandle, VisibleColumns.ElementAtOrDefault(visibleColumnIndex)));

        /// <summary>
        /// The value of a row's cell (rows are counted in the items' order).
        /// </summary>
        public object GetRowCellValue(int rowHandle, ColumnBase column)
        {
            var rows = DataControl?.ItemsSource is DataTable t ? t.DefaultView : DataControl?.ItemsSource as IList;
            if (column == null || rows == null || rowHandle < 0 || rowHandle >= rows.Count) return null;
            var row = rows[rowHandle];
            return row is DataRowView drv ? drv[column.FieldName] : row?.GetType().GetProperty(column.FieldName)?.GetValue(row);
        }
    }

    public abstract class GridDataViewBase : DataViewBase
    {
        public static readonly DependencyProperty RowDoubleClickCommandProperty = DependencyProperty.Register(nameof(RowDoubleClickCommand), typeof(ICommand), typeof(GridDataViewBase));
        public ICommand RowDoubleClickCommand { get => (ICommand)GetValue(RowDoubleClickCommandProperty); set => SetValue(RowDoubleClickCommandProperty, value); }
        public static readonly DependencyProperty AllowConditionalFormattingMenuProperty = DependencyProperty.Register(nameof(AllowConditionalFormattingMenu), typeof(bool), typeof(GridDataViewBase));
        public static readonly DependencyProperty AllowFixedColumnMenuProperty = DependencyProperty.Register(nameof(AllowFixedColumnMenu), typeof(bool), typeof(GridDataViewBase));
        public static readonly DependencyProperty VerticalScrollbarVisibilityProperty = DependencyProperty.Register(nameof(VerticalScrollbarVisibility), typeof(ScrollBarVisibility), typeof(GridDataViewBase));
        public bool AllowConditionalFormattingMenu { get => (bool)GetValue(AllowConditionalFormattingMenuProperty); set => SetValue(AllowConditionalFormattingMenuProperty, value); }
        public bool AllowFixedColumnMenu { get => (bool)GetValue(AllowFixedColumnMenuProperty); set => SetValue(AllowFixedColumnMenuProperty, value); }
        public ScrollBarVisibility VerticalScrollbarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollbarVisibilityProperty); set => SetValue(VerticalScrollbarVisibilityProperty, value); }

        public event RowDoubleClickEventHandler RowDoubleClick;

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            RowDoubleClick?.Invoke(this, new RowDoubleClickEventArgs());
            var click = new DevExpress.Mvvm.Xpf.RowClickArgs(null);
            if (RowDoubleClickCommand?.CanExecute(click) == true) RowDoubleClickCommand.Execute(click);
        }

        protected virtual void HandleGroupMoveAction(ColumnBase source, int newVisibleIndex, HeaderPresenterType moveFrom, HeaderPresenterType moveTo, MergeGroupPosition mergeGroupPosition = default(MergeGroupPosition)) => source.VisibleIndex = newVisibleIndex;
        protected virtual Core.IDropTarget CreateEmptyDropTarget() => null;
    }

    public abstract class GridViewBase : GridDataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty = DependencyProperty.Register(nameof(ShowGroupPanel), typeof(bool), typeof(GridViewBase), new FrameworkPropertyMetadata(true));
        public bool ShowGroupPanel { get => (bool)GetValue(ShowGroupPanelProperty); set => SetValue(ShowGroupPanelProperty, value); }
    }

    public class TableView : GridViewBase, ITableView
    {
        public static readonly DependencyProperty AllowGroupSummaryCascadeUpdateProperty = DependencyProperty.Register(nameof(AllowGroupSummaryCascadeUpdate), typeof(bool), typeof(TableView));
        public static readonly DependencyProperty ShowSearchControlProperty = DependencyProperty.Register("ShowSearchControl", typeof(bool), typeof(TableView));
        public bool AllowGroupSummaryCascadeUpdate { get => (bool)GetValue(AllowGroupSummaryCascadeUpdateProperty); set => SetValue(AllowGroupSummaryCascadeUpdateProperty, value); }
        bool ITableView.ShowSearchControl { get => (bool)GetValue(ShowSearchControlProperty); set => SetValue(ShowSearchControlProperty, value); }
    }

    /// <summary>
    /// A view that shows the rows as a tree of nodes.
    /// </summary>
    public class TreeListView : GridDataViewBase
    {
        public event TreeListCustomColumnSortEventHandler CustomColumnSort;
        public event TreeListUnboundColumnDataEventHandler CustomUnboundColumnData;
        public ObservableCollection<TreeListNode> Nodes { get; } = new ObservableCollection<TreeListNode>();

        /// <summary>
        /// The nodes in the order they are shown, expanded ones with their children.
        /// </summary>
        IEnumerable<TreeListNode> ShownNodes(IEnumerable<TreeListNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(n.IsExpanded ? ShownNodes(n.Nodes) : Enumerable.Empty<TreeListNode>()));

        public void UpdateRows()
        {
            int handle = 0;
            foreach (var n in ShownNodes(Nodes)) n.RowHandle = handle++;
        }

        public TreeListNode GetNodeByRowHandle(int rowHandle) => ShownNodes(Nodes).FirstOrDefault(n => n.RowHandle == rowHandle);
        public void ExpandNode(int rowHandle) { var n = GetNodeByRowHandle(rowHandle); if (n != null) n.IsExpanded = true; }
        public void CollapseNode(int rowHandle) { var n = GetNodeByRowHandle(rowHandle); if (n != null) n.IsExpanded = false; }

        /// <summary>
        /// Expands or collapses the node of the row handle the command gives.
        /// </summary>
        protected virtual void OnChangeNodeExpanded(object commandParameter)
        {
            var n = commandParameter is int h ? GetNodeByRowHandle(h) : commandParameter as TreeListNode;
            if (n != null) n.IsExpanded = !n.IsExpanded;
        }

        public IList<TreeListCellInfo> GetSelectedCells() => new List<TreeListCellInfo>();
    }

    public class TreeListCellInfo
    {
        public TreeListNode Node { get; set; }
        public ColumnBase Column { get; set; }
    }

    /// <summary>
    /// A row of a tree list: its content, its child nodes and whether they show.
    /// </summary>
    public class TreeListNode
    {
        public TreeListNode() => Nodes.CollectionChanged += (s, e) => { if (e.NewItems != null) foreach (TreeListNode n in e.NewItems) n.ParentNode = this; };
        public object Content { get; set; }
        public int Id { get; set; }
        public int RowHandle { get; internal set; } = -1;
        public bool IsExpanded { get; set; }
        public TreeListNode ParentNode { get; private set; }
        public ObservableCollection<TreeListNode> Nodes { get; } = new ObservableCollection<TreeListNode>();
        public bool HasChildren => Nodes.Count > 0;
        public void ExpandAll() { IsExpanded = true; foreach (var n in Nodes) n.ExpandAll(); }
    }

    public class TreeListCustomColumnSortEventArgs : EventArgs
    {
        public ColumnBase Column { get; set; }
        public TreeListNode Node1 { get; set; }
        public TreeListNode Node2 { get; set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public class TreeListUnboundColumnDataEventArgs : EventArgs
    {
        public ColumnBase Column { get; set; }
        public TreeListNode Node { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// The row of cells a grid row shows, and the editor in one cell.
    /// </summary>
    public class CellsControl : Panel { }
    public class LightweightCellEditor : ContentControl { }

    public enum NewItemRowPosition { None, Top, Bottom }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public class GridSelectionChangedEventArgs : RoutedEventArgs { }
    public delegate void TreeListCustomColumnSortEventHandler(object sender, TreeListCustomColumnSortEventArgs e);
    public delegate void TreeListUnboundColumnDataEventHandler(object sender, TreeListUnboundColumnDataEventArgs e);

    public class CardView : GridViewBase { }

    public interface ITableView
    {
        bool ShowSearchControl { get; set; }
    }

    public enum ShowSearchPanelMode { Default, Always, Never }

    public class GridSortInfo
    {
        public string FieldName { get; set; }
        public ListSortDirection SortOrder { get; set; }
    }

    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    public class GridMenuEventArgs : RoutedEventArgs
    {
        public GridMenuEventArgs(GridMenuInfo menuInfo) => MenuInfo = menuInfo;
        public GridMenuInfo MenuInfo { get; }
        public GridMenuType MenuType => MenuInfo.MenuType;
    }

    public enum GridMenuType { Column, GroupPanel, TotalSummary, GroupSummary, RowCell, FixedTotalSummary }

    /// <summary>
    /// What a grid menu is about (the column, the row) and the menu itself.
    /// </summary>
    public class GridMenuInfo
    {
        public GridMenuInfo(GridMenuType menuType, ColumnBase column, int rowHandle, DataControlPopupMenu menu)
        {
            MenuType = menuType;
            Column = column;
            RowHandle = rowHandle;
            Menu = menu;
        }
        public GridMenuType MenuType { get; }
        public ColumnBase Column { get; }
        public int RowHandle { get; }
        public DataControlPopupMenu Menu { get; }
    }

    /// <summary>
    /// A grid's context menu.
    /// </summary>
    public class DataControlPopupMenu : DevExpress.Xpf.Bars.PopupMenu
    {
        public GridMenuInfo MenuInfo { get; set; }
    }

    public abstract class CopyingToClipboardEventArgsBase : RoutedEventArgs
    {
        public bool Handled2 { get; set; }
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs { }

    public enum HeaderPresenterType { Headers, GroupPanel, ColumnChooser }

    public enum MergeGroupPosition { None, Left, Right }

    /// <summary>
    /// What a grid row shows: its data row (Row) and the changes of its properties.
    /// </summary>
    public class DataObjectBase : DependencyObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public class RowDataBase : DataObjectBase { }

    public class RowData : RowDataBase
    {
        object _Row;
        public object Row { get => _Row; set { _Row = value; OnPropertyChanged(nameof(Row)); } }
    }

    /// <summary>
    /// The rows a grid view shows.
    /// </summary>
    public class RowsContainer
    {
        public ObservableCollection<RowDataBase> Items { get; } = new ObservableCollection<RowDataBase>();
    }

    public class DetailRowsContainer : RowsContainer { }
}

namespace DevExpress.Xpf.Grid.Printing { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Grid.HierarchyPresentation { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Grid.TreeList { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Grid.LookUp { internal static class NamespaceAnchor { } }
