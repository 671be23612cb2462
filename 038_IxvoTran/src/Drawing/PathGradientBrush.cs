using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Defines a brush that blends from a center color to a surrounding color over a path, by
	/// default the ellipse inscribed in the filled area.
	/// </summary>
	[Serializable]
	public class PathGradientBrush : Brush
	{
		private Color surroundingColor;
		private Color centerColor;
		private PointF centerPoint = new PointF(0.5f, 0.5f);
		private ColorBlend interpolationColors;
		[NonSerialized]
		private GraphicsPath path;

		/// <summary>
		/// Creates new instance from string representation.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public PathGradientBrush(string representation)
		{
			DeserializeData(representation);
		}

		/// <summary>
		/// Creates a brush with the specified surrounding (edge) and center colors.
		/// </summary>
		public PathGradientBrush(Color surroundingColor, Color centerColor)
		{
			this.surroundingColor = surroundingColor;
			this.centerColor = centerColor;
		}

		public override object Clone()
		{
			PathGradientBrush result = new PathGradientBrush(surroundingColor, centerColor);
			result.centerPoint = centerPoint;
			if (path != null)
				result.path = (GraphicsPath)path.Clone();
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
			return "IxvoTran.Drawing.PathGradientBrush";
		}

		internal override string SerializeData()
		{
			// Format: "surrounding;center;centerX;centerY;colors;color positions".
			StringBuilder b = new StringBuilder();
			b.Append(Convert.FromColor(surroundingColor)).Append(';');
			b.Append(Convert.FromColor(centerColor)).Append(';');
			b.Append(Convert.FromSingle(centerPoint.X)).Append(';');
			b.Append(Convert.FromSingle(centerPoint.Y)).Append(';');
			b.Append(interpolationColors != null ? GraphicObject.FromColors(interpolationColors.Colors) : "").Append(';');
			b.Append(interpolationColors != null ? GraphicObject.FromSingles(interpolationColors.Positions) : "");
			return b.ToString();
		}

		internal override void DeserializeData(string representation)
		{
			string[] args = representation.Split(';');
			surroundingColor = Convert.ToColor(args[0]);
			centerColor = Convert.ToColor(args[1]);
			centerPoint = new PointF(Convert.ToSingle(args[2]), Convert.ToSingle(args[3]));
			interpolationColors = null;
			if (args.Length > 5 && args[4].Length > 0)
			{
				interpolationColors = new ColorBlend();
				interpolationColors.Colors = GraphicObject.ToColors(args[4]);
				interpolationColors.Positions = GraphicObject.ToSingles(args[5]);
			}
		}

		/// <summary>
		/// Creates a GDI+ path gradient over <see cref="Path"/> stretched to the rectangle, or
		/// over the ellipse inscribed in the rectangle when no path is set.
		/// </summary>
		public override System.Drawing.Brush CreateGdiBrush(RectangleF rc)
		{
			if (rc.Width < 1) rc.Width = 1;
			if (rc.Height < 1) rc.Height = 1;

			using (GraphicsPath path = this.path != null ? (GraphicsPath)this.path.Clone() : new GraphicsPath())
			{
				if (this.path != null)
				{
					using (Matrix stretch = new Matrix(rc.Width, 0, 0, rc.Height, rc.X, rc.Y))
						path.Transform(stretch);
				}
				else
				{
					path.AddEllipse(rc);
				}
				System.Drawing.Drawing2D.PathGradientBrush brush = new System.Drawing.Drawing2D.PathGradientBrush(path);
				brush.CenterColor = centerColor;
				brush.SurroundColors = new Color[] { surroundingColor };
				// CenterPoint is relative to the rectangle: (0.5, 0.5) is its middle.
				brush.CenterPoint = new PointF(rc.X + rc.Width * centerPoint.X, rc.Y + rc.Height * centerPoint.Y);
				if (interpolationColors != null)
					brush.InterpolationColors = interpolationColors;

				return brush;
			}
		}

		/// <summary>
		/// Gets or sets the color at the center of the gradient.
		/// </summary>
		public Color CenterColor
		{
			get { return centerColor; }
			set { centerColor = value; }
		}

		/// <summary>
		/// Gets or sets the color at the edge of the gradient.
		/// </summary>
		public Color SurroundingColor
		{
			get { return surroundingColor; }
			set { surroundingColor = value; }
		}

		/// <summary>
		/// Gets or sets the center of the gradient relative to the filled area; (0.5, 0.5) is the middle.
		/// </summary>
		public PointF CenterPoint
		{
			get { return centerPoint; }
			set { centerPoint = value; }
		}

		/// <summary>
		/// Gets or sets the outline of the gradient relative to the filled area, as CenterPoint is:
		/// (0, 0) to (1, 1) spans it. Null for the ellipse inscribed in the filled area.
		/// </summary>
		public GraphicsPath Path
		{
			get { return path; }
			set { path = value; }
		}

		/// <summary>
		/// Gets or sets a multicolor gradient; null for a gradient of the center and surrounding colors.
		/// </summary>
		public ColorBlend InterpolationColors
		{
			get { return interpolationColors; }
			set { interpolationColors = value; }
		}
	}
}
