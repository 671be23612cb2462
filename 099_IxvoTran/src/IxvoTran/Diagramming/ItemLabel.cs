using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Xml;

#if !MAUI
using StringAlignment = System.Drawing.StringAlignment;
using Image = System.Drawing.Image;
using PointF = System.Drawing.PointF;
#endif
using Size = System.Drawing.Size;
#if !MAUI
using SizeF = System.Drawing.SizeF;
using RectangleF = System.Drawing.RectangleF;
using Font = System.Drawing.Font;
using Matrix = System.Drawing.Drawing2D.Matrix;
using Brush = IxvoTran.Drawing.Brush;
using SolidBrush = IxvoTran.Drawing.SolidBrush;
#endif
using IxvoTran.Json;
using IxvoTran.Drawing;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiBrushes = IxvoTran.Drawing.Brushes;
#else
using GdiBrush = System.Drawing.Brush;
using GdiBrushes = System.Drawing.Brushes;
#endif

#pragma warning disable CS1591

namespace IxvoTran.Diagramming
{
	public class ItemLabel : InplaceEditable
{

		internal StringAlignment HorizontalTextAlign;
		internal StringAlignment VerticalTextAlign;
		internal DiagramItem Owner = null;
		internal float OffsetX = 0;	// offset from item center
		internal float OffsetY = 0;	// offset from item center
		internal int LabelIndex = 0;		// index on item
		internal Thickness ContentMargin = new Thickness(2); // margin from border
		internal Brush TextFillBrush = null;	// brush for the text
		internal Brush BackgroundBrush = null;	// brush for the entire label
		internal string TextContent = "";	// the label text
		internal Font CustomFont = null;	// font used to draw the text
        internal bool WrapText = false; //enable wrapping
        internal float? PaddingOverride = null; //padding between item label image and text
        internal float WidthLimit; //word wrapping width
        internal Image ContentImage; //inplace image
        internal string ImageLink = ""; //url for image
        internal ImageAlign ImagePlacement = ImageAlign.MiddleLeft; //image alignment
        internal SizeF ExplicitImageSize = SizeF.Empty; //size of image; if not specified, the image will be measured
        internal bool IsLocked = false; //lock label position
        internal RectangleF CachedBounds = RectangleF.Empty; //cached bounding rect
        private IxvoTran.Text.LayoutOptions textLayoutOptions = new IxvoTran.Text.LayoutOptions();
        private SizeF textSize = SizeF.Empty;
        internal PointF DragOrigin;
        internal bool IsDragging = false;
        internal bool UseStyledText = false;

        private IxvoTran.Text.Text styledText = null;
        private IxvoTran.Text.Layout styledTextLayout = null;

        /// <summary>
        /// Initializes the member fields.
        /// </summary>
        public ItemLabel()
		{
		}

		/// <summary>
		/// Initializes the member fields.
		/// </summary>
		/// <param name="item">Item to produce the label.</param>
		public ItemLabel(DiagramItem item)
		{
			this.Owner = item;
			this.OffsetX = 0;
			this.OffsetY = 0;
            this.WrapText = false;
            WidthLimit = float.MaxValue;
            UseStyledText = false;
		}

		/// <summary>
		/// Saves item label's properties to an XML node.
		/// </summary>
		public virtual void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
            xmlElement.SetAttribute("Type", "Basic");
            xmlElement.SetAttribute("S1", "2");

			context.WriteString(TextContent, "Text", xmlElement);
			context.WriteInt(LabelIndex, "Index", xmlElement);
			context.WriteFloat(OffsetX, "OffsetX", xmlElement);
			context.WriteFloat(OffsetY, "OffsetY", xmlElement);
            context.WriteThickness(ContentMargin, "Margin", xmlElement);
			context.WriteEnum(HorizontalTextAlign, "HorAlign", xmlElement);
			context.WriteEnum(VerticalTextAlign, "VerAlign", xmlElement);
            context.WriteBool(WrapText, "EnableWrap", xmlElement);
            context.WriteFloat(WidthLimit, "MaxWidth", xmlElement);

            context.WriteBrush(TextFillBrush, "TextBrush", xmlElement);

            context.WriteBrush(BackgroundBrush, "Brush", xmlElement);

            context.WriteFont(CustomFont, "Font", xmlElement);
            context.WriteBool(UseStyledText, "EnableStyledText", xmlElement);

            context.WriteImage(ContentImage, "Image", xmlElement);
            if (!string.IsNullOrEmpty(ImageLink))
            {
                context.WriteString(ImageLink, "ImageUrl", xmlElement);
            }

