using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// A component that draws a shape in its bounds with a brush and a pen. Written from its
	/// subclass ThumbComponent, which draws over it with CreateGraphicsPath and reads its Brush and
	/// Pen.
	/// </summary>
	public class ShapeComponent : ComponentBase
	{
		private Shape shape;
		private IxvoTran.Drawing.Brush brush;
		private IxvoTran.Drawing.Pen pen;

		/// <summary>
		/// Gets or sets the shape drawn; null draws a rectangle.
		/// </summary>
		public Shape Shape
		{
			get { return shape; }
			set { shape = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the brush the shape is filled with.
		/// </summary>
		public IxvoTran.Drawing.Brush Brush
		{
			get { return brush; }
			set { brush = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the pen the shape is outlined with.
		/// </summary>
		public IxvoTran.Drawing.Pen Pen
		{
			get { return pen; }
			set { pen = value; Invalidate(); }
		}

		/// <summary>
		/// Returns the outline of the shape in the component's bounds, or null when the bounds are
		/// empty.
		/// </summary>
		protected GraphicsPath CreateGraphicsPath()
		{
			RectangleF bounds = Bounds;
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return null;
			if (shape != null)
				return shape.CreatePath(bounds, 0);
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			return path;
		}

		/// <summary>
		/// Fills the shape; the outline is left to the pen of derived components, which draw it
		/// over their decorations, or drawn here when the component has no subclass.
		/// </summary>
		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (!Visible)
				return;
			using (GraphicsPath path = CreateGraphicsPath())
			{
				if (path == null)
					return;
				if (brush != null)
					using (GdiBrush gdiBrush = brush.CreateGdiBrush(Bounds))
						graphics.FillPath(gdiBrush, path);
				if (pen != null && GetType() == typeof(ShapeComponent))
					using (GdiPen gdiPen = pen.CreateGdiPen(graphics))
						graphics.DrawPath(gdiPen, path);
			}
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			context.SaveShape(shape);
			SaveObject(brush, writer, context);
			SaveObject(pen, writer, context);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			shape = context.LoadShape();
			brush = LoadObject<IxvoTran.Drawing.Brush>(reader, context);
			pen = LoadObject<IxvoTran.Drawing.Pen>(reader, context);
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(shape != null ? shape.Id : "", "Shape", xmlElement);
			context.WriteBrush(brush, "Brush", xmlElement);
			context.WritePen(pen, "Pen", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			string id = context.ReadString("Shape", xmlElement);
			shape = string.IsNullOrEmpty(id) ? null : Shape.FromId(id);
			brush = context.ReadBrush("Brush", xmlElement);
			pen = context.ReadPen("Pen", xmlElement);
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			if (shape != null)
				obj.Add("shape", shape.Id);
			if (brush != null)
				obj.Add("brush", context.WriteBrush(brush));
			if (pen != null)
				obj.Add("pen", context.WritePen(pen));
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("shape") != null)
				shape = Shape.FromId((string)obj["shape"]);
			if (obj.GetValue("brush") != null)
				brush = context.ReadBrush(obj["brush"]);
			if (obj.GetValue("pen") != null)
				pen = context.ReadPen(obj["pen"]);
		}
	}
}
