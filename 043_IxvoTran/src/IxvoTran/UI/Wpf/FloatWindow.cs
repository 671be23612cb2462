/*
 * A borderless, transparent WPF window that floats docked content and stays out of the taskbar. It
 * owns a FloatDockContainer, binds its resize margin to the dock control's DefaultFloatOffset, and
 * recomputes header visibility when the dock control or the container's contents change. On press,
 * OnPreviewMouseDown classifies the pointer with GetCursorForPosition as a grab (handed to
 * DockControl.BeginMoving), an edge or corner resize (mouse captured, start point and bounds
 * recorded) or ordinary content input. OnPreviewMouseMove then resizes while captured and
 * otherwise updates the cursor, and OnPreviewMouseUp releases capture and resets the resize state.
 * Mouse-down, mouse-move and button handlers do nothing while AnimationInProgress is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Data;
using System.Windows.Media.Animation;

namespace IxvoTran.UI.Wpf
{
    internal class FloatWindow : Window
    {
        #region Dependency properties

        /// <summary>
        /// Dependency property for floating window header visibility.
        /// </summary>
        public static readonly DependencyProperty HeaderVisibilityProperty =
            DependencyProperty.Register("HeaderVisibility", typeof(System.Windows.Visibility), typeof(FloatWindow),
                new PropertyMetadata(System.Windows.Visibility.Collapsed));

        #endregion

        /// <summary>
        /// Gets or sets whether window header is visible.
        /// </summary>
        public System.Windows.Visibility HeaderVisibility
        {
            // Defaults to Collapsed. UpdateHeaderVisibility switches it to Visible once the
            // container holds more than one item along either orientation. GetCursorForPosition
            // reads it to size the grab strip and to decide whether the inner caption, tab bar and
            // footer are exempt from it.
            get { return (System.Windows.Visibility)GetValue(HeaderVisibilityProperty); }
            set { SetValue(HeaderVisibilityProperty, value); }
        }

        /// <summary>
        /// Dependency property for floating window offset from visible window parts.
        /// </summary>
        public static readonly DependencyProperty ContentOffsetProperty =
            DependencyProperty.Register("ContentOffset", typeof(double), typeof(FloatWindow),
                new PropertyMetadata(3.0));

        /// <summary>
        /// Gets or sets offset from window border. Changing this property can be
        /// useful if you don't have visible window border to resize window.
        /// </summary>
        public double ContentOffset
        {
            // Bound in the constructor to the dock control's DefaultFloatOffset, so the 3.0
            // default applies only when that binding yields nothing. It sets the thickness of the
            // corner and edge resize strips and the threshold that tells a near-edge press from a
            // far-edge press when resizing.
            get { return (double)GetValue(ContentOffsetProperty); }
            set { SetValue(ContentOffsetProperty, value); }
        }

        /// <summary>
        /// Creates instance of the window and initializes its state.
        /// </summary>
        /// <param name="target">Reference to <see cref="DockControl"/> to which window is bound.</param>
        public FloatWindow(DockControl target)
        {
            // DockControl has to be assigned first, because the following lines reach the dock
            // control through the dock field; a null target fails on the next dereference.
            this.DockControl = target;
            container = new FloatDockContainer();
            container.Style = dock.DockContainerStyle;
            container.CurrentInstance = dock;
            // The back-reference lets the container's OnItemsChanged call UpdateHeaderVisibility;
            // the container then becomes the window's entire content.
            container.ParentWindow = this;
            this.Content = container;

            ShowActivated = false;
            SnapsToDevicePixels = true;
            // WPF only allows transparency together with WindowStyle.None, so these two settings
            // go together. With no system chrome, moving and resizing are done by hand in the
            // mouse handlers below.
            AllowsTransparency = true;
            WindowStyle = WindowStyle.None;
            ShowInTaskbar = false;
            Owner = DockHelpers.GetOwnerWindow(target);
            // The minimum size is the dock control's minimum dock size plus 20 on each axis; for
            // example, a 100x80 minimum gives 120x100. The resize code clamps against these
            // values.
            MinWidth = dock.MinDockSize.Width + 20;
            MinHeight = dock.MinDockSize.Height + 20;
            this.Style = dock.FloatWindowStyle;
            // Starting float size, which the resize code later overwrites with the container's
            // actual size.
            FloatSize = new Size(250, 350);

            Binding offsetBinding = new Binding("DefaultFloatOffset");
            offsetBinding.Source = this.dock;
            this.SetBinding(ContentOffsetProperty, offsetBinding);

            // Subscribes to the dock control's change event; the handler is detached when the
            // window closes.
            dock.PropertyChanged += target_DockPropertyChanged;
        }

        /// <summary>
        /// The null check covers a DockControl that was cleared after construction, so closing
        /// still completes without throwing.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (dock != null)
                dock.PropertyChanged -= target_DockPropertyChanged;
            base.OnClosed(e);
        }

        /// <summary>
        /// The event arguments are not inspected: any dock property change triggers a recount
        /// unless the dock control's locked flag is set.
        /// </summary>
        private void target_DockPropertyChanged(object sender, PropertyChangeEventArgs e)
        {
            if (!DockControl.locked)
                UpdateHeaderVisibility();
        }

        /// <summary>
        /// Called after visual tree has been constructed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Template parts are optional. A missing button is simply not wired, and
            // GetCursorForPosition substitutes an off-window rectangle for it.
            closeButton = GetTemplateChild("PART_CloseButton") as Button;
            if (closeButton != null)
                closeButton.Click += new RoutedEventHandler(closeButton_Click);

            maximizeButton = GetTemplateChild("PART_MaximizeButton") as Button;
            if (maximizeButton != null)
                maximizeButton.Click += new RoutedEventHandler(maximizeButton_Click);

            // Null when the template has no PART_RootElement.
            rootElement = GetTemplateChild("PART_RootElement") as FrameworkElement;

            base.OnApplyTemplate();
        }

        /// <summary>
        /// A press that reaches this point activates the owner window resolved through
        /// DockHelpers.GetOwnerWindow.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            if (AnimationInProgress)
                return;

            Window _Window = DockHelpers.GetOwnerWindow(this);
            if (_Window != null)
                _Window.Activate();
        }

        /// <summary>
        /// Runs before child controls see the press. An Arrow cursor passes the event to the dock
        /// control's handler, with the container as the items control. SizeAll (the grab strip)
        /// starts a move, and any sizing cursor starts a manual resize.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);

            if (AnimationInProgress)
                return;

            Cursor _WindowSizeCursor = GetCursorForPosition();
            // Recorded in window coordinates on every press. The resize code measures drag
            // distances from this point and uses it to tell which edge was grabbed.
            downPoint = e.GetPosition(this);
            
            if (_WindowSizeCursor != Cursors.Arrow)
            {
                if (_WindowSizeCursor == Cursors.SizeAll)
                {
                    this.ShowHandlers = false;
                    this.DockControl.BeginMoving(this);
                }
                else
                {
                    // The resize cursor is kept apart from this.Cursor because OnPreviewMouseMove
                    // picks the resize direction from it. Capturing the mouse keeps move events
                    // arriving even when the pointer leaves the window.
                    this.Cursor = _WindowSizeCursor;
                    _ResizeCursor = _WindowSizeCursor;
                    _Bounds = new Rect(this.Left, this.Top, this.Width, this.Height);
                    this.CaptureMouse();
                }
            }
            else
                DockControl.HandlePreviewMouseDown(e, Content as ItemsControl);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);

            if (AnimationInProgress)
                return;

            Point _MousePos = e.GetPosition(this);

            // While captured, each move resizes and then returns early, so the cursor update below
            // is skipped and the resize cursor stays.
            if (this.IsMouseCaptured)
            {
                // Validate sizing
                bool _ResizeLeft = false;
                bool _ResizeTop = false;
                bool _ResizeRight = false;
                bool _ResizeBottom = false;
                double offset = this.ContentOffset;

                // The edge is inferred from the press point alone: a press farther than
                // ContentOffset from the left (or top) means the right (or bottom) edge, otherwise
                // the left (or top). With offset 3, SizeWE pressed at X 2 moves the left edge,
                // while a press at X 247 in a 250-wide window moves the right edge.
                if (_ResizeCursor == Cursors.SizeWE || _ResizeCursor == Cursors.SizeNWSE)
                {
                    if (downPoint.X > offset)
                        _ResizeRight = true;
                    else
                        _ResizeLeft = true;
                }
                if (_ResizeCursor == Cursors.SizeNS || _ResizeCursor == Cursors.SizeNWSE)
                {
                    if (downPoint.Y > offset)
                        _ResizeBottom = true;
                    else
                        _ResizeTop = true;
                }
                // The NE-SW diagonal pairs right with top and left with bottom, so X alone picks
                // the corner. A press in the top-right strip moves the top and right edges; a
                // press in the bottom-left strip moves the left and bottom edges.
                if (_ResizeCursor == Cursors.SizeNESW)
                {
                    if (downPoint.X > offset)
                    {
                        _ResizeRight = true;
                        _ResizeTop = true;
                    }
                    else
                    {
                        _ResizeLeft = true;
                        _ResizeBottom = true;
                    }
                }

                // Left moves by the drag delta but never by more than the width above MinWidth, so
                // the right edge holds still once the minimum is reached. For example, with Width
                // 200, MinWidth 120 and a drag of +100, Left moves by 80 and Width becomes 120
                // below, keeping the right edge in place.
                if (_ResizeLeft)
                {
                    // prevent collapsing
                    double width = this.Width;
                    // Because the window itself moves with the pointer, the pointer stays near
                    // downPoint in window coordinates, so each event applies only the increment
                    // since the previous one.
                    this.Left += Math.Min(width - this.MinWidth, _MousePos.X - downPoint.X);
                }
                if (_ResizeTop)
                {
                    double height = this.Height;
                    this.Top += Math.Min(height - this.MinHeight, _MousePos.Y - downPoint.Y);
                }
                // Width and Height shrink by the same delta and are clamped at the minimum;
                // _MousePos was read before Left or Top changed.
                if (_ResizeLeft)
                    this.Width = Math.Max(this.MinWidth, this.Width - (_MousePos.X - downPoint.X));
                if (_ResizeTop)
                    this.Height = Math.Max(this.MinHeight, this.Height - (_MousePos.Y - downPoint.Y));
                // Right and bottom resizing is absolute: it keeps the distance from the pointer to
                // the far edge that existed at press time. For a 250-wide start pressed at X 248,
                // a pointer at X 300 gives width 302.
                if (_ResizeRight)
                    this.Width = Math.Max(this.MinWidth, _MousePos.X + (_Bounds.Width - downPoint.X));
                if (_ResizeBottom)
                    this.Height = Math.Max(this.MinHeight, _MousePos.Y + (_Bounds.Height - downPoint.Y));


                // Taken from the container's rendered size rather than the window size, so it
                // measures the docked content rather than the window frame.
                this.FloatSize = new Size(this.FloatContainer.ActualWidth, this.FloatContainer.ActualHeight);

                return;
            }

            // When not resizing, the pointer over a dock element found by GetDockWindowAt shows
            // that element's indicator cursor; otherwise it shows the sizing cursor for the
            // position.
            DockElement _HitElement = DockControl.GetDockWindowAt(_MousePos, this);

            if (_HitElement != null)
                this.Cursor = DockControl.GetIndicatorCursor(_HitElement);
            else
                this.Cursor = GetCursorForPosition();
        }

        #region Nested fields and properties

        /// <summary>
        /// Gets or sets the size of the floating content.
        /// </summary>
        internal Size FloatSize
        {
            get { return floatSize; }
            set { floatSize = value; }
        }
        private Size floatSize;

        internal FloatDockContainer FloatContainer
        {
            get { return container; }
            set { container = value; }
        }
        private FloatDockContainer container;

        /// <summary>
        /// Gets or sets reference to <see cref="DockControl"/> that owns the <see cref="FloatWindow"/>.
        /// </summary>
        internal DockControl DockControl
        {
            get { return dock; }
            set { dock = value; }
        }
        private DockControl dock;

        private Button closeButton;
        private Button maximizeButton;
        /// <summary>
        /// The cursor class chosen at press time; mouse-up resets it to Arrow.
        /// </summary>
        private Cursor _ResizeCursor;
        /// <summary>
        /// Window bounds at press time; only Width and Height are read, by the right and bottom
        /// resize.
        /// </summary>
        private Rect _Bounds;

        /// <summary>
        /// Gets or sets root element of the window.
        /// </summary>
        internal FrameworkElement RootElement
        {
            get { return rootElement; }
            set { rootElement = value; }
        }
        private FrameworkElement rootElement;

        /// <summary>
        /// Gets or sets the point to resize window from.
        /// </summary>
        internal Point DownPoint
        {
            get { return downPoint; }
            set { downPoint = value; }
        }
        private Point downPoint;

        /// <summary>
        /// Gets or sets whether animation is in progress.
        /// </summary>
        internal bool AnimationInProgress
        {
            get { return animationInProgress; }
            set { animationInProgress = value; }
        }
        private bool animationInProgress;

        /// <summary>
        /// Gets or sets whether handlers are shown. Used in case of single floated item.
        /// </summary>
        internal bool ShowHandlers
        {
            get { return showHandlers; }
            set { showHandlers = value; }
        }
        private bool showHandlers = false;

        /// <summary>
        /// Gets or sets reference to the active <see cref="DockElement"/> of the window.
        /// </summary>
        internal DockElement ActiveElement
        {
            get
            {
                // The stored element is returned only while it is expanded and still hosted in
                // this window. Otherwise the getter falls back to the first expanded window
                // collected from the container, or null if there is none.
                if (activeElement != null)
                {
                    if (!activeElement.IsCollapsed && Window.GetWindow(activeElement) == this)
                        return activeElement;
                }

                List<DockWindowBase> allItems = new List<DockWindowBase>();
                DockHelpers.CollectExpandedWindows(FloatContainer, allItems, false);
                if (allItems.Count > 0)
                    return allItems[0];
                else
                    return null;
            }
            set { activeElement = value; }
        }
        private DockElement activeElement;

        /// <summary>
        /// Gets or sets preview message.
        /// </summary>
        internal string PreviewMessage
        {
            get { return previewMessage; }
            set { previewMessage = value; }
        }
        private string previewMessage = "";

        /// <summary>
        /// Gets or sets the current items control.
        /// </summary>
        internal ItemsControl HitControl
        {
            get { return control; }
            set { control = value; }
        }
        private ItemsControl control;

        #endregion

        #region Nested methods

        /// <summary>
        /// Stores the arranged size of each container item as its dock size.
        /// </summary>
        internal void UpdateItemSizes()
        {
            // Only the container's direct items are visited. Items whose generated container is
            // not a DockElement, or has not been generated yet, are skipped.
            foreach (object _Item in container.Items)
            {
                DockElement _DockElement = container.ItemContainerGenerator.ContainerFromItem(_Item) as DockElement;
                if (_DockElement != null)
                    _DockElement.DockSize = _DockElement.ArrangeRect.Size;
            }
        }

        /// <summary>
        /// Any button release ends a resize, even when none was active: capture is released and the
        /// anchor point reset. Unlike the other mouse handlers, this one also runs during an
        /// animation.
        /// </summary>
        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            this.ReleaseMouseCapture();
            _ResizeCursor = Cursors.Arrow;
            downPoint = new Point();
        }
        #endregion

        #region Resizing

        /// <summary>
        /// Builds candidate rectangles in window coordinates and returns the cursor of the first
        /// one that contains the pointer, or Arrow if none does. List order sets the priority:
        /// buttons and inner bars come first, then corners, then edges, and the grab strip is
        /// tested last.
        /// </summary>
        internal Cursor GetCursorForPosition()
        {
            Point _MousePos = Mouse.GetPosition(this);
            Cursor _ResultCursor = Cursors.Arrow;

            double _Offset = this.ContentOffset;
            double _Shift = -1;
            // A missing part becomes a 1x1 rectangle at (-2,-2), outside the window, so it never
            // matches.
            Rect _ButtonRect = closeButton != null ? DockHelpers.GetBoundsFrom(closeButton, this) : new Rect(-2, -2, 1, 1);
            Rect _MinimizeRect = maximizeButton != null ? DockHelpers.GetBoundsFrom(maximizeButton, this) : new Rect(-2, -2, 1, 1);

            Rect _CaptionRect = new Rect(-2, -2, 1, 1);
            Rect _HeaderRect = new Rect(-2, -2, 1, 1);
            Rect _FooterRect = new Rect(-2, -2, 1, 1);

            // With the header hidden, the first expanded DockWindow's caption, tab bar and footer
            // become Arrow zones, so presses there reach the content instead of acting as a grab
            // or resize.
            if (this.HeaderVisibility == System.Windows.Visibility.Collapsed)
            {
                List<DockWindowBase> _Items = new List<DockWindowBase>();
                DockHelpers.CollectExpandedWindows(FloatContainer, _Items, false);

                if (_Items.Count > 0)
                {
                    DockWindow _DockWindow = _Items[0] as DockWindow;
                    if (_DockWindow != null)
                    {
                        _CaptionRect = DockHelpers.GetBoundsFrom(_DockWindow.captionBorder, this);
                        _HeaderRect = DockHelpers.GetBoundsFrom(_DockWindow.tabBar, this);
                        _FooterRect = DockHelpers.GetBoundsFrom(_DockWindow.footerBorder, this);
                    }
                }
            }

            // The -1 shift starts the strips one pixel outside the window and pushes far-edge
            // strips one pixel out. For a 250x350 window with offset 3, the top-left corner is
            // (-1,-1,3,3), the top-right corner starts at x 248, and the left strip is
            // (-1,3,3,345).
            Rect _TopLeftRect = new Rect(_Shift, _Shift, _Offset, _Offset);
            Rect _TopRightRect = new Rect(this.Width - _Shift - _Offset, _Shift, _Offset, _Offset);
            Rect _BottomRightRect = new Rect(this.Width - _Shift - _Offset, this.Height - _Shift - _Offset, _Offset, _Offset);
            Rect _BottomLeftRect = new Rect(_Shift, this.Height - _Shift - _Offset, _Offset, _Offset);
            Rect _LeftRect = new Rect(_Shift, _Offset, _Offset, this.Height - _Shift - _Offset * 2);
            Rect _TopRect = new Rect(_Offset, _Shift, this.Width - _Shift - _Offset * 2, _Offset);
            Rect _RightRect = new Rect(this.Width - _Shift - _Offset, _Offset, _Offset, this.Height - _Shift - _Offset * 2);
            Rect _BottomRect = new Rect(_Offset, this.Height - _Shift - _Offset, this.Width - _Shift - _Offset * 2, _Offset);
            // The grab strip spans the full width. It is 20 high when the header is visible, or 20
            // plus the offset (23 with offset 3) when it is collapsed. Corners and the top edge
            // are tested earlier, so the outer band at the top still resizes.
            double headerHeight = this.HeaderVisibility == System.Windows.Visibility.Visible ? 20 : (20 + _Offset);
            Rect _GrabRect = new Rect(_Shift, _Shift, this.Width, headerHeight);

            List<Rect> _SizingRects = new List<Rect>
            {
                _ButtonRect,
                _MinimizeRect,
                _CaptionRect,
                _HeaderRect,
                _FooterRect,
                _TopLeftRect,
                _TopRightRect,
                _BottomRightRect,
                _BottomLeftRect,
                _LeftRect,
                _TopRect,
                _RightRect,
                _BottomRect,
                _GrabRect
            };

            // Index-to-cursor map: 0 to 4 give Arrow; 5 and 7 (top-left, bottom-right) give
            // SizeNWSE; 6 and 8 give SizeNESW; 9 and 11 (left, right) give SizeWE; 10 and 12 give
            // SizeNS; the last entry gives SizeAll. Inserting a rectangle means shifting these
            // indices.
            for (int _RectIndex = 0; _RectIndex < _SizingRects.Count; ++_RectIndex)
            {
                if (_SizingRects[_RectIndex].Contains(_MousePos))
                {
                    if (_RectIndex == 0 || _RectIndex == 1 || _RectIndex == 2 || _RectIndex == 3 || _RectIndex == 4)
                        _ResultCursor = Cursors.Arrow;

                    if (_RectIndex == 5 || _RectIndex == 7)
                        _ResultCursor = Cursors.SizeNWSE;

                    if (_RectIndex == 6 || _RectIndex == 8)
                        _ResultCursor = Cursors.SizeNESW;

                    if (_RectIndex == 9 || _RectIndex == 11)
                        _ResultCursor = Cursors.SizeWE;

                    if (_RectIndex == 10 || _RectIndex == 12)
                        _ResultCursor = Cursors.SizeNS;

                    if (_RectIndex == _SizingRects.Count - 1)
                        _ResultCursor = Cursors.SizeAll;

                    break;
                }
            }

            return _ResultCursor;
        }

        /// <summary>
        /// The maximize part toggles between normal and maximized.
        /// </summary>
        private void maximizeButton_Click(object sender, RoutedEventArgs e)
        {
            if (AnimationInProgress)
                return;

            this.WindowState = this.WindowState == WindowState.Normal ?
                WindowState.Maximized : WindowState.Normal;
        }

        /// <summary>
        /// The window is not closed directly here; hiding is delegated to
        /// DockHelpers.AnimateFloatHide.
        /// </summary>
        internal void CloseWindow()
        {
            DockHelpers.AnimateFloatHide(this);
        }

        /// <summary>
        /// The close part starts the hide animation.
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            if (AnimationInProgress)
                return;

            CloseWindow();
        }

        /// <summary>
        /// Shows the header when the container holds more than one item in a direction.
        /// </summary>
        internal void UpdateHeaderVisibility()
        {
            // The item count is taken along both orientations and the larger one is used. Two
            // items side by side give 2 horizontally, so the header shows; a single item keeps it
            // collapsed.
            if (Math.Max(container.GetItemCount(Orientation.Horizontal), container.GetItemCount(Orientation.Vertical)) > 1)
                HeaderVisibility = System.Windows.Visibility.Visible;
            else
                HeaderVisibility = System.Windows.Visibility.Collapsed;
        }

        #endregion

        #region Internal routed events

        /// <summary>
        /// Called when window is closed.
        /// </summary>
        internal event EventHandler<EventArgs> WindowClosed;
        /// <summary>
        /// Invokes subscribers synchronously with this window as the sender, and does nothing when
        /// none are attached.
        /// </summary>
        internal void RaiseWindowClosed(EventArgs e)
        {
            if (WindowClosed != null)
                WindowClosed(this, e);
        }

        /// <summary>
        /// Called when window is shown and is single.
        /// </summary>
        internal event EventHandler<EventArgs> WindowShow;
        internal void RaiseWindowShow(EventArgs e)
        {
            if (WindowShow != null)
                WindowShow(this, e);
        }
        #endregion
    }
}
