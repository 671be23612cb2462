using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// An IValueConverter that converts a value to visibility.
	/// </summary>
	public class IsEnabledConverter : IValueConverter
	{
		/// <summary>
		/// Converts a brush type to the visibility of the editor part named by the parameter.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The value must be a boxed BrushType and the parameter must be a string. Any other
			// input throws InvalidCastException.
			BrushType brushType = (BrushType)value;
			string part = (string)parameter;

			bool isLinear = brushType == BrushType.Linear;
			bool isRadial = brushType == BrushType.Radial;
			bool isGradient = isLinear || isRadial;
			bool isGradientOrSolid = isGradient || brushType == BrushType.Solid;

			// Each key is looked up through ResourceStrings and compared with the binding's
			// ConverterParameter, using an ordinal string comparison. If the parameter is null or
			// unknown, the method returns null, not a Visibility value.
			if (IsAnyOf(part, 25914, 26076, 26098, 26087))
				return VisibleIf(isGradient);
			if (IsAnyOf(part, 26004))
				return VisibleIf(isGradientOrSolid);
			if (IsAnyOf(part, 25992))
				return VisibleIf(isGradient);
			if (IsAnyOf(part, 26043, 26031, 26192))
				return VisibleIf(isGradientOrSolid);
			if (IsAnyOf(part, 26375))
				return VisibleIf(isLinear);
			if (IsAnyOf(part, 26580))
				return VisibleIf(isRadial);
			if (IsAnyOf(part, 27749, 27758, 27791))
				return VisibleIf(isGradient);
			if (IsAnyOf(part, 28787))
				return VisibleIf(isGradientOrSolid);
			if (IsAnyOf(part, 28771))
				return VisibleIf(isLinear);
			if (IsAnyOf(part, 28692))
				return VisibleIf(isRadial);

			return null;
		}

		/// <summary>
		/// Converting back is not supported.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		static bool IsAnyOf(string part, params int[] keys)
		{
			foreach (int key in keys)
			{
				if (part == ResourceStrings.GetString(key))
					return true;
			}
			return false;
		}

		static Visibility VisibleIf(bool condition)
		{
			return condition ? Visibility.Visible : Visibility.Collapsed;
		}
	}

	/// <summary>
	/// A color editor control 
	/// </summary>
	public class EditorColor : FrameworkElement
	{
		#region Dependency properties

		/// <summary>
		/// The A value dependency property
		/// </summary>
		public static readonly DependencyProperty AProperty =
			DependencyProperty.Register("A", typeof(double), typeof(EditorColor), new PropertyMetadata(0.0, new PropertyChangedCallback(OnSubComponentPropertyChanged)));

		/// <summary>
		/// The R value dependency property
		/// </summary>
		public static readonly DependencyProperty RProperty =
			DependencyProperty.Register("R", typeof(double), typeof(EditorColor), new PropertyMetadata(0.0, new PropertyChangedCallback(OnSubComponentPropertyChanged)));

		/// <summary>
		/// The G value dependency property
		/// </summary>
		public static readonly DependencyProperty GProperty =
			DependencyProperty.Register("G", typeof(double), typeof(EditorColor), new PropertyMetadata(0.0, new PropertyChangedCallback(OnSubComponentPropertyChanged)));

		/// <summary>
		/// The B value dependency property
		/// </summary>
		public static readonly DependencyProperty BProperty =
			DependencyProperty.Register("B", typeof(double), typeof(EditorColor), new PropertyMetadata(0.0, new PropertyChangedCallback(OnSubComponentPropertyChanged)));

		/// <summary>
		/// The color property
		/// </summary>
		public static readonly DependencyProperty ColorProperty =
			DependencyProperty.Register("Color", typeof(Color), typeof(EditorColor), new PropertyMetadata(default(Color), new PropertyChangedCallback(OnColorPropertyChanged)));			

		/// <summary>
		/// Gets or sets the alpha value.
		/// </summary>
		/// <value>
		/// The alpha value.
		/// </value>
		public double Alpha
		{
			get { return (double)GetValue(AProperty); }
			set { SetValue(AProperty, value); }
		}

		/// <summary>
		/// Gets or sets the red value.
		/// </summary>
		/// <value>
		/// The red value.
		/// </value>
		public double Red
		{
			get { return (double)GetValue(RProperty); }
			set { SetValue(RProperty, value); }
		}

		/// <summary>
		/// Gets or sets the green value.
		/// </summary>
		/// <value>
		/// The green value.
		/// </value>
		public double Green
		{
			get { return (double)GetValue(GProperty); }
			set { SetValue(GProperty, value); }
		}

		/// <summary>
		/// Gets or sets the blue value.
		/// </summary>
		/// <value>
		/// The blue value.
		/// </value>
		public double Blue
		{
			get { return (double)GetValue(BProperty); }
			set { SetValue(BProperty, value); }
		}

		/// <summary>
		/// Gets/sets the color value
		/// </summary>
		public Color Color
		{
			get { return (Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		/// <summary>
		/// Called when [color property changed].
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <param name="args">The arguments.</param>
		static void OnColorPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			(dependencyObject as EditorColor).UpdateChannelValue();
		}

		/// <summary>
		/// Updates the channel value.
		/// </summary>
		void UpdateChannelValue()
		{
			// Writing Alpha through Blue fires OnSubComponentPropertyChanged, which would rebuild
			// Color from channels that are only partly updated. The flag keeps the two update
			// paths from re-entering each other.
			if (isSyncing)
				return;

			isSyncing = true;

			Alpha = Color.A;
			Red = Color.R;
			Green = Color.G;
			Blue = Color.B;

			isSyncing = false;
		}

		/// <summary>
		/// Called when [sub component property changed].
		/// </summary>
		/// <param name="dependencyObject">The dependency object.</param>
		/// <param name="args">The arguments.</param>
		static void OnSubComponentPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
		{
			(dependencyObject as EditorColor).UpdateColor();
		}

		/// <summary>
		/// Updates the color.
		/// </summary>
		void UpdateColor()
		{
			if (isSyncing)
				return;

			isSyncing = true;
			try
			{

			// "F0" rounds to a whole number, for example 127.6 becomes "128". A value outside 0 to
			// 255 makes byte.Parse throw OverflowException. A negative that rounds to zero, such
			// as -0.4, formats as "-0", which .NET Core 3.0 and later also format this way; that
			// value then reaches byte.Parse. The current culture is used for both formatting and
			// parsing.
			byte a = byte.Parse(Alpha.ToString("F0"));
			byte r = byte.Parse(Red.ToString("F0"));
			byte g = byte.Parse(Green.ToString("F0"));
			byte b = byte.Parse(Blue.ToString("F0"));

			// The channels are set while isSyncing is true, so this Color change does not write
			// back into Alpha through Blue.
			Color = Color.FromArgb(a, r, g, b);
			}
			finally
			{
				isSyncing = false;
			}
		}

		#endregion Dependency properties
		/// <summary>
		/// This flag is shared by both sync directions. In UpdateChannelValue it stays true if the
		/// code between setting and clearing it throws.
		/// </summary>
		internal bool isSyncing;
	}
}

/// <summary>
/// Defines a TextBox which supports partial double click selection. This TextBox allows both click-through selection of
/// the entire text, and double click selection of parts of the entire text 
/// </summary>
class PartsTextBox : System.Windows.Controls.TextBox
{
	Regex statementsExpRegex;
	bool doubleClickOccured;
	System.Windows.Point mouseDownLocation;
	bool mouseDownInSelection;

	/// <summary>
	/// Occurs when a mouse button has been pressed.
	/// </summary>
	/// <param name="e"></param>
	protected override void OnMouseDown(MouseButtonEventArgs e)
	{
		base.OnMouseDown(e);
		// This is set on every press and is cleared only if the mouse moves before the release.
		doubleClickOccured = true;
		mouseDownLocation = e.GetPosition(this);
		var charIndex = GetCharacterIndexFromPoint(mouseDownLocation, true);
		// Both ends are inclusive, so a press just after the last selected character still counts
		// as inside the selection. In that case the existing selection is kept on release.
		if (SelectionLength > 0 && SelectionStart <= charIndex && charIndex <= SelectionStart + SelectionLength)
		{
			mouseDownInSelection = true;
		}
		else
		{
			mouseDownInSelection = false;
		}
	}

	/// <summary>
	/// Occurs when the mouse pointer is moved while the mouse is over a System.Windows.UIElement.
	/// </summary>
	/// <param name="e"></param>
	protected override void OnMouseMove(MouseEventArgs e)
	{
		base.OnMouseMove(e);
		if (doubleClickOccured)
		{
			var currPosition = e.GetPosition(this);
			// Any movement at all, even a fraction of a unit, cancels segment selection. This lets
			// a drag keep its normal range-selection behavior.
			if (Math.Abs(currPosition.X - mouseDownLocation.X) > Double.Epsilon || Math.Abs(currPosition.Y - mouseDownLocation.Y) > Double.Epsilon)
			{
				doubleClickOccured = false;
			}
		}
	}

	/// <summary>
	/// Occurs when a mouse button has been released.
	/// </summary>
	/// <param name="e"></param>
	protected override void OnMouseUp(MouseButtonEventArgs e)
	{
		// Runs before base.OnMouseUp, so the segment selection is set before the base handler sees
		// the release. It applies only when the pointer did not move since the press, the press
		// fell outside an existing selection, and a non-empty PartsExpression has been set.
		if (doubleClickOccured && !mouseDownInSelection && statementsExpRegex != null)
		{
			if (statementsExpRegex != null)
			{
				var charIndex = GetCharacterIndexFromPoint(e.GetPosition(this), true);
				var matches = statementsExpRegex.Matches(Text);
				var lastEndIndex = 0;
				var found = false;
				// Matches act as separators. The selected segment is the text between the end of
				// the previous match and the start of the next one. With text "a;bc;d", pattern
				// ";" and a click at index 3, it selects "bc" (start 2, length 2).
				foreach (Match match in matches)
				{
					// The match.Index > lastEndIndex check skips empty gaps, such as adjacent
					// separators or a match at index 0, so a zero-length selection is never made.
					if (match.Index > lastEndIndex && lastEndIndex <= charIndex && charIndex <= match.Index)
					{
						SelectionStart = lastEndIndex;
						SelectionLength = match.Index - lastEndIndex;
						found = true;
						break;
					}
					lastEndIndex = match.Index + match.Length;
				}
				if (!found)
				{
					// the last part !!!

					if (lastEndIndex < Text.Length && lastEndIndex <= charIndex && charIndex <= Text.Length)
					{
						SelectionStart = lastEndIndex;
						SelectionLength = Text.Length - lastEndIndex;
					}
				}
			}
		}
		base.OnMouseUp(e);
	}

	/// <summary>
	/// Gets or sets the parts expression.
	/// </summary>
	/// <value>
	/// The parts expression.
	/// </value>
	public string PartsExpression
	{
		get { return (string)GetValue(PartsExpressionProperty); }
		set { SetValue(PartsExpressionProperty, value); }
	}

	/// <summary>
	/// The parts expression property
	/// </summary>
	public static readonly DependencyProperty PartsExpressionProperty =
		DependencyProperty.Register("PartsExpression", typeof(string), typeof(PartsTextBox), new PropertyMetadata("", new PropertyChangedCallback(OnPartsExpressionPropertyChanged)));

	static void OnPartsExpressionPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
	{
		(dependencyObject as PartsTextBox).UpdateStatementsExpRegex();
	}

	void UpdateStatementsExpRegex()
	{
		if (!String.IsNullOrEmpty(PartsExpression))
		{
			// An invalid pattern throws ArgumentException here, inside the property-changed
			// callback, when PartsExpression is set.
			statementsExpRegex = new Regex(PartsExpression, RegexOptions.None);
		}
		else
		{
			// A null regex turns off segment selection in OnMouseUp.
			statementsExpRegex = null;
		}
	}
}
