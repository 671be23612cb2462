using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes how lines and outlines are drawn, and creates the System.Drawing pen that draws them.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(PenConverter))]
	public class Pen : GraphicObject
	{
		private Color color;
		private float width;
		private Brush brush;
		private DashStyle dashStyle = DashStyle.Solid;
		private float[] dashPattern;
		private float dashOffset;
		private LineJoin lineJoin = LineJoin.Miter;
		private float miterLimit = 10;
		private PenAlignment alignment = PenAlignment.Center;
		private float[] compoundArray;

		/// <summary>
		/// Creates new instance from string representation.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Pen(string representation)
		{
			DeserializeData(representation);
		}

		/// <summary>
		/// Creates a pen of the specified color and a width of 1.
		/// </summary>
		public Pen(Color color)
			: this(color, 1)
		{
		}

		/// <summary>
		/// Creates a pen of the specified color and width.
		/// </summary>
		public Pen(Color color, float width)
		{
			this.color = color;
			this.width = width;
		}

		/// <summary>
		/// Creates a pen that draws with the specified brush and a width of 1.
		/// </summary>
		public Pen(Brush brush)
			: this(brush, 1)
		{
		}

		/// <summary>
		/// Creates a pen that draws with the specified brush and width.
		/// </summary>
		public Pen(Brush brush, float width)
		{
			this.brush = brush;
			this.width = width;
			SolidBrush solid = brush as SolidBrush;
			this.color = solid != null ? solid.Color : Color.Black;
		}

		public override object Clone()
		{
			Pen result = (Pen)MemberwiseClone();
			if (brush != null)
				result.brush = (Brush)brush.Clone();
			if (dashPattern != null)
				result.dashPattern = (float[])dashPattern.Clone();
			if (compoundArray != null)
				result.compoundArray = (float[])compoundArray.Clone();
			return result;
		}

		public override string ToString()
		{
			return "IxvoTran.Drawing.Pen";
		}

		/// <summary>
		/// The text form handed to the string constructor (see PenConverter).
		/// </summary>
		internal string __nbd7333b06d436e7cae2560e0()
		{
			return SerializeData();
		}

		internal override string SerializeData()
		{
			// Fields are separated by '|' since the brush text uses ';' and ':'.
			StringBuilder b = new StringBuilder();
			b.Append(Convert.FromColor(color)).Append('|');
			b.Append(Convert.FromSingle(width)).Append('|');
			b.Append(Convert.FromInt32((int)dashStyle)).Append('|');
			b.Append(GraphicObject.FromSingles(dashPattern)).Append('|');
			b.Append(Convert.FromSingle(dashOffset)).Append('|');
			b.Append(Convert.FromInt32((int)lineJoin)).Append('|');
			b.Append(Convert.FromSingle(miterLimit)).Append('|');
			b.Append(Convert.FromInt32((int)alignment)).Append('|');
			b.Append(GraphicObject.FromSingles(compoundArray)).Append('|');
			b.Append(GraphicObject.Serialize(brush));
			return b.ToString();
		}

		internal override void DeserializeData(string representation)
		{
			string[] args = representation.Split(new char[] { '|' }, 10);
			color = Convert.ToColor(args[0]);
			width = Convert.ToSingle(args[1]);
			dashStyle = (DashStyle)Convert.ToInt32(args[2]);
			dashPattern = GraphicObject.ToSingles(args[3]);
			dashOffset = Convert.ToSingle(args[4]);
			lineJoin = (LineJoin)Convert.ToInt32(args[5]);
			miterLimit = Convert.ToSingle(args[6]);
			alignment = (PenAlignment)Convert.ToInt32(args[7]);
			compoundArray = GraphicObject.ToSingles(args[8]);
			brush = GraphicObject.Deserialize(args[9]) as Brush;
		}

		/// <summary>
		/// Creates a GDI+ pen. The caller disposes it.
		/// </summary>
		public System.Drawing.Pen CreateGdiPen()
		{
			return CreateGdiPen(RectangleF.Empty);
		}

		/// <summary>
		/// Creates a GDI+ pen whose brush, if any, fills the specified rectangle.
		/// </summary>
		public System.Drawing.Pen CreateGdiPen(RectangleF rc)
		{
			return CreateGdiPen(rc, width);
		}

		/// <summary>
		/// Creates a GDI+ pen for drawing on the specified surface.
		/// </summary>
		public System.Drawing.Pen CreateGdiPen(Graphics graphics)
		{
			return CreateGdiPen(new GdiGraphics(graphics), RectangleF.Empty);
		}

		/// <summary>
		/// Creates a GDI+ pen for drawing on the specified surface.
		/// </summary>
		public System.Drawing.Pen CreateGdiPen(IGraphics graphics)
		{
			return CreateGdiPen(graphics, RectangleF.Empty);
		}

		/// <summary>
		/// Creates a GDI+ pen for drawing on the specified surface, whose brush, if any, fills
		/// the specified rectangle. On a surface that cannot draw a zero-width pen, width 0 becomes
		/// the width of one device pixel.
		/// </summary>
		public System.Drawing.Pen CreateGdiPen(IGraphics graphics, RectangleF rc)
		{
			float w = width;
			if (w == 0 && graphics != null && !graphics.SupportsPenWidth0())
			{
				PointF[] pts = new PointF[] { new PointF(0, 0), new PointF(1, 0) };
				graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
				float dx = pts[1].X - pts[0].X;
				float dy = pts[1].Y - pts[0].Y;
				float pixel = (float)Math.Sqrt(dx * dx + dy * dy);
				w = pixel > 0 ? 1 / pixel : 1;
			}

			return CreateGdiPen(rc, w);
		}

		private System.Drawing.Pen CreateGdiPen(RectangleF rc, float w)
		{
			System.Drawing.Pen pen;
			if (brush != null)
			{
				using (System.Drawing.Brush gdiBrush = brush.CreateGdiBrush(rc))
					pen = new System.Drawing.Pen(gdiBrush, w);
			}
			else
			{
				pen = new System.Drawing.Pen(color, w);
			}

			pen.DashStyle = dashStyle;
			if (dashStyle == DashStyle.Custom && dashPattern != null && dashPattern.Length > 0)
				pen.DashPattern = dashPattern;
			pen.DashOffset = dashOffset;
			pen.LineJoin = lineJoin;
			pen.MiterLimit = miterLimit;
			pen.Alignment = alignment;
			if (compoundArray != null && compoundArray.Length > 0)
				pen.CompoundArray = compoundArray;

			return pen;
		}

		/// <summary>
		/// Gets or sets the color of the pen; used when the pen has no brush.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		/// <summary>
		/// Gets or sets the width of the pen; 0 draws lines one device pixel wide.
		/// </summary>
		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		/// <summary>
		/// Gets or sets the brush that fills the lines; null draws with Color.
		/// </summary>
		public Brush Brush
		{
			get { return brush; }
			set { brush = value; }
		}

		public DashStyle DashStyle
		{
			get { return dashStyle; }
			set { dashStyle = value; }
		}

		public float[] DashPattern
		{
			get { return dashPattern; }
			set { dashPattern = value; }
		}

		public float DashOffset
		{
			get { return dashOffset; }
			set { dashOffset = value; }
		}

		public LineJoin LineJoin
		{
			get { return lineJoin; }
			set { lineJoin = value; }
		}

		public float MiterLimit
		{
			get { return miterLimit; }
			set { miterLimit = value; }
		}

		public PenAlignment Alignment
		{
			get { return alignment; }
			set { alignment = value; }
		}

		public float[] CompoundArray
		{
			get { return compoundArray; }
			set { compoundArray = value; }
		}
	}
}
