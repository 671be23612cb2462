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

		public Color[] Colors { get; set; }

		public double[] Positions { get; set; }

		/// <summary>
		/// The angle of the gradient line in degrees, clockwise from the x axis.
		/// </summary>
		public double Angle { get; set; }

		public IMatrix Transform { get; set; }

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
				Transform = Transform?.Clone()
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
