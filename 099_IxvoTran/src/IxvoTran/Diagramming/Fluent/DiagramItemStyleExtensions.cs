using System.Drawing;
using IxvoTran.Diagramming;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
#if !MAUI
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
using LinearGradientBrush = IxvoTran.Drawing.LinearGradientBrush;
#endif

namespace IxvoTran.Diagramming.Fluent
{
	#region DiagramItemStyleExtensions

	/// <summary>
	/// Fluent setters for DiagramItemStyle. Font and stroke setters are generic and keep the
	/// derived style type. The Brush, ShadowBrush and TextBrush overloads return the base
	/// DiagramItemStyle, so they end derived typing in a chain. Call them last, or cast the result
	/// back.
	/// </summary>
	public static class DiagramItemStyleExtensions
	{
		/// <summary>
		/// Only the family name is stored. No Font object is created here, so the name is not
		/// checked against installed fonts.
		/// </summary>
		public static T FontFamily<T>(this T diagramItemStyle, string value) where T : DiagramItemStyle
		{
			diagramItemStyle.FontFamily = value;
			return diagramItemStyle;
		}

		/// <summary>
		/// The size is read in FontUnit units. For example 12 means 12 points or 12 pixels
		/// depending on that setting.
		/// </summary>
		public static T FontSize<T>(this T diagramItemStyle, float value) where T : DiagramItemStyle
		{
			diagramItemStyle.FontSize = value;
			return diagramItemStyle;
		}

		public static T FontStyle<T>(this T diagramItemStyle, FontStyle value) where T : DiagramItemStyle
		{
			diagramItemStyle.FontStyle = value;
			return diagramItemStyle;
		}

		public static T FontUnit<T>(this T diagramItemStyle, GraphicsUnit value) where T : DiagramItemStyle
		{
			diagramItemStyle.FontUnit = value;
			return diagramItemStyle;
		}

		/// <summary>
		/// Non-generic: a chain on a subclass returns DiagramItemStyle from here on.
		/// </summary>
		public static DiagramItemStyle Brush(this DiagramItemStyle diagramItemStyle, Brush value)
		{
			diagramItemStyle.Brush = value;
			return diagramItemStyle;
		}

		/// <summary>
		/// A new SolidBrush is allocated per call.
		/// </summary>
		public static DiagramItemStyle Brush(this DiagramItemStyle diagramItemStyle, Color color)
		{
			diagramItemStyle.Brush = new SolidBrush(color);
			return diagramItemStyle;
		}

		/// <summary>
		/// A new gradient brush from color1 to color2 at the given angle is made on each call.
		/// </summary>
		public static DiagramItemStyle Brush(this DiagramItemStyle diagramItemStyle, Color color1, Color color2, float angle)
		{
			diagramItemStyle.Brush = new LinearGradientBrush(color1, color2, angle);
			return diagramItemStyle;
		}

		/// <summary>
		/// Stroke takes a Brush rather than a Pen. Width and dash pattern are set separately
		/// through StrokeThickness and StrokeDashStyle.
		/// </summary>
		public static T Stroke<T>(this T diagramItemStyle, Brush value) where T : DiagramItemStyle
		{
			diagramItemStyle.Stroke = value;
			return diagramItemStyle;
		}

		/// <summary>
		/// Generic unlike Brush, so the derived style type is kept even with the Color overload.
		/// </summary>
		public static T Stroke<T>(this T diagramItemStyle, Color color) where T : DiagramItemStyle
		{
			diagramItemStyle.Stroke = new SolidBrush(color);
			return diagramItemStyle;
		}

		public static T Stroke<T>(this T diagramItemStyle, Color color1, Color color2, float angle) where T : DiagramItemStyle
		{
			diagramItemStyle.Stroke = new LinearGradientBrush(color1, color2, angle);
			return diagramItemStyle;
		}

		/// <summary>
		/// Takes a double, while most sizes in this library are floats. Callers passing a float
		/// widen implicitly, with no loss.
		/// </summary>
		public static T StrokeThickness<T>(this T diagramItemStyle, double value) where T : DiagramItemStyle
		{
			diagramItemStyle.StrokeThickness = value;
			return diagramItemStyle;
		}

		/// <summary>
		/// The System.Drawing.Drawing2D enum is qualified so it is not confused with library types
		/// of similar names.
		/// </summary>
		public static T StrokeDashStyle<T>(this T diagramItemStyle, DashStyle value) where T : DiagramItemStyle
		{
			diagramItemStyle.StrokeDashStyle = value;
			return diagramItemStyle;
		}

		/// <summary>
		/// Non-generic like Brush. Each Color overload creates a new brush instance.
		/// </summary>
		public static DiagramItemStyle ShadowBrush(this DiagramItemStyle diagramItemStyle, Brush value)
		{
			diagramItemStyle.ShadowBrush = value;
			return diagramItemStyle;
		}

		public static DiagramItemStyle ShadowBrush(this DiagramItemStyle diagramItemStyle, Color color)
		{
			diagramItemStyle.ShadowBrush = new SolidBrush(color);
			return diagramItemStyle;
		}

		public static DiagramItemStyle ShadowBrush(this DiagramItemStyle diagramItemStyle, Color color1, Color color2, float angle)
		{
			diagramItemStyle.ShadowBrush = new LinearGradientBrush(color1, color2, angle);
			return diagramItemStyle;
		}

		/// <summary>
		/// Sets the text fill. The three overloads mirror Brush: an existing brush, a new solid
		/// brush, or a new linear gradient.
		/// </summary>
		public static DiagramItemStyle TextBrush(this DiagramItemStyle diagramItemStyle, Brush value)
		{
			diagramItemStyle.TextBrush = value;
			return diagramItemStyle;
		}

		public static DiagramItemStyle TextBrush(this DiagramItemStyle diagramItemStyle, Color color)
		{
			diagramItemStyle.TextBrush = new SolidBrush(color);
			return diagramItemStyle;
		}

		public static DiagramItemStyle TextBrush(this DiagramItemStyle diagramItemStyle, Color color1, Color color2, float angle)
		{
			diagramItemStyle.TextBrush = new LinearGradientBrush(color1, color2, angle);
			return diagramItemStyle;
		}
	}

	#endregion
}
