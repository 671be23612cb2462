using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// The tabs of a hidden dock window, shown as a strip at a side of the <see cref="DockControl"/>.
    /// Selecting a tab opens the window over the docked windows; it closes when another element is
    /// clicked. Unhiding returns the tabs to the window they came from.
    /// </summary>
    public class AutoHideWindow : DockWindowBase
    {
        static AutoHideWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AutoHideWindow), new FrameworkPropertyMetadata(typeof(AutoHideWindow)));
        }

        /// <summary>
        /// Identifies the IsOpen dependency property.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(AutoHideWindow),
            new PropertyMetadata(false, OnIsOpenChanged));

        /// <summary>
        /// Gets or sets whether the window is open over the docked windows.
        /// </summary>
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoHideWindow window = d as AutoHideWindow;
            DockControl dockControl = window.CurrentInstance;
            if (dockControl == null)
                return;

            dockControl.UpdateControl();
            if (dockControl.EnableAnimations)
                window.DoOpenCloseAnimation();
        }

        /// <summary>
        /// Gets the size of the tab strip, which is all the window takes while closed.
        /// </summary>
        internal Size ActualHeaderSize
        {
            get
            {
                Panel header = DockHelpers.GetItemsPanel(this);
                return header != null ? header.DesiredSize : new Size();
            }
        }

        /// <summary>
        /// Fades the window in when it opens.
        /// </summary>
        internal void DoOpenCloseAnimation()
        {
            if (!IsOpen)
                return;

            AnimationInProgress = true;
            DoubleAnimation fade = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(0.2)), FillBehavior.Stop);
            fade.Completed += (s, e) => AnimationInProgress = false;
            BeginAnimation(OpacityProperty, fade);
        }

        /// <summary>
        /// Hovering or clicking a tab selects it and opens the window.
        /// </summary>
        internal override void OnSelectedIndexChanged()
        {
            base.OnSelectedIndexChanged();
            if (SelectedIndex >= 0 && CurrentInstance != null)
                CurrentInstance.SetTabSelectedElement(this);
        }

        /// <summary>
        /// An auto-hide window whose last tab was taken away is removed.
        /// </summary>
        internal override void OnItemCountChanged()
        {
            if (Items.Count == 0 && ItemsControl != null)
            {
                ItemsControl owner = ItemsControl;
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    if (Items.Count == 0 && owner.Items.Contains(this))
                        owner.Items.Remove(this);
                }));
            }
        }

        internal override DockElement CreateClone()
        {
            AutoHideWindow window = new AutoHideWindow();
            CopyFrom(window);
            window.IsOpen = IsOpen;
            return window;
        }
    }
}
