using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// A vertical gradient through a list of colors, spread evenly from top to bottom.
	/// </summary>
	public class GradientBrush
	{
		private List<Color> colors;

		/// <summary>
		/// Creates a gradient through the specified colors; one color gives a solid fill.
		/// </summary>
		public GradientBrush(List<Color> colors)
		{
			this.colors = colors;
		}

		/// <summary>
		/// Gets the colors of the gradient, from top to bottom.
		/// </summary>
		public List<Color> Colors
		{
			get { return colors; }
		}

		/// <summary>
		/// Creates a GDI+ brush that fills the specified rectangle. The caller disposes it.
		/// </summary>
		public System.Drawing.Brush CreateBrush(RectangleF rect)
		{
			if (colors.Count == 1)
				return new System.Drawing.SolidBrush(colors[0]);

			if (rect.Width < 1) rect.Width = 1;
			if (rect.Height < 1) rect.Height = 1;

			System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
				rect, colors[0], colors[colors.Count - 1], LinearGradientMode.Vertical);
			if (colors.Count > 2)
			{
				ColorBlend blend = new ColorBlend(colors.Count);
				for (int i = 0; i < colors.Count; i++)
				{
					blend.Colors[i] = colors[i];
					blend.Positions[i] = (float)i / (colors.Count - 1);
				}
				brush.InterpolationColors = blend;
			}

			return brush;
		}
	}
}
