/*
 * Abstract base for the elements of a docking layout. It holds each element's layout state: dock
 * side, dock size, collapse and animation flags, and float geometry. It caches the owning
 * ItemsControl and DockControl, and it estimates how much room the siblings after it need in their
 * host. Its context-menu actions (auto hide, unhide, close, new tabbed document, layout switch)
 * move tabs between elements and the DockControl's own item list. Changes to Dock, DockSize or
 * IsCollapsed end in DockControl.UpdateControl, so every such change triggers a relayout of the
 * whole control.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace IxvoTran.UI.Wpf; 

/// <summary>
/// Base class for all doc elements
/// </summary>
public abstract class DockElement : ItemsControl {
    private CustomRect containerRect;
    private Rect arrangeRect;
    /// <summary>
    /// Lazily filled caches behind CurrentInstance and ItemsControl, re-resolved in
    /// OnVisualParentChanged; CopyFrom can also assign them directly.
    /// </summary>
    private DockControl dockControl;
    private ItemsControl itemsControl;
    private string id;
    private bool isCollapsed;
    private bool pendingCollapsed;
    private ContextMenu contextMenu;
    private bool suspendAnimation;
    private bool animationInProgress;
    private Size floatSize;
    private Rect floatWindowRect;

    /// <summary>
    /// Constructs DockElement
    /// </summary>
    public DockElement() {
        // Each new element gets a fresh GUID string as Id; CopyFrom overwrites a clone's Id with
        // the source's, so a clone shares its source's Id.
        Id = Guid.NewGuid().ToString();
        // One ContextMenu instance is kept for the element's lifetime; OpenContextMenu empties and
        // refills it on every opening.
        contextMenu = new ContextMenu();
    }

    #region Dependency properties

    /// <summary> 
    /// Identifies the IsActive dependency property.
    /// </summary>
    public static readonly DependencyProperty IsActiveProperty =
        DependencyProperty.Register(nameof(IsActive),
        typeof(bool), typeof(DockElement), new PropertyMetadata(false, OnIsActiveChanged));

    /// <summary> 
    /// Identifies the DockSize dependency property.
    /// </summary>
    public static readonly DependencyProperty DockSizeProperty =
        DependencyProperty.Register(nameof(DockSize),
        typeof(Size), typeof(DockElement), new PropertyMetadata(Size.Empty, OnDockPropertyChanged));

    /// <summary> 
    /// Identifies the Dock dependency property.
    /// </summary>
    public static readonly DependencyProperty DockProperty =
        DependencyProperty.Register(nameof(Dock),
        typeof(Dock), typeof(DockElement), new PropertyMetadata(Dock.Left, OnDockPropertyChanged));

    /// <summary>
    /// Gets or sets if the dock element is active.
    /// Only one dock element per container can be active at a time.
    /// </summary>
    [System.ComponentModel.Browsable(false), Bindable(false), Category(nameof(DockControl))]
    public bool IsActive {
        get { return (bool)GetValue(IsActiveProperty); }
        set { SetValue(IsActiveProperty, value); }
    }
    internal static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        // Only DockWindowBase reacts, by refreshing its header caption; for any other object elem
        // is null or not a window and nothing happens.
        DockElement elem = d as DockElement;
        if (elem is DockWindowBase)
            (elem as DockWindowBase).UpdateWindowHeaderCaption();
    }

    /// <summary>
    /// Gets or sets the docking size of the element.
    /// </summary>
    [System.ComponentModel.Browsable(false), Bindable(false), Category(nameof(DockControl))]
    public Size DockSize {
        get { return (Size) GetValue(DockSizeProperty); }
        set { SetValue(DockSizeProperty, value); }
    }

    /// <summary>
    /// Gets or sets the dock side of the element.
    /// </summary>
    [System.ComponentModel.Browsable(false), Bindable(false), Category(nameof(DockControl))]
    public Dock Dock {
        get { return (Dock) GetValue(DockProperty); }
        set { SetValue(DockProperty, value); }
    }
    #endregion

    /// <summary>
    /// The base returns null, and CopyFrom adds whatever this returns for nested elements to the
    /// clone's Items as is.
    /// </summary>
    internal virtual DockElement CreateClone() {
        return null;
    }

    /// <summary>
    /// Copies this element's state into target, including the cached owner controls, so the copy
    /// points at the same DockControl and ItemsControl until its visual parent changes. Setting
    /// Dock, DockSize and IsCollapsed on target can each call UpdateControl on target's
    /// DockControl.
    /// </summary>
    internal virtual void CopyFrom(DockElement target) {
        target.IsActive = this.IsActive;
        target.DockSize = this.DockSize;
        target.Dock = this.Dock;
        target.ContainerRect = this.ContainerRect;
        target.ArrangeRect = this.ArrangeRect;
        target.CurrentInstance = this.CurrentInstance;
        target.ItemsControl = this.ItemsControl;
        target.Id = this.Id;
        target.IsCollapsed = this.IsCollapsed;
        target.PendingCollapsed = this.PendingCollapsed;
        target.SuspendAnimation = this.SuspendAnimation;
        target.AnimationInProgress = this.AnimationInProgress;
        // This copies the normalized FloatSize, not the raw field: a collapsed source gives the
        // target Size(0, 0), and an unset one gives 250 by 350.
        target.FloatSize = this.FloatSize;
        target.FloatWindowRect = this.FloatWindowRect;
        // Child items are cloned, not shared: nested elements through CreateClone, DockItems
        // through Clone, and anything else through its generated container.
        foreach (object item in this.Items) {
            if (item is DockElement) {
                DockElement element = (item as DockElement).CreateClone();
                target.Items.Add(element);
            } else if (item is DockItem) {
                DockItem di = (item as DockItem).Clone();
                target.Items.Add(di);
            } else {
                // Plain data items are cloned through their generated container; an item whose
                // container has not been generated yet is left out of the copy.
                DependencyObject elem = this.ItemContainerGenerator.ContainerFromItem(item);
                if (elem != null) {
                    if (elem is DockElement) {
                        DockElement element = (elem as DockElement).CreateClone();
                        target.Items.Add(element);
                    }
                    if (elem is DockItem) {
                        DockItem di = (elem as DockItem).Clone();
                        target.Items.Add(di);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns CustomRect(rows, columns, width, height) summing the minimum sizes and nesting
    /// counts of the visible siblings that follow this element in its owner. Returns default when
    /// no owner is found.
    /// </summary>
    internal CustomRect GetHostContainerSize() {
        ItemsControl itemsControl = ItemsControl;
        if (itemsControl == null)
            return default(CustomRect);

        var container = itemsControl.ItemContainerGenerator.ItemFromContainer(this);
        // Only siblings after this element's own item are counted by the reverse loops; from is
        // one past its index.
        int from = itemsControl.Items.IndexOf(container) + 1;
        // The stacking direction is the DockControl's TabDocumentLayout or the DockContainer's
        // Orientation.
        Orientation hostOrientation = itemsControl is DockControl ? (itemsControl as DockControl).TabDocumentLayout
                                        : (itemsControl as DockContainer).Orientation;

        double itemSpacing = CurrentInstance.ItemSpacing;

        double containerWidth = 0;
        double containerHeight = 0;
        double rows = 0;
        double columns = 0;
        // Here only sizes along the host orientation grow. Example with base sizes
        // (MinDockSize.Width 100), spacing 4 and a horizontal host: two later visible siblings
        // give width 208, rows 2, height 0 and columns 0.
        if (this is TabbedDocument || itemsControl is DockContainer) {
            for (int i = itemsControl.Items.Count - 1; i >= from; i--) {
                var containerItem = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]);
                if (containerItem is DockElement && !(containerItem is AutoHideWindow)) {
                    DockElement item = containerItem as DockElement;
                    if (item.IsCollapsed == false) {
                        // Inside a DockContainer every visible later element counts; directly in
                        // the DockControl only TabbedDocuments do.
                        if (itemsControl is DockContainer || item is TabbedDocument) {
                            if (hostOrientation == Orientation.Horizontal) {
                                containerWidth += item.GetMinWidthBasedOnOrientation(Orientation.Horizontal) + itemSpacing;
                                rows += item.GetItemsMaxNestingBasedOnOrientation(Orientation.Horizontal);
                            } else {
                                containerHeight += item.GetMinWidthBasedOnOrientation(Orientation.Vertical) + itemSpacing;
                                columns += item.GetItemsMaxNestingBasedOnOrientation(Orientation.Vertical);
                            }
                        }
                    }
                }
            }
        } else if (this is TabbedDocument == false) { // DockWindow
            // For a dock window, the first pass scans all documents, not only later ones.
            bool documentFound = false;
            for (int i = 0; i < itemsControl.Items.Count; i++) {
                var containerItem = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]);
                if (containerItem is DockElement && !(containerItem is AutoHideWindow)) {
                    DockElement item = containerItem as DockElement;
                    if (item.IsCollapsed == false && item is TabbedDocument) {
                        // The first visible document counts in both directions. Further documents
                        // only extend along the host orientation, and only when this element's own
                        // dock side is across it: Left/Right for a horizontal host, Top/Bottom for
                        // a vertical one.
                        if (documentFound == true) {
                            bool isDocumentTabsInLeftRightDock = this.Dock == Dock.Left || this.Dock == Dock.Right;
                            if (hostOrientation == Orientation.Horizontal && isDocumentTabsInLeftRightDock == true) {
                                containerWidth += item.GetMinWidthBasedOnOrientation(Orientation.Horizontal) + itemSpacing;
                                rows += item.GetItemsMaxNestingBasedOnOrientation(Orientation.Horizontal);
                            }
                            if (hostOrientation == Orientation.Vertical && isDocumentTabsInLeftRightDock == false) {
                                containerHeight += item.GetMinWidthBasedOnOrientation(Orientation.Vertical) + itemSpacing;
                                columns += item.GetItemsMaxNestingBasedOnOrientation(Orientation.Vertical);
                            }
                        } else {
                            containerWidth += item.GetMinWidthBasedOnOrientation(Orientation.Horizontal) + itemSpacing;
                            containerHeight += item.GetMinWidthBasedOnOrientation(Orientation.Vertical) + itemSpacing;
                            rows += item.GetItemsMaxNestingBasedOnOrientation(Orientation.Horizontal);
                            columns += item.GetItemsMaxNestingBasedOnOrientation(Orientation.Vertical);
                            documentFound = true;
                        }
                    }
                }
            }

            // Prevent docking tabs hosts width/height to be zero
            if (containerWidth == 0)
                containerWidth = (itemsControl as DockControl).MinDockSize.Width + itemSpacing;
            if (containerHeight == 0)
                containerHeight = (itemsControl as DockControl).MinDockSize.Height + itemSpacing;

            // Rows and columns start at no less than 1, so the max comparisons below never leave
            // them at zero.
            if (rows == 0)
                rows = 1;
            if (columns == 0)
                columns = 1;

            // Later Left/Right windows stack sideways and add to width and rows. Top/Bottom
            // windows span the width, so they only raise it to their own width plus spacing when
            // wider. Example: width 150, a Left window of 100 with spacing 4 gives 254, and a
            // following Top window of 100 leaves it at 254.
            for (int i = itemsControl.Items.Count - 1; i >= from; i--) {
                DockElement item = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) as DockElement;
                if (!(item is AutoHideWindow) && !(item is TabbedDocument) && item.IsCollapsed == false) {
                    double itemWidth = item.GetMinWidthBasedOnOrientation(Orientation.Horizontal);
                    int nestingRow = item.GetItemsMaxNestingBasedOnOrientation(Orientation.Horizontal);
                    if ((item.Dock == Dock.Left) || (item.Dock == Dock.Right)) {
                        containerWidth += itemWidth + itemSpacing;
                        rows += nestingRow;
                    } else {
                        if (itemWidth > containerWidth)
                            containerWidth = itemWidth + itemSpacing;
                        if (nestingRow > rows)
                            rows = nestingRow;
                    }
                }
            }
            // Mirror of the previous pass for heights: Top/Bottom windows add, while Left/Right
            // windows only raise height and columns to their own values.
            for (int i = itemsControl.Items.Count - 1; i >= from; i--) {
                DockElement item = itemsControl.ItemContainerGenerator.ContainerFromItem(itemsControl.Items[i]) as DockElement;
                if (!(item is AutoHideWindow) && !(item is TabbedDocument) && item.IsCollapsed == false) {
                    double itemHeight = item.GetMinWidthBasedOnOrientation(Orientation.Vertical);
                    int nestingDepth = item.GetItemsMaxNestingBasedOnOrientation(Orientation.Vertical);
                    if ((item.Dock == Dock.Top) || (item.Dock == Dock.Bottom)) {
                        containerHeight += itemHeight + itemSpacing;
                        columns += nestingDepth;
                    } else {
                        if (itemHeight > containerHeight)
                            containerHeight = itemHeight + itemSpacing;
                        if (nestingDepth > columns)
                            columns = nestingDepth;
                    }
                }
            }
        }
        return new CustomRect(rows, columns, containerWidth, containerHeight);
    }

    /// <summary>
    /// The base counts one level for a visible element and none for a collapsed one, whatever the
    /// orientation; it is virtual so subclasses can report deeper nesting.
    /// </summary>
    internal virtual int GetItemsMaxNestingBasedOnOrientation(Orientation orientation) {
        if (this.IsCollapsed == false)
            return 1;

        return 0;
    }

    /// <summary>
    /// The base uses the DockControl's MinDockSize.Width for both orientations. It returns 0 when
    /// the element is collapsed or no DockControl is found.
    /// </summary>
    internal virtual double GetMinWidthBasedOnOrientation(Orientation orientation) {
        if (CurrentInstance != null) {
            if (this.IsCollapsed == false)
                return CurrentInstance.MinDockSize.Width;
        }
        return 0;
    }

    internal virtual double ActualDockWidth {
        get {
            if (this.IsCollapsed == false) {
                // DockSize defaults to Size.Empty, whose dimensions are negative infinity, so an
                // element with no set size reports 250 wide and 350 high; collapsed elements
                // report 0.
                return (double.IsNaN(this.DockSize.Width) == false && double.IsInfinity(this.DockSize.Width) == false) ? this.DockSize.Width : 250;
            }
            return 0;
        }
    }

    internal virtual double ActualDockHeight {
        get {
            if (this.IsCollapsed == false) {
                return (double.IsNaN(this.DockSize.Height) == false && double.IsInfinity(this.DockSize.Height) == false) ? this.DockSize.Height : 350;
            }
            return 0;
        }
    }

    /// <summary>
    /// The field keeps what was set, while the getter replaces each NaN, infinite or zero dimension
    /// independently. Stored (0, 500) reads as (250, 500), and the default field (0, 0) reads as
    /// 250 by 350. A collapsed element always reads (0, 0).
    /// </summary>
    internal Size FloatSize {
        get {
            if (this.IsCollapsed == false) {
                double width = double.IsNaN(this.floatSize.Width) || double.IsInfinity(this.floatSize.Width) || floatSize.Width == 0 ? 250 : floatSize.Width;
                double height = double.IsNaN(this.floatSize.Height) || double.IsInfinity(this.floatSize.Height) || floatSize.Height == 0 ? 350 : floatSize.Height;
                return new Size(width, height);
            }
            return new Size(0, 0);
        }
        set {
            this.floatSize = value;
        }
    }

    internal Rect ArrangeRect {
        get { return this.arrangeRect; }
        set { this.arrangeRect = value; }
    }

    internal Rect FloatWindowRect {
        get { return this.floatWindowRect; }
        set { this.floatWindowRect = value; }
    }

    internal CustomRect ContainerRect {
        get { return this.containerRect; }
        set { this.containerRect = value; }
    }

    internal DockControl CurrentInstance {
        // Returns the cached DockControl, else searches for one and caches it only if found, so
        // the search repeats on each read until it succeeds.
        get {
            if (this.dockControl != null)
                return this.dockControl;

            DockControl dockControl = DockHelpers.FindDockControl(this);
            if (dockControl != null) {
                this.dockControl = dockControl;
                return this.dockControl;
            }

            return null;
        }
        set { this.dockControl = value; }
    }

    internal ItemsControl ItemsControl {
        // Same lazy lookup pattern as CurrentInstance, for the ItemsControl that owns this
        // element.
        get {
            if (this.itemsControl != null)
                return this.itemsControl;

            ItemsControl itemsControl = DockHelpers.FindOwnerItemsControl(this);
            if (itemsControl != null) {
                this.itemsControl = itemsControl;
                return this.itemsControl;
            }

            return null;
        }
        set { this.itemsControl = value; }
    }

    internal string Id {
        get { return this.id; }
        set { this.id = value; }
    }

    internal bool IsCollapsed {
        get { return this.isCollapsed; }
        // Notifies only on a real change, which asks the DockControl to relayout; assigning the
        // same value does nothing.
        set {
            bool prevIsCollapsed = this.isCollapsed;
            this.isCollapsed = value;
            if(value != prevIsCollapsed)
                OnElementLayoutPropertyChanged(new PropertyChangeEventArgs(this, nameof(IsCollapsed), value));
        }
    }

    internal bool PendingCollapsed {
        get { return this.pendingCollapsed; }
        set { this.pendingCollapsed = value; }
    }

    internal bool SuspendAnimation {
        get { return this.suspendAnimation; }
        set { this.suspendAnimation = value; }
    }

    internal bool AnimationInProgress {
        get { return this.animationInProgress; }
        set { this.animationInProgress = value; }
    }

    internal void PerformCollapse() {
    }

    #region Menu actions
    internal void DoAutoHideOrUnhide() {
        DoAutoHideOrUnhide(false);
    }

    /// <summary>
    /// Only DockWindowBase elements act. An AutoHideWindow gives tabs back to its CollapsedElement,
    /// or to a new DockWindow put first in the DockControl. A TabbedDocument sends its selected tab
    /// back to the element recorded for it. A plain window sends tabs to its CollapsedElement, or
    /// moves itself into the DockControl when empty.
    /// </summary>
    internal void DoAutoHideOrUnhide(bool hideAll) {
        if (!(this is DockWindowBase))
            return;

        DockWindowBase src = this as DockWindowBase;
        if (this is AutoHideWindow) {
            DockElement host = src.CollapsedElement;
            if (host == null) {
                host = new DockWindow();
                // A new host takes the source's side only when all tabs move; otherwise it keeps
                // its default Dock.
                if (!hideAll)
                    host.Dock = src.Dock;
                CurrentInstance.Items.Insert(0, host);
            } else if (!hideAll) {
                // The size is restored only to a collapsed host owned directly by the DockControl.
                if (host.IsCollapsed == true && host.ItemsControl is DockControl)
                    host.DockSize = src.DockSize;
            }

            // With hideAll, only the selected tab moves. If tabs remain, the tab selection is
            // cleared and the source stays in place.
            if (hideAll) {
                var item = src.Items[src.SelectedIndex];
                src.Items.Remove(item);
                host.Items.Add(item);
                if (src.Items.Count > 0) {
                    src.CurrentInstance.SetTabSelectedElement(null);
                    return;
                }
            } else {
                // Moving from the back and inserting at 0 keeps the order in front of the host's
                // tabs: [A, B, C] ends as [A, B, C, host tabs...].
                for (var i = src.Items.Count - 1; i >= 0; i--) {
                    var item = src.Items[i];
                    src.Items.Remove(item);
                    host.Items.Insert(0, item);
                }
            }
        } else if (this is TabbedDocument) { // Hide single doc
            var item = src.Items[src.SelectedIndex];
            // The mapping comes from DoCreateTabbedDocument and is removed once used, so a
            // document tab returns to its window at most once.
            DockElement host = src.ItemsCollapsedElements.ContainsKey(item) ? src.ItemsCollapsedElements[item] : null;
            if (host == null) {
                host = new DockWindow();
                CurrentInstance.Items.Insert(0, host);
            } else {
                src.ItemsCollapsedElements.Remove(item);
            }
            src.Items.Remove(item);
            host.Items.Add(item);
        } else {
            if (src.Items.Count == 0) { // Hide empty dock window - executed by unhide when dock window lost all items
                var host = src.ItemsControl;
                var dockControl = src.CurrentInstance;
                // The empty window itself moves to the front of the DockControl's items; a float
                // container left empty has its window closed.
                var item = host.ItemContainerGenerator.ItemFromContainer(src);
                host.Items.Remove(item);
                dockControl.Items.Insert(0, item);
                if (host is FloatDockContainer container && container.Items.Count == 0) {
                    container.ParentWindow.CloseWindow();
                }
            } else {

                DockElement host = src.CollapsedElement;
                if (host == null) {
                    host = new DockWindow();
                    if (!hideAll)
                        host.Dock = src.Dock;
                    CurrentInstance.Items.Insert(0, host);
                } else if (!hideAll) {
                    // Unlike the auto-hide branch, the size is restored to any collapsed host,
                    // whatever owns it.
                    if (host.IsCollapsed == true)
                        host.DockSize = src.DockSize;
                }

                if (hideAll) {
                    var item = src.Items[src.SelectedIndex];
                    src.Items.Remove(item);
                    host.Items.Add(item);
                    if (src.Items.Count > 0) {
                        src.CurrentInstance.SetTabSelectedElement(null);
                        return;
                    }
                } else {
                    // Tabs are moved from the back and each is inserted where the host's items
                    // ended, which keeps their order after the host's own tabs.
                    var at = host.Items.Count;
                    for (var i = src.Items.Count - 1; i >= 0; i--) {
                        var item = src.Items[i];
                        src.Items.Remove(item);
                        host.Items.Insert(at, item);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the selected tab of an AutoHideWindow or DockWindow into the first TabbedDocument
    /// among the DockControl's items, appending a new one if none exists. It also records in
    /// ItemsCollapsedElements where the tab came from, which DoAutoHideOrUnhide later reads.
    /// </summary>
    internal void DoCreateTabbedDocument() {
        if (this is AutoHideWindow) {
            var container = this.CurrentInstance;
            var hideHost = this as AutoHideWindow;
            if (container == null)
                return;
            TabbedDocument tabbedDoc = null;
            foreach (var item in container.Items) {
                var elem = container.ItemContainerGenerator.ContainerFromItem(item);
                if (elem is TabbedDocument) {
                    tabbedDoc = elem as TabbedDocument;
                    break;
                }
            }
            if (tabbedDoc == null) {
                tabbedDoc = new TabbedDocument();
                container.Items.Add(tabbedDoc);
            }
            var currentHostItem = hideHost.Items[hideHost.SelectedIndex];
            // Without a CollapsedElement nothing is recorded, so hiding the tab later creates a
            // new DockWindow for it.
            if (hideHost.CollapsedElement != null) {
                tabbedDoc.ItemsCollapsedElements[currentHostItem] = hideHost.CollapsedElement;
            }
            hideHost.Items.Remove(currentHostItem);
            tabbedDoc.Items.Add(currentHostItem);
        }
        if (this is DockWindow) {
            var container = this.CurrentInstance;
            var assistantWindow = this as DockWindow;
            if (assistantWindow.Items.Count == 0)
                return;
            TabbedDocument tabbedDoc = null;
            foreach (var item in container.Items) {
                var elem = container.ItemContainerGenerator.ContainerFromItem(item);
                if (elem is TabbedDocument) {
                    tabbedDoc = elem as TabbedDocument;
                    break;
                }
            }
            if (tabbedDoc == null) {
                tabbedDoc = new TabbedDocument();
                container.Items.Add(tabbedDoc);
            }

            var currentHostItem = assistantWindow.Items[assistantWindow.SelectedIndex];
            if (container == null || currentHostItem == null)
                return;
            // For a DockWindow the window itself is recorded, so hiding the document tab returns
            // it there.
            tabbedDoc.ItemsCollapsedElements[currentHostItem] = assistantWindow;

            assistantWindow.Items.Remove(currentHostItem);
            tabbedDoc.Items.Add(currentHostItem);
        }
    }

    /// <summary>
    /// Replaces a DockWindow's content with a new AutoHideWindow on the same side. The new window's
    /// CollapsedElement points back here so unhiding can return the tabs. Nothing happens while the
    /// parent float window animates.
    /// </summary>
    internal void DoAutoHide() {
        if (IsParentAnimationInProgress)
            return;

        if (this is DockWindow) {
            var dockControl = CurrentInstance;
            AutoHideWindow hideHost = new AutoHideWindow();
            hideHost.Dock = DockHelpers.GetDockSide(this);
            if (ItemsControl is DockControl) {
                // DockSize is carried over only when this window sits directly in the DockControl.
                hideHost.DockSize = this.DockSize;
            }
            hideHost.CollapsedElement = this;
            dockControl.Items.Add(hideHost);
            dockControl.UpdateControl();
            this.SuspendAnimation = true;
            // Move hosted items to new autohide window
            for (var i = this.Items.Count - 1; i >= 0; i--) {
                var item = this.Items[i];
                this.Items.Remove(item);
                hideHost.Items.Insert(0, item);
            }
            // Animations are off only around setting IsOpen, and are re-enabled before
            // DoOpenCloseAnimation is called directly.
            if (dockControl.EnableAnimations) {
                dockControl.EnableAnimations = false;
                hideHost.IsOpen = true;
                dockControl.EnableAnimations = true;
                hideHost.DoOpenCloseAnimation();
            }
        }
    }

    /// <summary>
    /// Closes the selected tab after DockControl.OnClosing agrees; with no DockControl found the
    /// close goes ahead. An empty window removes itself through DockHelpers.RemoveElement, with
    /// SuspendAnimation set only for that call.
    /// </summary>
    internal void DoClose() {
        var dockWindowBase = this as DockWindowBase;
        if (dockWindowBase != null) {
            if (IsParentAnimationInProgress == false) {
                var closeAllowed = true;
                if (CurrentInstance != null) {
                    closeAllowed = CurrentInstance.OnClosing(dockWindowBase.SelectedItem);
                }
                if (closeAllowed) {
                    if (dockWindowBase.Items.Count > 0) {
                        dockWindowBase.Items.Remove(dockWindowBase.Items[dockWindowBase.SelectedIndex]);
                    } else {
                        dockWindowBase.SuspendAnimation = true;
                        DockHelpers.RemoveElement(dockWindowBase);
                        dockWindowBase.SuspendAnimation = false;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Removes every tab that is not the same object as exclude, walking backwards so removals
    /// don't shift the indexes still to visit; if exclude isn't among the tabs, all are removed.
    /// </summary>
    internal void HideOtherTabs(object exclude) {
        if (this is DockWindowBase) {
            var dock = this as DockWindowBase;
            for (int i = dock.Items.Count - 1; i >= 0; i--) {
                if (dock.Items[i] != exclude)
                    dock.Items.Remove(dock.Items[i]);
            }
        }
    }
    #endregion

    internal bool IsParentAnimationInProgress {
        get {
            // True only inside a FloatWindow whose AnimationInProgress is set; elements in any
            // other window, or in none, report false.
            var parentWnd = Window.GetWindow(this) as FloatWindow;
            if (parentWnd != null) {
                if (parentWnd.AnimationInProgress)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Opens element context menu.
    /// </summary>
    internal void OpenContextMenu(UIElement element, PlacementMode mode) {
        if (IsParentAnimationInProgress)
            return;

        // Handlers are detached from the old items before clearing, since the same ContextMenu is
        // reused on every opening.
        foreach (var item in contextMenu.Items) {
            if (item is MenuItem) {
                (item as MenuItem).Click -= menuItem_Click;
            }
        }
        contextMenu.Items.Clear();

        // Other elements get 5 entries (indices 0 to 4). A TabbedDocument gets 7, or 8 or 9 when
        // it holds more than one tab; 9 applies when fewer than two TabbedDocuments exist in the
        // DockControl. Example: the only document, with 3 tabs, gets all 9 entries.
        int menuItems = 5;
        int actualTabbedDocumentsCount = 0;
        if (this is TabbedDocument) {
            foreach (var item in CurrentInstance.Items) {
                if (CurrentInstance.ItemContainerGenerator.ContainerFromItem(item) is TabbedDocument)
                    actualTabbedDocumentsCount++;
            }

            var td = this as TabbedDocument;
            if (actualTabbedDocumentsCount < 2)
                menuItems = td.Items.Count > 1 ? 9 : 7;
            else
                menuItems = td.Items.Count > 1 ? 8 : 7;
        }

        Image vertIco = new Image();
        vertIco.Source = new BitmapImage(new Uri("/icons/vert.png", UriKind.RelativeOrAbsolute));

        Image horizIco = new Image();
        horizIco.Source = new BitmapImage(new Uri("/icons/horiz.png", UriKind.RelativeOrAbsolute));

        // Entries 5 and 6 and the separator at 5 are inserted at 0, so a full menu reads: Close
        // All, Close Others, separator, Auto Hide, Close, New Tabbed Document, Auto Hide All, Size
        // Mode, separator, then the layout entries.
        for (var i = 0; i < menuItems; i++) {
            MenuItem noTabsMenuItem = new MenuItem();
            noTabsMenuItem.Click += menuItem_Click;
            noTabsMenuItem.Padding = new Thickness(4, 4, 0, 0);

            if (i == 0) {
                noTabsMenuItem.Header = "Auto Hide";
                // Auto Hide is disabled inside a FloatDockContainer.
                if (this.ItemsControl is FloatDockContainer)
                    noTabsMenuItem.IsEnabled = false;
            }

            if (i == 1) {
                noTabsMenuItem.Header = "Close";
                var thisElement = this as DockElement;
                if (thisElement is DockWindow) {
                    // A DockWindow's Close is enabled only in a FloatWindow whose header is not
                    // Visible.
                    var window = Window.GetWindow(this);
                    if (window is FloatWindow == false || (window as FloatWindow).HeaderVisibility == Visibility.Visible)
                        noTabsMenuItem.IsEnabled = false;
                }
            }

            if (i == 2) {
                noTabsMenuItem.Header = "New Tabbed Document";
                var thisElement = this as DockElement;
                if (thisElement is TabbedDocument)
                    noTabsMenuItem.IsEnabled = false;

                if (thisElement is DockWindow && this.Items.Count == 0) {
                    noTabsMenuItem.IsEnabled = false;
                }
            }

            if (i == 3) {
                noTabsMenuItem.Header = "Auto Hide All";
                var thisElement = this as DockElement;
                if (thisElement is AutoHideWindow || thisElement is TabbedDocument)
                    noTabsMenuItem.IsEnabled = false;

                if (thisElement is DockWindow && this.Items.Count == 0) {
                    noTabsMenuItem.IsEnabled = false;
                }
            }

            if (i == 4) {
                noTabsMenuItem.Header = "Size Mode";
            }

            if (i == 5) {
                noTabsMenuItem.Header = "Close Others";
                if (this.Items.Count < 2)
                    noTabsMenuItem.IsEnabled = false;

                contextMenu.Items.Insert(0, new Separator());
            }

            if (i == 6) {
                noTabsMenuItem.Header = "Close All";
            }

            if (i == 7) {
                contextMenu.Items.Add(new Separator());
                // With several documents this single layout entry shows the DockControl's current
                // TabDocumentLayout name.
                if (actualTabbedDocumentsCount < 2) {
                    noTabsMenuItem.Header = "Horizontal";
                    noTabsMenuItem.Icon = vertIco;
                } else {
                    if (CurrentInstance.TabDocumentLayout == Orientation.Horizontal) {
                        noTabsMenuItem.Header = "Horizontal";
                        noTabsMenuItem.Icon = vertIco;
                    } else {
                        noTabsMenuItem.Header = "Vertical";
                        noTabsMenuItem.Icon = horizIco;
                    }
                }
            }

            if (i == 8) {
                noTabsMenuItem.Header = "Vertical";
                noTabsMenuItem.Icon = horizIco;
            }

            if (i >= 5 && i <= 6)
                contextMenu.Items.Insert(0, noTabsMenuItem);
            else
                contextMenu.Items.Add(noTabsMenuItem);
        }
        contextMenu.Placement = mode;
        contextMenu.PlacementTarget = element;
        contextMenu.IsOpen = true;
    }

    /// <summary>
    /// Dispatches on the header text, so each string compared here has to match the headers set in
    /// OpenContextMenu exactly.
    /// </summary>
    private void menuItem_Click(object sender, RoutedEventArgs e) {
        var header = (sender as MenuItem).Header as string;
        if (header == "Float") {
            if (this is DockWindowBase) {
                var src = this as DockWindowBase;
                dockControl.DoHostFloat(src, src.SelectedIndex, new Point(-1, -1));
            }
        }
        if (header == "Auto Hide") {
            // On an AutoHideWindow, Auto Hide passes true, which sends only the selected tab back;
            // elsewhere all tabs move.
            if (this is AutoHideWindow) {
                this.DoAutoHideOrUnhide(true);
            } else {
                this.DoAutoHideOrUnhide();
            }
        }
        if (header == "New Tabbed Document") {
            this.DoCreateTabbedDocument();
        }
        if (header == "Auto Hide All") {
            this.DoAutoHide();
        }
        if (header == "Close" || header == "Close All") {
            // Close All closes the selected tab in turn until no tab is left or one stays open.
            int count;
            do {
                count = this.Items.Count;
                this.DoClose();
            } while (header == "Close All" && this.Items.Count > 0 && this.Items.Count < count);
        }
        if (header == "Close Others") {
            // The tab kept is the selected one of the DockControl's active TabbedDocument, while
            // the removal runs on this element's tabs.
            var tabbedDocumentActiveTab = this.CurrentInstance.ActiveElement as TabbedDocument;
            if (tabbedDocumentActiveTab != null) {
                this.HideOtherTabs(tabbedDocumentActiveTab.Items[tabbedDocumentActiveTab.SelectedIndex]);
            }
        }
        if (header == "Vertical" || header == "Horizontal") {
            // "Vertical" sets TabDocumentLayout to Horizontal and "Horizontal" sets it to
            // Vertical.
            if (header == "Vertical") {
                this.CurrentInstance.TabDocumentLayout = Orientation.Horizontal;
            } else {
                this.CurrentInstance.TabDocumentLayout = Orientation.Vertical;
            }

            // The active document's selected tab is split off into a new TabbedDocument appended
            // to the DockControl.
            var tabbedDocumentActiveTab = this.CurrentInstance.ActiveElement as TabbedDocument;
            if (tabbedDocumentActiveTab != null) {
                var dock = this.CurrentInstance;
                int currentSelectedTabIndex = tabbedDocumentActiveTab.SelectedIndex;
                var currentItem = tabbedDocumentActiveTab.Items[currentSelectedTabIndex];
                tabbedDocumentActiveTab.Items.Remove(currentItem);
                var newTab = new TabbedDocument();
                newTab.Items.Add(currentItem);
                dock.Items.Add(newTab);
            }
        }
    }

    /// <summary>
    /// Refreshes the cached owner items control and dock control.
    /// </summary>
    protected override void OnVisualParentChanged(DependencyObject oldParent) {
        base.OnVisualParentChanged(oldParent);
        // Owners are re-resolved at once after re-parenting, so cached owners never refer to a
        // former parent; they become null if none is found.
        itemsControl = DockHelpers.FindOwnerItemsControl(this);
        dockControl = DockHelpers.FindDockControl(this);
    }

    #region Dependency properties
    /// <summary>
    /// Shared callback for Dock and DockSize. OnElementLayoutPropertyChanged ignores the arguments
    /// and only calls UpdateControl when a DockControl resolves.
    /// </summary>
    internal static void OnDockPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        (d as DockElement).OnElementLayoutPropertyChanged(new PropertyChangeEventArgs((DockElement)d,e.Property.Name,e.NewValue));
    }

    internal void OnElementLayoutPropertyChanged(PropertyChangeEventArgs args) {
        if (this.CurrentInstance != null)
            this.CurrentInstance.UpdateControl();
    }
    #endregion
}
