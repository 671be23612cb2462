// Stand-in for DevExpress WPF (see DevExpress.Wpf.csproj): called types and members only.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    /// <summary>
    /// Docks its layout items; raises DockOperationStarting and DockOperationCompleted around each
    /// dock operation.
    /// </summary>
    [System.Windows.Markup.ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : Control
    {
        public static readonly DependencyProperty LayoutRootProperty = DependencyProperty.Register(nameof(LayoutRoot), typeof(LayoutGroup), typeof(DockLayoutManager),
            new PropertyMetadata(null, (d, e) => { if (e.NewValue is LayoutGroup g) g.Manager = (DockLayoutManager)d; }));
        public LayoutGroup LayoutRoot { get => (LayoutGroup)GetValue(LayoutRootProperty); set => SetValue(LayoutRootProperty, value); }
        public System.Collections.ObjectModel.ObservableCollection<DevExpress.Xpf.Bars.BarItem> ContextMenuCustomizations { get; } = new System.Collections.ObjectModel.ObservableCollection<DevExpress.Xpf.Bars.BarItem>();
        public static readonly DependencyProperty ActiveDockItemProperty = DependencyProperty.Register(nameof(ActiveDockItem), typeof(BaseLayoutItem), typeof(DockLayoutManager));
        public BaseLayoutItem ActiveDockItem { get => (BaseLayoutItem)GetValue(ActiveDockItemProperty); set => SetValue(ActiveDockItemProperty, value); }
        public System.Collections.ObjectModel.ObservableCollection<LayoutGroup> FloatGroups { get; } = new System.Collections.ObjectModel.ObservableCollection<LayoutGroup>();
        public DockController DockController => dockController ?? (dockController = new DockController(this));
        DockController dockController;

        /// <summary>
        /// Starts editing an item's caption; nothing is edited here.
        /// </summary>
        public bool Rename(BaseLayoutItem item) => item != null;

        /// <summary>
        /// Opens the item's context menu, with the manager's customizations.
        /// </summary>
        public void ShowContextMenu(BaseLayoutItem item)
        {
            if (item?.ContextMenu == null) return;
            item.ContextMenu.PlacementTarget = item;
            item.ContextMenu.IsOpen = true;
        }

        public event Base.DockOperationStartingEventHandler DockOperationStarting;
        public event Base.DockOperationCompletedEventHandler DockOperationCompleted;

        /// <summary>
        /// Runs a dock operation on an item unless a DockOperationStarting handler cancels it.
        /// </summary>
        public bool PerformDockOperation(BaseLayoutItem item, Base.DockOperation operation, System.Action apply)
        {
            var starting = new Base.DockOperationStartingEventArgs(item, operation);
            DockOperationStarting?.Invoke(this, starting);
            if (starting.Cancel) return false;
            apply?.Invoke();
            DockOperationCompleted?.Invoke(this, new Base.DockOperationCompletedEventArgs(item, operation));
            return true;
        }
    }

    /// <summary>
    /// A docked item: its size, what the user may do with it, its group and its manager.
    /// </summary>
    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty ItemWidthProperty = DependencyProperty.Register(nameof(ItemWidth), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(nameof(ItemHeight), typeof(GridLength), typeof(BaseLayoutItem), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));
        public static readonly DependencyProperty AllowFloatProperty = DependencyProperty.Register(nameof(AllowFloat), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.Register(nameof(AllowDrag), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowSizingProperty = DependencyProperty.Register(nameof(AllowSizing), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public static readonly DependencyProperty AllowCloseProperty = DependencyProperty.Register(nameof(AllowClose), typeof(bool), typeof(BaseLayoutItem), new PropertyMetadata(true));
        public GridLength ItemWidth { get => (GridLength)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public GridLength ItemHeight { get => (GridLength)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public bool AllowFloat { get => (bool)GetValue(AllowFloatProperty); set => SetValue(AllowFloatProperty, value); }
        public bool AllowDrag { get => (bool)GetValue(AllowDragProperty); set => SetValue(AllowDragProperty, value); }
        public bool AllowSizing { get => (bool)GetValue(AllowSizingProperty); set => SetValue(AllowSizingProperty, value); }
        public bool AllowClose { get => (bool)GetValue(AllowCloseProperty); set => SetValue(AllowCloseProperty, value); }
        public static readonly DependencyProperty FloatSizeProperty = DependencyProperty.Register(nameof(FloatSize), typeof(Size), typeof(BaseLayoutItem));
        public Size FloatSize { get => (Size)GetValue(FloatSizeProperty); set => SetValue(FloatSizeProperty, value); }
        internal void Close() => OnClosed();
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(BaseLayoutItem));
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }

        /// <summary>
        /// Whether the item floats: its group is a float group.
        /// </summary>
        public bool IsFloating => Parent is FloatGroup;

        /// <summary>
        /// The group that holds the item.
        /// </summary>
        public new LayoutGroup Parent { get; internal set; }

        /// <summary>
        /// The manager of the item's layout: its own, or its group's.
        /// </summary>
        public DockLayoutManager Manager { get => manager ?? Parent?.Manager; internal set => manager = value; }
        DockLayoutManager manager;

        /// <summary>
        /// Called when the item has been closed.
        /// </summary>
        protected virtual void OnClosed() { }
    }

    public class LayoutPanel : BaseLayoutItem { }

    /// <summary>
    /// A group of docked items (panels or other groups), side by side in its orientation.
    /// </summary>
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(LayoutGroup));
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public System.Collections.ObjectModel.ObservableCollection<BaseLayoutItem> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<BaseLayoutItem>();

        public LayoutGroup() => Items.CollectionChanged += (s, e) =>
        {
            if (e.OldItems != null) foreach (BaseLayoutItem i in e.OldItems) if (i.Parent == this) i.Parent = null;
            if (e.NewItems != null) foreach (BaseLayoutItem i in e.NewItems) i.Parent = this;
        };

        public void Add(BaseLayoutItem item) => Items.Add(item);
        public bool Remove(BaseLayoutItem item) => Items.Remove(item);
    }

    public class TabbedGroup : LayoutGroup { }

    /// <summary>
    /// A group that floats over the manager, at FloatLocation.
    /// </summary>
    public class FloatGroup : LayoutGroup
    {
        public static readonly DependencyProperty FloatLocationProperty = DependencyProperty.Register(nameof(FloatLocation), typeof(Point), typeof(FloatGroup));
        public Point FloatLocation { get => (Point)GetValue(FloatLocationProperty); set => SetValue(FloatLocationProperty, value); }
        public bool DestroyOnClosingChildren { get; set; }
    }

    /// <summary>
    /// Moves items between groups and activates them.
    /// </summary>
    public class DockController
    {
        readonly DockLayoutManager manager;
        public DockController(DockLayoutManager manager) => this.manager = manager;

        public bool Insert(LayoutGroup group, BaseLayoutItem item, int index)
        {
            item.Parent?.Remove(item);
            group.Items.Insert(System.Math.Min(index, group.Items.Count), item);
            return true;
        }

        public void Activate(BaseLayoutItem item) => manager.ActiveDockItem = item;

        /// <summary>
        /// Takes the item out of its group into a new float group of the manager.
        /// </summary>
        public FloatGroup Float(BaseLayoutItem item)
        {
            var group = new FloatGroup { Manager = manager };
            item.Parent?.Remove(item);
            group.Add(item);
            manager.FloatGroups.Add(group);
            return group;
        }

        /// <summary>
        /// Takes the item out of its group (and an emptied float group out of the manager).
        /// </summary>
        public bool Close(BaseLayoutItem item)
        {
            var group = item.Parent;
            group?.Remove(item);
            if (group is FloatGroup fg && fg.DestroyOnClosingChildren && fg.Items.Count == 0) manager.FloatGroups.Remove(fg);
            if (manager.ActiveDockItem == item) manager.ActiveDockItem = null;
            item.Close();
            return true;
        }
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public enum DockOperation { Dock, Float, Close, Hide, Restore, Reorder, Move, Resize }

    public delegate void DockOperationStartingEventHandler(object sender, DockOperationStartingEventArgs e);
    public delegate void DockOperationCompletedEventHandler(object sender, DockOperationCompletedEventArgs e);

    public class DockOperationCompletedEventArgs : RoutedEventArgs
    {
        public DockOperationCompletedEventArgs(BaseLayoutItem item, DockOperation operation) { Item = item; DockOperation = operation; }
        public BaseLayoutItem Item { get; }
        public DockOperation DockOperation { get; }
    }

    public class DockOperationStartingEventArgs : DockOperationCompletedEventArgs
    {
        public DockOperationStartingEventArgs(BaseLayoutItem item, DockOperation operation) : base(item, operation) { }
        public bool Cancel { get; set; }
    }
}
namespace DevExpress.Xpf.Docking.VisualElements
{
    /// <summary>
    /// The visual of a layout item.
    /// </summary>
    public class psvContentControlBase : ContentControl
    {
        public BaseLayoutItem LayoutItem { get; set; }
    }

    /// <summary>
    /// The header (PART_Header) of a docked panel's frame.
    /// </summary>
    public class DockPaneHeaderPresenter : ContentControl { }

    /// <summary>
    /// The frame of a docked panel.
    /// </summary>
    public class DockPane : psvContentControlBase
    {
        public static readonly DependencyProperty FloatingActiveBorderBrushProperty = DependencyProperty.Register(nameof(FloatingActiveBorderBrush), typeof(System.Windows.Media.Brush), typeof(DockPane));
        public System.Windows.Media.Brush FloatingActiveBorderBrush { get => (System.Windows.Media.Brush)GetValue(FloatingActiveBorderBrushProperty); set => SetValue(FloatingActiveBorderBrushProperty, value); }
    }
}