            context.WriteEnum(ImagePlacement, "ImageAlign", xmlElement);
            context.WriteSizeF(ExplicitImageSize, "ImageSize", xmlElement);

            if (PaddingOverride != null)
            {
                context.WriteFloat(PaddingOverride.Value, "InplaceImagePadding", xmlElement);
            }

            context.WriteBool(IsLocked, "Locked", xmlElement);

        }

		/// <summary>
		/// Loads item label's properties from an XML node.
		/// </summary>
		public virtual void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
            int version = 1;

            // Files without the S1 attribute are treated as version 1, where Margin was one float
            // used on all four sides.
            var vers = xmlElement.Attributes["S1"];
            if (vers != null)
            {
                version = int.Parse(vers.Value);
            }

			TextContent = context.ReadString("Text", xmlElement);
			LabelIndex = context.ReadInt("Index", xmlElement);
			OffsetX = context.ReadFloat("OffsetX", xmlElement);
			OffsetY = context.ReadFloat("OffsetY", xmlElement);

            if (version < 2)
            {
                float old = context.ReadFloat("Margin", xmlElement);
                ContentMargin = new Thickness(old);
            }
            else
            {
                ContentMargin = context.ReadThickness("Margin", xmlElement);
            }

			HorizontalTextAlign = (StringAlignment)context.ReadEnum("HorAlign", xmlElement);
			VerticalTextAlign = (StringAlignment)context.ReadEnum("VerAlign", xmlElement);

            WrapText = context.ReadBool("EnableWrap", xmlElement);
            WidthLimit = context.ReadFloat("MaxWidth", xmlElement);

			TextFillBrush = context.ReadBrush("TextBrush", xmlElement);

			BackgroundBrush = context.ReadBrush("Brush", xmlElement);

            CustomFont = context.ReadFont("Font", xmlElement, null);
            UseStyledText = context.ReadBool("EnableStyledText", xmlElement);
            
            ContentImage = context.ReadImage("Image", xmlElement);
            ImageLink = context.ReadString("ImageUrl", xmlElement);
            ImagePlacement = (ImageAlign)context.ReadEnum("ImageAlign", xmlElement, ImageAlign.MiddleLeft);
            ExplicitImageSize = context.ReadSizeF("ImageSize", xmlElement);
            // Padding is read only when present, so a missing element leaves PaddingOverride null
            // and the unit-based default is used.
            if (xmlElement.SelectSingleNode("InplaceImagePadding") != null)
            {
                PaddingOverride = context.ReadFloat("InplaceImagePadding", xmlElement);
            }

