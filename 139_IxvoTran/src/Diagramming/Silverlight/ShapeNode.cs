using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using IxvoTran.Geometry2D;
using System.Windows.Resources;
using System.Collections.Generic;
using System;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	///  Represents a node in a diagram, which displays a shape geometry.
	/// </summary>
	/// <remarks>
	///  ShapeNode objects allow to draw polygon based shape nodes. See <see cref="Shape"/> class members
	///  for creation and customization of shapes.
	/// 
	///  The <see cref="Text"/> property defines the node's text. You can customize the text 
	///  appearance using the <see cref="TextAlignment"/> and <see cref="TextWrapping"/> 
	///  properties. <see cref="Image"/> allows to choose the image to display whithin the
	///  node's bounds. The image can also be set using the <see cref="ImageWebLocation"/> 
	///  and <see cref="ImageResourceLocation"/> properties. The image can be aligned relative
	///  to the node bounds, specified by the <see cref="ImageAlign"/> property.
	/// </remarks>
	public class ShapeNode : DiagramNode, InplaceEditable
	{
		/// <summary>
		/// Default values here matter elsewhere: Fit image alignment clears back to them (Stretch
		/// alignment, Uniform stretch), and persistence skips any property that still holds its
		/// default instead of a local value.
		/// </summary>
		public static readonly DependencyProperty
			ShapeProperty =
				DependencyProperty.Register("Shape", typeof(Shape), typeof(ShapeNode),
                    new PropertyMetadata(Shapes.Rectangle, OnShapeChanged)),

			ShapeGeometryProperty =
				DependencyProperty.Register("ShapeGeometry", typeof(Geometry), typeof(ShapeNode),
                    new PropertyMetadata(new RectangleGeometry()
                    {
                        Rect = new Rect(0, 0, 1, 1)
                    })),

			DecorationsContainerProperty =
				DependencyProperty.Register("DecorationsContainer", typeof(Grid), typeof(ShapeNode),
				    new PropertyMetadata(null)),

			TextMarginProperty =
				DependencyProperty.Register("TextMargin", typeof(Thickness), typeof(ShapeNode),
					new PropertyMetadata(new Thickness())),

			TextWidthProperty =
				DependencyProperty.Register("TextWidth", typeof(double), typeof(ShapeNode),
					new PropertyMetadata((double)1000)),

			TextHeightProperty =
				DependencyProperty.Register("TextHeight", typeof(double), typeof(ShapeNode),
					new PropertyMetadata((double)1000)),

			HorizontalTextBlockAlignmentProperty =
				DependencyProperty.Register("HorizontalTextBlockAlignment", typeof(HorizontalAlignment), typeof(ShapeNode),
					new PropertyMetadata(HorizontalAlignment.Center)),

			VerticalTextBlockAlignmentProperty =
				DependencyProperty.Register("VerticalTextBlockAlignment", typeof(VerticalAlignment), typeof(ShapeNode),
					new PropertyMetadata(VerticalAlignment.Center)),

			TextAlignmentProperty =
				DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(ShapeNode),
					new PropertyMetadata(TextAlignment.Center)),

			TextWrappingProperty =
				DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(ShapeNode),
					new PropertyMetadata(TextWrapping.Wrap)),
										
			HorizontalImageAlignmentProperty =
				DependencyProperty.Register("HorizontalImageAlignment", typeof(HorizontalAlignment), typeof(ShapeNode),
					new PropertyMetadata(HorizontalAlignment.Stretch)),

			VerticalImageAlignmentProperty =
				DependencyProperty.Register("VerticalImageAlignment", typeof(VerticalAlignment), typeof(ShapeNode),
					new PropertyMetadata(VerticalAlignment.Stretch)),

			ImageStretchProperty =
				DependencyProperty.Register("ImageStretch", typeof(Stretch), typeof(ShapeNode),
					new PropertyMetadata(Stretch.Uniform)),

			ImageProperty =
				DependencyProperty.Register("Image", typeof(ImageSource), typeof(ShapeNode),
					new PropertyMetadata(null)),

			TextProperty =
				DependencyProperty.Register("Text", typeof(string), typeof(ShapeNode),
					new PropertyMetadata("")),

			TransparentProperty =
				DependencyProperty.Register("Transparent", typeof(bool), typeof(ShapeNode),
					new PropertyMetadata(false, OnTransparentChanged)),

			ShapeVisibilityProperty =
				DependencyProperty.Register("ShapeVisibility", typeof(Visibility), typeof(ShapeNode),
					new PropertyMetadata(Visibility.Visible)),

			TextBrushProperty =
				DependencyProperty.Register("TextBrush", typeof(Brush), typeof(ShapeNode),
					new PropertyMetadata(Brushes.Black));

		#region Initialization

		/// <summary>
		/// Initializes a new ShapeNode object.
		/// </summary>
		public ShapeNode()
		{
			this.DefaultStyleKey = typeof(ShapeNode);			
			// A node created without a diagram uses square handles and a default StringFormat, and
			// keeps the registered default shape.
			handlesStyle = HandlesStyle.SquareHandles;
			TextFormat = new StringFormat();
		}

		/// <summary>
		/// Initializes a new ShapeNode object that belongs
		/// to the specified <see cref="Diagram"/>.
		/// </summary>
		/// <param name="parent">Parent diagram object.</param>
		public ShapeNode(Diagram parent)
			: base(parent)
		{
			this.DefaultStyleKey = typeof(ShapeNode);
			this.handlesStyle = parent.ShapeHandlesStyle;
			// The diagram's pen is cloned so that later changes to this node's pen do not affect
			// the diagram default.
			this.Brush = parent.ShapeBrush;
			this.Pen = parent.ShapePen.Clone();
			this.TextFormat = new StringFormat();
			this.Shape = parent.DefaultShape;
		}

		public ShapeNode(ShapeNode prototype)
			: base(prototype)
		{
			this.DefaultStyleKey = typeof(ShapeNode);
			this.Shape = prototype.Shape;
			this.Transparent = prototype.Transparent;
			this.imageWebLocation = prototype.ImageWebLocation;
			this.imageResourceLocation = prototype.ImageResourceLocation;
			this.Image = prototype.Image;
			this.Text = prototype.Text;
			this.TextBrush = prototype.TextBrush;
			// The setter builds a new StringFormat and updates the text alignment properties.
			this.TextFormat = prototype.textFormat;
			this.Bounds = prototype.Bounds;
			
			// Only locally set values are copied, so properties the prototype left at their
			// defaults stay unset here too.
			CopyLocalValue(TextAlignmentProperty, prototype);
			CopyLocalValue(HorizontalTextBlockAlignmentProperty, prototype);
			CopyLocalValue(VerticalTextBlockAlignmentProperty, prototype);
		}

		#endregion

		#region Shape properties

		/// <summary>
		/// Gets or sets the shape displayed by the node.
		/// </summary>
		public Shape Shape
		{
			get { return (Shape)GetValue(ShapeProperty); }
			set { SetValue(ShapeProperty, value); }
		}

		private static void OnShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ShapeNode = d as ShapeNode;
            if (ShapeNode != null)
                ShapeNode.OnShapeChanged(e.NewValue as Shape);
		}

		private void OnShapeChanged(Shape newValue)
        {
            // A null shape is replaced by the diagram's default shape, or by Rectangle when there
            // is no diagram or default. Assigning it re-enters this callback with a non-null
            // value, and that second pass does the visual update.
            if (newValue == null)
            {
                if (this.Diagram != null)
                    newValue = this.Diagram.DefaultShape;

                if (newValue == null)
                    newValue = Shapes.Rectangle;

                this.Shape = newValue;
            }
            else
            {
                // Decorations are specific to a shape, so the old container is dropped.
                // UpdateVisuals then creates new paths instead of updating the stale ones.
                DecorationsContainer = null;
				UpdateVisuals();
			}
        }

		public Geometry ShapeGeometry
		{
			get { return (Geometry)GetValue(ShapeGeometryProperty); }
			set { SetValue(ShapeGeometryProperty, value); }
		}

		public Grid DecorationsContainer
		{
			get { return (Grid)GetValue(DecorationsContainerProperty); }
			set { SetValue(DecorationsContainerProperty, value); }
		}

		internal override Panel Adorner
		{
			get { return this.GetTemplateChild("Adorner") as Panel; }
		}

		List<Path> decorations;

		protected internal override void UpdateVisuals()
		{
			base.UpdateVisuals();

			if (Shape != null)
			{

				ShapeGeometry = Shape.CreateOutlineGeometry(Bounds.Width, Bounds.Height);

				// Decoration paths are created once per shape. Later size changes only reposition
				// the existing paths kept in the decorations field, which is why that list must
				// stay in step with the container.
				if (DecorationsContainer == null)
				{
					decorations = Shape.CreateDecorationGeometry(Bounds.Width, Bounds.Height, this);
					// Shapes without decorations leave the container null, so the next update
					// tries to create them again.
					if (decorations.Count > 0)
					{
						Grid grid = new Grid();
						grid.Children.AddAll(decorations);
						DecorationsContainer = grid;
					}
				}
				else
					Shape.UpdateDecorations(Bounds.Width, Bounds.Height, decorations, pen);
			}				

			Rect bounds = this.Bounds;

			if (Shape != null && Shape.TextRectangle != Rect.Empty)
			{
				Rect text = Shape.TextRectangle;

				// TextRectangle is given in percent of the node size. For example, X = 10 on a
				// node 200 wide gives a left margin of 20, and Width = 50 gives a text width of
				// 100.
				double textLeft = text.X * bounds.Width / 100;
				double textTop = text.Y * bounds.Height / 100;

				TextMargin = new Thickness(textLeft, textTop, 0, 0);
				TextWidth = text.Width * bounds.Width / 100;
				TextHeight = text.Height * bounds.Height / 100;
			}
			else
			{
				// Without a text rectangle, the text area is the whole node.
				TextMargin = new Thickness(0);
				TextWidth = bounds.Width;
				TextHeight = bounds.Height;
			}
		}

		#endregion

		#region Text and Image properties

		public Thickness TextMargin
		{
			get { return (Thickness)GetValue(TextMarginProperty); }
			set { SetValue(TextMarginProperty, value); }
		}

		public double TextWidth
		{
			get { return (double)GetValue(TextWidthProperty); }
			set { SetValue(TextWidthProperty, value); }
		}

		public double TextHeight
		{
			get { return (double)GetValue(TextHeightProperty); }
			set { SetValue(TextHeightProperty, value); }
		}

		public HorizontalAlignment HorizontalTextBlockAlignment
		{
			get { return (HorizontalAlignment)GetValue(HorizontalTextBlockAlignmentProperty); }
			set { SetValue(HorizontalTextBlockAlignmentProperty, value); }
		}

		public VerticalAlignment VerticalTextBlockAlignment
		{
			get { return (VerticalAlignment)GetValue(VerticalTextBlockAlignmentProperty); }
			set { SetValue(VerticalTextBlockAlignmentProperty, value); }
		}

		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		public TextWrapping TextWrapping
		{
			get { return (TextWrapping)GetValue(TextWrappingProperty); }
			set { SetValue(TextWrappingProperty, value); }
		}

		public HorizontalAlignment HorizontalImageAlignment
		{
			get { return (HorizontalAlignment)GetValue(HorizontalImageAlignmentProperty); }
			set { SetValue(HorizontalImageAlignmentProperty, value); }
		}

		public VerticalAlignment VerticalImageAlignment
		{
			get { return (VerticalAlignment)GetValue(VerticalImageAlignmentProperty); }
			set { SetValue(VerticalImageAlignmentProperty, value); }
		}

		public Stretch ImageStretch
		{
			get { return (Stretch)GetValue(ImageStretchProperty); }
			set { SetValue(ImageStretchProperty, value); }
		}

		/// <summary>
		/// Fills the node with the specified image.
		/// </summary>
		public ImageSource Image
		{
			get { return (ImageSource)GetValue(ImageProperty); }
			set { SetValue(ImageProperty, value); }
		}

		string imageResourceLocation;
		/// <summary>
		/// Gets or sets the location of an image resource that will be used to replace the default
		/// <see cref="Diagram.Image"/>. 
		/// </summary>
		/// <remarks>
		/// Loads an image resource, which is compiled within the user's program/assembly as BuildAction Resource.
		/// The resource can be in a .jpg, .bmp or .png format.
		/// Assigning this property is equivalent to assigning the Image property to a resulting ImageSource object.
		/// </remarks>
		public string ImageResourceLocation
		{
			get { return imageResourceLocation; }
			set
			{
				imageResourceLocation = value;
				if (value == null)
					Image = null;
				else
				{
					// A resource path that cannot be found leaves the current Image as it is, but
					// the stored location still changes.
					StreamResourceInfo si = Application.GetResourceStream(new Uri(value, UriKind.Relative));
					if (si != null)
						Image = Utilities.LoadImage(si.Stream);
				}
			}
		}

		string imageWebLocation;
		/// <summary>
		/// Gets or sets the Web location of the image that will be used to replace the default
		/// <see cref="Diagram.Image"/>. 
		/// </summary>
		/// <remarks>
		/// The image can be in a .jpg, .bmp or .png format.
		/// Assigning this property is equivalent to assigning the Image property to a resulting BitmapImage 
		/// that uses the given uri.
		/// </remarks>
		public string ImageWebLocation
		{
			get { return imageWebLocation; }
			set
			{
				imageWebLocation = value;
				if (value == null)
					Image = null;
				else Image = new BitmapImage(new Uri(value, UriKind.RelativeOrAbsolute));
			}
		}

		ImageAlign imageAlign = ImageAlign.Fit;
		/// <summary>
		/// Gets or sets how the image is aligned relative to the node's bounds.
		/// </summary>
		public ImageAlign ImageAlign
		{
			get { return imageAlign; }
			set
			{
				imageAlign = value;
				UpdateImageAlign();
			}
		}

		private void UpdateImageAlign()
		{
			switch (imageAlign)
			{
				// Fit clears the properties back to their registered defaults: Stretch alignment
				// and Uniform stretch.
				case ImageAlign.Fit:
					{
						ClearValue(VerticalImageAlignmentProperty);
						ClearValue(HorizontalImageAlignmentProperty);
						ClearValue(ImageStretchProperty);
					}
					break;
				// Every positioned alignment uses Stretch.None, so the image keeps its natural
				// size.
				case ImageAlign.TopLeft:
					{
						VerticalImageAlignment = VerticalAlignment.Top;
						HorizontalImageAlignment = HorizontalAlignment.Left;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.TopCenter:
					{
						VerticalImageAlignment = VerticalAlignment.Top;
						HorizontalImageAlignment = HorizontalAlignment.Center;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.TopRight:
					{
						VerticalImageAlignment = VerticalAlignment.Top;
						HorizontalImageAlignment = HorizontalAlignment.Right;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.MiddleLeft:
					{
						VerticalImageAlignment = VerticalAlignment.Center;
						HorizontalImageAlignment = HorizontalAlignment.Left;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.Center:
					{
						VerticalImageAlignment = VerticalAlignment.Center;
						HorizontalImageAlignment = HorizontalAlignment.Center;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.MiddleRight:
					{
						VerticalImageAlignment = VerticalAlignment.Center;
						HorizontalImageAlignment = HorizontalAlignment.Right;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.BottomLeft:
					{
						VerticalImageAlignment = VerticalAlignment.Bottom;
						HorizontalImageAlignment = HorizontalAlignment.Left;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.BottomCenter:
					{
						VerticalImageAlignment = VerticalAlignment.Bottom;
						HorizontalImageAlignment = HorizontalAlignment.Center;
						ImageStretch = Stretch.None;
					}
					break;
				case ImageAlign.BottomRight:
					{
						VerticalImageAlignment = VerticalAlignment.Bottom;
						HorizontalImageAlignment = HorizontalAlignment.Right;
						ImageStretch = Stretch.None;
					}
					break;
				// Stretch fills the node and ignores the aspect ratio of the image.
				case ImageAlign.Stretch:
					{
						ClearValue(VerticalImageAlignmentProperty);
						ClearValue(HorizontalImageAlignmentProperty);
						ImageStretch = Stretch.Fill;
					}
					break;
			}
		}

		private StringFormat textFormat;
		/// <summary>
		/// Gets or sets a StringFormat object, that describes how the text is
		/// displayed within the node bounds.
		/// </summary>
		public StringFormat TextFormat
		{
			get { return textFormat; }
			set
			{
				// A new StringFormat is built from the assigned value, and the text alignment is
				// recomputed from it.
				textFormat = new StringFormat(value);
				LayoutText();
			}
		}

		/// <summary>
		/// Repositions the node text according to its text alignment properties.
		/// </summary>
		/// <returns>True if text position was updated, otherwise false.</returns>
		private bool LayoutText()
		{
			// Without a shape, nothing is laid out and false is returned.
			if (Shape == null)
				return false;

			// update TextBlock alignment
			this.UpdateTextAlign();

			return true;
		}

		private void UpdateTextAlign()
		{
			// Near, Center and Far map to Top, Center and Bottom vertically. The horizontal
			// mapping below is Left, Center and Right, and it sets both the block alignment and
			// the alignment of lines within the block.
			switch (textFormat.LineAlignment)
			{
				case StringAlignment.Near: VerticalTextBlockAlignment = VerticalAlignment.Top; break;
				case StringAlignment.Center: VerticalTextBlockAlignment = VerticalAlignment.Center; break;
				case StringAlignment.Far: VerticalTextBlockAlignment = VerticalAlignment.Bottom; break;
			}

			switch (textFormat.Alignment)
			{
				case StringAlignment.Near:
					HorizontalTextBlockAlignment = HorizontalAlignment.Left;
					TextAlignment = TextAlignment.Left;
					break;
				case StringAlignment.Center:
					HorizontalTextBlockAlignment = HorizontalAlignment.Center;
					TextAlignment = TextAlignment.Center;
					break;
				case StringAlignment.Far:
					HorizontalTextBlockAlignment = HorizontalAlignment.Right;
					TextAlignment = TextAlignment.Right;
					break;
			}
		}

		string InplaceEditable.GetTextToEdit()
		{
			return Text;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Text = newText;
		}

		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			// The editor always covers the whole node, whatever the mouse position.
			return Bounds;
		}

		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return this;
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		#endregion

		#region Persistence

		protected internal override void SaveToXml(XElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);

			context.WriteShape(Shape, "Shape", xmlElement);
			context.WriteString(Text, "Text", xmlElement);
			context.WriteColor(TextBrush, "TextColor", xmlElement);
			context.WriteStringFormat(textFormat, "TextFormat", xmlElement);
			context.WriteImage(Image, "Image", xmlElement);
			context.WriteInt((int)imageAlign, "ImageAlign", xmlElement);
			context.WriteBool(Transparent, "Transparent", xmlElement);

			if (imageResourceLocation != null)
				context.WriteString(imageResourceLocation, "ImageResourceLocation", xmlElement);

			if (imageWebLocation != null)
				context.WriteString(imageWebLocation, "ImageWebLocation", xmlElement);

			// Only locally set values are written. A property still at its default or style value
			// is left out, so loading does not pin it as a local value.
			object TextWrappingObject = ReadLocalValue(TextWrappingProperty);
			if (TextWrappingObject != DependencyProperty.UnsetValue)
				context.WriteEnum(TextWrappingObject, "TextWrapping", xmlElement);

			object ImageStretchObject = ReadLocalValue(ImageStretchProperty);
			if (ImageStretchObject != DependencyProperty.UnsetValue)
				context.WriteEnum(ImageStretchObject, "ImageStretch", xmlElement);

			object HorizontalImageAlignmentObject = ReadLocalValue(HorizontalImageAlignmentProperty);
			if (HorizontalImageAlignmentObject != DependencyProperty.UnsetValue)
				context.WriteEnum(HorizontalImageAlignmentObject, "HorizontalImageAlignment", xmlElement);

			object VerticalImageAlignmentObject = ReadLocalValue(VerticalImageAlignmentProperty);
			if (VerticalImageAlignmentObject != DependencyProperty.UnsetValue)
				context.WriteEnum(VerticalImageAlignmentObject, "VerticalImageAlignment", xmlElement);

			object TextAlignmentObject = ReadLocalValue(TextAlignmentProperty);
			if (TextAlignmentObject != DependencyProperty.UnsetValue)
				context.WriteEnum(TextAlignmentObject, "TextAlignment", xmlElement);

			object HorizontalTextBlockAlignmentObject = ReadLocalValue(HorizontalTextBlockAlignmentProperty);
			if (HorizontalTextBlockAlignmentObject != DependencyProperty.UnsetValue)
				context.WriteEnum(HorizontalTextBlockAlignmentObject, "HorizontalTextBlockAlignment", xmlElement);

			object VerticalTextBlockAlignmentObject = ReadLocalValue(VerticalTextBlockAlignmentProperty);
			if (VerticalTextBlockAlignmentObject != DependencyProperty.UnsetValue)
				context.WriteEnum(VerticalTextBlockAlignmentObject, "VerticalTextBlockAlignment", xmlElement);
		}

		protected internal override void LoadFromXml(XElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);

			// A missing or unreadable shape entry falls back to Rectangle, so the node always has
			// an outline after loading.
			Shape = context.ReadShape("Shape", xmlElement) ?? Shapes.Rectangle;
			Text = context.ReadString("Text", xmlElement);
			TextBrush = new SolidColorBrush(context.ReadColor("TextColor", xmlElement));
			TextFormat = context.ReadStringFormat("TextFormat", xmlElement);
			Image = context.ReadImage("Image", xmlElement);
			// The saved ImageAlign is read here but applied only further down, after the explicit
			// image properties have been checked.
			ImageAlign savedImageAlign = (ImageAlign)context.ReadInt("ImageAlign", xmlElement);
			Transparent = context.ReadBool("Transparent", xmlElement);
			string resourceLocation = context.ReadString("ImageResourceLocation", xmlElement, null);
			if (resourceLocation != null) ImageResourceLocation = resourceLocation; else imageResourceLocation = null;
			string webLocation = context.ReadString("ImageWebLocation", xmlElement, null);
			if (webLocation != null) ImageWebLocation = webLocation; else imageWebLocation = null;

			XElement TextWrappingXElement = xmlElement.Element("TextWrapping");
			if (TextWrappingXElement != null)
				TextWrapping = (TextWrapping)context.ReadEnum("TextWrapping", xmlElement);

			XElement ImageStretchXElement = xmlElement.Element("ImageStretch");
			if (ImageStretchXElement != null)
				ImageStretch = (Stretch)context.ReadEnum("ImageStretch", xmlElement);

			XElement HorizontalImageAlignmentXElement = xmlElement.Element("HorizontalImageAlignment");
			if (HorizontalImageAlignmentXElement != null)
				HorizontalImageAlignment = (HorizontalAlignment)context.ReadEnum("HorizontalImageAlignment", xmlElement);

			XElement VerticalImageAlignmentXElement  = xmlElement.Element("VerticalImageAlignment");
			if (VerticalImageAlignmentXElement != null)
				VerticalImageAlignment = (VerticalAlignment)context.ReadEnum("VerticalImageAlignment", xmlElement);

			// ImageAlign is applied only when none of the explicit image properties were saved.
			// Applying it on top of them would overwrite the loaded values, because every
			// ImageAlign case sets or clears all three properties.
			if (ImageStretchXElement == null && HorizontalImageAlignmentXElement == null && VerticalImageAlignmentXElement == null)
				ImageAlign = savedImageAlign;
			else
				imageAlign = savedImageAlign;

			XElement TextAlignmentXElement = xmlElement.Element("TextAlignment");
			if (TextAlignmentXElement != null)
				TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment", xmlElement);

			XElement HorizontalTextBlockAlignmentXElement = xmlElement.Element("HorizontalTextBlockAlignment");
			if (HorizontalTextBlockAlignmentXElement != null)
				HorizontalTextBlockAlignment = (HorizontalAlignment)context.ReadEnum("HorizontalTextBlockAlignment", xmlElement);

			XElement VerticalTextBlockAlignmentXElement = xmlElement.Element("VerticalTextBlockAlignment");
			if (VerticalTextBlockAlignmentXElement != null)
				VerticalTextBlockAlignment = (VerticalAlignment)context.ReadEnum("VerticalTextBlockAlignment", xmlElement);

			// Clearing the container makes UpdateVisuals rebuild the decoration paths for the
			// loaded shape, instead of updating paths that belong to the previous shape.
			DecorationsContainer = null;

			UpdateVisuals();
		}

		#endregion

		#region Miscelaneous propertiess

		public bool Transparent
		{
			get { return (bool)GetValue(TransparentProperty); }
			set { SetValue(TransparentProperty, value); }
		}

		private static void OnTransparentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A transparent node collapses the shape visual. Text and image are driven by their
			// own properties.
			d.SetValue(ShapeVisibilityProperty, ((bool)e.NewValue) ? Visibility.Collapsed : Visibility.Visible);
		}

		public Brush TextBrush
		{
			get { return (Brush)GetValue(TextBrushProperty); }
			set { SetValue(TextBrushProperty, value); }
		}

		#endregion

		#region Hit Testing

        public override PointCollection GetOutlinePoly()
		{
            PointCollection poly = Shape.GetOutlinePoly(Bounds.Width, Bounds.Height);
			// If the shape provides no outline polygon, the base class outline is used.
			return poly ?? base.GetOutlinePoly();
		}

        internal override bool GeometryContainsPoint(Point point)
		{
			// A point outside the bounding rectangle is rejected before the polygon is built.
			if (!Bounds.Contains(point))
				return false;

			// The outline polygon is computed from the node's width and height, so it is in
			// item-local coordinates. The point must be converted to match.
			point = TransformDiagramToItem(point);

			// build polygon from outline points and see if it contains mouse position
			var p = new List<Point>();
			p.AddRange(GetOutlinePoly());
			var polygon = new IxvoTran.Geometry2D.Polygon(p);
			return polygon.Contains(point);
		}

		#endregion

		#region Autosizing

		private void ResizeToFitImageHandler(object sender, object o2)
		{
			Image image = sender as Image;
			// A width of zero means the image has not been measured yet, so the node is left
			// unchanged and the handler stays subscribed.
			if (image != null && image.DesiredSize.Width != 0)
		    {
                Bounds = new Rect(Utilities.TopLeft(Bounds),image.DesiredSize);
				// unsubscribe from event
				image.SizeChanged -= ResizeToFitImageHandler;
		    }
		}

		/// <summary>
		///  Resizes the node to fit the image assigned to it.
		/// </summary>
		/// <remarks>
		/// The node's bounds are updated to match the current dimensions of the 
		/// image assigned to it. Thid method will wait until the image dimensions 
		/// are determined.
		/// </remarks>
		/// <seealso cref="ResizeToFitText"/>
		public void ResizeToFitImage()
		{
			if (Image != null)
			{
				// only Image.DesiredSize will give the correct dimensions!
				// Image.Width/Height will not change before it is no longer needed, 
				// so it's useless to wait for SizeChanged event
				Image image = new Image();
				image.Source = Image;
				// The image may already be measured, in which case the node is resized at once.
				// Otherwise the SizeChanged subscription below retries, and the handler
				// unsubscribes after the first nonzero width.
				ResizeToFitImageHandler(image, null); // the first time
				image.Stretch = Stretch.None; // otherwise we'll more likely get 0 as width
				image.SizeChanged += ResizeToFitImageHandler; // only to unsubscribe when not needed
			}
		}

		/// <summary>
		/// Resizes the node to fit the text assigned to it while maintaining the
		/// width of the current font.
		/// </summary>
		/// <remarks>
		/// Caution: Will NOT wait for the final measurements before applying them.
		/// The NOT applied yet text measurements will ALWAYS be considered.
		/// So applying this method before the orbject is fully loaded,
		/// may yield incorrect result.
		/// This method is known to work after PropertiesGrid SelectedDataSource
		/// ShapeNode.Text property changed.
		/// </remarks>
		public void ResizeToFitText()
		{
			// A null or empty Text leaves the bounds unchanged.
			if (!string.IsNullOrEmpty(Text))
			{
                TextBlock tb = new TextBlock() { Text = Text, TextWrapping = TextWrapping.Wrap, Width = double.NaN, Height = double.NaN, FontFamily = this.FontFamily, FontSize = this.FontSize };
				tb.UpdateLayout();
				tb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				// The node size is the measured text size, plus the margins, plus the stroke on
				// both sides. For example, text 80 wide with left and right margins of 5 and a
				// stroke of 1 gives 80 + 5 + 5 + 2 = 92.
				Size r = new Size(tb.DesiredSize.Width + TextMargin.Left + TextMargin.Right + StrokeThickness * 2, tb.DesiredSize.Height + TextMargin.Top + TextMargin.Bottom + StrokeThickness * 2);

				SetBounds(new Rect(Utilities.TopLeft(Bounds), r), true);
			}
		}

		#endregion

		#region Undo

		protected internal override DiagramItemState CreateState()
		{
			return new ShapeNodeState();
		}

		protected internal override DiagramItemState SaveState()
		{
			var itemState = base.SaveState() as ShapeNodeState;

			itemState.ImageAlign = imageAlign;
			itemState.ImageResourceLocation = ImageResourceLocation;
			itemState.ImageWebLocation = ImageWebLocation;
			itemState.Shape = Shape;
			// TextFormat is stored as the current instance. On restore, the setter builds a new
			// StringFormat from it.
			itemState.TextFormat = TextFormat;

			itemState.shapeValues = Save(shapeProps);

			return itemState;
		}

		protected internal override void RestoreState(DiagramItemState itemState)
		{
			base.RestoreState(itemState);

			var shapeItemState = itemState as ShapeNodeState;

			// The field is set directly rather than through the ImageAlign setter. The image
			// alignment properties are restored from shapeValues below, and the setter would
			// overwrite them.
			imageAlign = shapeItemState.ImageAlign;
			ImageResourceLocation = shapeItemState.ImageResourceLocation;
			ImageWebLocation = shapeItemState.ImageWebLocation;
			Shape = shapeItemState.Shape;
			TextFormat = shapeItemState.TextFormat;

			// This restores every property in shapeProps, so a property that undo should cover
			// must be listed there.
			Restore(shapeProps, shapeItemState.shapeValues);
		}

		/// <summary>
		/// These are the dependency properties captured by SaveState and restored by RestoreState.
		/// </summary>
		static DependencyProperty[] shapeProps =
			new DependencyProperty[] { HorizontalImageAlignmentProperty, HorizontalTextBlockAlignmentProperty, ImageProperty, ImageStretchProperty, ShapeGeometryProperty, ShapeVisibilityProperty, TextProperty, TextAlignmentProperty, TextBrushProperty, TextHeightProperty, TextMarginProperty, TextWidthProperty, TextWrappingProperty, TransparentProperty, VerticalImageAlignmentProperty, VerticalTextBlockAlignmentProperty };

		#endregion
	}
}
