using System;
using System.ComponentModel;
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

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Silverlight/ShapeNode.cs (Silverlight copy: a node
	// drawn as the outline of its Shape, with text and an image), ported to GDI+. The members are
	// those its callers use, Fluent/ShapeNodeExtensions lists and ShapeNodeProperties stores.
	/// <summary>
	/// A node drawn as a shape: a closed outline filled with the node's brush, with optional
	/// decorations, an image and text.
	/// </summary>
	public class ShapeNode : DiagramNode
	{
		#region Construction

		/// <summary>
		/// Initializes a new rectangular shape node.
		/// </summary>
		public ShapeNode()
			: base()
		{
			Init(null);
		}

		/// <summary>
		/// Initializes a new shape node with the diagram's default shape.
		/// </summary>
		public ShapeNode(Diagram parent)
			: base(parent)
		{
			Init(parent);
		}

		private void Init(Diagram parent)
		{
			shape = (parent != null ? parent.DefaultShape : null) ?? Shapes.Rectangle;
			textFormat = new StringFormat();
			textFormat.Alignment = StringAlignment.Center;
			textFormat.LineAlignment = StringAlignment.Center;
			imageAlign = ImageAlign.Fit;
			allowFlip = true;
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return ShapeNodeStyle.DefaultShapeNodeStyle;
		}

		#endregion

		#region Properties

		private Shape shape;
		private float shapeOrientation;
		private bool flipX;
		private bool flipY;
		private bool allowFlip;
		private bool rotateText;
		private bool rotateImage;
		private StringFormat textFormat;
		private Image image;
		private string imageUrl;
		private ImageAlign imageAlign;
		private Thickness? imagePadding;
		private bool transparent;
		private bool enableStyledText;
		private bool polygonalTextLayout;
		private CustomDraw customDraw;

		/// <summary>
		/// Gets or sets the outline of the node; null draws a rectangle.
		/// </summary>
		public Shape Shape
		{
			get { return shape; }
			set { shape = value; UpdateLinks(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the angle, in degrees, the shape is turned by inside the node.
		/// </summary>
		public float ShapeOrientation
		{
			get { return shapeOrientation; }
			set { shapeOrientation = value; UpdateLinks(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the shape is mirrored horizontally.
		/// </summary>
		public bool FlipX
		{
			get { return flipX; }
			set { flipX = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the shape is mirrored vertically.
		/// </summary>
		public bool FlipY
		{
			get { return flipY; }
			set { flipY = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether resizing past the opposite side mirrors the shape.
		/// </summary>
		public bool AllowFlip
		{
			get { return allowFlip; }
			set { allowFlip = value; }
		}

		/// <summary>
		/// Gets or sets whether the text turns with the node.
		/// </summary>
		public bool RotateText
		{
			get { return rotateText; }
			set { rotateText = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the image turns with the node.
		/// </summary>
		public bool RotateImage
		{
			get { return rotateImage; }
			set { rotateImage = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how the text is aligned in the node.
		/// </summary>
		public override StringFormat TextFormat
		{
			get { return textFormat; }
			set { textFormat = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the image drawn in the node.
		/// </summary>
		public Image Image
		{
			get { return image; }
			set { image = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the location the image was loaded from.
		/// </summary>
		public string ImageUrl
		{
			get { return imageUrl; }
			set { imageUrl = value; }
		}

		/// <summary>
		/// Gets or sets how the image is placed in the node.
		/// </summary>
		public ImageAlign ImageAlign
		{
			get { return imageAlign; }
			set { imageAlign = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the space between the node's border and its image, or null for none.
		/// </summary>
		public Thickness? ImagePadding
		{
			get { return imagePadding; }
			set { imagePadding = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether only the text and the image are drawn, without the shape.
		/// </summary>
		public bool Transparent
		{
			get { return transparent; }
			set { transparent = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the text may hold formatting tags.
		/// </summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; Repaint(); }
		}

		/// <summary>
		/// Gets the text without its formatting tags when EnableStyledText is set.
		/// </summary>
		[Browsable(false)]
		public string PlainText
		{
			get { return enableStyledText ? Utilities.GetPlainText(text, EffectiveFont) : text; }
		}

		/// <summary>
		/// Gets or sets whether the text is laid out inside the shape's outline.
		/// </summary>
		public bool PolygonalTextLayout
		{
			get { return polygonalTextLayout; }
			set { polygonalTextLayout = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how much of the node the application draws itself.
		/// </summary>
		public CustomDraw CustomDraw
		{
			get { return customDraw; }
			set { customDraw = value; Repaint(); }
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Returns the outline of the node in diagram coordinates.
		/// </summary>
		internal GraphicsPath GetOutlinePath()
		{
			RectangleF bounds = Bounds;
			GraphicsPath path = shape != null ?
				shape.CreatePath(bounds, 0) : RectanglePath(bounds);

			using (Matrix m = new Matrix())
			{
				PointF c = GetCenter();
				if (flipX || flipY)
				{
					m.Translate(c.X, c.Y);
					m.Scale(flipX ? -1 : 1, flipY ? -1 : 1);
					m.Translate(-c.X, -c.Y);
				}
				float angle = shapeOrientation + RotationAngle;
				if (angle != 0)
					m.RotateAt(angle, c, MatrixOrder.Append);
				path.Transform(m);
			}
			return path;
		}

		private static GraphicsPath RectanglePath(RectangleF rect)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(rect);
			return path;
		}

		internal override PointF[] GetOutline()
		{
			using (GraphicsPath path = GetOutlinePath())
			{
				path.Flatten();
#if MAUI
				return GdiPointNames.ToPointFs(path.PathPoints);
#else
				return path.PathPoints;
#endif
			}
		}

		/// <summary>
		/// Returns the outline of the node as a polyline.
		/// </summary>
		internal PointList GetCentralPolyline()
		{
			PointList list = new PointList();
			list.AddRange(GetOutline());
			return list;
		}

		public override bool ContainsPoint(PointF point)
		{
			using (GraphicsPath path = GetOutlinePath())
				return path.IsVisible(point);
		}

		public override ConnectionPoint CreateConnectionPoint(DiagramLink link, PointF pt, bool incoming)
		{
			return new ShapeConnectionPoint(this, link, incoming);
		}

		#endregion

		#region Drawing

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (customDraw == CustomDraw.Full)
				return;

			RectangleF bounds = Bounds;
			float opacity = Opacity;
			using (GraphicsPath path = GetOutlinePath())
			{
				if (!transparent && options.EnableInterior)
				{
					IxvoTran.Drawing.Brush fill = EffectiveBrush;
					if (fill != null)
						using (GdiBrush brush = fill.CreateGdiBrush(bounds))
							graphics.FillPath(brush, path);
				}

				if (image != null && options.EnableImages)
				{
					RectangleF imageRect = bounds;
					if (imagePadding.HasValue)
						imageRect = new RectangleF(
							imageRect.X + imagePadding.Value.Left, imageRect.Y + imagePadding.Value.Top,
							imageRect.Width - imagePadding.Value.Width, imageRect.Height - imagePadding.Value.Height);
					var state = graphics.Save();
					graphics.SetClip(path, CombineMode.Intersect);
					Utilities.DrawImage(graphics, image, imageRect, imageAlign,
						rotateImage ? (int)RotationAngle : 0, GetCenter());
					graphics.Restore(state);
				}

				if (options.EnableImages)
				{
					var contentState = graphics.Save();
					graphics.SetClip(path, CombineMode.Intersect);
					DrawContent(graphics, options, bounds);
					graphics.Restore(contentState);
				}

				if (!transparent)
				{
					using (GdiPen pen = EffectivePen.CreateGdiPen(graphics))
					{
						graphics.DrawPath(pen, path);
						if (shape != null)
							using (GraphicsPath decorations = shape.CreateDecorationPath(bounds, shapeOrientation + RotationAngle))
								if (decorations != null)
									graphics.DrawPath(pen, decorations);
					}
				}
			}

			if (options.EnableText && text.Length > 0)
				DrawText(graphics);
		}

		/// <summary>
		/// Draws what a derived node shows inside its shape (an SVG drawing, a barcode, a map),
		/// over the fill and under the outline and text, clipped to the shape.
		/// </summary>
		internal virtual void DrawContent(IGraphics graphics, RenderOptions options, RectangleF bounds)
		{
		}

		/// <summary>
		/// Draws the text in the shape's text area, less the text padding.
		/// </summary>
		private void DrawText(IGraphics graphics)
		{
			RectangleF bounds = Bounds;
			RectangleF textRect = shape != null ? shape.GetTextRect(bounds) : bounds;
			Thickness padding = TextPadding;
			textRect = new RectangleF(textRect.X + padding.Left, textRect.Y + padding.Top,
				Math.Max(0, textRect.Width - padding.Width), Math.Max(0, textRect.Height - padding.Height));

			var state = graphics.Save();
			if (rotateText && RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}
			using (GdiBrush brush = EffectiveTextBrush.CreateGdiBrush(textRect))
				graphics.DrawString(text, EffectiveFont, brush, textRect, textFormat);
			graphics.Restore(state);
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (transparent || !options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;

			using (GraphicsPath path = GetOutlinePath())
			using (Matrix m = new Matrix())
			{
				m.Translate(ShadowOffsetX, ShadowOffsetY);
				path.Transform(m);
				using (GdiBrush brush = EffectiveShadowBrush.CreateGdiBrush(path.GetBounds()))
					graphics.FillPath(brush, path);
			}
		}

		#endregion

		#region State and properties (undo)

		public override DiagramItemState SaveState()
		{
			// The node's geometry and flags are what an undo of a move or resize sets back.
			return base.SaveState();
		}

		internal override DiagramItemProperties CreateProperties()
		{
			return new ShapeNodeProperties();
		}

		internal override void SaveProperties(DiagramItemProperties props)
		{
			base.SaveProperties(props);
			ShapeNodeProperties p = (ShapeNodeProperties)props;
			p.ShapeOrientation = shapeOrientation;
			p.Shape = shape;
			p.Transparent = transparent;
			p.UsePolyTextLt = polygonalTextLayout;
			p.RotateText = rotateText;
			p.AllowFlip = allowFlip;
			p.FlipX = flipX;
			p.FlipY = flipY;
			p.BackgroundImage = image;
			p.BackgroundImageAlign = imageAlign;
			p.TextMargin = imagePadding;
			p.Text = text;
		}

		internal override void RestoreProperties(DiagramItemProperties props)
		{
			ShapeNodeProperties p = (ShapeNodeProperties)props;
			shapeOrientation = p.ShapeOrientation;
			shape = p.Shape;
			transparent = p.Transparent;
			polygonalTextLayout = p.UsePolyTextLt;
			rotateText = p.RotateText;
			allowFlip = p.AllowFlip;
			flipX = p.FlipX;
			flipY = p.FlipY;
			image = p.BackgroundImage;
			imageAlign = p.BackgroundImageAlign;
			imagePadding = p.TextMargin;
			text = p.Text ?? "";
			base.RestoreProperties(props);
		}

		#endregion

		#region Persistence

		internal override int GetClassId()
		{
			return 1;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			context.SaveShape(shape);
			writer.Write(shapeOrientation);
			writer.Write(flipX);
			writer.Write(flipY);
			writer.Write(allowFlip);
			writer.Write(rotateText);
			writer.Write(rotateImage);
			writer.Write(text);
			context.SaveStringFormat(textFormat);
			writer.Write(image != null);
			if (image != null)
				context.SaveImage(image);
			writer.Write((int)imageAlign);
			writer.Write(transparent);
			writer.Write(enableStyledText);
			writer.Write(polygonalTextLayout);
			writer.Write((int)customDraw);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			shape = context.LoadShape();
			shapeOrientation = reader.ReadSingle();
			flipX = reader.ReadBoolean();
			flipY = reader.ReadBoolean();
			allowFlip = reader.ReadBoolean();
			rotateText = reader.ReadBoolean();
			rotateImage = reader.ReadBoolean();
			text = reader.ReadString();
			textFormat = context.LoadStringFormat();
			image = reader.ReadBoolean() ? context.LoadImage() : null;
			imageAlign = (ImageAlign)reader.ReadInt32();
			transparent = reader.ReadBoolean();
			enableStyledText = reader.ReadBoolean();
			polygonalTextLayout = reader.ReadBoolean();
			customDraw = (CustomDraw)reader.ReadInt32();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(shape != null ? shape.Id : "", "Shape", xmlElement);
			context.WriteFloat(shapeOrientation, "ShapeOrientation", xmlElement);
			context.WriteBool(flipX, "FlipX", xmlElement);
			context.WriteBool(flipY, "FlipY", xmlElement);
			context.WriteString(text, "Text", xmlElement);
			context.WriteStringFormat(textFormat, "TextFormat", xmlElement);
			if (image != null)
				context.WriteImage(image, "Image", xmlElement);
			context.WriteEnum(imageAlign, "ImageAlign", xmlElement);
			context.WriteBool(transparent, "Transparent", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			shape = Shape.FromId(context.ReadString("Shape", xmlElement)) ?? Shapes.Rectangle;
			shapeOrientation = context.ReadFloat("ShapeOrientation", xmlElement);
			flipX = context.ReadBool("FlipX", xmlElement);
			flipY = context.ReadBool("FlipY", xmlElement);
			text = context.ReadString("Text", xmlElement);
			textFormat = context.ReadStringFormat("TextFormat", xmlElement) ?? textFormat;
			image = context.ReadImage("Image", xmlElement);
			imageAlign = (ImageAlign)context.ReadEnum("ImageAlign", xmlElement, ImageAlign.Fit);
			transparent = context.ReadBool("Transparent", xmlElement);
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("shape", shape != null ? shape.Id : "");
			obj.Add("shapeOrientation", shapeOrientation);
			obj.Add("text", text);
			obj.Add("transparent", transparent);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("shape") != null)
				shape = Shape.FromId((string)obj["shape"]) ?? Shapes.Rectangle;
			if (obj.GetValue("shapeOrientation") != null)
				shapeOrientation = (float)(double)obj["shapeOrientation"];
			if (obj.GetValue("text") != null)
				text = (string)obj["text"];
			if (obj.GetValue("transparent") != null)
				transparent = (bool)obj["transparent"];
		}

		#endregion
	}
}