            IsLocked = context.ReadBool("Locked", xmlElement, false);
        }

        protected internal virtual void SaveToJson(JsonObject obj, JsonPersistContext context)
        {
            obj.Add("EnableWrap", EnableWrap);
            obj.Add("Font", context.WriteFont(Font));
            obj.Add("HorizontalAlign", context.WriteEnum(HorizontalAlign));
            obj.Add("HorizontalOffset", HorizontalOffset);
            obj.Add("Index", Index);
            obj.Add("Margin", context.WriteThickness(Margin));
            obj.Add("MaxWidth", MaxWidth);
            obj.Add("Text", Text);
            obj.Add("TextBrush", context.WriteBrushColor(TextBrush));
            obj.Add("VerticalAlign", context.WriteEnum(VerticalAlign));
            obj.Add("VerticalOffset", VerticalOffset);
            if (Brush != null)
            {
                obj.Add("Brush", context.WriteBrush(Brush));
            }

            obj.Add("EnableStyledText", EnableStyledText);

            // The key depends on the context setting; LoadFromJson accepts both, and DefaultImage
            // wins when both are present.
            if (ContentImage != null) obj.Add(context.InplaceImages ? "Image" : "DefaultImage", context.WriteImage(ContentImage));
            if (!string.IsNullOrEmpty(ImageLink)) obj.Add("ImageUrl", ImageLink);
            obj.Add("ImageAlign", context.WriteEnum(ImagePlacement));
            obj.Add("ImageSize", context.WriteSizeF(ExplicitImageSize));
            if (PaddingOverride != null) obj.Add("InplaceImagePadding", PaddingOverride.Value);
            obj.Add("Locked", IsLocked);
        }

        protected internal virtual void LoadFromJson(JsonObject obj, JsonPersistContext context)
        {
            // Each key is optional; a missing key keeps the current value. Setting through the
            // properties invalidates the layout after each change.
            if (obj.GetValue("EnableWrap") != null)
                EnableWrap = (bool)obj["EnableWrap"];
            if (obj.GetValue("Font") != null)
                Font = context.ReadFont((JsonObject)obj["Font"]);
            if (obj.GetValue("HorizontalAlign") != null)
                HorizontalAlign = (StringAlignment)context.ReadEnum(obj["HorizontalAlign"]);
            if (obj.GetValue("HorizontalOffset") != null)
                HorizontalOffset = (float)obj["HorizontalOffset"];
            if (obj.GetValue("Index") != null)
                Index = (int)obj["Index"];
            if (obj.GetValue("Margin") != null)
                Margin = context.ReadThickness(obj["Margin"]);
            if (obj.GetValue("MaxWidth") != null)
                MaxWidth = (float)obj["MaxWidth"];
            if (obj.GetValue("Text") != null)
                Text = obj["Text"].ToString();
            if (obj.GetValue("TextBrush") != null)
                TextBrush = context.ReadBrushColor(obj["TextBrush"]);
            if (obj.GetValue("VerticalAlign") != null)
                VerticalAlign = (StringAlignment)context.ReadEnum(obj["VerticalAlign"]);
            if (obj.GetValue("VerticalOffset") != null)
                VerticalOffset = (float)obj["VerticalOffset"];
            if (obj.GetValue("Brush") != null)
                Brush = context.ReadBrush(obj["Brush"]);
            if (obj.GetValue("EnableStyledText") != null)
                EnableStyledText = (bool)obj["EnableStyledText"];

            if (obj.GetValue("Image") != null)
                ContentImage = context.ReadImage(obj["Image"]);
            if (obj.GetValue("DefaultImage") != null)
                ContentImage = context.ReadImage(obj["DefaultImage"]);

            if (obj.GetValue("ImageUrl") != null)
                ImageLink = (string)obj["ImageUrl"];
            if (obj.GetValue("ImageAlign") != null)
                ImagePlacement = (ImageAlign)context.ReadEnum(obj["ImageAlign"]);
            if (obj.GetValue("ImageSize") != null)
                ExplicitImageSize = context.ReadSizeF(obj["ImageSize"]);
            if (obj.GetValue("InplaceImagePadding") != null)
                PaddingOverride = (float)obj["InplaceImagePadding"];
            if (obj.GetValue("Locked") != null)
                IsLocked = (bool)obj["Locked"];
        }

        /// <summary>
        /// Returns the point the label is positioned relative to.
        /// </summary>
        internal virtual PointF GetLocation()
        {
            return PointF.Empty;
        }

        /// <summary>
        /// Draws the label.
        /// </summary>
        public virtual void Draw(IGraphics graphics)
		{
            RectangleF bounds = GetContentBounds();
            RectangleF tr = RectangleF.Empty;
            RectangleF ir = RectangleF.Empty;
            SplitImageContent(bounds, ref tr, ref ir);

            // draw background brush
            if (BackgroundBrush != null)
			{
                RectangleF drawBounds = bounds;
                // The background extends one millimeter, in the owner's unit, past the content
                // bounds on every side.
                float mm = Constants.GetMillimeter(Owner.MeasureUnit);
                drawBounds.Inflate(mm, mm);

                GdiBrush brush = this.BackgroundBrush.CreateGdiBrush(drawBounds);
                graphics.FillRectangle(brush, drawBounds);
                brush.Dispose();
            }

            if (ContentImage != null && Owner != null)
                DrawImage(graphics, ir);

            if (string.IsNullOrEmpty(this.TextContent) == false)
                DrawText(graphics, tr);
        }

        private void DrawText(IGraphics graphics, RectangleF textRectangle)
        {
            // draw the text
            Brush brsh = TextFillBrush ?? Owner.EffectiveTextBrush;
            using (var txtBrush = brsh.CreateGdiBrush(textRectangle))
            {
                if(UseStyledText)
                {
                    // The layout is built once and reused until InvalidateLayout clears
                    // styledText. The small extra height keeps the last line from being dropped
                    // when the height matches exactly.
                    this.EnsureStyledTextLayout(this.EffectiveFont, this.Owner.MeasureUnit, new RectangleF(0, 0, textRectangle.Width, textRectangle.Height+0.0002f));

                    using (StringFormat fmt = new StringFormat())
                    {
                        fmt.Alignment = StringAlignment.Near;
                        fmt.LineAlignment = StringAlignment.Near;

                        this.styledTextLayout.Draw(textRectangle.X, textRectangle.Y, DrawStyledText, new IxvoTran.Text.DrawTextHint(graphics, this.EffectiveFont, txtBrush, fmt, true));
                    }
                }
                else
                {
                    StringFormat fmt = new StringFormat();

                    fmt.Alignment = HorizontalTextAlign;
                    fmt.LineAlignment = VerticalTextAlign;
                    graphics.DrawString(this.TextContent, EffectiveFont, txtBrush, textRectangle, fmt);
                    fmt.Dispose();
                }
            }
        }

        private void DrawImage(IGraphics graphics, RectangleF imageRectangle)
        {
            // Positioned placements draw the image stretched into the exact rectangle
            // SplitImageContent computed for it, while fill modes pass their own mode over the
            // whole bounds.
            switch (ImagePlacement)
            {
                default:
                    break;
                case ImageAlign.Center:
                case ImageAlign.TopLeft:
                case ImageAlign.BottomLeft:
                case ImageAlign.TopRight:
                case ImageAlign.BottomRight:
                case ImageAlign.TopCenter:
                case ImageAlign.BottomCenter:
                case ImageAlign.MiddleLeft:
                case ImageAlign.MiddleRight:
                    Utilities.DrawImage(graphics, ContentImage, imageRectangle, ImageAlign.Stretch, 0, PointF.Empty);
                    break;
                case ImageAlign.Fit:
                case ImageAlign.Stretch:
                case ImageAlign.Tile:
                case ImageAlign.FitLeft:
                case ImageAlign.FitTop:
                case ImageAlign.FitRight:
                case ImageAlign.FitBottom:
                    Utilities.DrawImage(graphics, ContentImage, imageRectangle, ImagePlacement, 0, PointF.Empty);
                    break;
            }
        }

        /// <summary>
        /// Returns the bounding rectangle of this item label.
        /// </summary>
        internal RectangleF GetContentBounds()
        {
            // CachedBounds doubles as a cache; an empty rectangle means "not measured yet", so
            // every setter that changes size or position must call InvalidateLayout to reset it,
            // or the old bounds keep being returned.
            if (this.CachedBounds != RectangleF.Empty) return this.CachedBounds;

            var loc = this.GetLocation();
            SizeF size = SizeF.Empty;

            // An image with no text takes only the image size; no graphics are created and no font
            // is needed.
            if (ContentImage != null && string.IsNullOrEmpty(TextContent))
            {
                size = ImageContentSize;
            }
            else
            {
                StringFormat fmt = new StringFormat();
                fmt.Alignment = HorizontalTextAlign;
                fmt.LineAlignment = VerticalTextAlign;

                var g = this.Owner.Parent.CreateMeasureGraphics();

                // WidthLimit is cast to int, so a fractional limit is cut down, for example 80.7
                // gives 80; with wrapping off the width is effectively unlimited.
                int mw = WrapText ? (int)WidthLimit : int.MaxValue;
                // A negative limit, such as one that overflowed the cast, means no limit instead
                // of a zero width.
                if (mw < 0)  mw = int.MaxValue; // ignore negative width limit
                size = g.MeasureString(TextContent, EffectiveFont, mw, fmt);
                g.Dispose();

                if (UseStyledText)
                {
                    // Styled text is laid out in a rectangle twice the plain measured size so the
                    // layout has room and does not break lines; with wrapping, the width is fixed
                    // at WidthLimit instead, and the height grows to four times the measured
                    // height.
                    var tr = new RectangleF(new PointF(0, 0), size);
                        tr.Width *= 2;
                        tr.Height *= 2;
                    if (WrapText)
                    {
                        tr.Width = WidthLimit;
                        tr.Height *= 2;
                    }

                    size = CreateStyledText(this.EffectiveFont, this.Owner.MeasureUnit, tr);
                }

                // Text size is stored before the image is added, because SplitImageContent needs
                // the size of the text alone to place it beside or under the image.
                this.textSize = size;

                IncludeImageSize(ref size);
            }

            float x = 0;
            // Near places the label after the left margin, Center centers it on the location and
            // ignores margins, and Far ends it before the right margin. For example, loc.X = 50,
            // width 20 and a right margin of 2 give x = 28.
            switch (HorizontalTextAlign)
            {
                case StringAlignment.Near:
                    x = loc.X + ContentMargin.Left;
                    break;
                case StringAlignment.Center:
                    x = loc.X - size.Width / 2;
                    break;
                case StringAlignment.Far:
                    x = loc.X - size.Width - ContentMargin.Right;
                    break;
            }

            float y = 0;
            // The same rule applies vertically. For example, loc.Y = 10, height 6 and Center give
            // y = 7.
            switch (VerticalTextAlign)
            {
                case StringAlignment.Near:
                    y = loc.Y + ContentMargin.Top;
                    break;
                case StringAlignment.Center:
                    y = loc.Y - size.Height / 2;
                    break;
                case StringAlignment.Far:
                    y = loc.Y - size.Height - ContentMargin.Bottom;
                    break;
            }

            CachedBounds = new RectangleF(x, y, size.Width, size.Height);

            return CachedBounds;
        }

        private Font EffectiveFont
        {
            get { return this.CustomFont ?? this.Owner.EffectiveFont; }
        }

        private SizeF ImageContentSize
        {
            get
            {
                if (ContentImage == null) return SizeF.Empty;
                // An explicit size takes priority over the image's pixel size and is used even
                // when there is no owner.
                if (!ExplicitImageSize.IsEmpty) return ExplicitImageSize;

                if (this.Owner == null ) return SizeF.Empty;

#if MAUI
                int pw = (int)ContentImage.Width;
#else
                int pw = ContentImage.Width;
#endif
#if MAUI
                int ph = (int)ContentImage.Height;
#else
                int ph = ContentImage.Height;
#endif

                if (pw > 0 && ph > 0)
                {
                    // Pixel dimensions are converted to the owner's unit so the image matches the
                    // text measured in that unit.
                    double width = MeasureUnit.Pixel.Convert(pw, Owner.MeasureUnit, null);
                    double height = MeasureUnit.Pixel.Convert(ph, Owner.MeasureUnit, null);

                    return new SizeF((float)width, (float)height);
                }

                return SizeF.Empty;
            }
        }

        private float ContentPaddingValue
        {
            get
            {
                if (PaddingOverride.HasValue) return PaddingOverride.Value;
                // Without an owner, no unit is known, so the padding falls back to 1.
                if (this.Owner == null) return 1;

                // The default padding is one millimeter expressed in the owner's unit.
                double padding = MeasureUnit.Millimeter.Convert(1, Owner.MeasureUnit, null);
                return (float)padding;
            }
        }

        private void IncludeImageSize(ref SizeF size)
        {
            SizeF imageContentSize = ImageContentSize;
            if (imageContentSize.IsEmpty) return;

            float padding = ContentPaddingValue;
            // Side placements add width and take the larger height; top and bottom placements add
            // height and take the larger width. Padding is added only between the image and the
            // text. For example, text 40x10 and image 16x16 with MiddleLeft and padding 1 give
            // 57x16.
            switch (ImagePlacement)
            {
                default:
                    break;

                case ImageAlign.MiddleLeft:
                case ImageAlign.MiddleRight:
                    size.Width += padding + imageContentSize.Width;
                    size.Height = Math.Max(size.Height, imageContentSize.Height);
                    break;

                case ImageAlign.TopLeft:
                case ImageAlign.BottomLeft:
                case ImageAlign.TopRight:
                case ImageAlign.BottomRight:
                case ImageAlign.TopCenter:
                case ImageAlign.BottomCenter:
                    size.Width = Math.Max(size.Width, imageContentSize.Width);
                    size.Height += padding + imageContentSize.Height;
                    break;

                case ImageAlign.Center:
                    size.Width = Math.Max(size.Width, imageContentSize.Width);
                    size.Height = Math.Max(size.Height, imageContentSize.Height);
                    break;
            }
        }

        private void SplitImageContent(RectangleF bounds, ref RectangleF textRect, ref RectangleF imageRect)
        {
            // When there`s no text, bounds is equal to the image rectangle.
            // Text size is 0. No split is needed.
            if (string.IsNullOrEmpty(TextContent) || this.textSize.IsEmpty)
            {
                imageRect = bounds;
                return;
            }

            SizeF imgContentSize = ImageContentSize;

            // When there`s no image, bounds is equal to the text rectangle.
            if (imgContentSize.IsEmpty)
            {
                textRect = bounds;
                return;
            }

            // Both image rectangle and text rectangle are put within the bounds rectangle.

            SizeF textSize = this.textSize;

            // compute the bounds center
            PointF center = InternalUtils.GetCenter(bounds);
            float cx = center.X;
            float cy = center.Y;

            float htw = textSize.Width / 2;
            float hth = textSize.Height / 2;
            float hiw = imgContentSize.Width / 2;
            float hih = imgContentSize.Height / 2;

            switch (ImagePlacement)
            {
                default:
                    break;
                case ImageAlign.MiddleLeft:
                    // The image sits against one edge, and the text sits against the opposite
                    // edge; both are centered on the other axis.
                    imageRect = new RectangleF(bounds.X, cy - hih, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(bounds.Right - textSize.Width, cy - hth, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.MiddleRight:
                    imageRect = new RectangleF(bounds.Right - imgContentSize.Width, cy - hih, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(bounds.X, cy - hth, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.BottomCenter:
                    // Bottom placements put the text at the top of the bounds; top placements put
                    // it at the bottom. The text is always centered horizontally.
                    imageRect = new RectangleF(cx - hiw, bounds.Bottom - imgContentSize.Height, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(cx - htw, bounds.Y, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.BottomLeft:
                    imageRect = new RectangleF(bounds.X, bounds.Bottom - imgContentSize.Height, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(cx - htw, bounds.Y, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.BottomRight:
                    imageRect = new RectangleF(bounds.Right - imgContentSize.Width, bounds.Bottom - imgContentSize.Height, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(cx - htw, bounds.Y, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.TopCenter:
                    imageRect = new RectangleF(cx - hiw, bounds.Y, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(cx - htw, bounds.Bottom - textSize.Height, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.TopLeft:
                    imageRect = new RectangleF(bounds.X, bounds.Y, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(cx - htw, bounds.Bottom - textSize.Height, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.TopRight:
                    imageRect = new RectangleF(bounds.Right - imgContentSize.Width, bounds.Y, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(cx - htw, bounds.Bottom - textSize.Height, textSize.Width, textSize.Height);
                    break;
                case ImageAlign.Center:
                    imageRect = new RectangleF(cx - hiw, cy - hih, imgContentSize.Width, imgContentSize.Height);
                    textRect = new RectangleF(cx - htw, cy - hth, textSize.Width, textSize.Height);
                    break;

                case ImageAlign.Fit:
                case ImageAlign.Stretch:
                case ImageAlign.Tile:
                case ImageAlign.FitLeft:
                case ImageAlign.FitTop:
                case ImageAlign.FitRight:
                case ImageAlign.FitBottom:
                    // Fill modes share the whole bounds with the text, so the text is drawn over
                    // the image.
                    imageRect = bounds;
                    textRect = bounds;
                    break;
            }
        }

        private void EnsureStyledTextLayout(Font font, MeasureUnit fontUnit, RectangleF rect)
        {
            // This returns early while a layout exists. A change in font, size or text therefore
            // needs InvalidateLayout before the next draw.
            if (this.styledText != null) return;

            IxvoTran.Drawing.IGraphics g = Diagram.CreateGraphics(fontUnit);
            this.styledText = new IxvoTran.Text.StyledText();
            this.styledText.Setup(this.TextContent, g, font);

            this.textLayoutOptions.Alignment = this.HorizontalTextAlign;
            this.textLayoutOptions.LineAlignment = this.VerticalTextAlign;
            this.textLayoutOptions.NoWrap = !this.WrapText;
            this.textLayoutOptions.SplitWords = false;

            this.styledTextLayout = new IxvoTran.Text.Layout();
            this.styledTextLayout.LayoutInRectangle(this.styledText, rect, this.textLayoutOptions, g, font);

            g.Dispose();
        }

        private SizeF CreateStyledText(Font font, MeasureUnit fontUnit, RectangleF rect)
        {
            IxvoTran.Drawing.IGraphics g = Diagram.CreateGraphics(fontUnit);
            IxvoTran.Text.StyledText styledText = new IxvoTran.Text.StyledText();
            styledText.Setup(this.Text, g, font);

            // The layout below uses textLayoutOptions, so the alignment and wrap settings
            // written to it affect this measurement.
            this.textLayoutOptions.Alignment = this.HorizontalTextAlign;
            this.textLayoutOptions.LineAlignment = this.VerticalTextAlign;
            this.textLayoutOptions.NoWrap = !this.WrapText;
            this.textLayoutOptions.SplitWords = false;

            var styledTextLayout = new IxvoTran.Text.Layout();
            styledTextLayout.LayoutInRectangle(styledText, rect, this.textLayoutOptions, g, font);

            var drawTextHint = new IxvoTran.Text.DrawTextHint(g, font, GdiBrushes.Black, StringFormat.GenericDefault, false);
            // Only the size is used, so the layout is measured at the origin with a throwaway
            // black brush.
            var bounds = styledTextLayout.GetBounds(0, 0, drawTextHint);
            
            g.Dispose();

            return bounds.Size;
        }

        private void DrawStyledText(string picked, RectangleF style, IxvoTran.Text.DrawTextHint context)
        {
            context.Graphics.DrawString(picked, context.Font, context.Brush, style.Location, context.Format);
        }

        /// <summary>
        /// Returns the cached bounding rectangle of this item label, centered at the given position.
        /// </summary>
        internal RectangleF CenterAt(PointF position)
        {
            // Only the location changes, so the cached size must already be measured; this also
            // marks the bounds as cached at the new spot.
            CachedBounds.Location = new PointF(position.X - CachedBounds.Width / 2f, position.Y - CachedBounds.Height / 2f);
            return CachedBounds;
        }

        internal virtual void InvalidateLayout()
        {
            CachedBounds = RectangleF.Empty;
            textSize = SizeF.Empty;
            styledText = null;
            styledTextLayout = null;
            // The owner is removed from the parent's layout items so it is laid out again with the
            // new label size.
            if (Owner != null && Owner.IsOwned && Owner.Parent != null)
                Owner.Parent.RemoveLayoutItem(Owner);

            RequestRepaint();
        }

        internal void RequestRepaint()
        {
            if (Owner != null)
            {
                if (Owner.Parent != null) Owner.Parent.RecalculateLayoutItems();
                Owner.Repaint();
            }
        }

        public string GetTextToEdit()
        {
            return TextContent;
        }

        public void SetEditedText(string newText)
        {
            // Skipping equal text avoids discarding the cached layout.
            if (TextContent.Equals(newText))
                return; //optimization so we don't force invalidation in vain

            TextContent = newText;
            InvalidateLayout();
        }


        public RectangleF GetEditRect(DiagramItem item, PointF mousePosition)
        {
            RectangleF rect = GetContentBounds();
            RectangleF centeredLabelRect = new RectangleF(
                mousePosition.X - rect.Width / 2f,
                mousePosition.Y - rect.Height / 2f,
                rect.Width,
                rect.Height);

            // The edit box is centered on the mouse and padded by the font size on every side.
#if MAUI
            float pad = (float)EffectiveFont.Size;
#else
            float pad = EffectiveFont.Size;
#endif
#if MAUI
            return centeredLabelRect.Inflate(pad, pad);
#else
            return RectangleF.Inflate(centeredLabelRect, pad, pad);
#endif
        }

        public virtual void OnMouseDown(PointF mousePosition)
        {
            IsDragging = true;
            DragOrigin = TransformPoint(mousePosition);
            // The offsets are removed from the origin so UpdateValue can give absolute offsets:
            // the new offset is the current point minus the origin.
            DragOrigin.X -= OffsetX;
            DragOrigin.Y -= OffsetY;
        }

        public virtual void OnMouseMove(PointF mousePosition)
        {
            if (IsDragging)
            {
                UpdateValue(mousePosition);
            }
        }

        public virtual void OnMouseUp(PointF mousePosition)
        {
            IsDragging = false;
        }

        public CursorHint SetMouseCursor(PointF point)
        {
            return CursorHint.Move;
        }

        internal virtual PointF TransformPoint(PointF point)
        {
            return point;
        }

        /// <summary>
        /// Updates the label offsets from the current mouse position while dragging.
        /// </summary>
        public virtual void UpdateValue(PointF current)
        {
            var cur = TransformPoint(current);
            // Going through the properties invalidates the layout on every mouse move.
            this.HorizontalOffset = cur.X - DragOrigin.X;
            this.VerticalOffset = cur.Y - DragOrigin.Y;
        }

        /// <summary>
        /// Clears any internal transient state.
        /// </summary>
        public virtual void Cancel()
        {
        }

        /// <summary>
        /// Gets or sets the Item this label belongs to.
        /// </summary>
        public DiagramItem Item
		{
			get { return Owner; }
			// A new owner can change the unit and font, so the layout is rebuilt.
			set { Owner = value;  InvalidateLayout(); }
		}

		/// <summary>
		/// Gets or sets the Text property. 
		/// Passing null will assing empty string to the property. 
		/// </summary>
		public string Text
		{
			get { return TextContent; }
            set
            {
                if (TextContent != value)
                {
                    if (value == null)
                        TextContent = "";
                    else
                        TextContent = value;

                    InvalidateLayout();
                }
            }
		}

		/// <summary>
		/// Gets or sets the Index property.
		/// </summary>
		public int Index
		{
			get { return LabelIndex; }
            set
            {
                if (LabelIndex != value)
                {
                    LabelIndex = value;
                    InvalidateLayout();
                }
            }
		}

		/// <summary>
		/// Gets or sets the TextBrsuh property.
		/// </summary>
		public Brush TextBrush
		{
			get { return TextFillBrush; }
			// Brushes do not change the size, so only a repaint is requested.
			set { if (TextFillBrush != value) { TextFillBrush = value; RequestRepaint(); } }
		}

		/// <summary>
		/// Gets or sets the BackgroundBrush property.
		/// </summary>
		public Brush Brush
		{
			get { return BackgroundBrush; }
			set { if (BackgroundBrush != value) { BackgroundBrush = value; RequestRepaint(); } }
		}

		/// <summary>
		/// Gets or sets the Font property. 
		/// Passing null will assing default font to the property. 
		/// </summary>
		public Font Font
		{
			get { return CustomFont; }
            set
            {
                CustomFont = value;
                // This always invalidates, even when the same font is assigned again.
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Padding between item label image and text
        /// </summary>
        public float? ContentPadding
        {
            get { return PaddingOverride; }
            set
            {
                float? old = PaddingOverride;
                PaddingOverride = value;
                // The old value is compared after assignment so that going from null to a value,
                // or back, also invalidates the layout.
                if (old != value) InvalidateLayout();
            }
        }

        /// <summary>
        /// Gets or sets inplace diagram node image.
        /// </summary>
        public Image Image
        {
            get { return ContentImage; }
            set
            {
                if (ContentImage != value)
                {
                    ContentImage = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Lazzily loads image when set.
        /// </summary>
        public string ImageUrl
        { get { return ImageLink; } set { if (ImageLink != value) { ImageLink = value; if(Item != null && Item.Parent != null) Item.Parent.RecalculateLayoutItems(); } } }

        /// <summary>
        ///  Gets or sets image align
        /// </summary>
        public ImageAlign ImageAlign
        { get { return ImagePlacement; } set { if (ImagePlacement != value) { ImagePlacement = value; InvalidateLayout(); } } }

        /// <summary>
        /// Gets or sets image size.
        /// </summary>
        public SizeF ImageSize
        {
            get { return ExplicitImageSize; }
            set
            {
                if (ExplicitImageSize != value)
                {
                    ExplicitImageSize = value; InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// If true, people won't be able to drag the label in the designer.
        /// </summary>
        public bool Locked
        {
            get { return IsLocked; }
            set
            {
                if (IsLocked != value)
                {
                    IsLocked = value;
                    if(Item != null && Item.Parent != null) Item.Parent.RecalculateLayoutItems();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Margin property.
        /// </summary>
        public Thickness Margin
        {
            get { return ContentMargin; }
            set
            {
                // Store the new property value.
                if (!ContentMargin.Equals(value))
                {
                    ContentMargin = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the HorAlign property.
        /// </summary>
        public StringAlignment HorizontalAlign
        {
            get { return HorizontalTextAlign; }
            set
            {
                if (HorizontalTextAlign == value) return;
                HorizontalTextAlign = value;
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Gets or sets the VerAlign property.
        /// </summary>
        public StringAlignment VerticalAlign
        {
            get { return VerticalTextAlign; }
            set
            {
                if (VerticalTextAlign == value) return;
                VerticalTextAlign = value;
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Gets or sets the horizontal offset from item center.
        /// </summary>
        public float HorizontalOffset
        {
            get { return OffsetX; }
            set
            {
                if (OffsetX != value)
                {
                    OffsetX = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical offset from item center.
        /// </summary>
        public float VerticalOffset
        {
            get { return OffsetY; }
            set
            {
                if (OffsetY != value)
                {
                    OffsetY = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the text should be wrapped at maxWidth, instead of expanding to the right
        /// </summary>
        public bool EnableWrap
        {
            get { return WrapText; }
            set
            {
                if (WrapText != value)
                {
                    WrapText = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum width of the label when word wrapping is enabled
        /// </summary>
        public float MaxWidth
        {
            get { return WidthLimit; }
            set
            {
                if (WidthLimit != value)
                {
                    WidthLimit = value;
                    InvalidateLayout();
                }
            }
        }


        /// <summary>
        /// When this is set, the text is treated as a Styled Text.
        /// </summary>
        public bool EnableStyledText
        {
            get { return UseStyledText; }
            set
            {
                if (UseStyledText != value)
                {
                    UseStyledText = value;
                    InvalidateLayout();
                }
            }
        }

    }
}
