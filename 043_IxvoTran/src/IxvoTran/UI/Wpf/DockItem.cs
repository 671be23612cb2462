/*
 * Acts as a dockable tab item that finds its dock control and owning window each time its visual
 * parent changes. A left-button press inside its arranged area selects the item, captures the
 * mouse and stores the press point. If the pointer then moves more than 5 pixels on either axis,
 * it asks the dock control to float the selected item, and releasing the button drops the capture.
 * Auto-hide windows also select the item on hover.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace IxvoTran.UI.Wpf
{
    public class DockItem : ContentControl
    {
        Rect _arrangeRect;
        DockControl _dockControl;
        DockWindowBase _window;
        Point _clickedOffset;

        public DockItem()
        {
            // Each instance starts with a new GUID string as Id, replacing the empty default.
            Id = Guid.NewGuid().ToString();
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            // Both references are looked up again on every reparent so the mouse handlers always
            // use the current host.
            _dockControl = DockHelpers.FindDockControl(this);
            _window = DockHelpers.FindOwnerItemsControl(this) as DockWindowBase;
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (_window == null)
                return;
            // While the dock control holds the mouse, a drag is already under way, so selection
            // and capture are skipped.
            if (_dockControl.IsMouseCaptured)
                return;
            _window.SelectedIndex = _window.Items.IndexOf(_window.ItemContainerGenerator.ItemFromContainer(this));
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // ArrangeRect is moved to the local origin so only presses inside the last
                // arranged size can start a drag.
                var rect = new Rect(0, 0, ArrangeRect.Width, ArrangeRect.Height);
                if (rect.Contains(e.GetPosition(this)))
                {
                    var el = e.GetPosition(this);
                    _clickedOffset = el;
                    CaptureMouse();
                }
            }
        }
        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (_window is AutoHideWindow)
                _window.SelectedIndex = _window.Items.IndexOf(_window.ItemContainerGenerator.ItemFromContainer(this));
            if (IsMouseCaptured)
            {
                var pos = e.GetPosition(this);
                // Example: a press at (10,10) and a move to (16,10) gives dx 6 > 5, so the item
                // floats, while a move to (14,14) does not.
                if (Math.Abs(pos.X - _clickedOffset.X) > 5 || Math.Abs(pos.Y - _clickedOffset.Y) > 5)
                {
                    // Capture is released before DoHostFloat is called, so the item stops tracking
                    // the mouse during the float.
                    ReleaseMouseCapture();

                    _dockControl.DoHostFloat(_window, _window.SelectedIndex, _clickedOffset);
                }
            }
        }


        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            // Ends the pending drag when the pointer never passed the threshold.
            ReleaseMouseCapture();
        }

        public static readonly DependencyProperty HeaderProperty =
     DependencyProperty.Register(StringTable.vu(36479), typeof(string),
         typeof(DockItem), new PropertyMetadata(StringTable.vu(32983)));

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty IconProperty =
DependencyProperty.Register(StringTable.vu(33006), typeof(ImageSource), typeof(DockItem),
new PropertyMetadata((PropertyChangedCallback)null));

        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public static readonly DependencyProperty IdProperty =
DependencyProperty.Register(StringTable.vu(32997), typeof(string),
typeof(DockItem), new PropertyMetadata(""));

        public string Id
        {
            get { return (string)GetValue(IdProperty); }
            set { SetValue(IdProperty, value); }
        }
        internal Rect ArrangeRect
        {
            get { return _arrangeRect; }
            set { _arrangeRect = value; }
        }

        internal DockWindowBase Window
        {
            get { return _window; }
            set { _window = value; }
        }

        /// <summary>
        /// The copy shares the window and dock control references, and its Id is the new GUID set
        /// by the constructor.
        /// </summary>
        internal DockItem Clone()
        {
            return new DockItem()
            {
                Header = Header,
                Icon = Icon,
                ArrangeRect = ArrangeRect,
                Window = Window,
                _dockControl = _dockControl,
                _clickedOffset = _clickedOffset
            };
        }
    }
}
