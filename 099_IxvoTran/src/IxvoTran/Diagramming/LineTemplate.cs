using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/LineTemplate.cs (Silverlight copy), ported to GDI+
	// in the form of the WinForms BezierTemplate beside it.
	/// <summary>
	/// Represents a straight line element of a shape.
	/// </summary>
	public class LineTemplate : ElementTemplate
	{
		private float[] pts;

		/// <summary>
		/// Initializes a new line from (x1, y1) to (x2, y2), in percents of the node rectangle.
		/// </summary>
		public LineTemplate(float x1, float y1, float x2, float y2)
		{
			pts = new float[] { x1, y1, x2, y2 };
		}

		/// <summary>
		/// Initializes a new line drawn with a pen of its own.
		/// </summary>
		public LineTemplate(float x1, float y1, float x2, float y2,
			Color color, DashStyle dashStyle, float width)
			: this(x1, y1, x2, y2)
		{
			Color = color;
			DashStyle = dashStyle;
			Width = width;
		}

		internal override int GetClassId()
		{
			return 28;
		}

		internal override void SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			base.SaveTo(writer, ctx);
			ctx.SaveFloatArray(pts);
		}

		internal override void LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			base.LoadFrom(reader, ctx);
			pts = ctx.LoadFloatArray();
		}

		internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			// Two "point" children are written in order, start then end, and LoadFromXml reads
			// them back in the same order.
			context.WritePointF(pts[0], pts[1], "point", xmlElement);
			context.WritePointF(pts[2], pts[3], "point", xmlElement);
		}

		internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			XmlNodeList points = context.SelectNodes(xmlElement, "point");
			// With fewer than two points the existing coordinates stay unchanged.
			if (points.Count < 2)
				return;
			PointF p1 = context.ReadPointF(points[0] as XmlElement);
			PointF p2 = context.ReadPointF(points[1] as XmlElement);
			pts = new float[] { p1.X, p1.Y, p2.X, p2.Y };
		}

		public override object Clone()
		{
			return new LineTemplate(pts[0], pts[1], pts[2], pts[3])
			{
				Color = Color,
				DashStyle = DashStyle,
				Width = Width
			};
		}

		internal override void AppendToPath(GraphicsPath path, RectangleF rect, float imageZoom)
		{
			ConvertToNodeCoords(rect, imageZoom, pts);
			path.AddLine(_knots[0], _knots[1]);
		}

		internal override bool HasOutOfRangeCoordinates()
		{
			for (int i = 0; i < pts.Length; i++)
				if (pts[i] < 0 || pts[i] > 100)
					return true;
			return false;
		}

		internal override bool HitTest(PointF pt, RectangleF rect, float tolerance, float imageZoom)
		{
			ConvertToNodeCoords(rect, imageZoom, pts);
			// The hit succeeds only when the distance is strictly less than the tolerance.
			return InternalUtils.DistToPolyline(pt, _knots, 2) < tolerance;
		}

		public override bool SameAs(ElementTemplate obj)
		{
			LineTemplate other = obj as LineTemplate;
			if (other == null)
				return false;
			for (int i = 0; i < pts.Length; i++)
				if (Math.Abs(pts[i] - other.pts[i]) >= 0.0001)
					return false;
			return true;
		}

		internal override PointF StartPoint
		{
			get { return new PointF(pts[0], pts[1]); }
		}

		internal override PointF EndPoint
		{
			get { return new PointF(pts[2], pts[3]); }
		}

		internal override void Draw(IxvoTran.Drawing.IGraphics graph, Pen pen, RectangleF rect, float imageZoom)
		{
			Pen elPen = GetElementPen(pen);
			ConvertToNodeCoords(rect, imageZoom, pts);
			graph.DrawLine(elPen, _knots[0], _knots[1]);
			if (!object.ReferenceEquals(elPen, pen))
				elPen.Dispose();
		}

		internal override string XmlName
		{
			get { return "line"; }
		}

		/// <summary>
		/// Gets the coordinates of the line: x1, y1, x2, y2.
		/// </summary>
		public float[] Coordinates
		{
			get { return pts; }
		}
	}
}
