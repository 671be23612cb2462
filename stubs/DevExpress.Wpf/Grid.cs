// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(GridControl));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    }

    public abstract class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(ColumnBase));
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(ColumnBase));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
    }

    public abstract class GridColumnBase : ColumnBase { }

    public class GridColumn : GridColumnBase { }

    public abstract class DataViewBase : Control
    {
        protected virtual void OnColumnHeaderClick(ColumnBase column, bool isShift, bool isCtrl) { }
        protected virtual bool RaiseCopyingToClipboard(CopyingToClipboardEventArgsBase e) => false;
    }

    public abstract class GridDataViewBase : DataViewBase
    {
        protected virtual void HandleGroupMoveAction(ColumnBase source, int newVisibleIndex, HeaderPresenterType moveFrom, HeaderPresenterType moveTo, MergeGroupPosition mergeGroupPosition = default(MergeGroupPosition)) { }
        protected virtual Core.IDropTarget CreateEmptyDropTarget() => null;
    }

    public class TableView : GridDataViewBase, ITableView { }

    public class TreeListView : GridDataViewBase { }

    public interface ITableView { }

    public class GridMenuEventArgs : RoutedEventArgs { }

    public abstract class CopyingToClipboardEventArgsBase : RoutedEventArgs
    {
        public bool Handled2 { get; set; }
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs { }

    public enum HeaderPresenterType { Headers, GroupPanel, ColumnChooser }

    public enum MergeGroupPosition { None, Left, Right }
}

namespace DevExpress.Xpf.Grid.Printing { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Grid.HierarchyPresentation { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Grid.TreeList { internal static class NamespaceAnchor { } }
namespace DevExpress.Xpf.Grid.LookUp { internal static class NamespaceAnchor { } }
