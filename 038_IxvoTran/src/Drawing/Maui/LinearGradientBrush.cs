using System;
#if MAUI
using Microsoft.Maui.Graphics;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran.Drawing
{
	/// <summary>
	/// A brush of the MAUI.Graphics flavour that blends its colors along a line at an angle.
	/// <see cref="Colors"/> and <see cref="Positions"/> hold the gradient stops (two colors at 0
	/// and 1 unless set); <see cref="StartPoint"/> and <see cref="EndPoint"/> give the gradient line
	/// in coordinates relative to the filled bounds, as MAUI's <see cref="LinearGradientPaint"/>
	/// takes them.
	/// </summary>
	public class LinearGradientBrush : Brush
	{
		public LinearGradientBrush(Color color1, Color color2)
			: this(color1, color2, 0)
		{
		}

		public LinearGradientBrush(Color color1, Color color2, double angle)
		{
			Colors = new Color[] { color1, color2 };
			Positions = new double[] { 0, 1 };
			Angle = angle;
		}

		/// <summary>
		/// A gradient through the colors at the positions (0 to 1), at the angle.
		/// </summary>
		public LinearGradientBrush(double[] positions, Color[] colors, double angle)
		{
			Colors = colors;
			Positions = positions;
			Angle = angle;
		}

#if MAUI
		/// <summary>
		/// A gradient from color1 to color2 at the angle. The gradient spans the bounds of the
		/// shape it fills, as every gradient of this flavour does, whatever the rectangle.
		/// </summary>
		public LinearGradientBrush(Rect rect, Color color1, Color color2, double angle)
			: this(color1, color2, angle)
		{
		}

#endif
		public Color[] Colors { get; set; }

		public double[] Positions { get; set; }

		/// <summary>
		/// The angle of the gradient line in degrees, clockwise from the x axis.
		/// </summary>
		public double Angle { get; set; }

		public IMatrix Transform { get; set; }
#if MAUI || XAMARIN

		/// <summary>
		/// The start and end colors: the <see cref="Colors"/> array of this two-color brush, so
		/// setting an entry sets that stop.
		/// </summary>
		public Color[] LinearColors
		{
			get { return Colors; }
			set
			{
				Colors = value;
				Positions = new double[] { 0, 1 };
			}
		}

		/// <summary>
		/// The falloff from the first linear color to the last; null for an even one.
		/// </summary>
		public Blend Blend { get; set; }

		/// <summary>
		/// The colors of a multicolor gradient, which then replace the linear colors; null for a
		/// gradient of <see cref="Colors"/>.
		/// </summary>
		public ColorBlend InterpolationColors { get; set; }
#endif
#if MAUI

		/// <summary>
		/// The gradient stops that MauiGraphics fills with: the interpolation colors when set, else
		/// the first and last of <see cref="Colors"/> mixed by the blend factors when a blend is
		/// set, else <see cref="Colors"/> at <see cref="Positions"/>.
		/// </summary>
		public PaintGradientStop[] GetGradientStops()
		{
			PaintGradientStop[] stops;
			if (InterpolationColors != null)
			{
				stops = new PaintGradientStop[InterpolationColors.Colors.Length];
				for (int i = 0; i < stops.Length; i++)
					stops[i] = new PaintGradientStop(InterpolationColors.Positions[i], InterpolationColors.Colors[i]);
			}
			else if (Blend != null)
			{
				Color first = Colors[0], last = Colors[Colors.Length - 1];
				stops = new PaintGradientStop[Blend.Factors.Length];
				for (int i = 0; i < stops.Length; i++)
				{
					float f = Blend.Factors[i];
					stops[i] = new PaintGradientStop(Blend.Positions[i], new Color(
						first.Red + (last.Red - first.Red) * f, first.Green + (last.Green - first.Green) * f,
						first.Blue + (last.Blue - first.Blue) * f, first.Alpha + (last.Alpha - first.Alpha) * f));
				}
			}
			else
			{
				// Positions must have at least as many entries as Colors, since each color index
				// reads its position.
				stops = new PaintGradientStop[Colors.Length];
				for (int i = 0; i < stops.Length; i++)
					stops[i] = new PaintGradientStop((float)Positions[i], Colors[i]);
			}
			return stops;
		}
#endif

		public Point StartPoint
		{
			get
			{
				double a = Angle * Math.PI / 180;
				return new Point(0.5 - Math.Cos(a) / 2, 0.5 - Math.Sin(a) / 2);
			}
		}

		public Point EndPoint
		{
			get
			{
				double a = Angle * Math.PI / 180;
				return new Point(0.5 + Math.Cos(a) / 2, 0.5 + Math.Sin(a) / 2);
			}
		}

		public override Brush Clone()
		{
			return new LinearGradientBrush(Colors[0], Colors[Colors.Length - 1], Angle)
			{
				Colors = (Color[])Colors.Clone(),
				Positions = (double[])Positions?.Clone(),
				Transform = Transform?.Clone(),
#if MAUI || XAMARIN
				Blend = Blend == null ? null : new Blend
				{
					Factors = (float[])Blend.Factors.Clone(),
					Positions = (float[])Blend.Positions.Clone()
				},
				InterpolationColors = InterpolationColors == null ? null : new ColorBlend
				{
					Colors = (Color[])InterpolationColors.Colors.Clone(),
					Positions = (float[])InterpolationColors.Positions.Clone()
				}
#endif
			};
		}

		public override bool Equals(Brush other)
		{
			LinearGradientBrush gradient = other as LinearGradientBrush;
			if (gradient == null || gradient.Angle != Angle || gradient.Colors.Length != Colors.Length)
				return false;
			for (int i = 0; i < Colors.Length; i++)
				if (!Equals(Colors[i], gradient.Colors[i]))
					return false;
			return true;
		}

		public override int GetHashCode()
		{
			return Colors[0].GetHashCode() ^ Angle.GetHashCode();
		}

		public override Color ToColor()
		{
			return Colors[0];
		}
	}
}
