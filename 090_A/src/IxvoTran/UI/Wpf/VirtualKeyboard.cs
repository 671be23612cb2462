using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using IxvoTran.Licensing;
using LicenseManager = IxvoTran.Licensing.LicenseManager;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Displays a virtual keyboard: draws the keys of its current layout and sends a pressed key
	/// through the keyboard platform to the focused element. The attached AutoShow property makes
	/// text boxes open a keyboard in a popup when they get the focus.
	/// </summary>
	public class VirtualKeyboard : Control, KeyboardState, IDisposable
	{
		#region Attached properties

		/// <summary>
		/// Whether a keyboard pops up when the element (or a text box inside it) gets the focus.
		/// </summary>
		public static readonly DependencyProperty AutoShowProperty = DependencyProperty.RegisterAttached(
			"AutoShow", typeof(bool), typeof(VirtualKeyboard),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits,
				(d, e) => VirtualKeyboardHelper.ToggleAutoShow(d, (bool)e.NewValue)));

		/// <summary>The layout the popup keyboard shows for the element; before LayoutMode.</summary>
		public static readonly DependencyProperty CustomLayoutProperty = DependencyProperty.RegisterAttached(
			"CustomLayout", typeof(KeyboardLayout), typeof(VirtualKeyboard), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>The built-in layout the popup keyboard shows for the element.</summary>
		public static readonly DependencyProperty LayoutModeProperty = DependencyProperty.RegisterAttached(
			"LayoutMode", typeof(KeyboardMode?), typeof(VirtualKeyboard), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

		/// <summary>Where the popup keyboard opens, relative to the element.</summary>
		public static readonly DependencyProperty PopupPlacementProperty = DependencyProperty.RegisterAttached(
			"PopupPlacement", typeof(PlacementMode), typeof(VirtualKeyboard), new FrameworkPropertyMetadata(PlacementMode.Bottom, FrameworkPropertyMetadataOptions.Inherits));

		public static bool GetAutoShow(DependencyObject element) { return (bool)element.GetValue(AutoShowProperty); }
		public static void SetAutoShow(DependencyObject element, bool value) { element.SetValue(AutoShowProperty, value); }
		public static KeyboardLayout GetCustomLayout(DependencyObject element) { return (KeyboardLayout)element.GetValue(CustomLayoutProperty); }
		public static void SetCustomLayout(DependencyObject element, KeyboardLayout value) { element.SetValue(CustomLayoutProperty, value); }
		public static KeyboardMode? GetLayoutMode(DependencyObject element) { return (KeyboardMode?)element.GetValue(LayoutModeProperty); }
		public static void SetLayoutMode(DependencyObject element, KeyboardMode? value) { element.SetValue(LayoutModeProperty, value); }
		public static PlacementMode GetPopupPlacement(DependencyObject element) { return (PlacementMode)element.GetValue(PopupPlacementProperty); }
		public static void SetPopupPlacement(DependencyObject element, PlacementMode value) { element.SetValue(PopupPlacementProperty, value); }

		#endregion

		/// <summary>
		/// Creates a new VirtualKeyboard showing the default layout.
		/// </summary>
		public VirtualKeyboard()
		{
			mPlatform = KeyboardPlatform.CurrentPlatform;
			// The platform asks for new key states after a modifier or lock key toggled.
			mPlatform.RequestUpdateKeys += OnRequestUpdateKeys;
			mPlatform.LayoutChanged += OnLayoutChanged;
			Loaded += OnLoaded;
			BuildLayout();
		}

		/// <summary>Occurs after a key was pressed and sent.</summary>
		public event EventHandler<VirtualKeyEventArgs> KeyPressed;

		/// <summary>
		/// Gets or sets whether the keyboard is alone in its window, which then stays on top.
		/// </summary>
		public bool IsStandAlone
		{
			get { return mIsStandAlone; }
			set
			{
				mIsStandAlone = value;
				Window window = Window.GetWindow(this);
				if (window != null)
					window.Topmost = value;
			}
		}

		/// <summary>
		/// Gets or sets whether clicking a key leaves the window that holds the keyboard inactive, so the
		/// focus stays with the element that receives the keys.
		/// </summary>
		public bool PreventActivation { get; set; }

		/// <summary>
		/// Gets or sets whether password mode is on: keys aren't highlighted when hovered or pressed.
		/// </summary>
		public bool PasswordMode { get; set; }

		/// <summary>
		/// Gets or sets the keyboard's layout template; setting one switches to Custom mode.
		/// </summary>
		public KeyboardLayout TemplateLayout
		{
			get { return mTemplateLayout; }
			set
			{
				if (mTemplateLayout == value)
					return;
				mTemplateLayout = value;
				Mode = value != null ? KeyboardMode.Custom : KeyboardMode.Default;
			}
		}

		/// <summary>Gets or sets the layout mode.</summary>
		public KeyboardMode Mode
		{
			get { return mMode; }
			set
			{
				mMode = value;
				BuildLayout();
			}
		}

		/// <summary>Gets the layout the keyboard shows.</summary>
		public KeyboardLayout CurrentLayout
		{
			get { return mCurrentLayout; }
		}

		/// <summary>
		/// Gets or sets the layout ring, the layouts the keyboard cycles through when a
		/// <see cref="LayoutRingKey"/> is pressed.
		/// </summary>
		public List<KeyboardLayout> LayoutRing
		{
			get { return mLayoutRing; }
			set { mLayoutRing = value; }
		}

		/// <summary>Gets or sets the index of the visible layout in the layout ring.</summary>
		public int LayoutRingIndex { get; set; }

		/// <summary>Gets or sets the licence key of the control.</summary>
		public string LicenseKey
		{
			get { return mLicenseKey; }
			set
			{
				if (mLicenseKey == value)
					return;
				mLicenseKey = value;
				LicenseManager.AddLicense(value);
				mLicensed = false;
				InvalidateVisual();
			}
		}

		/// <summary>
		/// Builds the current layout again from the mode or template, with the labels of the
		/// platform's current input language.
		/// </summary>
		public void ForceUpdateLayout()
		{
			BuildLayout();
		}

		/// <summary>
		/// Sends a key: a layout ring key shows the next layout of the ring, any other key sends its
		/// input; then raises KeyPressed.
		/// </summary>
		public virtual void SendKey(Key key)
		{
			if (key == null)
				return;

			if (key is LayoutRingKey)
			{
				if (LayoutRing != null && LayoutRing.Count > 0)
				{
					LayoutRingIndex = (LayoutRingIndex + 1) % LayoutRing.Count;
					TemplateLayout = LayoutRing[LayoutRingIndex];
				}
				return;
			}

			key.Send(true);

			// Modifier and lock keys change the labels and locks of the other keys.
			if (key is SpecialKey && (((SpecialKey)key).IsModifier || key.Equals(Key.CapsLock)))
				UpdateKeyStates();

			KeyPressed?.Invoke(this, new VirtualKeyEventArgs(key));
		}

		/// <summary>
		/// Makes a layout ring key show the layout its next press switches to: the layout's image,
		/// else its label.
		/// </summary>
		public void UpdateLayoutRingKeyAppearance(LayoutRingKey layoutRingKey)
		{
			if (layoutRingKey == null || LayoutRing == null || LayoutRing.Count == 0)
				return;

			KeyboardLayout next = LayoutRing[(LayoutRingIndex + 1) % LayoutRing.Count];
			layoutRingKey.Image = next.Image;
			layoutRingKey.Content = string.IsNullOrEmpty(next.Image) ? (next.Label ?? ":)") : null;
		}

		/// <summary>
		/// Releases the platform's events and the modifier keys the keyboard left down.
		/// </summary>
		public void Dispose()
		{
			if (mDisposed)
				return;
			mDisposed = true;
			mPlatform.RequestUpdateKeys -= OnRequestUpdateKeys;
			mPlatform.LayoutChanged -= OnLayoutChanged;
			mPlatform.ClearState();
			if (mHwndSource != null)
				mHwndSource.RemoveHook(WndProc);
		}

		#region Layout and drawing

		private void BuildLayout()
		{
			if (mMode == KeyboardMode.Custom && mTemplateLayout != null)
				mCurrentLayout = KeyboardLayout.ApplyLayout(mTemplateLayout);
			else
				mCurrentLayout = KeyboardLayout.Create(mMode);
			mHoverKey = null;
			mPressedKey = null;
			UpdateKeyStates();
			InvalidateMeasure();
		}

		private void UpdateKeyStates()
		{
			foreach (Key key in mCurrentLayout.Keys)
				key.ApplyAppearance(this);
			InvalidateVisual();
		}

		protected override Size MeasureOverride(Size constraint)
		{
			// Without a size from outside the keyboard takes its layout's size.
			double width = double.IsInfinity(constraint.Width) ? mCurrentLayout.Width : constraint.Width;
			double height = double.IsInfinity(constraint.Height) ? mCurrentLayout.Height : constraint.Height;
			return new Size(width, height);
		}

		protected override void OnRender(DrawingContext dc)
		{
			Rect area = new Rect(0, 0, ActualWidth, ActualHeight);
			dc.DrawRectangle(Background ?? sBackground, null, area);

			// The layout is scaled uniformly to fit and centred.
			mScale = Math.Min(ActualWidth / mCurrentLayout.Width, ActualHeight / mCurrentLayout.Height);
			if (double.IsNaN(mScale) || double.IsInfinity(mScale) || mScale <= 0)
				mScale = 1;
			mOffset = new Vector((ActualWidth - mCurrentLayout.Width * mScale) / 2, (ActualHeight - mCurrentLayout.Height * mScale) / 2);

			dc.PushTransform(new TranslateTransform(mOffset.X, mOffset.Y));
			dc.PushTransform(new ScaleTransform(mScale, mScale));
			foreach (Key key in mCurrentLayout.Keys)
				DrawKey(dc, key);
			dc.Pop();
			dc.Pop();

			if (!IsLicensed)
			{
				FormattedText text = CreateText("Unlicensed copy of IxvoTran.VirtualKeyboard.Wpf (see help: Licensing)", 11, Brushes.Red);
				text.SetFontWeight(FontWeights.Bold);
				dc.DrawText(text, new Point(5, Math.Max(0, ActualHeight - text.Height - 5)));
			}
		}

		private void DrawKey(DrawingContext dc, Key key)
		{
			Brush fill = sKeyFill;
			if (key.IsLocked)
				fill = sLockedFill;
			else if (!PasswordMode && ReferenceEquals(key, mPressedKey))
				fill = sPressedFill;
			else if (!PasswordMode && ReferenceEquals(key, mHoverKey))
				fill = sHoverFill;

			Rect bounds = new Rect(key.Left, key.Top, Math.Max(0, key.Width), Math.Max(0, key.Height));
			dc.DrawRoundedRectangle(fill, sKeyBorder, bounds, 4, 4);

			ImageSource image = null;
			// Loaded once per path: every hover and press redraws all keys.
			if (!string.IsNullOrEmpty(key.Image) && !mImages.TryGetValue(key.Image, out image))
				mImages[key.Image] = image = sImageConverter.Convert(key.Image, typeof(ImageSource), null, CultureInfo.CurrentCulture) as ImageSource;
			if (image != null)
			{
				double size = Math.Min(bounds.Width, bounds.Height) * 0.7;
				dc.DrawImage(image, new Rect(bounds.X + (bounds.Width - size) / 2, bounds.Y + (bounds.Height - size) / 2, size, size));
				return;
			}

			string label = key.Label;
			if (string.IsNullOrEmpty(label))
				return;
			FormattedText text = CreateText(label, label.Length > 1 ? 11 : 16, Foreground ?? Brushes.Black);
			text.MaxTextWidth = Math.Max(1, bounds.Width - 4);
			text.MaxLineCount = 1;
			text.Trimming = TextTrimming.CharacterEllipsis;
			dc.DrawText(text, new Point(bounds.X + Math.Max(2, (bounds.Width - text.Width) / 2), bounds.Y + (bounds.Height - text.Height) / 2));
		}

		private FormattedText CreateText(string text, double size, Brush brush)
		{
			return new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
				new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), size, brush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
		}

		/// <summary>Gets the key under a point of the control, or null.</summary>
		private Key KeyAt(Point point)
		{
			Point p = new Point((point.X - mOffset.X) / mScale, (point.Y - mOffset.Y) / mScale);
			foreach (Key key in mCurrentLayout.Keys)
				if (p.X >= key.Left && p.X <= key.Left + key.Width && p.Y >= key.Top && p.Y <= key.Top + key.Height)
					return key;
			return null;
		}

		#endregion

		#region Mouse

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			Key key = KeyAt(e.GetPosition(this));
			if (key == null)
				return;

			// Handled, so the press doesn't move the focus away from the element receiving the keys.
			e.Handled = true;
			mPressedKey = key;
			SendKey(key);
			InvalidateVisual();
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			mPressedKey = null;
			InvalidateVisual();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Key key = KeyAt(e.GetPosition(this));
			if (!ReferenceEquals(key, mHoverKey))
			{
				mHoverKey = key;
				mPressedKey = null;
				InvalidateVisual();
			}
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			mHoverKey = null;
			mPressedKey = null;
			InvalidateVisual();
		}

		#endregion

		#region Window

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Window window = Window.GetWindow(this);
			if (window != null && mIsStandAlone)
				window.Topmost = true;

			// The keyboard's own window answers mouse activation with "don't activate" (Windows).
			HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
			if (source != null && source != mHwndSource)
			{
				mHwndSource = source;
				source.AddHook(WndProc);
			}
		}

		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (PreventActivation && msg == WM_MOUSEACTIVATE)
			{
				handled = true;
				return new IntPtr(MA_NOACTIVATE);
			}
			return IntPtr.Zero;
		}

		private void OnRequestUpdateKeys(object sender, EventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(UpdateKeyStates));
		}

		private void OnLayoutChanged(object sender, EventArgs e)
		{
			Dispatcher.BeginInvoke(new Action(BuildLayout));
		}

		#endregion

		#region Licence

		/// <summary>
		/// Checks the licence keys against this assembly's release date; the result is kept once it
		/// is valid.
		/// </summary>
		private bool IsLicensed
		{
			get
			{
				if (!mLicensed)
				{
					ReleaseDateAttribute releaseDate = (ReleaseDateAttribute)Attribute.GetCustomAttribute(
						typeof(VirtualKeyboard).Assembly, typeof(ReleaseDateAttribute));
					mLicensed = LicenseManager.CheckLicense(releaseDate.ToDateTime(),
						"1917103d-50c7-4160-9caa-d8489b1449ac",
						"b664f057-024c-45c4-813c-444802278c9c") == KeyValidity.Valid;
				}
				return mLicensed;
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Win32 WM_MOUSEACTIVATE, and the reply telling Windows not to activate the window.
		/// </summary>
		private const int WM_MOUSEACTIVATE = 0x21;
		private const int MA_NOACTIVATE = 3;

		private static readonly Brush sBackground = new LinearGradientBrush(Color.FromRgb(0xE3, 0xEF, 0xFF), Color.FromRgb(0xAF, 0xD2, 0xFF), 90);
		private static readonly Brush sKeyFill = new LinearGradientBrush(Colors.White, Color.FromRgb(0xD6, 0xE5, 0xF5), 90);
		private static readonly Brush sHoverFill = new SolidColorBrush(Color.FromRgb(0xFF, 0xE7, 0xA2));
		private static readonly Brush sPressedFill = new SolidColorBrush(Color.FromRgb(0xFB, 0xB5, 0x5C));
		private static readonly Brush sLockedFill = new SolidColorBrush(Color.FromRgb(0xFF, 0xCE, 0x78));
		private static readonly Pen sKeyBorder = new Pen(new SolidColorBrush(Color.FromRgb(0x6F, 0x8D, 0xB5)), 1);
		private static readonly KeyImageConverter sImageConverter = new KeyImageConverter();

		private readonly KeyboardPlatform mPlatform;
		private KeyboardLayout mTemplateLayout;
		private KeyboardLayout mCurrentLayout;
		private KeyboardMode mMode;
		private List<KeyboardLayout> mLayoutRing = new List<KeyboardLayout>();
		private Key mHoverKey;
		private Key mPressedKey;
		private double mScale = 1;
		private Vector mOffset;
		private bool mIsStandAlone;
		private bool mDisposed;
		private bool mLicensed;
		private string mLicenseKey = "";
		private HwndSource mHwndSource;
		private readonly Dictionary<string, ImageSource> mImages = new Dictionary<string, ImageSource>();

		#endregion
	}
}
