/*
 * Shows one shared on-screen keyboard popup per window while a text-entry control has keyboard
 * focus, and hides it when focus leaves text entry. ToggleAutoShow adds focus handlers to an
 * element and hooks its window, either at once or after the element loads. HookWindow keeps one
 * VirtualKeyboardPopup per window in the static Managers map and wires the window's close,
 * deactivate, move and resize events to it. The popup builds its visuals lazily on the first
 * ShowFor, so Hide and Reposition do nothing before then.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using IxvoTran.UI.Wpf;

/// <summary>
/// This class demonstrates a way to attach VirtualKeyboard popups
/// to text boxes.
/// </summary>
internal static class VirtualKeyboardHelper
{
	/// <summary>
	/// Entries are added by HookWindow and removed when their window closes.
	/// </summary>
	private static readonly Dictionary<Window, VirtualKeyboardPopup> Managers
		= new Dictionary<Window, VirtualKeyboardPopup>();

	/// <summary>
	/// Turns automatic keyboard display on or off for the given element.
	/// </summary>
	internal static void ToggleAutoShow(DependencyObject target, bool attach)
	{
		UIElement uiElement = target as UIElement;
		if (uiElement == null) return;

		if (attach)
		{
			// Passing true makes the handler run even for focus events that other handlers have
			// already marked handled.
			uiElement.AddHandler(UIElement.GotKeyboardFocusEvent,
				new KeyboardFocusChangedEventHandler(OnGotKeyboardFocus), true);
			uiElement.AddHandler(UIElement.LostKeyboardFocusEvent,
				new KeyboardFocusChangedEventHandler(OnLostKeyboardFocus), true);

			// An element not yet in a window has no window to hook, so hooking waits for its
			// Loaded event.
			Window window = uiElement as Window ?? Window.GetWindow(uiElement);
			if (window != null)
				HookWindow(window);
			else if (uiElement is FrameworkElement fe)
				fe.Loaded += OnElementLoaded;
		}
		else
		{
			uiElement.RemoveHandler(UIElement.GotKeyboardFocusEvent,
				new KeyboardFocusChangedEventHandler(OnGotKeyboardFocus));
			uiElement.RemoveHandler(UIElement.LostKeyboardFocusEvent,
				new KeyboardFocusChangedEventHandler(OnLostKeyboardFocus));
		}
	}

	private static void OnElementLoaded(object sender, RoutedEventArgs e)
	{
		if (sender is FrameworkElement fe)
		{
			// Unsubscribing first makes the hook run only once per element.
			fe.Loaded -= OnElementLoaded;
			Window window = Window.GetWindow(fe);
			if (window != null)
				HookWindow(window);
		}
	}

	private static void HookWindow(Window window)
	{
		VirtualKeyboardPopup m;
		// Repeat calls return here, so each window gets its event handlers attached once.
		if (Managers.ContainsKey(window))
			return;

		m = new VirtualKeyboardPopup(window);
		Managers[window] = m;

		window.Closed += (s, e) =>
		{
			if (Managers.TryGetValue(window, out m))
			{
				m.Dispose();
				Managers.Remove(window);
			}
		};

		// Losing activation hides the keyboard; it reopens on the next focus into a text input.
		window.Deactivated += (s, e) =>
		{
			if (Managers.TryGetValue(window, out m))
				m.Hide();
		};

		// Moving or resizing the window does not move the popup by itself, so Reposition nudges
		// it.
		window.LocationChanged += (s, e) =>
		{
			if (Managers.TryGetValue(window, out m))
				m.Reposition();
		};

		window.SizeChanged += (s, e) =>
		{
			if (Managers.TryGetValue(window, out m))
				m.Reposition();
		};
	}

	private static void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
	{
		// Show keyboard when a text box receives focus
		UIElement target = e.NewFocus as UIElement;
		// NewFocus is checked rather than sender, because the handler on a container also sees
		// focus moving to its descendants.
		if (target == null || !IsTextInput(target))
			return;

		if (!VirtualKeyboard.GetAutoShow(target))
			return;

		Window window = Window.GetWindow(target);
		if (window == null)
			return;

		// HookWindow returns early if the window is already hooked, so this only creates a popup
		// when none exists yet.
		HookWindow(window);

		if (Managers.TryGetValue(window, out VirtualKeyboardPopup w))
			w.ShowFor(target);
	}

	private static void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
	{
		// Hide keyboard when focus moves away from the text box
		VirtualKeyboardPopup m;

		// The element losing focus decides which window's popup may need hiding.
		UIElement newTarget = e.OldFocus as UIElement;
		if (newTarget == null)
			return;

		Window window = Window.GetWindow(newTarget);
		if (window == null || !Managers.TryGetValue(window, out m))
			return;

		// Defer the check until the next dispatcher cycle to see
		// whether focus moved to another text input.
		newTarget.Dispatcher.BeginInvoke(new Action(() =>
			{
				// By Input priority focus has settled, so moving from one text box to another
				// keeps the popup open while moving elsewhere hides it.
				UIElement focused = Keyboard.FocusedElement as UIElement;
				if (focused == null || !IsTextInput(focused) || !VirtualKeyboard.GetAutoShow(focused))
					m.Hide();
			}),
			System.Windows.Threading.DispatcherPriority.Input);
	}

	internal static bool IsTextInput(UIElement element)
	{
		// Any element that receives keystrokes directly deserves a keyboard
		if (element is TextBoxBase) return true;
		if (element is PasswordBox) return true;
		// Only an editable combo box counts, since a non-editable one takes no typed text.
		if (element is ComboBox cb && cb.IsEditable) return true;
		return false;
	}

	private class VirtualKeyboardPopup : IDisposable
	{
		private readonly Window mWindow;
		private Popup mPopup;
		private VirtualKeyboard mKeyboard;
		private Border mContentBorder;
		private UIElement mCurrentTarget;

		public VirtualKeyboardPopup(Window window)
		{
			mWindow = window;
		}

		private void EnsureAttached()
		{
			// Later calls reuse the visuals built on the first call.
			if (mPopup != null) return;

			// The keyboard is made non-focusable so that pressing its keys does not take focus
			// from the target control.
			mKeyboard = new VirtualKeyboard
			{
				Focusable = false,
				IsTabStop = false,
				IsStandAlone = false, // hosted inside the popup
				PreventActivation = true,
			};

			mKeyboard.KeyPressed += OnKeyPressed;


			// Close button at top-right of content area
			Button closeImage = new Button
			{
				Content = ResourceStrings.LookupString(14775),
				Width = 22,
				Height = 22,
				FontSize = 11,
				FontWeight = FontWeights.Bold,
				Focusable = false,
				IsTabStop = false,
				HorizontalAlignment = HorizontalAlignment.Right,
				VerticalAlignment = VerticalAlignment.Top,
				Margin = new Thickness(0, 4, 4, 0),
				Background = new SolidColorBrush(Color.FromArgb(160, 240, 240, 240)),
				BorderBrush = Brushes.Gray,
				BorderThickness = new Thickness(1),
				Cursor = Cursors.Hand
			};
			closeImage.Click += (s, e) => { Hide(); };

			var grid = new Grid();
			grid.Children.Add(mKeyboard);
			grid.Children.Add(closeImage);

			mContentBorder = new Border
			{
				Background = new SolidColorBrush(Color.FromRgb(245, 245, 245)),
				BorderBrush = new SolidColorBrush(Color.FromRgb(160, 160, 160)),
				BorderThickness = new Thickness(1),
				CornerRadius = new CornerRadius(4),
				Padding = new Thickness(2),
				Effect = new DropShadowEffect
				{
					BlurRadius = 8,
					ShadowDepth = 2,
					Opacity = 0.35,
					Color = Colors.Black
				},
				Child = grid
			};

			// StaysOpen keeps clicks outside from closing the popup, which leaves closing to Hide.
			mPopup = new Popup
			{
				AllowsTransparency = true,
				Focusable = false,
				StaysOpen = true,
				Child = mContentBorder
			};
		}

		public void ShowFor(UIElement target)
		{
			EnsureAttached();
			mCurrentTarget = target;

			mKeyboard.PasswordMode = target is PasswordBox;

			// Use the control's custom layout, or else its layout mode.
			KeyboardLayout layout = VirtualKeyboard.GetCustomLayout(target);
			if(layout != null)
				mKeyboard.TemplateLayout = layout;
			else
			{
				// With no mode set, GetValueOrDefault falls back to the enum's default value.
				KeyboardMode mode = VirtualKeyboard.GetLayoutMode(target).GetValueOrDefault();
				mKeyboard.Mode = mode;
			}


			// Applies the layout or mode chosen above before the popup opens.
			mKeyboard.ForceUpdateLayout();

			mPopup.PlacementTarget = target;
			mPopup.Placement = VirtualKeyboard.GetPopupPlacement(target);
			mPopup.IsOpen = true;
		}

		public void Hide()
		{
			if (mPopup != null)
				mPopup.IsOpen = false;

			// With no target, Reposition does nothing until the next ShowFor.
			mCurrentTarget = null;
		}

		public void Reposition()
		{
			// Toggling IsOpen doesn't reposition the popup,
			// only a HorizontalOffset change does.
			if (mPopup == null)
				return;

			if (mPopup.IsOpen && mCurrentTarget != null)
			{
				// For an offset of 0 the value goes to 0.001 and back to 0, which makes the popup
				// recompute its position without moving it for good.
				double h = mPopup.HorizontalOffset;
				mPopup.HorizontalOffset = h + 0.001;
				mPopup.HorizontalOffset = h;
			}
		}

		public void Dispose()
		{
			Hide();

			if (mKeyboard != null)
			{
				mKeyboard.Dispose();
				mKeyboard = null;
			}

			if (mPopup != null)
			{
				// Detaching the child frees the border and keyboard from the popup.
				mPopup.Child = null;
				mPopup = null;
			}
		}

		private void OnKeyPressed(object sender, VirtualKeyEventArgs e)
		{
			// Only Esc closes the popup; other keys do not affect it here.
			if (e.Key != null && e.Key.Equals(IxvoTran.UI.Wpf.Key.Esc))
				Hide();
		}
	}
}
