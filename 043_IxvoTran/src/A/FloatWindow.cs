/*
 * Floating window that hosts a dock container outside the main layout and draws its own chrome.
 * GetMouseCursor sorts the pointer position into button, tab, edge, corner or title zones.
 * OnPreviewMouseDown acts on that zone, and OnPreviewMouseMove resizes while the mouse is
 * captured. DownPoint, HitCursor and HitRect carry the press state from mouse-down to mouse-move
 * and are reset on mouse-up. The header is recomputed when the container's items change or the
 * dock control raises PropertyChanged. The mouse-down, mouse-move and button handlers all return
 * early while AnimationInProgress is true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Input;
using IxvoTran.UI.Wpf;

namespace A
{
	/// <summary>
	/// Borderless, transparent tool window hosting one FloatDockContainer. Resizing, moving, maximizing and
	/// closing are handled here instead of by system chrome.
	/// </summary>
	internal class FloatWindow : Window
	{
        /// <summary>
        /// Starts Collapsed; UpdateHeaderVisibility switches it from the container's layout.
        /// </summary>
        public static readonly DependencyProperty HeaderVisibilityProperty = DependencyProperty.Register(KLV.K(5474), typeof(Visibility), typeof(FloatWindow), new PropertyMetadata(Visibility.Collapsed, null, null));
        /// <summary>
        /// Thickness of the resize band, default 3; the constructor binds it to a dock control
        /// property, and GetMouseCursor and OnPreviewMouseMove both size their edge zones from it.
        /// </summary>
        public static readonly DependencyProperty ContentOffsetProperty = DependencyProperty.Register(KLV.K(5507), typeof(double), typeof(FloatWindow), new PropertyMetadata(3.0, null, null));

        public FloatWindow(DockControl dockControl)
        {
            // The container gets its style, its dock control and its back-reference to this window
            // before it becomes Content, because its item changes call into ParentWindow.
            DockControl = dockControl;
            FloatContainer = new FloatDockContainer();
            FloatContainer.Style = DockControl.DockContainerStyle;
            FloatContainer.CurrentInstance = DockControl;
            FloatContainer.ParentWindow = this;
            Content = FloatContainer;
            // Setting ShowActivated to false keeps the window from being activated when it is
            // shown.
            ShowActivated = false;
            
            SnapsToDevicePixels = true;
			// AllowsTransparency requires WindowStyle.None in WPF; both are set here, before the
			// window is shown.
			AllowsTransparency = true;
			WindowStyle = WindowStyle.None;
			ShowInTaskbar = false;
			Owner = DockHelpers.GetOwnerWindow(dockControl);

            // The minimum size is 20 pixels beyond the dock control's minimum dock size; e.g. a 40
            // by 30 minimum gives 60 by 50.
            MinWidth = 20 + DockControl.MinDockSize.Width;
            MinHeight = 20 + DockControl.MinDockSize.Height;
            Style = DockControl.FloatWindowStyle;
            FloatSize = new Size(250, 350);

            Binding b = new Binding(KLV.K(4286));
            b.Source = DockControl;
            var be=SetBinding(ContentOffsetProperty, b);

            // This subscription keeps every dock control property change refreshing the header,
            // except while DockControl.locked is true.
            DockControl.PropertyChanged += OnVisualChildrenPropertyChanged;
        }
		void OnVisualChildrenPropertyChanged(object sender, PropertyChangeEventArgs e)
		{
			if (DockControl.locked)
				return;
			UpdateHeaderVisibility();
		}
        protected override void OnClosed(EventArgs e)
        {
            // Unsubscribing on close keeps the dock control from holding and refreshing a window
            // that is already closed.
            DockControl.PropertyChanged -= OnVisualChildrenPropertyChanged;
            base.OnClosed(e);
        }
        public override void OnApplyTemplate()
		{
            // Template parts are optional; if a button is missing its field stays null, and
            // GetMouseCursor substitutes a rectangle outside the window for it.
            RestoreButton = GetTemplateChild(KLV.K(5391)) as Button;
            if (RestoreButton != null)
                RestoreButton.Click += OnRestoreButtonClick;

            CloseButton = GetTemplateChild(KLV.K(5418)) as Button;
            if (CloseButton != null)
                CloseButton.Click += OnCloseButtonClick;

            RootElement = GetTemplateChild(KLV.K(5441)) as FrameworkElement;

            base.OnApplyTemplate();
        }

        /// <summary>
        /// After base handling, activates the window DockHelpers.GetOwnerWindow returns for this one, unless an
        /// animation is running.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            if (AnimationInProgress)
                return;
            Window window = DockHelpers.GetOwnerWindow(this);
            if (window != null)
            {
                bool a = window.Activate();
            }
        }
        

        /// <summary>
        /// Arrow means an ordinary click, which goes to the dock control. SizeAll (title area)
        /// hands the move to DockControl.BeginMoving without capture. A resize cursor captures the mouse and
        /// records the press point and bounds for OnPreviewMouseMove.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (AnimationInProgress)
                return;

            var c = GetMouseCursor();
            // DownPoint is recorded in window coordinates on every press, before the zone decides
            // what happens next.
            DownPoint = e.GetPosition(this);
            if (c != Cursors.Arrow)
            {
                if (c == Cursors.SizeAll)
                {
                    ShowHandlers = false;
                    DockControl.BeginMoving(this);
                    return;
                }
                Cursor = c;
                HitCursor = c;
                // HitRect is a snapshot of the bounds at press time; right and bottom resizes
                // measure from its width and height, not from the live size.
                HitRect = new Rect(Left, Top, Width, Height);
                CaptureMouse();
            }
            else
                DockControl.HandlePreviewMouseDown(e, Content as ItemsControl);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if(AnimationInProgress)
                return;


            Point pt = e.GetPosition(this);

            // While captured, the press point decides which edges move: a press farther than
            // ContentOffset from the left or top counts as the right or bottom side.
            if (IsMouseCaptured)
            {
                bool left = false, top = false, right = false, bottom = false;
                double hs = ContentOffset;
                // SizeWE and SizeNWSE move a horizontal edge, and SizeNS and SizeNWSE move a
                // vertical one; e.g. with ContentOffset 3, a SizeNWSE press at (2,2) gives left
                // and top, and one at (248,348) gives right and bottom.
                if (HitCursor == Cursors.SizeWE || HitCursor == Cursors.SizeNWSE)
                {
                    if (DownPoint.X > hs)
                        right = true;
                    else
                        left = true;
                }
                if (HitCursor == Cursors.SizeNS || HitCursor == Cursors.SizeNWSE)
                {
                    if (DownPoint.Y > hs)
                        bottom = true;
                    else
                        top = true;
                }
                // SizeNESW marks the top-right and bottom-left corners, so X alone decides: a
                // right-side press pairs right with top, otherwise left with bottom.
                if (HitCursor == Cursors.SizeNESW)
                {
                    if (DownPoint.X > hs)
                    {
                        right = true;
                        top = true;
                    }
                    else
                    {
                        left = true;
                        bottom = true;
                    }
                }

                // Left and Top move first, capped at the current size minus the minimum so the
                // edge cannot cross the opposite side; e.g. Width 250, MinWidth 60 and a 300-pixel
                // drag move Left by only 190.
                if (left)
                {
                    double w = Width;
                    Left = Left + Math.Min(w - MinWidth, pt.X - DownPoint.X);
                }
                if (top)
                {
                    double h = Height;
                    Top = Top + Math.Min(h - MinHeight, pt.Y - DownPoint.Y);
                }
                // Width and Height then shrink by the same drag, floored at the minimums; a drag
                // outward (negative delta) grows them instead.
                if (left)
                    Width = Math.Max(MinWidth, Width - (pt.X - DownPoint.X));
                if (top)
                    Height = Math.Max(MinHeight, Height - (pt.Y - DownPoint.Y));
                // Right and bottom set the size to the pointer position plus the gap between the
                // press point and the original far edge; e.g. HitRect width 250, a press at X 248
                // and the pointer at 300 give Width 302.
                if (right)
                    Width = Math.Max(MinWidth, pt.X + (HitRect.Width - DownPoint.X));
                if (bottom)
                    Height = Math.Max(MinHeight, pt.Y + (HitRect.Height - DownPoint.Y));
                // ActualWidth and ActualHeight come from the last layout pass, so this can lag one
                // step behind the size just set.
                FloatSize = new Size(FloatContainer.ActualWidth, FloatContainer.ActualHeight);
                return;
            }
            // Without capture, moving only updates the cursor: a dock element under the pointer
            // supplies its indicator cursor, otherwise the zone cursor from GetMouseCursor is
            // used.
            DockElement d = DockControl.GetDockWindowAt(pt, this);
            if (d != null)
                Cursor = DockControl.GetIndicatorCursor(d);
            else
                Cursor = GetMouseCursor();
            return;
        }

		/// <summary>
		/// Starts at 250 by 350 from the constructor and is overwritten with the container's actual
		/// size on every resize step.
		/// </summary>
		internal Size FloatSize
		{
			get
			{
				return floatSize;
			}
			set
			{
				floatSize = value;
			}
		}

		/// <summary>
		/// Stores each generated DockElement's arranged size in its DockSize; an item whose
		/// container is not a DockElement is skipped.
		/// </summary>
		internal void UpdateItemSizes()
		{
			foreach (object current in FloatContainer.Items)
			{
				DockElement element = FloatContainer.ItemContainerGenerator.ContainerFromItem(current) as DockElement;
				if (element != null)
					element.DockSize = element.ArrangeRect.Size;
			}
		}

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // This runs even during an animation: releasing capture and resetting HitCursor and
            // DownPoint ends any resize, so later moves only update the cursor.
            base.OnPreviewMouseUp(e);
            ReleaseMouseCapture();
            HitCursor = Cursors.Arrow;
            DownPoint = new Point();
        }
        
        /// <summary>
        /// The rectangles are tested in list order and the first hit wins, so buttons and tab parts
        /// take precedence over edges, and edges take precedence over the title band; if nothing
        /// matches, the result is Arrow.
        /// </summary>
        internal Cursor GetMouseCursor()
        {
            var pt = Mouse.GetPosition(this);
            Cursor result = Cursors.Arrow;
            double hs = ContentOffset;
            // An offset of -1 shifts the outer zones one pixel past the window edge; with hs 3 the
            // top band runs from -1 to 2.
            double offset = -1;

            // The placeholder rectangles at (-2,-2) lie outside the window, so they match no
            // pointer inside it.
            Rect rtRestore = RestoreButton!=null?DockHelpers.GetBoundsFrom(RestoreButton, this):new Rect(-2, -2, 1, 1);
            Rect rtClose = CloseButton!=null?DockHelpers.GetBoundsFrom(CloseButton, this):new Rect(-2, -2, 1, 1);
            Rect rtTabClose = new Rect(-2, -2, 1, 1);
            Rect rtItemArea = new Rect(-2, -2, 1, 1);
            Rect rtTabDockWindow = new Rect(-2, -2, 1, 1);

            // With the header collapsed, the bounds of parts K, J and W of the first expanded
            // DockWindow are added as Arrow zones, so presses there go to the dock control instead
            // of starting a move or resize.
            if (HeaderVisibility == Visibility.Collapsed)
            {
                List<DockWindowBase> switchList = new List<DockWindowBase>();
                DockHelpers.CollectExpandedWindows(FloatContainer, switchList, false);
                if(switchList.Count>0)
                {
                    var dwin = switchList[0] as DockWindow;
                    if (dwin!=null)
                    {
                        rtTabClose = DockHelpers.GetBoundsFrom(dwin.K, this);
                        rtItemArea = DockHelpers.GetBoundsFrom(dwin.J, this);
                        rtTabDockWindow = DockHelpers.GetBoundsFrom(dwin.W, this);
                    }
                }
            }

            // Corners are hs-sized squares; e.g. Width 250 and hs 3 place the top-right corner
            // from X 248 to 251.
            Rect rEdgeTop = new Rect(offset, offset, hs, hs);
            Rect rEdgeTopRight = new Rect(Width - offset - hs, offset, hs, hs);
            Rect rEdgeBottomRight = new Rect(Width - offset - hs, Height - offset - hs, hs, hs);
            Rect rEdgeBottomLeft = new Rect(offset, Height - offset - hs, hs, hs);

            // The side bands are hs thick and fill the span between the corners.
            Rect rEdgeLeft = new Rect(offset, hs, hs, Height - offset - hs * 2);
            Rect rEdgeTopX = new Rect(hs, offset, Width - offset - hs * 2, hs);
            Rect rEdgeRight = new Rect(Width - offset - hs, hs, hs, Height - offset - hs * 2);
            Rect rEdgeBottomX = new Rect(hs, Height - offset - hs, Width - offset - hs * 2, hs);

            // The title band is 20 pixels tall when the header is Visible, otherwise 20 plus hs.
            double tsz = HeaderVisibility==Visibility.Visible? 20 : 20 + hs;
            Rect rTitleArea = new Rect(offset, offset, Width, tsz);
        
            
            var al = new List<Rect>()
            {
                rtRestore,
                rtClose,
                rtTabClose,
                rtItemArea,
                rtTabDockWindow,

                rEdgeTop,
                rEdgeTopRight,
                rEdgeBottomRight,
                rEdgeBottomLeft,
                rEdgeLeft,
                rEdgeTopX,
                rEdgeRight,
                rEdgeBottomX,

                rTitleArea,
            };


            // Indices map to cursors: 0 to 4 give Arrow; 5 and 7 (top-left and bottom-right) give
            // SizeNWSE; 6 and 8 give SizeNESW; 9 and 11 (left and right) give SizeWE; 10 and 12
            // give SizeNS; the last (title) gives SizeAll. Reordering the list changes this
            // mapping.
            for (int i = 0; i < al.Count; i++)
				if (al[i].Contains(pt))
				{
					if (i == 0 || i == 1 || i == 2 || i == 3 || i == 4)
						result = Cursors.Arrow;
					if (i == 5 || i == 7)
						result = Cursors.SizeNWSE;
					if (i == 6 || i == 8)
						result = Cursors.SizeNESW;
					if (i == 9 || i == 11)
						result = Cursors.SizeWE;
					if (i == 10 || i == 12)
						result = Cursors.SizeNS;
					if (i == al.Count - 1)
						result = Cursors.SizeAll;
					break;
				}
            return result;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            if (AnimationInProgress)
                return;

            CloseWindow();
        }

        internal void CloseWindow()
        {
            // Closing goes through DockHelpers.AnimateFloatHide instead of calling Close directly.
            DockHelpers.AnimateFloatHide(this);
        }

        private void OnRestoreButtonClick(object sender, RoutedEventArgs e)
        {
            if (AnimationInProgress)
                return;

            // Any state other than Normal, Minimized included, returns to Normal; Normal goes to
            // Maximized.
            WindowState = WindowState != WindowState.Normal ? WindowState.Normal : WindowState.Maximized;
        }

        /// <summary>
        /// The header shows only when GetItemCount returns more than 1 for either orientation.
        /// </summary>
        internal void UpdateHeaderVisibility()
        {
            // E.g. counts of 1 and 2 give 2, so the header shows; counts of 1 and 1 collapse it,
            // and GetMouseCursor then adds the tab-part zones.
            if (Math.Max(FloatContainer.GetItemCount(System.Windows.Controls.Orientation.Horizontal), FloatContainer.GetItemCount(System.Windows.Controls.Orientation.Vertical)) > 1)
            {
                HeaderVisibility = Visibility.Visible;
                return;
            }
            HeaderVisibility = Visibility.Collapsed;
        }

		internal event EventHandler<System.EventArgs> WindowClosed;

		internal event EventHandler<System.EventArgs> WindowShow;

		internal void RaiseWindowClosed(System.EventArgs e)
		{
			if (WindowClosed != null)
			{
				WindowClosed(this, e);
			}
		}

		internal void RaiseWindowShow(System.EventArgs e)
		{
			if (WindowShow != null)
			{
				WindowShow(this, e);
			}
		}

        public Visibility HeaderVisibility
        {
            get
            {
                return (Visibility)GetValue(HeaderVisibilityProperty);
            }
            set
            {
                SetValue(HeaderVisibilityProperty, value);
            }
        }

        public double ContentOffset
        {
            get
            {
                return (double)GetValue(ContentOffsetProperty);
            }
            set
            {
                SetValue(ContentOffsetProperty, value);
            }
        }

        internal FloatDockContainer FloatContainer
        {
            get
            {
                return floatContainer;
            }
            set
            {
                floatContainer = value;
            }
        }

        internal DockControl DockControl
        {
            get
            {
                return dockControl;
            }
            set
            {
                dockControl = value;
            }
        }

        internal FrameworkElement RootElement
        {
            get
            {
                return rootElement;
            }
            set
            {
                rootElement = value;
            }
        }

        internal Point DownPoint
        {
            get
            {
                return downPoint;
            }
            set
            {
                downPoint = value;
            }
        }

        /// <summary>
        /// Nothing in this class sets it; while it is true, mouse-down, mouse-move and the button
        /// clicks do nothing.
        /// </summary>
        internal bool AnimationInProgress
        {
            get
            {
                return animationInProgress;
            }
            set
            {
                animationInProgress = value;
            }
        }

        /// <summary>
        /// Cleared when a press in the title area hands the window to DockControl.BeginMoving.
        /// </summary>
        internal bool ShowHandlers
        {
            get
            {
                return showHandlers;
            }
            set
            {
                showHandlers = value;
            }
        }

        FloatDockContainer floatContainer;
		DockControl dockControl;
		FrameworkElement rootElement;
		Point downPoint;
		Button RestoreButton;
		Button CloseButton;
		/// <summary>
		/// The zone cursor chosen at press time stays fixed for the whole drag, so leaving the band
		/// mid-drag does not change which edges move; mouse-up resets it to Arrow.
		/// </summary>
		Cursor HitCursor;
		Rect HitRect;

        bool animationInProgress =false;
		bool showHandlers;
		Size floatSize;

        DockElement activeElement;
        string previewMessage = "";
        
        /// <summary>
        /// The stored element is returned only while it is not collapsed and still hosted in this
        /// window. Otherwise this falls back to the first dock window DockHelpers.CollectExpandedWindows collects, or null.
        /// </summary>
        internal DockElement ActiveElement
        {
			get
			{
				// The GetWindow check drops an element that now sits in another window, even if it
				// is still expanded.
				if (activeElement != null && !activeElement.IsCollapsed && System.Windows.Window.GetWindow(activeElement) == this)
				{
					return activeElement;
				}
				List<DockWindowBase> list = new List<DockWindowBase>();
				DockHelpers.CollectExpandedWindows(FloatContainer, list, false);
				if (list.Count > 0)
				{
					return list[0];
				}
				return null;
			}
            set
            {
                activeElement = value;
            }
        }

        internal string PreviewMessage
        {
            get
            {
                return previewMessage;
            }
            set
            {
                previewMessage = value;
            }
        }



        ItemsControl hitControl;

        internal ItemsControl HitControl
        {
            get
            {
                return hitControl;
            }
            set
            {
                hitControl = value;
            }
        }
	}
}
