using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Defines a brush that blends two or more colors along a line at a given angle.
	/// </summary>
	[Serializable]
	public class LinearGradientBrush : Brush
	{
		private Color[] linearColors;
		private float angle;
		private Blend blend;
		private ColorBlend interpolationColors;

		/// <summary>
		/// Creates new instance from string representation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public LinearGradientBrush(string representation)
		{
			DeserializeData(representation);
		}

		/// <summary>
		/// Creates a horizontal gradient from color1 to color2.
		/// </summary>
		public LinearGradientBrush(Color color1, Color color2)
			: this(color1, color2, 0)
		{
		}

		/// <summary>
		/// Creates a gradient from color1 to color2 along a line at the specified angle, in degrees
		/// clockwise from the x axis.
		/// </summary>
		public LinearGradientBrush(Color color1, Color color2, float angle)
		{
			linearColors = new Color[] { color1, color2 };
			this.angle = angle;
		}

		public override object Clone()
		{
			LinearGradientBrush result = new LinearGradientBrush(linearColors[0], linearColors[1], angle);
			if (blend != null)
			{
				result.blend = new Blend();
				result.blend.Factors = (float[])blend.Factors.Clone();
				result.blend.Positions = (float[])blend.Positions.Clone();
			}
			if (interpolationColors != null)
			{
				result.interpolationColors = new ColorBlend();
				result.interpolationColors.Colors = (Color[])interpolationColors.Colors.Clone();
				result.interpolationColors.Positions = (float[])interpolationColors.Positions.Clone();
			}
			return result;
		}

		public override string ToString()
		{
			return "IxvoTran.Drawing.LinearGradientBrush";
		}

		internal override string SerializeData()
		{
			// Format: "color1;color2;angle;blend factors;blend positions;colors;color positions".
			StringBuilder b = new StringBuilder();
			b.Append(Convert.FromColor(linearColors[0])).Append(';');
			b.Append(Convert.FromColor(linearColors[1])).Append(';');
			b.Append(Convert.FromSingle(angle)).Append(';');
			b.Append(blend != null ? GraphicObject.FromSingles(blend.Factors) : "").Append(';');
			b.Append(blend != null ? GraphicObject.FromSingles(blend.Positions) : "").Append(';');
			b.Append(interpolationColors != null ? GraphicObject.FromColors(interpolationColors.Colors) : "").Append(';');
			b.Append(interpolationColors != null ? GraphicObject.FromSingles(interpolationColors.Positions) : "");
			return b.ToString();
		}

		internal override void DeserializeData(string representation)
		{
			string[] args = representation.Split(';');
			linearColors = new Color[] { Convert.ToColor(args[0]), Convert.ToColor(args[1]) };
			angle = Convert.ToSingle(args[2]);
			blend = null;
			interpolationColors = null;
			if (args.Length > 4 && args[3].Length > 0)
			{
				blend = new Blend();
				blend.Factors = GraphicObject.ToSingles(args[3]);
				blend.Positions = GraphicObject.ToSingles(args[4]);
			}
			if (args.Length > 6 && args[5].Length > 0)
			{
				interpolationColors = new ColorBlend();
				interpolationColors.Colors = GraphicObject.ToColors(args[5]);
				interpolationColors.Positions = GraphicObject.ToSingles(args[6]);
			}
		}

		/// <summary>
		/// Creates a GDI+ gradient brush spanning the specified rectangle.
		/// </summary>
		public override System.Drawing.Brush CreateGdiBrush(RectangleF rc)
		{
			// GDI+ refuses a gradient over an empty rectangle, so the gradient gets at least a
			// 1x1 area.
			if (rc.Width < 1) rc.Width = 1;
			if (rc.Height < 1) rc.Height = 1;

			System.Drawing.Drawing2D.LinearGradientBrush brush =
				new System.Drawing.Drawing2D.LinearGradientBrush(rc, linearColors[0], linearColors[1], angle);
			if (blend != null)
				brush.Blend = blend;
			if (interpolationColors != null)
				brush.InterpolationColors = interpolationColors;

			return brush;
		}

		/// <summary>
		/// Gets or sets the start and end colors of the gradient.
		/// </summary>
		public Color[] LinearColors
		{
			get { return linearColors; }
			set { linearColors = value; }
		}

		/// <summary>
		/// Gets or sets the angle of the gradient line, in degrees.
		/// </summary>
		public float Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		/// <summary>
		/// Gets or sets the blend factors of the gradient; null for a linear blend.
		/// </summary>
		public Blend Blend
		{
			get { return blend; }
			set { blend = value; }
		}

		/// <summary>
		/// Gets or sets a multicolor gradient; null for a gradient of the two linear colors.
		/// </summary>
		public ColorBlend InterpolationColors
		{
			get { return interpolationColors; }
			set { interpolationColors = value; }
		}
	}
}
