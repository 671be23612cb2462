using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/ArcTemplate.cs (Silverlight copy), ported to GDI+
	// in the form of the WinForms BezierTemplate beside it.
	/// <summary>
	/// Represents an elliptic arc element of a shape.
	/// </summary>
	public class ArcTemplate : ElementTemplate
	{
		// Bounding box of the ellipse (x, y, w, h, in percents of the node rectangle), start angle
		// and sweep angle in degrees.
		private float x, y, w, h, a, s;

		/// <summary>
		/// Initializes a new arc of the ellipse bounded by (x, y, w, h), starting at angle a and
		/// sweeping s degrees.
		/// </summary>
		public ArcTemplate(float x, float y, float w, float h, float a, float s)
		{
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
			this.a = a;
			this.s = s;
		}

		/// <summary>
		/// Initializes a new arc drawn with a pen of its own.
		/// </summary>
		public ArcTemplate(float x, float y, float w, float h, float a, float s,
			Color color, DashStyle dashStyle, float width)
			: this(x, y, w, h, a, s)
		{
			Color = color;
			DashStyle = dashStyle;
			Width = width;
		}

		internal override int GetClassId()
		{
			return 30;
		}

		internal override void SaveTo(BinaryWriter writer, PersistContext ctx)
		{
			base.SaveTo(writer, ctx);
			ctx.SaveFloatArray(new float[] { x, y, w, h, a, s });
		}

		internal override void LoadFrom(BinaryReader reader, PersistContext ctx)
		{
			base.LoadFrom(reader, ctx);
			float[] v = ctx.LoadFloatArray();
			x = v[0]; y = v[1]; w = v[2]; h = v[3]; a = v[4]; s = v[5];
		}

		internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			xmlElement.SetAttribute("x", Converter.FromSingle(x));
			xmlElement.SetAttribute("y", Converter.FromSingle(y));
			xmlElement.SetAttribute("arc-width", Converter.FromSingle(w));
			xmlElement.SetAttribute("arc-height", Converter.FromSingle(h));
			xmlElement.SetAttribute("start", Converter.FromSingle(a));
			xmlElement.SetAttribute("sweep", Converter.FromSingle(s));
		}

		internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			x = Converter.ToSingle(xmlElement.GetAttribute("x"));
			y = Converter.ToSingle(xmlElement.GetAttribute("y"));
			w = Converter.ToSingle(xmlElement.GetAttribute("arc-width"));
			h = Converter.ToSingle(xmlElement.GetAttribute("arc-height"));
			a = Converter.ToSingle(xmlElement.GetAttribute("start"));
			s = Converter.ToSingle(xmlElement.GetAttribute("sweep"));
		}

		public override object Clone()
		{
			return new ArcTemplate(x, y, w, h, a, s)
			{
				Color = Color,
				DashStyle = DashStyle,
				Width = Width
			};
		}

		/// <summary>
		/// Gets the bounding box of the arc's ellipse, in percents of the node rectangle.
		/// </summary>
		public RectangleF Bounds
		{
			get { return new RectangleF(x, y, w, h); }
		}

		/// <summary>
		/// Gets the start angle of the arc, in degrees.
		/// </summary>
		public float StartAngle
		{
			get { return a; }
		}

		/// <summary>
		/// Gets the sweep angle of the arc, in degrees.
		/// </summary>
		public float SweepAngle
		{
			get { return s; }
		}

		/// <summary>
		/// Returns the ellipse's bounding box mapped into the node rectangle.
		/// </summary>
		private RectangleF GetArcRect(RectangleF rect, float imageZoom)
		{
			ConvertToNodeCoords(rect, imageZoom, new float[] { x, y, x + w, y + h });
			return RectangleF.FromLTRB(
				Math.Min(_knots[0].X, _knots[1].X), Math.Min(_knots[0].Y, _knots[1].Y),
				Math.Max(_knots[0].X, _knots[1].X), Math.Max(_knots[0].Y, _knots[1].Y));
		}

		internal override void AppendToPath(GraphicsPath path, RectangleF rect, float imageZoom)
		{
			RectangleF r = GetArcRect(rect, imageZoom);
			// GDI+ cannot add an arc with an empty bounding box.
			if (r.Width > 0 && r.Height > 0)
				path.AddArc(r, a, s);
		}

		internal override bool HasOutOfRangeCoordinates()
		{
			return x < 0 || y < 0 || x + w > 100 || y + h > 100;
		}

		internal override bool HitTest(PointF pt, RectangleF rect, float tolerance, float imageZoom)
		{
			RectangleF r = GetArcRect(rect, imageZoom);
			if (r.Width <= 0 || r.Height <= 0)
				return false;
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddArc(r, a, s);
				path.Flatten();
#if MAUI
				PointF[] points = GdiPointNames.ToPointFs(path.PathPoints);
#else
				PointF[] points = path.PathPoints;
#endif
				return InternalUtils.DistToPolyline(pt, points, points.Length) < tolerance;
			}
		}

		public override bool SameAs(ElementTemplate obj)
		{
			ArcTemplate other = obj as ArcTemplate;
			if (other == null)
				return false;
			return Math.Abs(x - other.x) < 0.0001 && Math.Abs(y - other.y) < 0.0001 &&
				Math.Abs(w - other.w) < 0.0001 && Math.Abs(h - other.h) < 0.0001 &&
				Math.Abs(a - other.a) < 0.0001 && Math.Abs(s - other.s) < 0.0001;
		}

		/// <summary>
		/// Returns the point of the ellipse at the specified angle, in percents.
		/// </summary>
		private PointF PointAtAngle(float angle)
		{
			double rad = angle * Math.PI / 180;
			return new PointF(
				(float)(x + w / 2 + w / 2 * Math.Cos(rad)),
				(float)(y + h / 2 + h / 2 * Math.Sin(rad)));
		}

		internal override PointF StartPoint
		{
			get { return PointAtAngle(a); }
		}

		internal override PointF EndPoint
		{
			get { return PointAtAngle(a + s); }
		}

		internal override void Draw(IxvoTran.Drawing.IGraphics graph, Pen pen, RectangleF rect, float imageZoom)
		{
			RectangleF r = GetArcRect(rect, imageZoom);
			if (r.Width <= 0 || r.Height <= 0)
				return;
			Pen elPen = GetElementPen(pen);
			graph.DrawArc(elPen, r, a, s);
			if (!object.ReferenceEquals(elPen, pen))
				elPen.Dispose();
		}

		internal override string XmlName
		{
			get { return "arc"; }
		}
	}
}
