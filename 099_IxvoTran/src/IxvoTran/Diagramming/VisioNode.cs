using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A node that shows a master of a stencil (VisioContent) scaled into its bounds. Written from
	/// its callers (Fluent/VisioNodeExtensions, Diagram's class registry, the WinForms stencils
	/// sample, PersistContext's Visio content methods).
	/// </summary>
	public class VisioNode : DiagramNode
	{
		private VisioContent content;

		/// <summary>
		/// Initializes a new Visio node that is not yet part of a diagram.
		/// </summary>
		public VisioNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new Visio node for the specified diagram.
		/// </summary>
		public VisioNode(Diagram parent)
			: base(parent)
		{
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return VisioNodeStyle.DefaultVisioNodeStyle;
		}

		/// <summary>
		/// Gets or sets the master the node shows.
		/// </summary>
		public VisioContent Content
		{
			get { return content; }
			set { content = value; Repaint(); }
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
			if (content != null)
			{
				content.Draw(graphics, bounds, this);
			}
			else
			{
				using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
					graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
		}

		internal override int GetClassId()
		{
			return 16;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			context.SaveVisioContent(content);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			content = context.LoadVisioContent();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			if (content != null)
				context.WriteString(content.Master.UniversalName, "Master", xmlElement);
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			if (content != null)
				obj.Add("master", content.Master.UniversalName);
		}
	}
}
