/*
 * Places Window controls on a Canvas named "windowPanel" that comes from the control template, and
 * keeps that canvas in step with the observable Windows collection. Assigning a collection
 * subscribes to its change events, so additions flow through Windows_Add and removals through
 * Windows_Remove. Windows that are in the collection before the template is applied are placed
 * once OnApplyTemplate finds the canvas. Each modal window gets a translucent pane directly
 * beneath it, and the panes are tracked in a list so they can follow canvas resizes and be removed
 * newest first. Closing a window removes it from the collection, which in turn runs the removal
 * path, and both adding and removing can animate a slight scale and fade.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Markup;

namespace IxvoTran.UI.Silverlight
{
    /// <summary>
    /// Represents a container for windows in Silverlight.
    /// </summary>
    [ContentProperty("Windows")]
    public class WindowHost : Control
    {
        #region Constructor

        public WindowHost()
        {
            // Lets the default style for WindowHost supply the template that holds the canvas.
            DefaultStyleKey = typeof(WindowHost);
            // Goes through OnWindowsChanged, so the empty collection is subscribed to from the
            // start.
            Windows = new ObservableCollection<Window>();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Stays null until OnApplyTemplate finds it, and the add and remove paths return early
        /// while it is null, so no window is shown before then.
        /// </summary>
        private Canvas windowPanel;
        public static readonly DependencyProperty WindowsProperty = DependencyProperty.Register("Windows", typeof(ObservableCollection<Window>), typeof(WindowHost), new PropertyMetadata((ObservableCollection<Window>)null, new PropertyChangedCallback(OnWindowsChanged)));
        public static readonly DependencyProperty ClipContentProperty = DependencyProperty.Register("ClipContent", typeof(bool), typeof(WindowHost), new PropertyMetadata(true));

        /// <summary>
        /// Z-index given to the latest modal window and its pane, and -1 until a modal window is
        /// added.
        /// </summary>
        private int modalLayer = -1;
        /// <summary>
        /// Panes in the order they were added, so the last one belongs to the topmost modal layer.
        /// </summary>
        private List<Border> modalPanes = new List<Border>();
        #endregion

        #region Methods

        /// <summary>
        /// Panes are sized only once, from the canvas size at the time they are created, so this
        /// resize step keeps each one covering the whole canvas.
        /// </summary>
        private void windowPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            foreach (Border modalPane in modalPanes)
            {
                modalPane.Width = e.NewSize.Width;
                modalPane.Height = e.NewSize.Height;
            }
        }

        /// <summary>
        /// Called when the control template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // If the template has no Canvas with this name, windowPanel stays null and the windows
            // are never placed.
            windowPanel = GetTemplateChild("windowPanel") as Canvas;
            if (windowPanel != null)
            {
                windowPanel.SizeChanged += new SizeChangedEventHandler(windowPanel_SizeChanged);
            }
            // Windows_Add returned early for these windows while there was no canvas, so they are
            // placed now.
            foreach (Window wnd in Windows)
            {
                Windows_Add(wnd);
            }
        }

        /// <summary>
        /// Gets or sets a collection of windows contained by the window host.
        /// </summary>
        /// <value><see cref="ObservableCollection{Window}">Collection</see> of contained windows.</value>
        /// <remarks>Use the Windows property to assign a collection of windows you have previously declared as XAML resources, or to manage the contained windows through code.</remarks>
        /// <example>The following example assigns a collection of <see cref="Window"/> controls to the Windows property.</example>
        /// <code lang="xaml">&lt;my:WindowHost&gt;
        /// 
        ///     &lt;my:Window/&gt;
        ///     &lt;my:Window/&gt;
        /// 
        /// &lt;/my:WindowHost&gt;</code>
        /// 
        public ObservableCollection<Window> Windows
        {
            get { return (ObservableCollection<Window>)GetValue(WindowsProperty); }
            set { SetValue(WindowsProperty, value); }
        }

        /// <summary>
        /// Unsubscribes from the old collection and takes its windows off the canvas, then
        /// subscribes to the new collection and places its windows. Removing with a fresh delegate
        /// works because delegate equality compares the target and the method.
        /// </summary>
        private static void OnWindowsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            WindowHost whost = d as WindowHost;
            if (e.OldValue != null)
            {
                (e.OldValue as ObservableCollection<Window>).CollectionChanged -= new NotifyCollectionChangedEventHandler(whost.OnWindowsChanged);
                foreach (Window wnd in e.OldValue as ObservableCollection<Window>)
                {
                    whost.Windows_Remove(wnd);
                }
            }
            if (e.NewValue != null)
            {
                ObservableCollection<Window> elements = e.NewValue as ObservableCollection<Window>;
                elements.CollectionChanged += new NotifyCollectionChangedEventHandler(whost.OnWindowsChanged);
                foreach (Window wnd in elements)
                {
                    whost.Windows_Add(wnd);
                }
            }
        }

        /// <summary>
        /// New items are handled before old ones, so a Replace adds the incoming window first and
        /// then removes the outgoing one.
        /// </summary>
        private void OnWindowsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Reset notification carries no item lists, so every window on the canvas is removed.
            if (e.Action == NotifyCollectionChangedAction.Reset && windowPanel != null)
            {
                // Windows_Remove changes Children, so the windows are first copied into a separate
                // list instead of being removed while Children is enumerated.
                List<Window> shown = new List<Window>();
                foreach (UIElement uie in windowPanel.Children)
                {
                    if (uie is Window)
                        shown.Add(uie as Window);
                }
                foreach (Window wnd in shown)
                {
                    Windows_Remove(wnd);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Window wnd in e.NewItems)
                {
                    Windows_Add(wnd);
                }
            }
            if (e.OldItems != null)
            {
                foreach (Window wnd in e.OldItems)
                {
                    Windows_Remove(wnd);
                }
            }
        }

        /// <summary>
        /// Highest Z-index among Window children, with modal panes left out. It is 0 when there are
        /// no windows. For example, windows at 0 and 3 give 3, so the next modal window goes to
        /// layer 4.
        /// </summary>
        private int MaxIndex
        {
            get
            {
                int maxZ = 0;
                foreach (UIElement uie in windowPanel.Children)
                {
                    if (uie is Window)
                    {
                        if (Canvas.GetZIndex(uie) > maxZ)
                        {
                            maxZ = Canvas.GetZIndex(uie);
                        }
                    }
                }
                return maxZ;
            }
        }

        private void Windows_Add(Window wnd)
        {
            if (wnd == null)
                return;
            if (windowPanel == null)
                return;
            // The pane and the window share the same Z-index. Because the pane is added to
            // Children first, the window drawn after it appears on top.
            if (wnd.IsModal)
            {
                modalLayer = MaxIndex + 1;
                // Black brush at alpha 40 of 255, which dims everything below the modal layer.
                Border pane = new Border { Background = new SolidColorBrush(Color.FromArgb(40, 0, 0, 0)), Width = windowPanel.ActualWidth, Height = windowPanel.ActualHeight };
                Canvas.SetZIndex(pane, modalLayer);
                Canvas.SetZIndex(wnd, modalLayer);
                modalPanes.Add(pane);
                windowPanel.Children.Add(pane);
            }
            windowPanel.Children.Add(wnd);
            // Forces a layout pass so that ActualSize reflects the new window. If either dimension
            // is still zero, no opening animation runs.
            InvalidateArrange();
            UpdateLayout();
            Size actualSize = wnd.ActualSize();
            if (actualSize.Width > 0 && actualSize.Height > 0)
            {
                if (wnd.IsAnimated)
                {
                    // The minimum sizes are zeroed so the starting width and height of 90% are not
                    // clamped. They are restored when the storyboard completes.
                    double oldWMin = wnd.MinWidth;
                    double oldHMin = wnd.MinHeight;
                    wnd.MinWidth = 0;
                    wnd.MinHeight = 0;
                    Duration duration = new Duration(TimeSpan.FromMilliseconds(wnd.AnimationDuration));
                    // For example, a window at Left 100 and width 400 starts at Left 120 and width
                    // 360, then moves to 100 and 400 while opacity goes from 0 to 1. The window
                    // grows out from its centre.
                    DoubleAnimation aniLeft = Helpers.CreateDoubleAnimation(duration, wnd.Left + actualSize.Width * 0.05, wnd.Left);
                    DoubleAnimation aniTop = Helpers.CreateDoubleAnimation(duration, wnd.Top + actualSize.Height * 0.05, wnd.Top);
                    DoubleAnimation aniWidth = Helpers.CreateDoubleAnimation(duration, actualSize.Width * 0.9, actualSize.Width);
                    DoubleAnimation aniHeight = Helpers.CreateDoubleAnimation(duration, actualSize.Height * 0.9, actualSize.Height);
                    DoubleAnimation aniOp = Helpers.CreateDoubleAnimation(duration, 0, 1);
                    Storyboard sb = new Storyboard();
                    Helpers.AssignTargetProperties(sb, aniLeft, wnd, new PropertyPath(Window.StaticLeftProperty));
                    Helpers.AssignTargetProperties(sb, aniTop, wnd, new PropertyPath(Window.StaticTopProperty));
                    Helpers.AssignTargetProperties(sb, aniWidth, wnd, new PropertyPath(Window.StaticWidthProperty));
                    Helpers.AssignTargetProperties(sb, aniHeight, wnd, new PropertyPath(Window.StaticHeightProperty));
                    Helpers.AssignTargetProperties(sb, aniOp, wnd, new PropertyPath(UIElement.OpacityProperty));
                    sb.Completed += delegate 
                    {
                        wnd.MinWidth = oldWMin;
                        wnd.MinHeight = oldHMin;
                    };
                    sb.Begin();
                }
            }
            wnd.Focus();

            // Windows_Remove detaches these handlers, so a window that is removed and added again
            // has one handler of each kind.
            wnd.Closing += new EventHandler<ConfirmEventArgs>(WindowHost_Closing);
            wnd.Closed += new EventHandler<EventArgs>(WindowHost_Closed);
        }


        private void Windows_Remove(Window wnd)
        {
            if (windowPanel == null)
                return;

            wnd.Closing -= new EventHandler<ConfirmEventArgs>(WindowHost_Closing);
            wnd.Closed -= new EventHandler<EventArgs>(WindowHost_Closed);

            // Zeroed so the shrink to 90% is not clamped. They are not restored because the window
            // leaves the canvas.
            wnd.MinWidth = 0;
            wnd.MinHeight = 0;
            if (wnd.IsAnimated)
            {
                Duration duration = new Duration(TimeSpan.FromMilliseconds(wnd.AnimationDuration));
                Size wndSz = wnd.ActualSize();
                DoubleAnimation aniLeft = Helpers.CreateDoubleAnimation(duration, wnd.Left, wnd.Left + wndSz.Width * 0.05);
                DoubleAnimation aniTop = Helpers.CreateDoubleAnimation(duration, wnd.Top, wnd.Top + wndSz.Height * 0.05);
                DoubleAnimation aniWidth = Helpers.CreateDoubleAnimation(duration, wndSz.Width, wndSz.Width * 0.9);
                DoubleAnimation aniHeight = Helpers.CreateDoubleAnimation(duration, wndSz.Height, wndSz.Height * 0.9);
                DoubleAnimation aniOp = Helpers.CreateDoubleAnimation(duration, 1, 0);
                Storyboard sb = new Storyboard();
                Helpers.AssignTargetProperties(sb, aniLeft, wnd, new PropertyPath(Window.StaticLeftProperty));
                Helpers.AssignTargetProperties(sb, aniTop, wnd, new PropertyPath(Window.StaticTopProperty));
                Helpers.AssignTargetProperties(sb, aniWidth, wnd, new PropertyPath(Window.StaticWidthProperty));
                Helpers.AssignTargetProperties(sb, aniHeight, wnd, new PropertyPath(Window.StaticHeightProperty));
                Helpers.AssignTargetProperties(sb, aniOp, wnd, new PropertyPath(UIElement.OpacityProperty));
                // When animated, the window stays on the canvas until the storyboard ends, while
                // the modal pane below is removed at once.
                sb.Completed += delegate 
                {
                    windowPanel.Children.Remove(wnd);
                    wnd.DetachContent(windowPanel);
                };
                sb.Begin();
            }
            else
            {
                windowPanel.Children.Remove(wnd);
                wnd.DetachContent(windowPanel);
            }

            // Panes are not linked to their windows, so the most recently added pane is the one
            // taken away.
            if (wnd.IsModal && modalPanes.Count > 0)
            {
                Border modalPane = modalPanes[modalPanes.Count - 1];
                modalPanes.Remove(modalPane);
                windowPanel.Children.Remove(modalPane);
                // Gives focus to each modal window in the collection whose Z-index is above the
                // pane that is now topmost.
                foreach (Window item in Windows)
                {
                    if (item.IsModal && modalPanes.Count > 0)
                        if (Canvas.GetZIndex(item) > Canvas.GetZIndex(modalPanes[modalPanes.Count - 1]))
                        {
                            item.Focus();
                        }
                }
            }
        }

        private void WindowHost_Closed(object sender, EventArgs e)
        {
            // Removing the window from the collection raises CollectionChanged, which runs
            // Windows_Remove. As a result, closing a window and removing it from Windows end the
            // same way.
            Windows.Remove(sender as Window);
        }

        private void WindowHost_Closing(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gets or sets a value that indicates whether windows are clipped to the host's bounds.
        /// </summary>
        public bool ClipContent
        {
            get { return (bool)GetValue(ClipContentProperty); }
            set { SetValue(ClipContentProperty, value); }
        }

        #endregion
    }
}
