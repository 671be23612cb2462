using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A node drawn as a shape: the outline of a Shape, filled with the node's brush, with an
	/// optional image, content drawn by subclasses (SvgNode), decorations and text laid out in
	/// the shape's text area. Written from its callers (the diagram, SvgNode, the shape
	/// connection points, the persistence, the fluent extensions).
	/// </summary>
	public class ShapeNode : DiagramNode
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the ShapeNode class.
		/// </summary>
		public ShapeNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ShapeNode class with the defaults of a diagram.
		/// </summary>
		public ShapeNode(Diagram parent)
			: base(parent)
		{
			if (parent != null)
			{
				shape = parent.DefaultShape;
				if (!string.IsNullOrEmpty(parent.ShapeText))
					Text = parent.ShapeText;
			}
		}

		/// <summary>
		/// Initializes a new instance of the ShapeNode class with the properties of another node.
		/// </summary>
		public ShapeNode(ShapeNode prototype)
			: base(prototype)
		{
			shape = prototype.shape;
			shapeOrientation = prototype.shapeOrientation;
			flipX = prototype.flipX;
			flipY = prototype.flipY;
			allowFlip = prototype.allowFlip;
			rotateText = prototype.rotateText;
			rotateImage = prototype.rotateImage;
			image = prototype.image;
			imageAlign = prototype.imageAlign;
			transparent = prototype.transparent;
			textFormat = prototype.textFormat != null ? (StringFormat)prototype.textFormat.Clone() : null;
			enableStyledText = prototype.enableStyledText;
			polygonalTextLayout = prototype.polygonalTextLayout;
			textRotationAngle = prototype.textRotationAngle;
			customDraw = prototype.customDraw;
			clipImage = prototype.clipImage;
			clipText = prototype.clipText;
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new ShapeNode(this);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the shape of the node; null draws a rectangle.
		/// </summary>
		public Shape Shape
		{
			get { return shape; }
			set
			{
				shape = value;
				if (value != null && value.AnchorPattern != null && AnchorPattern == null)
					AnchorPattern = value.AnchorPattern;
				UpdateLinks();
				Repaint(false);
			}
		}

		/// <summary>Gets the shape the node is drawn with: its own, or a rectangle.</summary>
		internal Shape EffectiveShape
		{
			get { return shape ?? Shape.DefaultRectangle; }
		}

		/// <summary>Gets or sets the angle, in degrees, the shape is turned by inside the node.</summary>
		public double ShapeOrientation
		{
			get { return shapeOrientation; }
			set { shapeOrientation = value; UpdateLinks(); Repaint(false); }
		}

		/// <summary>Gets or sets whether the shape is mirrored horizontally.</summary>
		public bool FlipX
		{
			get { return flipX; }
			set { flipX = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether the shape is mirrored vertically.</summary>
		public bool FlipY
		{
			get { return flipY; }
			set { flipY = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether resizing past the opposite side mirrors the shape.</summary>
		public bool AllowFlip
		{
			get { return allowFlip; }
			set { allowFlip = value; }
		}

		/// <summary>Gets or sets whether the text turns with the node.</summary>
		public bool RotateText
		{
			get { return rotateText; }
			set { rotateText = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether the image turns with the node.</summary>
		public bool RotateImage
		{
			get { return rotateImage; }
			set { rotateImage = value; Repaint(false); }
		}

		/// <summary>Gets or sets the image drawn in the node.</summary>
		public ImageSource Image
		{
			get { return image; }
			set { image = value; Repaint(false); }
		}

		/// <summary>
		/// Resizes the node to the size of its image, once the image's size is known (ported from
		/// 139's ShapeNode).
		/// </summary>
		public void ResizeToFitImage()
		{
			if (Image == null)
				return;

			// Only the measured DesiredSize gives the image's dimensions.
			System.Windows.Controls.Image measured = new System.Windows.Controls.Image();
			measured.Source = Image;
			ResizeToFitImageHandler(measured, null);
			measured.Stretch = Stretch.None;
			measured.SizeChanged += ResizeToFitImageHandler;
		}

		/// <summary>
		/// A width of zero means the image is not measured yet: the node stays as it is and the
		/// handler stays subscribed until the first nonzero width.
		/// </summary>
		private void ResizeToFitImageHandler(object sender, EventArgs e)
		{
			System.Windows.Controls.Image measured = sender as System.Windows.Controls.Image;
			if (measured != null && measured.DesiredSize.Width != 0)
			{
				Bounds = new Rect(Bounds.TopLeft, measured.DesiredSize);
				measured.SizeChanged -= ResizeToFitImageHandler;
			}
		}

		/// <summary>Gets or sets how the image is placed in the node.</summary>
		public ImageAlign ImageAlign
		{
			get { return imageAlign; }
			set { imageAlign = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether only the text and image are drawn, without the shape.</summary>
		public bool Transparent
		{
			get { return transparent; }
			set { transparent = value; Repaint(false); }
		}

		/// <summary>Gets or sets how the text is aligned in the node.</summary>
		public StringFormat TextFormat
		{
			get { return textFormat; }
			set
			{
				textFormat = value;
				if (value != null)
					UpdateTextAttributes(this, value);
				Repaint(false);
			}
		}

		/// <summary>Gets or sets whether the text is read as styled text (with formatting tags).</summary>
		public bool EnableStyledText
		{
			get { return enableStyledText; }
			set { enableStyledText = value; Repaint(false); }
		}

		/// <summary>Gets the text without its formatting tags when EnableStyledText is set.</summary>
		public string PlainText
		{
			get { return enableStyledText ? IxvoTran.Utilities.GetPlainText(Text, this) : Text; }
		}

		/// <summary>Gets or sets whether the text is laid out inside the outline of the shape.</summary>
		public bool PolygonalTextLayout
		{
			get { return polygonalTextLayout; }
			set { polygonalTextLayout = value; Repaint(false); }
		}

		/// <summary>Gets or sets the angle, in degrees, the text is turned by.</summary>
		public double TextRotationAngle
		{
			get { return textRotationAngle; }
			set { textRotationAngle = value; Repaint(false); }
		}

		/// <summary>Gets or sets how the node is custom drawn through the DrawNode event.</summary>
		public CustomDraw CustomDraw
		{
			get { return customDraw; }
			set { customDraw = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether the image is clipped by the shape.</summary>
		public bool ClipImage
		{
			get { return clipImage; }
			set { clipImage = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether the text is clipped by the shape.</summary>
		public bool ClipText
		{
			get { return clipText; }
			set { clipText = value; Repaint(false); }
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Returns the geometry of the shape in local coordinates, turned and mirrored as the node
		/// says.
		/// </summary>
		internal Geometry GetLocalGeometry()
		{
			Rect local = GetLocalBounds();
			PathGeometry geometry = EffectiveShape.CreateGeometry(local, shapeOrientation);
			if (flipX || flipY)
			{
				Point c = new Point(local.Width / 2, local.Height / 2);
				Transform flip = new ScaleTransform(flipX ? -1 : 1, flipY ? -1 : 1, c.X, c.Y);
				if (geometry.Transform != null && !geometry.Transform.Value.IsIdentity)
				{
					TransformGroup group = new TransformGroup();
					group.Children.Add(geometry.Transform);
					group.Children.Add(flip);
					geometry.Transform = group;
				}
				else
					geometry.Transform = flip;
			}
			return geometry;
		}

		/// <summary>
		/// Returns the outline of the shape as a polygon, in local coordinates.
		/// </summary>
		internal override PointCollection GetLocalOutline()
		{
			List<Point> points = FlattenLocal();
			if (points.Count < 3)
				return base.GetLocalOutline();
			return new PointCollection(points);
		}

		private List<Point> FlattenLocal()
		{
			PathGeometry flat = GetLocalGeometry().GetFlattenedPathGeometry();
			List<Point> points = new List<Point>();
			foreach (PathFigure figure in flat.Figures)
			{
				points.Add(figure.StartPoint);
				foreach (PathSegment segment in figure.Segments)
				{
					if (segment is LineSegment)
						points.Add(((LineSegment)segment).Point);
					else if (segment is PolyLineSegment)
						points.AddRange(((PolyLineSegment)segment).Points);
				}
				break;
			}
			return points;
		}

		/// <summary>
		/// Returns the outline of the shape as a polygon, in diagram coordinates.
		/// </summary>
		public List<Point> GetPolygon()
		{
			List<Point> result = new List<Point>();
			foreach (Point p in FlattenLocal())
				result.Add(TransformItemToDiagram(p));
			return result;
		}

		/// <summary>
		/// Returns the points of the shape's outline, in diagram coordinates.
		/// </summary>
		public List<Point> GetOutlinePoints()
		{
			return GetPolygon();
		}

		/// <summary>
		/// Returns the area the content and the text are drawn in, in local coordinates.
		/// </summary>
		internal Rect ClientRect()
		{
			return EffectiveShape.GetTextRect(GetLocalBounds());
		}

		/// <summary>
		/// Creates the connection of a link to the node, which keeps link ends inside the shape.
		/// </summary>
		public override ConnectionPoint CreateConnectionPoint(DiagramLink link, Point point, bool incoming)
		{
			return new ShapeConnectionPoint(this, link, incoming);
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Draws content of a subclass inside the node; nothing by default.
		/// </summary>
		internal virtual void DrawContent(DrawingContext graphics)
		{
		}

		/// <summary>
		/// Returns whether the node draws content of its own (an image or a subclass's content).
		/// </summary>
		internal virtual bool HasCustomContent()
		{
			return image != null;
		}

		/// <summary>
		/// Draws the node in its local coordinates.
		/// </summary>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			Rect local = GetLocalBounds();
			if (customDraw == CustomDraw.Full && Parent != null)
			{
				Parent.RaiseDrawNode(new DrawNodeEventArgs(this, graphics, local));
				return;
			}

			Geometry geometry = GetLocalGeometry();
			if (!transparent)
				graphics.DrawGeometry(Brush, null, geometry);

			if (image != null)
			{
				if (clipImage)
					graphics.PushClip(geometry);
				Utilities.DrawImage(graphics, image, local, imageAlign, MeasureUnit);
				if (clipImage)
					graphics.Pop();
			}

			DrawContent(graphics);

			if (!transparent)
			{
				Pen pen = CreatePen();
				graphics.DrawGeometry(null, pen, geometry);
				EffectiveShape.DrawDecorations(graphics, pen, local, shapeOrientation);
			}

			if (customDraw == CustomDraw.Additional && Parent != null)
				Parent.RaiseDrawNode(new DrawNodeEventArgs(this, graphics, local));

			DrawText(graphics, geometry);

			if (customDraw == CustomDraw.Additional2 && Parent != null)
				Parent.RaiseDrawNode(new DrawNodeEventArgs(this, graphics, local));
		}

		/// <summary>
		/// Draws the node's text in the shape's text area.
		/// </summary>
		private void DrawText(DrawingContext graphics, Geometry clip)
		{
			string text = Text;
			if (string.IsNullOrEmpty(text) || Parent == null)
				return;
			Thickness padding = TextPadding;
			Rect area = ClientRect();
			area = new Rect(area.X + padding.Left, area.Y + padding.Top,
				Math.Max(0, area.Width - padding.Left - padding.Right),
				Math.Max(0, area.Height - padding.Top - padding.Bottom));

			double angle = textRotationAngle;
			if (!rotateText)
				angle -= RotationAngle;
			if (clipText)
				graphics.PushClip(clip);
			if (angle != 0)
				graphics.PushTransform(new RotateTransform(angle, area.X + area.Width / 2, area.Y + area.Height / 2));
			Parent.DrawStyledText(graphics, text, this, area);
			if (angle != 0)
				graphics.Pop();
			if (clipText)
				graphics.Pop();
		}

		#endregion

		#region Properties and state

		/// <inheritdoc/>
		protected internal override DiagramItemProperties CreateProperties()
		{
			return new ShapeNodeProperties();
		}

		/// <inheritdoc/>
		protected internal override void SaveProperties(DiagramItemProperties props)
		{
			base.SaveProperties(props);
			ShapeNodeProperties p = (ShapeNodeProperties)props;
			p.CustomDrawer = customDraw;
			p.BackgroundImage = image;
			p.ImageAlignment = imageAlign;
			p.ImageScale = 1;
			p.BaseShape = shape;
			p.Text = Text;
			p.TextFormat = textFormat;
			p.IsTextVisible = true;
			p.IsImageVisible = image != null;
			p.IsOutlineVisible = !transparent;
			p.IsFillVisible = !transparent;
			p.IsCustomDrawEnabled = customDraw != CustomDraw.None;
		}

		/// <inheritdoc/>
		protected internal override void RestoreProperties(DiagramItemProperties props)
		{
			ShapeNodeProperties p = (ShapeNodeProperties)props;
			customDraw = p.CustomDrawer;
			image = p.BackgroundImage;
			imageAlign = p.ImageAlignment;
			shape = p.BaseShape;
			Text = p.Text;
			textFormat = p.TextFormat;
			transparent = !p.IsOutlineVisible && !p.IsFillVisible;
			base.RestoreProperties(props);
		}

		#endregion

		#region Persistence

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			if (shape != null)
				shape.SaveToXml(context.AddChildElement("Shape", xmlElement), context);
			context.WriteDouble(shapeOrientation, "ShapeOrientation", xmlElement);
			context.WriteBool(flipX, "FlipX", xmlElement);
			context.WriteBool(flipY, "FlipY", xmlElement);
			context.WriteBool(allowFlip, "AllowFlip", xmlElement);
			context.WriteBool(rotateText, "RotateText", xmlElement);
			context.WriteBool(rotateImage, "RotateImage", xmlElement);
			context.WriteBool(transparent, "Transparent", xmlElement);
			context.WriteBool(enableStyledText, "EnableStyledText", xmlElement);
			context.WriteBool(polygonalTextLayout, "PolygonalTextLayout", xmlElement);
			context.WriteDouble(textRotationAngle, "TextRotationAngle", xmlElement);
			context.WriteEnum(customDraw, "CustomDraw", xmlElement);
			context.WriteBool(clipImage, "ClipImage", xmlElement);
			context.WriteBool(clipText, "ClipText", xmlElement);
			context.WriteEnum(imageAlign, "ImageAlign", xmlElement);
			if (image != null)
				context.WriteImage(image, "Image", xmlElement);
			if (textFormat != null)
				context.WriteStringFormat(textFormat, "TextFormat", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			XmlElement shapeElement = context.SelectNode(xmlElement, "Shape");
			if (shapeElement != null)
				shape = Shape.LoadFromXml(shapeElement, context) ?? shape;
			shapeOrientation = context.ReadDouble("ShapeOrientation", xmlElement, 0);
			flipX = context.ReadBool("FlipX", xmlElement, false);
			flipY = context.ReadBool("FlipY", xmlElement, false);
			allowFlip = context.ReadBool("AllowFlip", xmlElement, false);
			rotateText = context.ReadBool("RotateText", xmlElement, false);
			rotateImage = context.ReadBool("RotateImage", xmlElement, true);
			transparent = context.ReadBool("Transparent", xmlElement, false);
			enableStyledText = context.ReadBool("EnableStyledText", xmlElement, false);
			polygonalTextLayout = context.ReadBool("PolygonalTextLayout", xmlElement, false);
			textRotationAngle = context.ReadDouble("TextRotationAngle", xmlElement, 0);
			customDraw = (CustomDraw)context.ReadEnum("CustomDraw", xmlElement, CustomDraw.None);
			clipImage = context.ReadBool("ClipImage", xmlElement, true);
			clipText = context.ReadBool("ClipText", xmlElement, true);
			imageAlign = (ImageAlign)context.ReadEnum("ImageAlign", xmlElement, imageAlign);
			if (context.SelectNode(xmlElement, "Image") != null)
				image = context.ReadImage("Image", xmlElement);
			if (context.SelectNode(xmlElement, "TextFormat") != null)
				textFormat = context.ReadStringFormat("TextFormat", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj["shape"] = context.WriteShape(EffectiveShape);
			obj["shapeOrientation"] = new JsonValue(shapeOrientation);
			obj["flipX"] = new JsonValue(flipX);
			obj["flipY"] = new JsonValue(flipY);
			obj["rotateText"] = new JsonValue(rotateText);
			obj["transparent"] = new JsonValue(transparent);
			obj["enableStyledText"] = new JsonValue(enableStyledText);
			obj["polygonalTextLayout"] = new JsonValue(polygonalTextLayout);
			obj["textRotationAngle"] = new JsonValue(textRotationAngle);
			obj["clipImage"] = new JsonValue(clipImage);
			obj["clipText"] = new JsonValue(clipText);
			obj["imageAlign"] = context.WriteEnum(imageAlign);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("shape") != null)
				shape = context.ReadShape(obj.GetValue("shape")) ?? shape;
			if (obj.GetValue("shapeOrientation") != null)
				shapeOrientation = (double)obj.GetValue("shapeOrientation");
			if (obj.GetValue("flipX") != null)
				flipX = (bool)obj.GetValue("flipX");
			if (obj.GetValue("flipY") != null)
				flipY = (bool)obj.GetValue("flipY");
			if (obj.GetValue("rotateText") != null)
				rotateText = (bool)obj.GetValue("rotateText");
			if (obj.GetValue("transparent") != null)
				transparent = (bool)obj.GetValue("transparent");
			if (obj.GetValue("enableStyledText") != null)
				enableStyledText = (bool)obj.GetValue("enableStyledText");
			if (obj.GetValue("polygonalTextLayout") != null)
				polygonalTextLayout = (bool)obj.GetValue("polygonalTextLayout");
			if (obj.GetValue("textRotationAngle") != null)
				textRotationAngle = (double)obj.GetValue("textRotationAngle");
			if (obj.GetValue("clipImage") != null)
				clipImage = (bool)obj.GetValue("clipImage");
			if (obj.GetValue("clipText") != null)
				clipText = (bool)obj.GetValue("clipText");
			if (obj.GetValue("imageAlign") != null)
				imageAlign = (ImageAlign)context.ReadEnum(obj.GetValue("imageAlign"));
		}

		#endregion

		#region Fields

		private Shape shape;
		private double shapeOrientation;
		private bool flipX;
		private bool flipY;
		private bool allowFlip;
		private bool rotateText;
		private bool rotateImage = true;
		private ImageSource image;
		private ImageAlign imageAlign = ImageAlign.Fit;
		private bool transparent;
		private StringFormat textFormat;
		private bool enableStyledText;
		private bool polygonalTextLayout;
		private double textRotationAngle;
		private CustomDraw customDraw = CustomDraw.None;
		private bool clipImage = true;
		private bool clipText = true;

		#endregion
	}

	/// <summary>
	/// A parameter of a shape formula, kept by ShapeNodeState between evaluations.
	/// </summary>
	public class ShapeFormulaParam
	{
		/// <summary>Gets or sets the name of the parameter.</summary>
		public string Name { get; set; }

		/// <summary>Gets or sets the value of the parameter.</summary>
		public double Value { get; set; }
	}
}
