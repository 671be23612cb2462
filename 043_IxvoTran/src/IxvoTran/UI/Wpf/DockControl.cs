using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Licensing;
using LicenseManager = IxvoTran.Licensing.LicenseManager;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Hosts dock windows at its sides, tabbed documents in the space they leave, and auto-hide
    /// windows as tab strips along its edges. Tabs are dragged out into floating windows and docked
    /// again on the drag guides; the splitters between elements resize them.
    /// </summary>
    public class DockControl : ItemsControl
    {
        static ReleaseDateAttribute releaseDate;

        string licenseKey;
        bool licensed;
        Rect dockRect;
        Rect fillRect;
        DockElement activeElement;

        // Resizing through a splitter.
        DockElement resizeElement;
        DockElement resizeNextElement;
        Point resizeStart;
        Size resizeStartSize;
        Size resizeNextStartSize;
        double resizeFactor;

        // Moving a floating window over the drag guides.
        FloatWindow movingWindow;
        DockWindowBase dropTarget;
        SideHandlers sideHandlers;
        DockingHandlers dockingHandlers;
        Popup sideHandlersPopup;
        Popup dockingHandlersPopup;

        /// <summary>
        /// Set while the control itself rearranges its elements; floating windows then leave their
        /// headers as they are.
        /// </summary>
        internal bool locked;

        static DockControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DockControl), new FrameworkPropertyMetadata(typeof(DockControl)));
            ItemsPanelProperty.OverrideMetadata(typeof(DockControl), new FrameworkPropertyMetadata(
                new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockItemsPanel)))));
        }

        #region Dependency properties

        /// <summary>
        /// Identifies the ItemSpacing dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemSpacingProperty =
            DependencyProperty.Register(nameof(ItemSpacing), typeof(double), typeof(DockControl),
            new PropertyMetadata(4.0, OnLayoutPropertyChanged));

        /// <summary>
        /// Identifies the MinDockSize dependency property.
        /// </summary>
        public static readonly DependencyProperty MinDockSizeProperty =
            DependencyProperty.Register(nameof(MinDockSize), typeof(Size), typeof(DockControl),
            new PropertyMetadata(new Size(50, 50), OnLayoutPropertyChanged));

        /// <summary>
        /// Identifies the TabDocumentLayout dependency property.
        /// </summary>
        public static readonly DependencyProperty TabDocumentLayoutProperty =
            DependencyProperty.Register(nameof(TabDocumentLayout), typeof(Orientation), typeof(DockControl),
            new PropertyMetadata(Orientation.Horizontal, OnLayoutPropertyChanged));

        /// <summary>
        /// Identifies the EnableAnimations dependency property.
        /// </summary>
        public static readonly DependencyProperty EnableAnimationsProperty =
            DependencyProperty.Register(nameof(EnableAnimations), typeof(bool), typeof(DockControl),
            new PropertyMetadata(true));

        /// <summary>
        /// Identifies the DefaultFloatOffset dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultFloatOffsetProperty =
            DependencyProperty.Register(nameof(DefaultFloatOffset), typeof(double), typeof(DockControl),
            new PropertyMetadata(3.0));

        /// <summary>
        /// Identifies the InnerHandlersStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty InnerHandlersStyleProperty =
            DependencyProperty.Register(nameof(InnerHandlersStyle), typeof(Style), typeof(DockControl));

        /// <summary>
        /// Identifies the SideHandlersStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty SideHandlersStyleProperty =
            DependencyProperty.Register(nameof(SideHandlersStyle), typeof(Style), typeof(DockControl));

        /// <summary>
        /// Identifies the FloatWindowStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty FloatWindowStyleProperty =
            DependencyProperty.Register(nameof(FloatWindowStyle), typeof(Style), typeof(DockControl));

        /// <summary>
        /// Identifies the DockContainerStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty DockContainerStyleProperty =
            DependencyProperty.Register(nameof(DockContainerStyle), typeof(Style), typeof(DockControl));

        /// <summary>
        /// Gets or sets the gap between dock elements, which is also the splitter width.
        /// </summary>
        public double ItemSpacing
        {
            get { return (double)GetValue(ItemSpacingProperty); }
            set { SetValue(ItemSpacingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the smallest size of a dock element.
        /// </summary>
        public Size MinDockSize
        {
            get { return (Size)GetValue(MinDockSizeProperty); }
            set { SetValue(MinDockSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether several tabbed documents are placed side by side (horizontal) or
        /// one above the other (vertical).
        /// </summary>
        public Orientation TabDocumentLayout
        {
            get { return (Orientation)GetValue(TabDocumentLayoutProperty); }
            set { SetValue(TabDocumentLayoutProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether closing, floating and auto-hide windows are animated.
        /// </summary>
        public bool EnableAnimations
        {
            get { return (bool)GetValue(EnableAnimationsProperty); }
            set { SetValue(EnableAnimationsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the resize border of floating windows.
        /// </summary>
        public double DefaultFloatOffset
        {
            get { return (double)GetValue(DefaultFloatOffsetProperty); }
            set { SetValue(DefaultFloatOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the drag guides shown over a dock window.
        /// </summary>
        public Style InnerHandlersStyle
        {
            get { return (Style)GetValue(InnerHandlersStyleProperty); }
            set { SetValue(InnerHandlersStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the drag guides shown at the sides of the control.
        /// </summary>
        public Style SideHandlersStyle
        {
            get { return (Style)GetValue(SideHandlersStyleProperty); }
            set { SetValue(SideHandlersStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of floating windows.
        /// </summary>
        public Style FloatWindowStyle
        {
            get { return (Style)GetValue(FloatWindowStyleProperty); }
            set { SetValue(FloatWindowStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the containers of floating windows.
        /// </summary>
        public Style DockContainerStyle
        {
            get { return (Style)GetValue(DockContainerStyleProperty); }
            set { SetValue(DockContainerStyleProperty, value); }
        }

        private static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DockControl).UpdateControl();
        }

        #endregion

        #region Licensing

        /// <summary>
        /// Gets or sets the licence key of the control.
        /// </summary>
        public string LicenseKey
        {
            get { return licenseKey; }
            set
            {
                if (licenseKey == value)
                    return;
                licenseKey = value;
                LicenseManager.AddLicense(value);
                licensed = false;
                UpdateControl();
            }
        }

        /// <summary>
        /// Checks the licence keys against this assembly's release date; the result is kept once
        /// it is valid.
        /// </summary>
        internal bool IsLicensed
        {
            get
            {
                if (!licensed)
                {
                    if (releaseDate == null)
                        releaseDate = (ReleaseDateAttribute)Attribute.GetCustomAttribute(
                            typeof(DockControl).Assembly, typeof(ReleaseDateAttribute));
                    licensed = LicenseManager.CheckLicense(releaseDate.ToDateTime(), "IxvoTran.UI.Wpf") == KeyValidity.Valid;
                }
                return licensed;
            }
        }

        internal bool IsDesignMode
        {
            get { return DesignerProperties.GetIsInDesignMode(this); }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Occurs when the layout of the dock elements changed; the items panels lay out again.
        /// </summary>
        internal event EventHandler<PropertyChangeEventArgs> PropertyChanged;

        /// <summary>
        /// While set, layout changes don't lay out the items panels.
        /// </summary>
        internal bool SuppressPropertyChanged { get; set; }

        /// <summary>
        /// The area left after the auto-hide strips, in items panel coordinates.
        /// </summary>
        internal Rect DockRect
        {
            get { return dockRect; }
            set { dockRect = value; }
        }

        /// <summary>
        /// The area left after the docked windows, which the tabbed documents share.
        /// </summary>
        internal Rect FillRect
        {
            get { return fillRect; }
            set { fillRect = value; }
        }

        /// <summary>
        /// Lays out the dock elements again, here and in the floating windows.
        /// </summary>
        internal void UpdateControl()
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangeEventArgs(this, "Layout", null));
        }

        /// <inheritdoc/>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DockElement;
        }

        /// <inheritdoc/>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DockWindow();
        }

        /// <inheritdoc/>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateControl();
        }

        #endregion

        #region Activation and closing

        /// <summary>
        /// Occurs before a tab is closed; setting Cancel keeps it open.
        /// </summary>
        public event EventHandler<ItemClosingEventArgs> ItemClosing;

        /// <summary>
        /// Gets the active dock element.
        /// </summary>
        public DockElement ActiveElement
        {
            get { return activeElement; }
        }

        /// <summary>
        /// Makes the specified element the active one.
        /// </summary>
        internal void SetActiveContainer(DockElement element)
        {
            if (activeElement == element)
                return;

            if (activeElement != null)
                activeElement.IsActive = false;
            activeElement = element;
            if (element != null)
                element.IsActive = true;
        }

        /// <summary>
        /// Opens the specified auto-hide window and closes the others; null closes all.
        /// </summary>
        internal void SetTabSelectedElement(DockElement element)
        {
            List<AutoHideWindow> windows = new List<AutoHideWindow>();
            DockHelpers.CollectAutoHideWindows(this, windows);
            foreach (AutoHideWindow window in windows)
                window.IsOpen = window == element;
        }

        /// <summary>
        /// Raises ItemClosing for the tab and tells whether it may close.
        /// </summary>
        internal bool OnClosing(DockItem item)
        {
            ItemClosingEventArgs e = new ItemClosingEventArgs(item);
            if (item != null)
                e.Container = item.Window;
            if (ItemClosing != null)
                ItemClosing(this, e);
            return !e.Cancel;
        }

        /// <inheritdoc/>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            HandlePreviewMouseDown(e, this);
        }

        /// <summary>
        /// Handles a press in the control or in one of its floating windows: a press on a splitter
        /// starts resizing; any other press activates the window under it and closes the open
        /// auto-hide windows but the one pressed.
        /// </summary>
        internal void HandlePreviewMouseDown(MouseButtonEventArgs e, ItemsControl root)
        {
            if (movingWindow != null || resizeElement != null)
                return;

            Visual relative = root is FloatDockContainer ? (Visual)(root as FloatDockContainer).ParentWindow : this;
            DockElement splitter = e.ChangedButton == MouseButton.Left ? GetDockWindowAt(e.GetPosition((IInputElement)relative), relative) : null;
            if (splitter != null)
            {
                BeginResizing(splitter, e);
                e.Handled = true;
                return;
            }

            DockWindowBase window = FindAncestor<DockWindowBase>(e.OriginalSource as DependencyObject);
            if (window != null)
                SetActiveContainer(window);
            SetTabSelectedElement(window as AutoHideWindow);
        }

        private static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
            {
                DependencyObject parent = element is Visual ? VisualTreeHelper.GetParent(element) : null;
                element = parent ?? LogicalTreeHelper.GetParent(element);
            }
            return element as T;
        }

        #endregion

        #region Splitters

        /// <summary>
        /// Finds the element whose splitter (the gap after it, see
        /// <see cref="DockHelpers.GetInsertionMarkerRect"/>) lies under the point.
        /// </summary>
        internal DockElement GetDockWindowAt(Point point, Visual relative)
        {
            ItemsControl root = relative is FloatWindow ? (relative as FloatWindow).FloatContainer : this;
            return GetDockWindowAt(root, point, relative);
        }

        private DockElement GetDockWindowAt(ItemsControl parent, Point point, Visual relative)
        {
            foreach (object item in parent.Items)
            {
                DockElement element = DockHelpers.GetDockElement(item, parent);
                if (element == null || element.IsCollapsed || !relative.IsAncestorOf(element))
                    continue;

                Rect marker = DockHelpers.GetInsertionMarkerRect(element, relative);
                if (!marker.IsEmpty && marker.Contains(point))
                    return element;

                if (element is DockContainer)
                {
                    DockElement inner = GetDockWindowAt(element, point, relative);
                    if (inner != null)
                        return inner;
                }
            }
            return null;
        }

        /// <summary>
        /// The cursor over the splitter of the element: across the direction in which the splitter
        /// moves it.
        /// </summary>
        internal Cursor GetIndicatorCursor(DockElement element)
        {
            return IsHorizontalSplitter(element) ? Cursors.SizeWE : Cursors.SizeNS;
        }

        /// <summary>
        /// Tells whether the splitter after the element moves left and right.
        /// </summary>
        private bool IsHorizontalSplitter(DockElement element)
        {
            if (element.ItemsControl is DockContainer)
                return (element.ItemsControl as DockContainer).Orientation == Orientation.Horizontal;
            if (element is TabbedDocument)
                return TabDocumentLayout == Orientation.Horizontal;
            return element.Dock == Dock.Left || element.Dock == Dock.Right;
        }

        /// <summary>
        /// Tells whether the element shares its space with the elements after it in proportion to
        /// their dock sizes (documents and the elements of a container), rather than taking its own.
        /// </summary>
        private static bool IsProportional(DockElement element)
        {
            return element.ItemsControl is DockContainer || element is TabbedDocument;
        }

        private void BeginResizing(DockElement element, MouseButtonEventArgs e)
        {
            resizeElement = element;
            resizeStart = Mouse.GetPosition(this);
            resizeStartSize = element.ArrangeRect.Size;
            resizeNextElement = null;

            if (IsProportional(element))
            {
                // Dock sizes of proportional elements are shares, not pixels: the factor turns a
                // move in pixels into a change of share.
                resizeNextElement = DockHelpers.GetNextDocumentElement(element);
                Size dockExtent = DockHelpers.GetDockExtent(element);
                Size actualExtent = DockHelpers.GetActualExtent(element);
                bool horizontal = IsHorizontalSplitter(element);
                double actual = horizontal ? actualExtent.Width : actualExtent.Height;
                resizeFactor = actual > 0 ? (horizontal ? dockExtent.Width : dockExtent.Height) / actual : 1;
                resizeStartSize = new Size(element.ActualDockWidth, element.ActualDockHeight);
                if (resizeNextElement != null)
                    resizeNextStartSize = new Size(resizeNextElement.ActualDockWidth, resizeNextElement.ActualDockHeight);
            }

            CaptureMouse();
        }

        private void ResizeTo(Point position)
        {
            bool horizontal = IsHorizontalSplitter(resizeElement);
            double delta = horizontal ? position.X - resizeStart.X : position.Y - resizeStart.Y;
            double min = horizontal ? MinDockSize.Width : MinDockSize.Height;

            if (IsProportional(resizeElement))
            {
                if (resizeNextElement == null)
                    return;

                // The share moves from the next element to this one, and neither gets below its
                // minimum.
                double share = delta * resizeFactor;
                double first = horizontal ? resizeStartSize.Width : resizeStartSize.Height;
                double second = horizontal ? resizeNextStartSize.Width : resizeNextStartSize.Height;
                double minShare = min * resizeFactor;
                share = Math.Max(minShare - first, Math.Min(second - minShare, share));
                resizeElement.DockSize = horizontal ?
                    new Size(first + share, resizeStartSize.Height) : new Size(resizeStartSize.Width, first + share);
                resizeNextElement.DockSize = horizontal ?
                    new Size(second - share, resizeNextStartSize.Height) : new Size(resizeNextStartSize.Width, second - share);
            }
            else
            {
                // A window docked right or at the bottom grows when the splitter moves towards the
                // opposite side.
                if (resizeElement.Dock == Dock.Right || resizeElement.Dock == Dock.Bottom)
                    delta = -delta;
                resizeElement.DockSize = horizontal ?
                    new Size(Math.Max(min, resizeStartSize.Width + delta), resizeStartSize.Height) :
                    new Size(resizeStartSize.Width, Math.Max(min, resizeStartSize.Height + delta));
            }
        }

        #endregion

        #region Floating and docking

        /// <summary>
        /// Takes the tab at the index out of the window into a new floating window. With an offset
        /// of (-1, -1) the window opens where the tab's window was; otherwise it opens under the
        /// pointer, at that offset from its corner, and follows the pointer until it is released.
        /// </summary>
        internal void DoHostFloat(DockWindowBase source, int index, Point offset)
        {
            if (source == null || index < 0 || index >= source.Items.Count || movingWindow != null)
                return;

            Rect sourceBounds = DockHelpers.ToLogicalRect(DockHelpers.GetBoundsFrom(source, null), this);
            Point pointer = PointerOnScreen();
            Size size = source.FloatSize;

            object item = source.Items[index];
            source.Items.Remove(item);
            DockWindow host = new DockWindow();
            host.Items.Add(item);
            host.FloatSize = size;

            FloatWindow window = new FloatWindow(this);
            window.FloatContainer.Items.Add(host);
            window.FloatSize = size;
            window.Width = size.Width + window.ContentOffset * 2;
            window.Height = size.Height + window.ContentOffset * 2;

            bool follow = offset.X >= 0 && offset.Y >= 0;
            window.Left = follow ? pointer.X - offset.X : sourceBounds.Left;
            window.Top = follow ? pointer.Y - offset.Y : sourceBounds.Top;
            window.DownPoint = follow ? offset : new Point();

            DockHelpers.AnimateFloatShow(window);
            SetActiveContainer(host);

            // A floating window whose last tab was taken out closes.
            if (source.Items.Count == 0 && Window.GetWindow(source) is FloatWindow)
                DockHelpers.RemoveElement(source);
            UpdateControl();

            if (follow)
                BeginMoving(window);
        }

        /// <summary>
        /// Moves the floating window with the pointer until the button is released; releasing it
        /// over a drag guide docks the window's content there.
        /// </summary>
        internal void BeginMoving(FloatWindow window)
        {
            movingWindow = window;
            CaptureMouse();
        }

        private Point PointerOnScreen()
        {
            return DockHelpers.ToLogicalPoint(PointToScreen(Mouse.GetPosition(this)), this);
        }

        private void MoveTo(FloatWindow window)
        {
            Point pointer = PointerOnScreen();
            window.Left = pointer.X - window.DownPoint.X;
            window.Top = pointer.Y - window.DownPoint.Y;
            window.ShowHandlers = true;
            ShowHandlers(window);
        }

        /// <summary>
        /// Shows the side guides over the control and the inner guides over the dock window under
        /// the pointer.
        /// </summary>
        private void ShowHandlers(FloatWindow window)
        {
            // The guides are drawn by their styles alone (theme parts); without them the window
            // only floats.
            if (SideHandlersStyle == null || InnerHandlersStyle == null)
                return;

            if (sideHandlers == null)
            {
                sideHandlers = new SideHandlers(this, window);
                sideHandlersPopup = new Popup { Child = sideHandlers, AllowsTransparency = true, IsHitTestVisible = false,
                    PlacementTarget = this, Placement = PlacementMode.Relative };
                dockingHandlers = new DockingHandlers(this, window);
                dockingHandlersPopup = new Popup { Child = dockingHandlers, AllowsTransparency = true, IsHitTestVisible = false,
                    Placement = PlacementMode.Center };
            }

            sideHandlers.Width = ActualWidth;
            sideHandlers.Height = ActualHeight;
            sideHandlersPopup.IsOpen = true;
            sideHandlers.ShowHandlers();

            DockWindowBase target = null;
            HitTestResult hit = VisualTreeHelper.HitTest(this, Mouse.GetPosition(this));
            if (hit != null)
                target = FindAncestor<DockWindowBase>(hit.VisualHit);
            if (target is AutoHideWindow)
                target = null;

            dropTarget = target;
            window.HitControl = target;
            if (target != null)
            {
                dockingHandlers.TabDockVisibility = true;
                dockingHandlersPopup.PlacementTarget = target;
                dockingHandlersPopup.IsOpen = true;
            }
            else
                dockingHandlersPopup.IsOpen = false;
        }

        private void HideHandlers()
        {
            if (sideHandlersPopup != null)
            {
                sideHandlers.HideHandlers();
                sideHandlersPopup.IsOpen = false;
                dockingHandlersPopup.IsOpen = false;
            }
        }

        private void EndMoving()
        {
            FloatWindow window = movingWindow;
            movingWindow = null;
            ReleaseMouseCapture();

            string guide = "";
            if (window.ShowHandlers && sideHandlers != null)
            {
                if (dropTarget != null && dockingHandlersPopup.IsOpen)
                    guide = dockingHandlers.GetIndicatedHandlerName();
                if (guide == "")
                    guide = sideHandlers.GetIndicatedHandlerName();
            }
            HideHandlers();
            window.ShowHandlers = false;
            window.PreviewMessage = guide;

            if (guide != "")
                DockFloatWindow(window, dropTarget, guide);
            dropTarget = null;
        }

        /// <summary>
        /// Moves the content of the floating window into the control: at a side of the control
        /// (the side guides), beside the target window (the outer inner guides) or into the target
        /// window's tabs (the centre guide). The floating window then closes.
        /// </summary>
        private void DockFloatWindow(FloatWindow window, DockWindowBase target, string guide)
        {
            FloatDockContainer container = window.FloatContainer;
            locked = true;
            try
            {
                if (guide == "PART_DockCenter" && target != null)
                {
                    List<DockWindowBase> windows = new List<DockWindowBase>();
                    DockHelpers.CollectWindows(container, windows);
                    foreach (DockWindowBase source in windows)
                    {
                        while (source.Items.Count > 0)
                        {
                            object item = source.Items[0];
                            source.Items.Remove(item);
                            target.Items.Add(item);
                        }
                    }
                    SetActiveContainer(target);
                }
                else
                {
                    DockElement content = TakeContent(container, window.FloatSize);
                    Dock side = GuideSide(guide);

                    if (guide.StartsWith("PART_DockSide") || target == null)
                    {
                        // Docked outermost, along the whole side of the control.
                        content.Dock = side;
                        Items.Insert(0, content);
                    }
                    else
                        DockBeside(content, target, side);

                    SetActiveContainer(content);
                }
            }
            finally
            {
                locked = false;
            }

            window.CloseWindow();
            UpdateControl();
        }

        /// <summary>
        /// Takes the elements out of the floating window's container: the only one itself, or
        /// several in a new container of the same orientation.
        /// </summary>
        private static DockElement TakeContent(FloatDockContainer container, Size floatSize)
        {
            List<object> items = container.Items.Cast<object>().ToList();
            container.Items.Clear();

            DockElement content;
            if (items.Count == 1 && items[0] is DockElement)
                content = items[0] as DockElement;
            else
            {
                DockContainer group = new DockContainer { Orientation = container.Orientation };
                foreach (object item in items)
                    group.Items.Add(item);
                content = group;
            }
            content.DockSize = floatSize;
            return content;
        }

        private static Dock GuideSide(string guide)
        {
            if (guide.EndsWith("Left"))
                return Dock.Left;
            if (guide.EndsWith("Top"))
                return Dock.Top;
            if (guide.EndsWith("Right"))
                return Dock.Right;
            return Dock.Bottom;
        }

        /// <summary>
        /// Places the element beside the target: in the target's container when it runs in that
        /// direction, else in a new container that takes the target's place.
        /// </summary>
        private void DockBeside(DockElement content, DockWindowBase target, Dock side)
        {
            Orientation orientation = side == Dock.Left || side == Dock.Right ? Orientation.Horizontal : Orientation.Vertical;
            bool before = side == Dock.Left || side == Dock.Top;
            ItemsControl parent = target.ItemsControl;
            object targetItem = parent.ItemContainerGenerator.ItemFromContainer(target);
            if (targetItem == DependencyProperty.UnsetValue)
                targetItem = target;
            int index = parent.Items.IndexOf(targetItem);

            if (parent is DockContainer && (parent as DockContainer).Orientation == orientation)
            {
                content.DockSize = target.DockSize;
                parent.Items.Insert(before ? index : index + 1, content);
                return;
            }

            if (parent is DockControl && target is TabbedDocument)
            {
                // Beside the documents: innermost of the docked windows, next to the documents.
                content.Dock = side;
                parent.Items.Add(content);
                return;
            }

            DockContainer group = new DockContainer
            {
                Orientation = orientation,
                Dock = target.Dock,
                DockSize = target.DockSize
            };
            content.DockSize = target.DockSize;
            parent.Items.Remove(targetItem);
            group.Items.Add(before ? content : (object)targetItem);
            group.Items.Add(before ? (object)targetItem : content);
            parent.Items.Insert(index, group);
        }

        #endregion

        #region Mouse

        /// <inheritdoc/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (movingWindow != null && e.LeftButton == MouseButtonState.Pressed)
                MoveTo(movingWindow);
            else if (resizeElement != null && e.LeftButton == MouseButtonState.Pressed)
                ResizeTo(Mouse.GetPosition(this));
            else if (resizeElement == null && movingWindow == null)
            {
                DockElement splitter = GetDockWindowAt(e.GetPosition(this), this);
                Cursor = splitter != null ? GetIndicatorCursor(splitter) : null;
            }
        }

        /// <inheritdoc/>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);

            if (movingWindow != null)
            {
                EndMoving();
                e.Handled = true;
            }
            else if (resizeElement != null)
            {
                resizeElement = null;
                resizeNextElement = null;
                ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        /// <inheritdoc/>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (movingWindow != null)
            {
                movingWindow = null;
                HideHandlers();
            }
            resizeElement = null;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Writes the layout (the dock elements, their tabs and the floating windows) under the
        /// element. The tabs' content isn't written: after loading, find the tabs by Id.
        /// </summary>
        public void Serialize(XmlSerializationContext context, XmlElement element)
        {
            XmlElement items = context.AddChildElement(XmlSerializationContext.ItemsElementName, element);
            for (int i = 0; i < Items.Count; i++)
                context.WriteDockElement(Items[i], this, XmlSerializationContext.ChildItemElementName + items.ChildNodes.Count, items);

            XmlElement floating = context.AddChildElement(FloatWindowsElementName, element);
            int index = 0;
            foreach (FloatWindow window in FloatWindows())
                context.WriteDockElement(window.FloatContainer, window.FloatContainer, XmlSerializationContext.ChildItemElementName + index++, floating);
        }

        /// <summary>
        /// Replaces the layout by the one written by <see cref="Serialize"/>.
        /// </summary>
        public void Deserialize(XmlSerializationContext context, XmlElement element)
        {
            foreach (FloatWindow window in FloatWindows())
                window.CloseWindow();
            Items.Clear();
            SetActiveContainer(null);

            XmlElement items = element.SelectSingleNode(XmlSerializationContext.ItemsElementName) as XmlElement;
            for (int i = 0; items != null; i++)
            {
                DockElement dockElement = context.ReadDockElement(XmlSerializationContext.ChildItemElementName + i, items);
                if (dockElement == null)
                    break;
                Items.Add(dockElement);
            }

            XmlElement floating = element.SelectSingleNode(FloatWindowsElementName) as XmlElement;
            for (int i = 0; floating != null; i++)
            {
                DockContainer group = context.ReadDockElement(XmlSerializationContext.ChildItemElementName + i, floating) as DockContainer;
                if (group == null)
                    break;

                FloatWindow window = new FloatWindow(this);
                window.FloatContainer.Orientation = group.Orientation;
                List<object> groupItems = group.Items.Cast<object>().ToList();
                group.Items.Clear();
                foreach (object item in groupItems)
                    window.FloatContainer.Items.Add(item);
                Rect bounds = group.FloatWindowRect;
                window.Left = bounds.Left;
                window.Top = bounds.Top;
                window.Width = bounds.Width;
                window.Height = bounds.Height;
                window.FloatSize = group.FloatSize;
                DockHelpers.AnimateFloatShow(window);
            }

            UpdateControl();
        }

        private const string FloatWindowsElementName = "FloatWindows";

        private IEnumerable<FloatWindow> FloatWindows()
        {
            return Application.Current.Windows.OfType<FloatWindow>().Where(w => w.DockControl == this).ToList();
        }

        #endregion
    }
}
