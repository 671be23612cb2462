using System.Drawing;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
using IxvoTran.Svg;

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/SvgNode.cs (WPF copy: Content,
	// ContentAlign, SvgUrl, ContentAutoBounds and their persistence), ported to GDI+: the content
	// is drawn through SvgContent.Draw(IGraphics, RectangleF) inside the node's shape.
	/// <summary>
	/// A shape node that shows an SVG drawing.
	/// </summary>
	public class SvgNode : ShapeNode
	{
		private bool contentAutoBounds;
		private SvgContent content;
		private ImageAlign contentAlign = ImageAlign.Fit;
		private string svgUrl = "";

		/// <summary>
		/// Initializes a new SVG node that is not yet part of a diagram.
		/// </summary>
		public SvgNode()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new SVG node for the specified diagram.
		/// </summary>
		public SvgNode(Diagram parent)
			: base(parent)
		{
		}

		/// <summary>
		/// Initializes a new SVG node that shows the prototype's drawing.
		/// </summary>
		public SvgNode(SvgNode prototype)
			: base(prototype.Parent)
		{
			content = prototype.content;
			contentAlign = prototype.contentAlign;
			svgUrl = prototype.svgUrl;
			contentAutoBounds = prototype.contentAutoBounds;
			Bounds = prototype.Bounds;
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return SvgNodeStyle.DefaultSvgNodeStyle;
		}

		/// <summary>
		/// Draws the SVG content in the node's rectangle, aligned as ContentAlign says.
		/// </summary>
		internal override void DrawContent(IGraphics graphics, RenderOptions options, RectangleF bounds)
		{
			if (content == null)
				return;
			RectangleF source = content.GetBounds();
			RectangleF dest = GetAlignedRect(contentAlign, bounds, source.Size);
			if (dest.Width > 0 && dest.Height > 0)
				content.Draw(graphics, dest);
		}

		/// <summary>
		/// Returns where content of the given size goes in a rectangle: stretched, fitted with its
		/// aspect ratio kept, or at its own size in one of the alignment positions.
		/// </summary>
		internal static RectangleF GetAlignedRect(ImageAlign align, RectangleF rect, SizeF size)
		{
			if (size.Width <= 0 || size.Height <= 0)
				return rect;
			switch (align)
			{
				case ImageAlign.Stretch:
				case ImageAlign.Tile:
					return rect;
				case ImageAlign.Fit:
				case ImageAlign.FitLeft:
				case ImageAlign.FitTop:
				{
					float scale = System.Math.Min(rect.Width / size.Width, rect.Height / size.Height);
					SizeF fitted = new SizeF(size.Width * scale, size.Height * scale);
					float x = align == ImageAlign.FitLeft ? rect.X : rect.X + (rect.Width - fitted.Width) / 2;
					float y = align == ImageAlign.FitTop ? rect.Y : rect.Y + (rect.Height - fitted.Height) / 2;
					return new RectangleF(x, y, fitted.Width, fitted.Height);
				}
				default:
				{
					float x = rect.X + (rect.Width - size.Width) / 2;
					float y = rect.Y + (rect.Height - size.Height) / 2;
					string name = align.ToString();
					if (name.EndsWith("Left"))
						x = rect.X;
					else if (name.EndsWith("Right"))
						x = rect.Right - size.Width;
					if (name.StartsWith("Top"))
						y = rect.Y;
					else if (name.StartsWith("Bottom"))
						y = rect.Bottom - size.Height;
					return new RectangleF(x, y, size.Width, size.Height);
				}
			}
		}

		/// <summary>
		/// Gets or sets the SVG drawing the node shows.
		/// </summary>
		public SvgContent Content
		{
			get { return content; }
			set { content = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets where the drawing is placed in the node.
		/// </summary>
		public ImageAlign ContentAlign
		{
			get { return contentAlign; }
			set
			{
				if (contentAlign == value)
					return;
				contentAlign = value;
				Repaint();
			}
		}

		/// <summary>
		/// Gets or sets whether the drawing's extent is taken from its elements rather than its
		/// view box.
		/// </summary>
		public bool ContentAutoBounds
		{
			get { return contentAutoBounds; }
			set { contentAutoBounds = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the file or address the drawing is loaded from.
		/// </summary>
		public string SvgUrl
		{
			get { return svgUrl; }
			set
			{
				if (svgUrl == value)
					return;
				svgUrl = value;
				if (!string.IsNullOrEmpty(svgUrl))
					content = LoadSvgFromUrl(svgUrl);
				Repaint();
			}
		}

		private static SvgContent LoadSvgFromUrl(string url)
		{
			try
			{
				SvgContent result = new SvgContent();
				result.Parse(url);
				return result;
			}
			catch (System.Exception)
			{
				return null;
			}
		}

		public override DiagramItem Clone(bool clipboard)
		{
			return base.Clone(clipboard);
		}

		internal override int GetClassId()
		{
			return 12;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			context.SaveSvg(content);
			writer.Write((int)contentAlign);
			writer.Write(svgUrl ?? "");
			writer.Write(contentAutoBounds);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			content = context.LoadSvg();
			contentAlign = (ImageAlign)reader.ReadInt32();
			svgUrl = reader.ReadString();
			contentAutoBounds = reader.ReadBoolean();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(contentAlign, "ContentAlign", xmlElement);
			context.WriteString(svgUrl, "SvgUrl", xmlElement);
			context.WriteBool(contentAutoBounds, "AutoBounds", xmlElement);
			if (content != null && content.SvgElement != null)
				context.WriteString(content.SvgElement.OuterXml, "Content", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			contentAlign = (ImageAlign)context.ReadEnum("ContentAlign", xmlElement, ImageAlign.Fit);
			svgUrl = context.ReadString("SvgUrl", xmlElement) ?? "";
			contentAutoBounds = context.ReadBool("AutoBounds", xmlElement);
			string svg = context.ReadString("Content", xmlElement);
			if (!string.IsNullOrEmpty(svg))
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(svg);
				content = new SvgContent();
				content.Parse(document);
			}
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("svgUrl", svgUrl);
			if (content != null && content.SvgElement != null)
				obj.Add("inplaceSvg", content.SvgElement.OuterXml);
			obj.Add("autoBounds", contentAutoBounds);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("svgUrl") != null)
				svgUrl = obj["svgUrl"].ToString();
			if (obj.GetValue("inplaceSvg") != null)
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml((string)obj["inplaceSvg"]);
				content = new SvgContent();
				content.Parse(document);
			}
			if (obj.GetValue("autoBounds") != null)
				contentAutoBounds = (bool)obj["autoBounds"];
		}
	}
}
