using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a label attached to a diagram item.
	/// </summary>
	public class ItemLabel : TextPresenter, InplaceEditable
	{
		/// <summary>
		/// Identifies the <see cref="Brush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BrushProperty = DependencyProperty.Register(
			"Brush", typeof(Brush), typeof(ItemLabel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Identifies the <see cref="Index"/> dependency property.
		/// </summary>
		public static DependencyProperty IndexProperty = DependencyProperty.Register(
			"Index", typeof(int), typeof(ItemLabel), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="HorizontalOffset"/> dependency property.
		/// </summary>
		public static DependencyProperty HorizontalOffsetProperty = DependencyProperty.Register(
			"HorizontalOffset", typeof(double), typeof(ItemLabel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="VerticalOffset"/> dependency property.
		/// </summary>
		public static DependencyProperty VerticalOffsetProperty = DependencyProperty.Register(
			"VerticalOffset", typeof(double), typeof(ItemLabel), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure, OnPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="EnableWrap"/> dependency property.
		/// </summary>
		public static DependencyProperty EnableWrapProperty = DependencyProperty.Register(
			"EnableWrap", typeof(bool), typeof(ItemLabel), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure, OnPropertyChanged));

		static ItemLabel()
		{
			// change default style
			MarginProperty.OverrideMetadata(typeof(ItemLabel), new FrameworkPropertyMetadata(new Thickness(2)));
			VisibilityProperty.OverrideMetadata(typeof(ItemLabel), new FrameworkPropertyMetadata(OnVisibilityChanged));
			// Centred text makes ComputeBounds centre the label on its anchor by default.
			TextAlignmentProperty.OverrideMetadata(typeof(ItemLabel), new FrameworkPropertyMetadata(TextAlignment.Center));
		}

		internal DiagramItem ownerItem;

		public ItemLabel()
			: base(false)
		{ }

		public ItemLabel(DiagramItem item)
			: base(false)
		{
			this.ownerItem = item;
		}

		public ItemLabel(DiagramItem item, string text)
			: this(item)
		{
			Text = text;
		}

		internal virtual Point GetAnchorPoint() { return default(Point); }

		internal string imageUrl = "";
		internal ImageAlign imageAlignment = ImageAlign.MiddleLeft;
		internal System.Windows.Size imageSizeValue = System.Windows.Size.Empty;

		/// <summary>
		/// Draws the element on supplied <see cref="DrawingContext"/>.
		/// </summary>
		/// <param name="graphics">The drawing context.</param>
		public virtual void Draw(DrawingContext graphics)
		{
			// Might be ignored
			if (Visibility != Visibility.Visible)
				return;

			// Layers are drawn in this order: background, then image, then text, so the text
			// always ends up on top.
			Rect bounds = ComputeBounds();
			Rect textBounds = Rect.Empty;
			Rect imageBounds = Rect.Empty;
			GetBoundsFor(bounds, ref textBounds, ref imageBounds);

			if (this.Brush != null)
			{
				Rect paddedSize = bounds;
				double millimeter = Constants.GetMillimeter(ownerItem.MeasureUnit);

				// Only a locally set TextPadding counts. Otherwise the background extends 1 mm
				// beyond the bounds on each side. This step requires ownerItem for its measure
				// unit.
				object padding = this.ReadLocalValue(TextPaddingProperty);
				if (padding != DependencyProperty.UnsetValue)
					paddedSize = Utilities.ExpandByPadding(paddedSize, (Thickness)padding, millimeter);
				else
					paddedSize.Inflate(millimeter, millimeter);

				graphics.DrawRectangle(Brush, null, paddedSize);
			}

			if (imageSource != null && ownerItem != null)
				DrawImageContent(graphics, imageBounds);

			if (!String.IsNullOrEmpty(Text))
				DrawTextContent(graphics, textBounds);
		}

		private void DrawTextContent(DrawingContext graphics, Rect textBounds)
		{
			// Falls back to the owner's text brush, so drawing text needs ownerItem.
			var textBrush = TextBrush ?? ownerItem.TextBrush;
			DrawingHelpers.DrawTextInRect(
				graphics, Text, this, textBrush, textBounds, false, false);
		}

		/// <summary>
		/// Gets the bounding rectangle of the item label.
		/// </summary>
		public Rect Bounds
		{
			get { return this.ComputeBounds(); }
		}


		private void DrawImageContent(DrawingContext graphics, Rect imageBounds)
		{
			switch (ImageAlign)
			{
				// For these placements imageBounds already has the image's own size and position,
				// so drawing it stretched fills that rectangle exactly. Fill modes pass their
				// alignment through so the image is fitted into the full bounds.
				case ImageAlign.Center:
				case ImageAlign.TopLeft:
				case ImageAlign.BottomLeft:
				case ImageAlign.TopRight:
				case ImageAlign.BottomRight:
				case ImageAlign.TopCenter:
				case ImageAlign.BottomCenter:
				case ImageAlign.MiddleLeft:
				case ImageAlign.MiddleRight:
					Utilities.DrawImage(graphics, imageSource, imageBounds, ImageAlign.Stretch, ownerItem.MeasureUnit);
					break;
				case ImageAlign.Fit:
				case ImageAlign.Stretch:
				case ImageAlign.Tile:
				case ImageAlign.FitLeft:
				case ImageAlign.FitTop:
				case ImageAlign.FitRight:
				case ImageAlign.FitBottom:
					Utilities.DrawImage(graphics, imageSource, imageBounds, ImageAlign, ownerItem.MeasureUnit);
					break;
			}
		}

		internal Rect cachedBounds = Rect.Empty;
		private System.Windows.Size measuredTextSize = System.Windows.Size.Empty;
		internal Rect ComputeBounds()
		{
			// Rect.Empty marks the cache as stale. InvalidateLayout resets it together with
			// measuredTextSize, which GetBoundsFor reads, so Draw must call ComputeBounds before
			// GetBoundsFor.
			if (cachedBounds != Rect.Empty)
				return cachedBounds;

			Point itemPos = GetAnchorPoint();

			System.Windows.Size textBounds = System.Windows.Size.Empty;
			// An image with no text takes exactly the image size, with no gap. measuredTextSize
			// stays empty, so GetBoundsFor hands the whole bounds to the image.
			if (imageSource != null && String.IsNullOrEmpty(Text))
				textBounds = GetImageSize();
			else
			{
				double maxWidth = MaxWidth;
				// An infinite MaxWidth is replaced by a finite wrap width before measuring. When
				// wrapping is off, 0 is passed instead.
				if (double.IsInfinity(maxWidth))
					maxWidth = 32767;

				textBounds = DrawingHelpers.MeasureTextWithWidth(this.Text, this, EnableWrap ? maxWidth : 0);
				measuredTextSize = textBounds;

				AdjustSizeForImages(ref textBounds);
			}

			// Left and Right keep the margin between the anchor and the label, while Center
			// ignores it. With anchor X 100, width 40 and a margin of 2, Left gives 102, Center
			// gives 80 and Right gives 58.
			double x = 0;
			switch (this.TextAlignment)
			{
				case TextAlignment.Left:
				case TextAlignment.Justify:
					x = itemPos.X + Margin.Left;
					break;
				case TextAlignment.Center:
					x = itemPos.X - textBounds.Width / 2;
					break;
				case TextAlignment.Right:
					x = itemPos.X - textBounds.Width - Margin.Right;
					break;
			}

			double y = 0;
			switch (this.TextVerticalAlignment)
			{
				case AlignmentY.Top:
					y = itemPos.Y + Margin.Top;
					break;
				case AlignmentY.Center:
					y = itemPos.Y - textBounds.Height / 2;
					break;
				case AlignmentY.Bottom:
					y = itemPos.Y - textBounds.Height - Margin.Bottom;
					break;
			}

			cachedBounds = new Rect(x, y, textBounds.Width, textBounds.Height);
			return cachedBounds;
		}
		#region Drawing

		private System.Windows.Size GetImageSize()
		{
			// An explicit ImageSize wins over the source's pixel size and is used even without an
			// owner. Otherwise the size needs the owner's measure unit, and a zero or negative
			// source size gives Size.Empty.
			if (imageSource == null) return System.Windows.Size.Empty;
			if (!imageSizeValue.IsEmpty) return imageSizeValue;

			if (ownerItem == null) return System.Windows.Size.Empty;
			double width = imageSource.Width;
			double height = imageSource.Height;
			if (width > 0 && height > 0)
			{
				double w = GraphicsUnit.Pixel.Convert(width, ownerItem.MeasureUnit);
				double h = GraphicsUnit.Pixel.Convert(height, ownerItem.MeasureUnit);
				return new System.Windows.Size(w, h);
			}

			return System.Windows.Size.Empty;
		}

		internal double? contentPadding = null;

		private double GetMargin()
		{
			// ContentPadding overrides the gap. Without an owner the gap is 1 with no unit
			// conversion; otherwise it is 1 mm converted to the owner's measure unit.
			if (contentPadding != null) return contentPadding ?? 0.0;
			if (ownerItem == null) return 1;
			return GraphicsUnit.Millimeter.Convert(1, ownerItem.MeasureUnit);
		}

		private void AdjustSizeForImages(ref System.Windows.Size size)
		{
			System.Windows.Size imageSize = GetImageSize();
			if (imageSize.IsEmpty) return;

			double margin = GetMargin();
			// Side placements widen the label by the gap plus the image width, and top and bottom
			// placements make it taller. Center overlaps text and image, and fill modes leave the
			// size to the text.
			switch (ImageAlign)
			{
				case ImageAlign.MiddleLeft:
				case ImageAlign.MiddleRight:
					size.Width += margin + imageSize.Width;
					size.Height = Math.Max(size.Height, imageSize.Height);
					break;
				case ImageAlign.TopLeft:
				case ImageAlign.BottomLeft:
				case ImageAlign.TopRight:
				case ImageAlign.BottomRight:
				case ImageAlign.TopCenter:
				case ImageAlign.BottomCenter:
					size.Width = Math.Max(size.Width, imageSize.Width);
					size.Height += margin + imageSize.Height;
					break;
				case ImageAlign.Center:
					size.Width = Math.Max(size.Width, imageSize.Width);
					size.Height = Math.Max(size.Height, imageSize.Height);
					break;
				default:
					break;
			}
		}

		private void GetBoundsFor(Rect bounds, ref Rect textRect, ref Rect imageRect)
		{
			if (String.IsNullOrEmpty(this.Text) || measuredTextSize.IsEmpty)
			{
				imageRect = bounds;
				return;
			}

			System.Windows.Size imageSize = GetImageSize();
			if (imageSize.IsEmpty)
			{
				textRect = bounds;
				return;
			}

			System.Windows.Size textSize = measuredTextSize;
			Point boundsCenter = InternalUtils.Center(bounds);

			// These hold the absolute coordinates of the centre of bounds, not half its size, so
			// the rectangles below sit in the same space as bounds.
			double halfBoundsWidth = boundsCenter.X;
			double halfBoundsHeight = boundsCenter.Y;
			double halfTextWidth = textSize.Width / 2;
			double halfTextHeight = textSize.Height / 2;
			double halfImageWidth = imageSize.Width / 2;
			double halfImageHeight = imageSize.Height / 2;

			switch (ImageAlign)
			{
				// Image and text sit at opposite ends of bounds, so the space between them is the
				// margin AdjustSizeForImages added. For text 50 wide, an image 16 wide and a
				// margin of 1, bounds are 67 wide: the image covers X to X+16 and the text covers
				// X+17 to X+67.
				case ImageAlign.MiddleLeft:
					imageRect = new Rect(bounds.X, halfBoundsHeight - halfImageHeight, imageSize.Width, imageSize.Height);
					textRect = new Rect(bounds.Right - textSize.Width, halfBoundsHeight - halfTextHeight, textSize.Width, textSize.Height);
					break;
				case ImageAlign.MiddleRight:
					imageRect = new Rect(bounds.Right - imageSize.Width, halfBoundsHeight - halfImageHeight, imageSize.Width, imageSize.Height);
					textRect = new Rect(bounds.X, halfBoundsHeight - halfTextHeight, textSize.Width, textSize.Height);
					break;
				// Top and bottom image placements put the text at the opposite vertical edge,
				// centred horizontally.
				case ImageAlign.BottomCenter:
					imageRect = new Rect(halfBoundsWidth - halfImageWidth, bounds.Bottom - imageSize.Height, imageSize.Width, imageSize.Height);
					textRect = new Rect(halfBoundsWidth - halfTextWidth, bounds.Y, textSize.Width, textSize.Height);
					break;
				case ImageAlign.BottomLeft:
					imageRect = new Rect(bounds.X, bounds.Bottom - imageSize.Height, imageSize.Width, imageSize.Height);
					textRect = new Rect(halfBoundsWidth - halfTextWidth, bounds.Y, textSize.Width, textSize.Height);
					break;
				case ImageAlign.BottomRight:
					imageRect = new Rect(bounds.Right - imageSize.Width, bounds.Bottom - imageSize.Height, imageSize.Width, imageSize.Height);
					textRect = new Rect(halfBoundsWidth - halfTextWidth, bounds.Y, textSize.Width, textSize.Height);
					break;
				case ImageAlign.TopCenter:
					imageRect = new Rect(halfBoundsWidth - halfImageWidth, bounds.Y, imageSize.Width, imageSize.Height);
					textRect = new Rect(halfBoundsWidth - halfTextWidth, bounds.Bottom - textSize.Height, textSize.Width, textSize.Height);
					break;
				case ImageAlign.TopLeft:
					imageRect = new Rect(bounds.X, bounds.Y, imageSize.Width, imageSize.Height);
					textRect = new Rect(halfBoundsWidth - halfTextWidth, bounds.Bottom - textSize.Height, textSize.Width, textSize.Height);
					break;
				case ImageAlign.TopRight:
					imageRect = new Rect(bounds.Right - imageSize.Width, bounds.Y, imageSize.Width, imageSize.Height);
					textRect = new Rect(halfBoundsWidth - halfTextWidth, bounds.Bottom - textSize.Height, textSize.Width, textSize.Height);
					break;
				case ImageAlign.Center:
					imageRect = new Rect(halfBoundsWidth - halfImageWidth, halfBoundsHeight - halfImageHeight, imageSize.Width, imageSize.Height);
					textRect = new Rect(halfBoundsWidth - halfTextWidth, halfBoundsHeight - halfTextHeight, textSize.Width, textSize.Height);
					break;
				// Fill modes add nothing in AdjustSizeForImages, so the image covers the same area
				// as the text.
				case ImageAlign.Fit:
				case ImageAlign.Stretch:
				case ImageAlign.Tile:
				case ImageAlign.FitLeft:
				case ImageAlign.FitTop:
				case ImageAlign.FitRight:
				case ImageAlign.FitBottom:
					imageRect = bounds;
					textRect = bounds;
					break;
				default:
					break;
			}
		}
		#endregion

		internal Rect CenterAt(Point center)
		{
			// Moves the cached bounds without changing their size. Setting Location on Rect.Empty
			// throws, so ComputeBounds must have run first. The next InvalidateLayout discards the
			// move.
			cachedBounds.Location = new Point(center.X - cachedBounds.Width / 2, center.Y - cachedBounds.Height / 2);
			return cachedBounds;
		}

		/// <summary>
		/// Gets or sets the Brush used to draw the label background.
		/// </summary>
		public Brush Brush
		{
			get { return (Brush)GetValue(BrushProperty); }
			set
			{
				SetValue(BrushProperty, value);
				SetDiagramDirty();
			}
		}

		/// <summary>
		/// Gets or sets the index of the label on the item. Values can range from 0 to
		/// shape.Labels.Length - 1. Default value is 0.
		/// </summary>
		public int Index
		{
			get { return (int)GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}


		/// <summary>
		/// Gets or sets the horizontal part of the label offset.
		/// <remarks>Default value is 0.0.</remarks>
		/// </summary>
		public double HorizontalOffset
		{
			get { return (double)GetValue(HorizontalOffsetProperty); }
			set { SetValue(HorizontalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the vertical part of the label offset.
		/// <remarks>Default value is 0.0.</remarks>
		/// </summary>
		public double VerticalOffset
		{
			get { return (double)GetValue(VerticalOffsetProperty); }
			set { SetValue(VerticalOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable text wrapping.
		/// <remarks>Default value is <c>false</c>.</remarks>
		/// </summary>
		public bool EnableWrap
		{
			get { return (bool)GetValue(EnableWrapProperty); }
			set { SetValue(EnableWrapProperty, value); }
		}

		private static void OnPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			if (obj is ItemLabel label)
				label.InvalidateLayout();
		}

		/// <summary>
		/// Visibility does not change bounds, so this repaints without clearing the cached layout.
		/// </summary>
		private static void OnVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var itemLabel = obj as ItemLabel;
			if (itemLabel != null)
				itemLabel.RequestRepaint();
		}

		/// <summary>
		/// Bounds depend on text, image, offsets and owner, so the cache is cleared before the
		/// owner's parent updates an owned label.
		/// </summary>
		internal virtual void InvalidateLayout()
		{
			cachedBounds = Rect.Empty;
			measuredTextSize = System.Windows.Size.Empty;

			if (ownerItem != null)
			{
				if (ownerItem.IsOwned && ownerItem.Parent != null)
					ownerItem.Parent.UpdateOwnedLabel(ownerItem);
			}

			RequestRepaint();
		}

		internal void RequestRepaint()
		{
			if (ownerItem != null)
			{
				if (ownerItem.Parent != null)
					ownerItem.Parent.InvalidateDiagram();
				ownerItem.Repaint(false);
			}
		}

		/// <summary>
		/// Saves label properties to the specified XML element.
		/// </summary>
		/// <param name="xmlElement">An XML Element instance to write the label to.</param>
		public virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			xmlElement.SetAttribute("type", "ItemLabel");
			xmlElement.SetAttribute("Version", "2");

			SaveTextAttributes(xmlElement, context);
			context.WriteInt(Index, "Index", xmlElement);
			context.WriteDouble(HorizontalOffset, "HorizontalOffset", xmlElement);
			context.WriteDouble(VerticalOffset, "VerticalOffset", xmlElement);
			context.WriteThickness(Margin, "Margin", xmlElement);
			context.WriteBool(EnableWrap, "EnableWrap", xmlElement);
			context.WriteDouble(MaxWidth, "MaxWidth", xmlElement);

			// Brush and Visibility are written only when set locally, so styled or default values
			// are not frozen into the file. Loading sets them only when their node exists.
			object brush = ReadLocalValue(BrushProperty);
			if (brush != DependencyProperty.UnsetValue)
				context.WriteBrush((Brush)brush, "Brush", xmlElement);

			object visibility = this.ReadLocalValue(VisibilityProperty);
			if (visibility != DependencyProperty.UnsetValue)
				context.WriteEnum((int)Visibility, "Visibility", xmlElement);

			context.WriteImage(imageSource, "Image", xmlElement);
			if (!String.IsNullOrEmpty(imageUrl))
				context.WriteString(imageUrl, "ImageUrl", xmlElement);
			context.WriteEnum(imageAlignment, "ImageAlign", xmlElement);
			context.WriteSizeF(imageSizeValue, "ImageSize", xmlElement);
			if (contentPadding != null)
				context.WriteFloat(contentPadding ?? 0.0, "ContentPadding", xmlElement);
			context.WriteBool(isLocked, "Locked", xmlElement);
		}

		/// <summary>
		/// Loads label properties from the specified XML element.
		/// </summary>
		/// <param name="xmlElement">An XML Element instance to load the label from.</param>
		public virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			// Files without a Version attribute count as version 1, where Margin was a single
			// number applied to all four sides.
			int version = 1;
			XmlAttribute ver = xmlElement.Attributes["Version"];
			if (ver != null)
				version = int.Parse(ver.Value);

			LoadTextAttributes(xmlElement, context);

			Index = context.ReadInt("Index", xmlElement);
			HorizontalOffset = context.ReadDouble("HorizontalOffset", xmlElement);
			VerticalOffset = context.ReadDouble("VerticalOffset", xmlElement);
			Margin = version >= 2 ? context.ReadThickness("Margin", xmlElement) :
				new Thickness(context.ReadDouble("Margin", xmlElement));
			EnableWrap = context.ReadBool("EnableWrap", xmlElement);
			MaxWidth = context.ReadDouble("MaxWidth", xmlElement);
			SetFont(context.ReadFont("Font", xmlElement), context.Diagram);

			if (xmlElement.SelectSingleNode("Brush") != null)
				Brush = context.ReadBrush("Brush", xmlElement);

			if (xmlElement.SelectSingleNode("Visibility") != null)
				Visibility = (Visibility)(byte)(int)context.ReadEnum("Visibility", xmlElement);

			imageSource = context.ReadImage("Image", xmlElement);
			imageUrl = context.ReadString("ImageUrl", xmlElement);
			// A missing ImageAlign falls back to MiddleLeft, the field's default.
			imageAlignment = (ImageAlign)context.ReadEnum("ImageAlign", xmlElement, ImageAlign.MiddleLeft);
			imageSizeValue = context.ReadSizeF("ImageSize", xmlElement);
			if (xmlElement.SelectSingleNode("ContentPadding") != null)
				contentPadding = context.ReadFloat("ContentPadding", xmlElement);

			isLocked = context.ReadBool("Locked", xmlElement, false);
		}

		private void SetFont(Font font, Diagram diagram)
		{
			// A null font leaves the current font. When a diagram is present, the font is
			// converted by it first.
			if (font == null)
				return;

			Font roundFont = diagram == null ? font : diagram.ConvertFont(font, false);
			TextPresenter.ApplyFont(this, roundFont);
		}

		#region Json

		/// <summary>
		/// Saves the item label to the specified json object.
		/// </summary>
		/// <param name="obj">A json object to save the label to.</param>
		/// <param name="context">A context to use during saving.</param>
		protected internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("EnableWrap", EnableWrap);
			obj.Add("TextAlignment", context.WriteTextAlignment(TextAlignment));
			obj.Add("HorizontalOffset", HorizontalOffset);
			obj.Add("Index", Index);
			obj.Add("Margin", context.WriteThickness(Margin));

			// JSON has no infinity, so an unbounded MaxWidth is written as Double.MaxValue and
			// LoadFromJson turns it back. A MaxWidth really equal to Double.MaxValue also loads as
			// infinity.
			if (Double.IsInfinity(MaxWidth))
				obj.Add("MaxWidth", Double.MaxValue);
			else
				obj.Add("MaxWidth", MaxWidth);

			obj.Add("TextVerticalAlignment", context.WriteEnum(TextVerticalAlignment));
			obj.Add("VerticalOffset", VerticalOffset);

			object brush = ReadLocalValue(BrushProperty);
			if (brush != DependencyProperty.UnsetValue)
				obj.Add("Brush", context.WriteBrush((Brush)brush));

			object visibility = this.ReadLocalValue(VisibilityProperty);
			if (visibility != DependencyProperty.UnsetValue)
				obj.Add("Visibility", context.WriteEnum((int)((Byte)visibility)));

			// The key depends on InplaceImages. LoadFromJson reads both keys, and ImageRef wins
			// when both are present.
			if (this.imageSource != null)
				obj.Add(context.InplaceImages ? "Image" : "ImageRef", context.WriteImage(imageSource));
			if (!String.IsNullOrEmpty(imageUrl))
				obj.Add("ImageUrl", imageUrl);

			obj.Add("ImageAlign", context.WriteEnum(imageAlignment));
			obj.Add("ImageSize", context.WriteSize(imageSizeValue));
			if (contentPadding != null)
				obj.Add("ContentPadding", contentPadding == null ? 0.0 : (double)contentPadding);
			obj.Add("Locked", isLocked);

			SaveTextAttributes(obj, context);
		}

		/// <summary>
		/// Loads the item label from the specified json object.
		/// </summary>
		/// <param name="obj">A json object to load the label from.</param>
		/// <param name="context">A context to use during loading.</param>
		protected internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			// Every key is optional; a missing key leaves the current value in place.
			LoadTextAttributes(obj, context);

			if (obj.GetValue("EnableWrap") != null)
				EnableWrap = (bool)obj["EnableWrap"];
			if (obj.GetValue("HorizontalOffset") != null)
				HorizontalOffset = (double)obj["HorizontalOffset"];
			if (obj.GetValue("Index") != null)
				Index = (int)obj["Index"];
			if (obj.GetValue("Margin") != null)
				Margin = context.ReadThickness(obj["Margin"]);
			if (obj.GetValue("MaxWidth") != null)
			{
				MaxWidth = (double)obj["MaxWidth"];
				if (MaxWidth == Double.MaxValue)
					MaxWidth = Double.PositiveInfinity;
			}
			if (obj.GetValue("VerticalOffset") != null)
				VerticalOffset = (double)obj["VerticalOffset"];
			if (obj.GetValue("Brush") != null)
				Brush = context.ReadBrush(obj["Brush"]);
			if (obj.GetValue("Visibility") != null)
				Visibility = (Visibility)(int)context.ReadEnum(obj["Visibility"]);
			if (obj.GetValue("Image") != null)
				imageSource = context.ReadImage(obj["Image"]);
			if (obj.GetValue("ImageRef") != null)
				imageSource = context.ReadImage(obj["ImageRef"]);
			if (obj.GetValue("ImageUrl") != null)
				imageUrl = (string)obj["ImageUrl"];
			if (obj.GetValue("ImageAlign") != null)
				imageAlignment = (ImageAlign)context.ReadEnum(obj["ImageAlign"]);
			if (obj.GetValue("ImageSize") != null)
				imageSizeValue = context.ReadSize(obj["ImageSize"]);
			if (obj.GetValue("ContentPadding") != null)
				contentPadding = (double)obj["ContentPadding"];
			if (obj.GetValue("Locked") != null)
				isLocked = (bool)obj["Locked"];
		}
		#endregion

		#region InplaceEditable implementation

		/// <summary>
		/// Returns label content as text.
		/// </summary>
		/// <returns>The label text.</returns>
		public string GetTextToEdit()
		{
			return Text;
		}

		/// <summary>
		/// Sets label content from text.
		/// </summary>
		/// <param name="newText">New text value.</param>
		public void SetEditedText(string newText)
		{
			// Only a real change clears the layout cache.
			if (!this.Text.Equals(newText))
			{
				this.Text = newText;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Calculates the rectangle in which the edit control is going to be displayed.
		/// </summary>
		/// <param name="mousePosition">Position of the mouse when the edit operation was initiated.</param>
		/// <returns>Edit rectangle bounds.</returns>
		public Rect GetEditRect(Point mousePosition)
		{
			Rect rect = ComputeBounds();
			// For nodes the bounds are shifted by the node's Origin before use.
			if (ownerItem is DiagramNode)
				rect.Offset(ownerItem.Origin.X, ownerItem.Origin.Y);

			// The edit area extends one FontSize beyond the label on each side. Bounds of 40 by 12
			// at FontSize 12 give 64 by 36.
			return Rect.Inflate(rect, FontSize, FontSize);
		}

		/// <summary>
		/// Returns the diagram item being edited.
		/// </summary>
		/// <returns>Always returns null.</returns>
		public DiagramItem GetDiagramItem()
		{
			return null;
		}

		internal Point dragOffset;
		internal bool isDragging;

		/// <summary>
		/// Called when editing operation begins.
		/// </summary>
		/// <param name="mousePosition">A mouse position.</param>
		public virtual void OnMouseDown(Point mousePosition)
		{
			isDragging = true;

			// Stores the grab point relative to the current offset, so the label keeps the same
			// spot under the pointer. With offset (5, 0) and the pointer at (20, 10), dragOffset
			// is (15, 10); moving the pointer to (25, 12) then gives offset (10, 2).
			dragOffset = TransformPoint(mousePosition);
			dragOffset.X -= HorizontalOffset;
			dragOffset.Y -= VerticalOffset;
		}

		/// <summary>
		/// Handles the move phase of the editing operation.
		/// </summary>
		/// <param name="mousePosition">A mouse position.</param>
		public virtual void OnMouseMove(Point mousePosition)
		{
			if (!isDragging)
				return;

			UpdateValue(mousePosition);
		}

		/// <summary>
		/// Finalizes the editing operation when the mouse is released.
		/// </summary>
		/// <param name="mousePosition">A position where the mouse is released.</param>
		public virtual void OnMouseUp(Point mousePosition)
		{
			isDragging = false;
			// Requires Item and Item.Parent to be set.
			Item.Parent.UpdateOwnedLabel(Item);
		}

		/// <summary>
		/// Gets the mouse cursor that represents the editing operation that is about to begin.
		/// </summary>
		/// <param name="point">The mouse point.</param>
		/// <returns>The move cursor hint.</returns>
		public CursorHint SetMouseCursor(Point point)
		{
			return CursorHint.Move;
		}

		/// <summary>
		/// OnMouseDown and UpdateValue both pass through this, so an override changes both in step.
		/// </summary>
		internal virtual Point TransformPoint(Point point) { return point; }

		/// <summary>
		/// Updates the label current value.
		/// </summary>
		/// <param name="current">The current position of the edit control.</param>
		public virtual void UpdateValue(Point current)
		{
			Point newPos = TransformPoint(current);
			HorizontalOffset = newPos.X - dragOffset.X;
			VerticalOffset = newPos.Y - dragOffset.Y;
		}

		/// <summary>
		/// Aborts the editing operation.
		/// </summary>
		public virtual void Cancel()
		{
		}
		#endregion

		/// <summary>
		/// Gets the diagram item that owns the label.
		/// </summary>
		public DiagramItem Item
		{
			get { return ownerItem; }
			set
			{
				// The anchor and the measure unit come from the owner, so changing the owner
				// clears the layout.
				ownerItem = value;
				InvalidateLayout();
			}
		}

		internal bool isLocked;
		internal ImageSource imageSource;

		/// <summary>
		/// Gets or sets the label padding, specifying an offset from the label bounds.
		/// </summary>
		public double? ContentPadding
		{
			get { return contentPadding; }
			set
			{
				// Null means the default gap of 1 mm in the owner's unit.
				if (contentPadding == value)
					return;

				contentPadding = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ImageSource"/> used to draw the image.
		/// </summary>
		public ImageSource Image
		{
			get { return imageSource; }
			set
			{
				if (imageSource != value)
				{
					imageSource = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the URL of the image that should be loaded in the label.
		/// </summary>
		public string ImageUrl
		{
			get { return imageUrl; }
			set
			{
				// The URL does not affect bounds, so only the diagram is invalidated.
				if (imageUrl != value)
				{
					imageUrl = value;
					if (ownerItem != null && ownerItem.Parent != null)
						ownerItem.Parent.InvalidateDiagram();
				}
			}
		}

		/// <summary>
		/// Gets or sets how the image is aligned inside the label.
		/// </summary>
		public ImageAlign ImageAlign
		{
			get { return imageAlignment; }
			set
			{
				if (imageAlignment != value)
				{
					imageAlignment = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the image drawn inside the label.
		/// </summary>
		public System.Windows.Size ImageSize
		{
			get { return imageSizeValue; }
			set
			{
				if (imageSizeValue == value)
					return;

				imageSizeValue = value;
				InvalidateLayout();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the label is locked for user editing.
		/// </summary>
		public bool Locked
		{
			get { return isLocked; }
			set
			{
				// The lock state does not affect bounds, so only the diagram is invalidated.
				if (isLocked != value)
				{
					isLocked = value;
					if (ownerItem != null && ownerItem.Parent != null)
						ownerItem.Parent.InvalidateDiagram();
				}
			}
		}
	}
}
