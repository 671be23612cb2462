using System.Windows;
using System.Windows.Media;
using GdiColor = System.Drawing.Color;
using GdiDashStyle = System.Drawing.Drawing2D.DashStyle;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// The style values as the XML and binary formats store them (037's XmlContext and
	/// BinaryContext, built here as WPF twins): colours, GDI+ dash styles and IxvoTran.Drawing
	/// brushes, read from and written to the WPF style's brushes and dash styles. Files stay the
	/// same for the WinForms and the WPF spreadsheet.
	/// </summary>
	internal static class StyleGdiFormat
	{
		extension(IStyle style)
		{
			public GdiColor? BorderLeftColor { get => ToColor(style.BorderLeftBrush); set => style.BorderLeftBrush = ToBrush(value); }
			public GdiColor? BorderTopColor { get => ToColor(style.BorderTopBrush); set => style.BorderTopBrush = ToBrush(value); }
			public GdiColor? BorderRightColor { get => ToColor(style.BorderRightBrush); set => style.BorderRightBrush = ToBrush(value); }
			public GdiColor? BorderBottomColor { get => ToColor(style.BorderBottomBrush); set => style.BorderBottomBrush = ToBrush(value); }
			public GdiColor? PrimaryDiagonalColor { get => ToColor(style.PrimaryDiagonalBrush); set => style.PrimaryDiagonalBrush = ToBrush(value); }
			public GdiColor? SecondaryDiagonalColor { get => ToColor(style.SecondaryDiagonalBrush); set => style.SecondaryDiagonalBrush = ToBrush(value); }
			public GdiColor? TextColor { get => ToColor(style.TextBrush); set => style.TextBrush = ToBrush(value); }
		}

		extension(Run run)
		{
			public GdiColor? Color { get => ToColor(run.Brush); set => run.Brush = ToBrush(value); }
		}

		public static GdiColor? ToColor(Brush brush)
		{
			if (brush == null)
				return null;
			Color color = Utilities.ColorFromBrush(brush);
			return GdiColor.FromArgb(color.A, color.R, color.G, color.B);
		}

		public static Brush ToBrush(GdiColor? color)
		{
			if (color == null)
				return null;
			return new SolidColorBrush(ToColor(color.Value));
		}

		public static Color ToColor(GdiColor color)
		{
			return Color.FromArgb(color.A, color.R, color.G, color.B);
		}

		public static DashStyle ToDashStyle(GdiDashStyle? style)
		{
			switch (style)
			{
				case null: return null;
				case GdiDashStyle.Dash: return DashStyles.Dash;
				case GdiDashStyle.Dot: return DashStyles.Dot;
				case GdiDashStyle.DashDot: return DashStyles.DashDot;
				case GdiDashStyle.DashDotDot: return DashStyles.DashDotDot;
				default: return DashStyles.Solid;
			}
		}

		public static GdiDashStyle? ToDashStyle(DashStyle style)
		{
			if (style == null)
				return null;
			if (style == DashStyles.Dash)
				return GdiDashStyle.Dash;
			if (style == DashStyles.Dot)
				return GdiDashStyle.Dot;
			if (style == DashStyles.DashDot)
				return GdiDashStyle.DashDot;
			if (style == DashStyles.DashDotDot)
				return GdiDashStyle.DashDotDot;
			return GdiDashStyle.Solid;
		}

		/// <summary>
		/// A solid or two-colour gradient brush; a hatch becomes its hatch colour, marked as a hatch
		/// (<see cref="HatchBrush.ForeColorProperty"/>); other brushes their first colour.
		/// </summary>
		public static Brush ToBrush(IxvoTran.Drawing.Brush brush)
		{
			if (brush is IxvoTran.Drawing.SolidBrush solid)
				return new SolidColorBrush(ToColor(solid.Color));
			if (brush is IxvoTran.Drawing.LinearGradientBrush linear)
				return new LinearGradientBrush(ToColor(linear.LinearColors[0]), ToColor(linear.LinearColors[1]), linear.Angle);
			if (brush is IxvoTran.Drawing.HatchBrush hatch)
			{
				var fill = new SolidColorBrush(ToColor(hatch.BackgroundColor));
				fill.SetValue(HatchBrush.ForeColorProperty, ToColor(hatch.ForegroundColor));
				return fill;
			}
			return null;
		}

		public static IxvoTran.Drawing.Brush ToDrawingBrush(Brush brush)
		{
			if (brush is LinearGradientBrush linear && linear.GradientStops.Count >= 2)
			{
				Vector direction = linear.EndPoint - linear.StartPoint;
				return new IxvoTran.Drawing.LinearGradientBrush(
					ToGdi(linear.GradientStops[0].Color).Value, ToGdi(linear.GradientStops[linear.GradientStops.Count - 1].Color).Value,
					(float)(System.Math.Atan2(direction.Y, direction.X) * 180 / System.Math.PI));
			}
			if (brush == null)
				return null;
			return new IxvoTran.Drawing.SolidBrush(ToColor(brush).Value);
		}

		private static GdiColor? ToGdi(Color color)
		{
			return GdiColor.FromArgb(color.A, color.R, color.G, color.B);
		}
	}
}
