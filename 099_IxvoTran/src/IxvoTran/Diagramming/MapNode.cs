using System.Drawing;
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

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A node that shows a map: the shapes of a MapContent, filled with the node's fill colors,
	/// outlined in its pen's color and, optionally, labelled. Written from its callers
	/// (Fluent/MapNodeExtensions, Diagram's class registry) and MapContent.Draw, which does the
	/// drawing.
	/// </summary>
	public class MapNode : DiagramNode
	{
		private MapContent content;
		private bool drawLabels = true;
		private Color[] fillColors;

		/// <summary>
		/// Initializes a new map node that is not yet part of a diagram.
		/// </summary>
		public MapNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new map node for the specified diagram.
		/// </summary>
		public MapNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Gets or sets the map the node shows.
		/// </summary>
		public MapContent Content
		{
			get { return content; }
			set { content = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the labels of the map's shapes are drawn.
		/// </summary>
		public bool DrawLabels
		{
			get { return drawLabels; }
			set { drawLabels = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the colors the map's shapes are filled with, or null for the map's own.
		/// </summary>
		public Color[] FillColors
		{
			get { return fillColors; }
			set { fillColors = value; Repaint(); }
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF bounds = Bounds;
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			if (options.EnableInterior && Brush != null)
				using (GdiBrush brush = Brush.CreateGdiBrush(bounds))
					graphics.FillRectangle(brush, bounds);

			IxvoTran.Drawing.Pen pen = EffectivePen;
			if (content != null && content.Map != null && bounds.Width > 0 && bounds.Height > 0)
				content.Draw(graphics, bounds, null, pen.Color, fillColors, drawLabels, EffectiveFont, options);

			using (GdiPen gdiPen = pen.CreateGdiPen(graphics))
				graphics.DrawRectangle(gdiPen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			DrawBoundsShadow(graphics, options);
		}

		internal override int GetClassId()
		{
			return 14;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(drawLabels);
			writer.Write(content != null);
			if (content != null)
				context.SaveObject(content);
			writer.Write(fillColors != null);
			if (fillColors != null)
				context.SaveColorArray(fillColors);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			drawLabels = reader.ReadBoolean();
			content = reader.ReadBoolean() ? context.LoadObject() as MapContent : null;
			fillColors = reader.ReadBoolean() ? context.LoadColorArray() : null;
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteBool(drawLabels, "DrawLabels", xmlElement);
			if (content != null)
				content.SaveToXml(context.AddChildElement("Content", xmlElement), context);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			drawLabels = context.ReadBool("DrawLabels", xmlElement, true);
			XmlElement contentElement = context.SelectNode(xmlElement, "Content");
			if (contentElement != null)
			{
				content = new MapContent();
				content.LoadFromXml(contentElement, context);
			}
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("drawLabels", drawLabels);
			if (content != null)
			{
				JsonObject contentObj = new JsonObject();
				content.SaveToJson(contentObj, context);
				obj.Add("content", contentObj);
			}
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("drawLabels") != null)
				drawLabels = (bool)obj["drawLabels"];
			JsonObject contentObj = obj.GetValue("content") as JsonObject;
			if (contentObj != null)
			{
				content = new MapContent();
				content.LoadFromJson(contentObj, context);
			}
		}
	}
}
