/*
 * Shows a popup virtual keyboard, one per window, when a text-input control gains keyboard focus,
 * and hides it when focus moves elsewhere. SetEnabled hooks focus events on a target and registers
 * the target's window, waiting for Loaded if the window isn't known yet. The static Keyboards map
 * ties each window to a WindowKeyboard whose popup is built on first use, and WindowHandlers keeps
 * that entry in step with the window closing, deactivating, moving and resizing. Focus loss is
 * judged after a dispatcher post, so the check sees where focus finally landed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using IxvoTran.UI.Wpf;
using Key = IxvoTran.UI.Wpf.Key;

namespace A
{
    static internal class PopupKeyboardManager
    {
        /// <summary>
        /// Entries are added by AttachWindow and removed only in WindowHandlers.OnClosed, so a
        /// window stays in the map until it closes.
        /// </summary>
        static readonly Dictionary<Window, WindowKeyboard> Keyboards = new Dictionary<Window, WindowKeyboard>();

        /// <summary>
        /// A null or non-UIElement target returns with no effect. Passing true as the last argument
        /// makes the handlers run even when a child already marked the focus event handled.
        /// Disabling removes only the focus handlers; a registered window keeps its keyboard and
        /// window handlers.
        /// </summary>
        static internal void SetEnabled(DependencyObject target, bool enable)
        {
            UIElement element = target as UIElement;
            if (element == null)
                return;
            if (enable)
            {
                element.AddHandler(UIElement.GotKeyboardFocusEvent,
                    new KeyboardFocusChangedEventHandler(OnAnyGotKeyboardFocus),
                    true
                );
                element.AddHandler(UIElement.LostKeyboardFocusEvent,
                    new KeyboardFocusChangedEventHandler(OnAnyLostKeyboardFocus),
                    true
                );
                // A Window target is its own host; any other element asks for its containing
                // window, which is null before the element is in a loaded tree.
                Window window = element as Window;
                if (!(element is Window))
                    window = Window.GetWindow(element);
                Window hostWindow = window;
                if (hostWindow != null)
                {
                    AttachWindow(hostWindow);
                    return;
                }
                // With no window yet, attaching waits for Loaded. An element that isn't a
                // FrameworkElement gets no deferred attach, but OnAnyGotKeyboardFocus still
                // attaches its window when focus arrives.
                FrameworkElement frameworkElement = element as FrameworkElement;
                if (frameworkElement != null)
                    frameworkElement.Loaded += new RoutedEventHandler(OnTargetLoaded);
            }
            else
            {
                element.RemoveHandler(UIElement.GotKeyboardFocusEvent, 
                    new KeyboardFocusChangedEventHandler(OnAnyGotKeyboardFocus));
                element.RemoveHandler(UIElement.LostKeyboardFocusEvent, 
                    new KeyboardFocusChangedEventHandler(OnAnyLostKeyboardFocus));
            }
        }

        static void OnTargetLoaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                // Unsubscribing first makes this handler run once, even if the element is loaded
                // again later.
                element.Loaded -= new RoutedEventHandler(OnTargetLoaded);
                Window window = Window.GetWindow(element);
                if (window != null)
                    AttachWindow(window);
            }
        }

        /// <summary>
        /// A second call for the same window returns before creating another keyboard or adding
        /// duplicate window event handlers. The handlers object stores the window so each event
        /// callback acts on that window's entry alone.
        /// </summary>
        static void AttachWindow(Window window)
        {
            WindowHandlers handlers = new WindowHandlers();
            handlers.Window = window;
            if (Keyboards.ContainsKey(handlers.Window))
                return;
            WindowKeyboard keyboard = new WindowKeyboard(handlers.Window);
            Keyboards[handlers.Window] = keyboard;
            handlers.Window.Closed += new EventHandler(handlers.OnClosed);
            handlers.Window.Deactivated += new EventHandler(handlers.OnDeactivated);
            handlers.Window.LocationChanged += new EventHandler(handlers.OnLocationChanged);
            handlers.Window.SizeChanged += new SizeChangedEventHandler(handlers.OnSizeChanged);
        }

        /// <summary>
        /// Only text inputs whose AutoShow attached value is true open the keyboard. Calling
        /// AttachWindow here covers elements whose window wasn't registered before, so the lookup
        /// that follows finds an entry.
        /// </summary>
        static void OnAnyGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            UIElement element = e.NewFocus as UIElement;
            if (element == null || !IsTextInput(element))
                return;
            if (!VirtualKeyboard.GetAutoShow(element))
                return;
            Window window = Window.GetWindow(element);
            if (window == null)
                return;
            AttachWindow(window);
            WindowKeyboard keyboard;
            if (Keyboards.TryGetValue(window, out keyboard))
                keyboard.Show(element);
        }

        /// <summary>
        /// Focus may be passing to another text input, so nothing is hidden now; a check is queued
        /// at Input priority and reads the focused element when it runs. Only windows that already
        /// have a keyboard are considered.
        /// </summary>
        static void OnAnyLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            FocusLossCheck check = new FocusLossCheck();
            UIElement element = e.OldFocus as UIElement;
            if (element == null)
                return;
            Window window = Window.GetWindow(element);
            // TryGetValue writes straight into check.Keyboard through its out parameter.
            if (window == null || !Keyboards.TryGetValue(window, out check.Keyboard))
                return;
            element.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(check.Run));
        }

        /// <summary>
        /// Any TextBoxBase, any PasswordBox and an editable ComboBox count as text input; a
        /// non-editable ComboBox returns false.
        /// </summary>
        static internal bool IsTextInput(UIElement element)
        {
            if (element is TextBoxBase)
                return true;
            if (element is PasswordBox)
                return true;
            ComboBox comboBox = element as ComboBox;
            if (comboBox != null && comboBox.IsEditable)
                return true;
            return false;
        }

        /// <summary>
        /// Owns the popup for one window. The popup is built once and reused for every element in
        /// that window, and target holds the element it is shown for, or null while hidden.
        /// </summary>
        class WindowKeyboard : IDisposable
        {
            readonly Window window;

            Popup popup;
            VirtualKeyboard keyboard;
            Border border;
            UIElement target;

            public WindowKeyboard(Window window)
            {
                this.window = window;
            }

            /// <summary>
            /// A non-null popup marks every part as built. The keyboard and close button are not
            /// focusable, so clicking them leaves focus on the target instead of triggering the
            /// focus-loss check, which would hide the popup.
            /// </summary>
            void EnsurePopup()
            {
                if (popup != null)
                    return;
                keyboard = new VirtualKeyboard {
                    Focusable = false, IsTabStop = false, IsStandAlone = false, PreventActivation = true
                };
                keyboard.KeyPressed += new EventHandler<VirtualKeyEventArgs>(OnKeyPressed);
                // The button caption is read from the string table at that byte offset.
                Button closeButton = new Button {
                    Content = StringTable.Get(4183), 
                    Width = 22, Height = 22, FontSize = 11, FontWeight = FontWeights.Bold,
                    Focusable = false, IsTabStop = false,
                    HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top,
                    Margin = new Thickness(0, 4, 4, 0),
                    Background = new SolidColorBrush(Color.FromArgb(160, 240, 240, 240)), BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1),
                    Cursor = Cursors.Hand,
                };
                closeButton.Click += new RoutedEventHandler(OnCloseClick);
                Grid grid = new Grid();
                grid.Children.Add(keyboard);
                grid.Children.Add(closeButton);
                border = new Border {
                    Background = new SolidColorBrush(Color.FromRgb(245, 245, 245)), 
                    BorderBrush = new SolidColorBrush(Color.FromRgb(160, 160, 160)), BorderThickness = new Thickness(1),
                    CornerRadius = new CornerRadius(4),
                    Padding = new Thickness(2),
                    Effect = new DropShadowEffect {
                        BlurRadius = 8, ShadowDepth = 2, Opacity = .35, Color = Colors.Black 
                    },
                    Child = grid
                };
                // StaysOpen keeps the popup open when the user clicks outside it; it closes only
                // through Hide.
                popup = new Popup {
                    AllowsTransparency = true, Focusable = false, StaysOpen = true,
                    Child = border
                };
            }

            /// <summary>
            /// Settings are taken from the element on every call: password mode for a PasswordBox,
            /// and a custom layout if one is set, otherwise the layout mode, with null becoming the
            /// default KeyboardMode. Showing for a second element in the same window re-anchors the
            /// one popup to that element.
            /// </summary>
            public void Show(UIElement element)
            {
                EnsurePopup();
                target = element;
                keyboard.PasswordMode = element is PasswordBox;
                KeyboardLayout layout = VirtualKeyboard.GetCustomLayout(element);
                if (layout != null)
                    keyboard.TemplateLayout = layout;
                else
                {
                    KeyboardMode mode = VirtualKeyboard.GetLayoutMode(element).GetValueOrDefault();
                    keyboard.Mode = mode;
                }
                keyboard.ForceUpdateLayout();
                popup.PlacementTarget = element;
                popup.Placement = VirtualKeyboard.GetPopupPlacement(element);
                popup.IsOpen = true;
            }

            /// <summary>
            /// Works before the popup exists. Clearing target makes Reposition do nothing until the
            /// next Show.
            /// </summary>
            public void Hide()
            {
                if (popup != null)
                    popup.IsOpen = false;
                target = null;
            }

            /// <summary>
            /// Changing the offset makes the popup recalculate its screen position against
            /// PlacementTarget, which it does not do when the window moves. For example, an offset
            /// of 0 becomes 0.001 and then 0 again, so the net offset is unchanged.
            /// </summary>
            public void Reposition()
            {
                if (popup == null)
                    return;
                if (!popup.IsOpen || target == null)
                    return;
                // briefly move horizontal and then back
                double offset = popup.HorizontalOffset;
                popup.HorizontalOffset = offset + .001;
                popup.HorizontalOffset = offset;
            }

            /// <summary>
            /// Order: hide, dispose the keyboard, then detach the border from the popup. Because
            /// popup becomes null, a later Show would rebuild everything through EnsurePopup.
            /// </summary>
            public void Dispose()
            {
                Hide();
                if (keyboard != null)
                {
                	keyboard.Dispose();
                    keyboard = null;
                }
                if (popup != null)
                {
                    popup.Child = null;
                    popup = null;
                }
            }

            /// <summary>
            /// Only Esc is acted on, and it hides the popup; a null key or any other key is
            /// ignored.
            /// </summary>
            void OnKeyPressed(object sender, VirtualKeyEventArgs e)
            {
                if (e.Key != null)
                {
                    if (e.Key.Equals(Key.Esc))
                        Hide();
                }
            }

            void OnCloseClick(object sender, RoutedEventArgs e)
            {
                Hide();
            }
        }

        /// <summary>
        /// Holds the window's keyboard for the deferred check. Run hides it when focus has left
        /// text inputs or reached one without AutoShow; if focus moved to another auto-show text
        /// input, the popup stays, already re-shown by the got-focus handler.
        /// </summary>
        sealed class FocusLossCheck
        {
            public WindowKeyboard Keyboard;

            internal void Run()
            {
                // Fully qualified because the field named Keyboard hides the WPF Keyboard class
                // inside this type.
                UIElement element = System.Windows.Input.Keyboard.FocusedElement as UIElement;
                if (element == null || !IsTextInput(element) || !VirtualKeyboard.GetAutoShow(element))
                    Keyboard.Hide();
            }
        }

        /// <summary>
        /// One instance per attached window, so each callback looks up only the window it was
        /// created for.
        /// </summary>
        sealed class WindowHandlers
        {
            public Window Window;

            /// <summary>
            /// Disposes the keyboard and drops the map entry, so a window opened later starts with
            /// a fresh keyboard.
            /// </summary>
            internal void OnClosed(object sender, EventArgs e)
            {
                WindowKeyboard keyboard;
                if (Keyboards.TryGetValue(this.Window, out keyboard))
                {
                    keyboard.Dispose();
                    Keyboards.Remove(this.Window);
                }
            }

            /// <summary>
            /// Hides when the window loses activation.
            /// </summary>
            internal void OnDeactivated(object sender, EventArgs e)
            {
                WindowKeyboard keyboard;
                if (Keyboards.TryGetValue(this.Window, out keyboard))
                    keyboard.Hide();
            }

            internal void OnLocationChanged(object sender, EventArgs e)
            {
                WindowKeyboard keyboard;
                if (Keyboards.TryGetValue(this.Window, out keyboard))
                    keyboard.Reposition();
            }

            internal void OnSizeChanged(object sender, SizeChangedEventArgs e)
            {
                WindowKeyboard keyboard;
                if (Keyboards.TryGetValue(this.Window, out keyboard))
                    keyboard.Reposition();
            }
        }
    }
}
