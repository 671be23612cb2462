using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Documents;
using IxvoTran.Pdf.Silverlight;

namespace IxvoTran.Reporting.Silverlight.Export
{
    /// <summary>
    /// A render target for exporting report contents to PDF format.
    /// </summary>
    class PdfRenderTarget : IRenderTarget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRenderTarget"/> class.
        /// </summary>
        public PdfRenderTarget()
        {
            // One document per target. Each AddPage call appends a page to it.
            document = new PdfDocument();
            // One args object is reused for every text block, so handlers must not keep it past
            // the event.
            args = new TextEventArgs();
        }

        /// <summary>
        /// Creates a new page in the target document.
        /// </summary>
        /// <param name="size">Specifies page width and height.</param>
        public void AddPage(Size size)
        {
            // Page size is set before each page is created, so pages of different sizes can follow
            // each other.
            document.PageSize = ToPdfUnits(size);
            document.CreatePage();
        }

        /// <summary>
        /// Renders the specified element at the given location.
        /// </summary>
        /// <param name="element">Element to render.</param>
        /// <param name="left">X coordinate in device independent units (1/96 of inch).</param>
        /// <param name="top">Y coordinate in device independent units (1/96 of inch).</param>
        public void Render(UIElement element, double left, double top)
        {
            //get element bounds
            FrameworkElement fe = element as FrameworkElement;
            // Only FrameworkElements have Width and Height, so any other element is silently
            // skipped.
            if (fe == null)
                return;

            double width = fe.Width;
            double height = fe.Height;

            // An unset Width or Height is NaN. Measuring with infinity on that axis gives the
            // natural size. The +1 adds one unit, likely to keep rounding from cutting the last
            // pixel; for example a desired width of 120 becomes 121.
            if (double.IsNaN(width) || double.IsNaN(height))
            {
                double measurew = width;
                if (double.IsNaN(measurew))
                    measurew = Double.PositiveInfinity;
                double measureh = height;
                if (double.IsNaN(measureh))
                    measureh = Double.PositiveInfinity;

                fe.Measure(new Size(measurew, measureh));
                width = fe.DesiredSize.Width + 1;
                height = fe.DesiredSize.Height + 1;
            }

            Rect bounds = new Rect(left, top, width, height);
            // The translation is applied in device independent units, before conversion to points.
            bounds.X += translatex;
            bounds.Y += translatey;

            // Converts 1/96 inch units to 1/72 inch points. For example 96 becomes 72.
            bounds.X = GraphicsUnit.WpfPoint.Convert(bounds.X, GraphicsUnit.Point);
            bounds.Y = GraphicsUnit.WpfPoint.Convert(bounds.Y, GraphicsUnit.Point);
            bounds.Width = GraphicsUnit.WpfPoint.Convert(bounds.Width, GraphicsUnit.Point);
            bounds.Height = GraphicsUnit.WpfPoint.Convert(bounds.Height, GraphicsUnit.Point);

            // Order matters: text, then image, then border, and only what remains goes to the
            // custom event. The first match ends processing.
            if (ProcessText(element, bounds))
                return;

            if (ProcessImage(element, bounds))
                return;

            if (ProcessBorder(element, bounds))
                return;

            ProcessElement(element, bounds);
        }

        /// <summary>
        /// Draws the frame, then renders one child inside the padded area. It always returns true
        /// when the element is a Border, even if the child is skipped.
        /// </summary>
        private bool ProcessBorder(UIElement element, Rect bounds)
        {
            Border border = element as Border;
            if (border == null)
                return false;

            document.DrawRectangle(bounds, border.Background, border.BorderBrush, border.BorderThickness);

            //adjust paddings
            bounds.X = bounds.X + ToPdfUnits(border.Padding.Left);
            // Padding is subtracted from bounds that are already in points, after converting the
            // padding.
            bounds.Y = bounds.Y + ToPdfUnits(border.Padding.Top);
            bounds.Width = bounds.Width - ToPdfUnits(border.Padding.Left + border.Padding.Right);
            bounds.Height = bounds.Height - ToPdfUnits(border.Padding.Top + border.Padding.Bottom);

            //render child
            if (ProcessBorder(border.Child, bounds))
                return true;

            // The child is not type-checked first; each Process method returns false for a type it
            // does not handle.
            if (ProcessText(border.Child, bounds))
                return true;

            if (ProcessImage(border.Child, bounds))
                return true;

            return true;
        }

        private bool ProcessText(UIElement element, Rect bounds)
        {
            TextBlock block = element as TextBlock;
            if (block == null)
                return false;

            // Center is used when no case matches. Stretch defers to TextAlignment, and Justify is
            // drawn as left aligned.
            HorizontalAlignment halign = HorizontalAlignment.Center;
            switch (block.HorizontalAlignment)
            {
                case System.Windows.HorizontalAlignment.Left:
                    halign = HorizontalAlignment.Left;
                    break;
                case System.Windows.HorizontalAlignment.Center:
                    halign = HorizontalAlignment.Center;
                    break;
                case System.Windows.HorizontalAlignment.Right:
                    halign = HorizontalAlignment.Right;
                    break;
                case System.Windows.HorizontalAlignment.Stretch:
                    switch (block.TextAlignment)
                    {
                        case TextAlignment.Left:
                        case TextAlignment.Justify:
                            halign = HorizontalAlignment.Left;
                            break;
                        case TextAlignment.Center:
                            halign = HorizontalAlignment.Center;
                            break;
                        case TextAlignment.Right:
                            halign = HorizontalAlignment.Right;
                            break;
                    }
                    break;
            }

            // Stretch maps to Top, which matches how a stretched block lays out its text from the
            // top.
            VerticalAlignment valign = VerticalAlignment.Center;
            switch (block.VerticalAlignment)
            {
                case System.Windows.VerticalAlignment.Top:
                case System.Windows.VerticalAlignment.Stretch:
                    valign = VerticalAlignment.Top;
                    break;
                case System.Windows.VerticalAlignment.Center:
                    valign = VerticalAlignment.Center;
                    break;
                case System.Windows.VerticalAlignment.Bottom:
                    valign = VerticalAlignment.Bottom;
                    break;
            }

            //get text properties
            string fontFamily = block.FontFamily.ToString();
            double fontSize = block.FontSize;
            FontWeight fontWeight = block.FontWeight;
            FontStyle fontStyle = block.FontStyle;
            Brush foreground = block.Foreground as Brush;

            //Use text properties from the first run, if exist
            if (block.Inlines.Count > 0)
            {
                // Only the first inline is read. Formatting of later runs is ignored, and the
                // whole block takes one style.
                Run run = block.Inlines[0] as Run;
                if (run != null)
                {
                    fontFamily = run.FontFamily.ToString();
                    fontSize = run.FontSize;
                    fontWeight = run.FontWeight;
                    fontStyle = run.FontStyle;
                    foreground = run.Foreground as Brush;
                }
            }

            // The font size is converted like coordinates, so a 16 unit font becomes 12 points.
            fontSize = GraphicsUnit.WpfPoint.Convert(fontSize, GraphicsUnit.Point);
            // The full Text of the block is drawn, in the first run's style.
            string s = block.Text;

            // A document view line wrap (U+2028) symbol
            s = s.Replace('\u2028', '\n');

            // Handlers may replace args.Text; the value after the event is what gets drawn.
            args.Text = s;
            OnPreprocessText(args);

            document.DrawText(args.Text, fontFamily, fontSize, fontWeight, fontStyle, foreground, bounds,
                block.TextWrapping == TextWrapping.Wrap, halign, valign);

            return true;
        }

        /// <summary>
        /// Places an image inside the element bounds, following Stretch and alignment. It returns
        /// true for any Image, so an image with no bitmap draws nothing and reaches no later
        /// handler.
        /// </summary>
        private bool ProcessImage(UIElement element, Rect bounds)
        {
            //check whether the element is an image
            Image img = element as Image;
            if (img == null)
                return false;

            //skip empty rectangles
            if (bounds.Width == 0.0 || bounds.Height == 0.0)
            {
                return true;
            }

            // Get the first parent which has a RotateTransform.
            UIElement parent = element;
            // Walks up the visual tree and stops at the first RotateTransform found. Any other
            // transform type is ignored.
            RotateTransform rotate = null;
            do
            {
                // Check parent forr RotateTransform.
                rotate = parent.RenderTransform as RotateTransform;

                // Get the next parent.
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }
            while (rotate == null && parent != null);

            // Degrees for clockwise rotation.
            double rotation = 0;
            if (rotate != null)
            {
                rotation = rotate.Angle;
            }

            double imageLeft = bounds.X;
            double imageTop = bounds.Y;
            double imageWidth = bounds.Width;
            double imageHeight = bounds.Height;

            double originalWidth = 0.0;
            double originalHeight = 0.0;
            BitmapSource bitmap = img.Source as BitmapSource;
            if (bitmap != null)
            {
                // The pixel size is used as the natural size. For Stretch.None, 200 pixels become
                // 150 points.
                originalWidth = bitmap.PixelWidth;
                originalHeight = bitmap.PixelHeight;
            }

            // Adjust image dimensions.
            if (originalWidth > 0.0 && originalHeight > 0.0)
            {
                switch (img.Stretch)
                {
                    case Stretch.None:
                        imageWidth = ToPdfUnits(originalWidth);
                        imageHeight = ToPdfUnits(originalHeight);
                        break;

                    case Stretch.Uniform:
                        {
                            // For example a 400x200 bitmap in a 100x100 box gives ratios of 4 and
                            // 2. Uniform fits the width, giving 100x50.
                            double rectProportion = originalWidth / (bounds.Width);
                            double bitmapProportion = originalHeight / (bounds.Height);
                            if (rectProportion > bitmapProportion)
                            {
                                imageWidth = bounds.Width;
                                imageHeight = originalHeight / rectProportion;
                            }
                            else
                            {
                                imageHeight = bounds.Height;
                                imageWidth = originalWidth / bitmapProportion;
                            }
                            break;
                        }

                    case Stretch.UniformToFill:
                        {
                            // With the same 400x200 bitmap in a 100x100 box, UniformToFill fits
                            // the height, giving 200x100. The result overflows the box and is not
                            // clipped here.
                            double rectProportion = originalWidth / (bounds.Width);
                            double bitmapProportion = originalHeight / (bounds.Height);
                            if (rectProportion > bitmapProportion)
                            {
                                imageHeight = bounds.Height;
                                imageWidth = originalWidth / bitmapProportion;
                            }
                            else
                            {
                                imageWidth = bounds.Width;
                                imageHeight = originalHeight / rectProportion;
                            }
                        }
                        break;
                }
            }


            // Align vertically and horizontally.
            if (imageWidth < bounds.Width)
            {
                // Alignment applies only when the image is smaller than its bounds. A larger image
                // keeps the left and top edges of the bounds.
                switch (img.HorizontalAlignment)
                {
                    case System.Windows.HorizontalAlignment.Left:
                        break;
                    case System.Windows.HorizontalAlignment.Center:
                    case System.Windows.HorizontalAlignment.Stretch:
                        imageLeft = bounds.X + (bounds.Width - imageWidth) / 2;
                        break;
                    case System.Windows.HorizontalAlignment.Right:
                        imageLeft = bounds.X + bounds.Width - imageWidth;
                        break;
                }
            }

            if (imageHeight < bounds.Height)
            {
                switch (img.VerticalAlignment)
                {
                    case System.Windows.VerticalAlignment.Top:
                        break;
                    case System.Windows.VerticalAlignment.Center:
                    case System.Windows.VerticalAlignment.Stretch:
                        imageTop = bounds.Y + (bounds.Height - imageHeight) / 2;
                        break;
                    case System.Windows.VerticalAlignment.Bottom:
                        imageTop = bounds.Y + bounds.Height - imageHeight;
                        break;
                }
            }

            // Draw the image.
            bitmap = img.Source as BitmapSource;
            // Fill is passed because the size has already been computed above.
            if (bitmap != null)
                document.DrawImage(
                    bitmap,
                    new Rect(imageLeft, imageTop, imageWidth, imageHeight),
                    Stretch.Fill,
                    rotation);

            return true;
        }

        private bool ProcessElement(UIElement element, Rect bounds)
        {
            RenderElementEventArgs e = new RenderElementEventArgs(document, element, bounds);
            OnRenderElement(e);
            // Elements no subscriber handles are skipped; Render ignores this return value.
            return e.Handled;
        }


        /// <summary>
        /// Translates all rendering operations by the specified amounts.
        /// </summary>
        /// <param name="x">The horizontal movement amount.</param>
        /// <param name="y">The vertical movement amount.</param>
        public void Translate(double x, double y)
        {
            // Translations add up until BeginRender resets them.
            translatex += x;
            translatey += y;
        }

        /// <summary>
        /// Prepares the target for a rendering operation.
        /// </summary>
        public void BeginRender()
        {
            translatex = 0;
            translatey = 0;
        }

        /// <summary>
        /// Finishes the rendering operation.
        /// </summary>
        public void EndRender()
        {
        }

        /// <summary>
        /// Saves the rendered data in the specified file.
        /// </summary>
        /// <param name="fileName">Path to target file.</param>
        public void Save(string fileName)
        {
            document.Save(fileName);
        }

        /// <summary>
        /// Saves the rendered data in the specified stream.
        /// </summary>
        /// <param name="stream">Target stream.</param>
        public void Save(Stream stream)
        {
            document.Save(stream);
        }


        /// <summary>
        /// For example 96 units become 72 points.
        /// </summary>
        private double ToPdfUnits(double value)
        {
            // 1 Pdf unit = 1/72 in
            // 1 WPF unit = 1/96 in
            return (value / 96) * 72;
        }

        private Size ToPdfUnits(Size value)
        {
            return new Size(
                GraphicsUnit.WpfPoint.Convert(value.Width, GraphicsUnit.Point),
                GraphicsUnit.WpfPoint.Convert(value.Height, GraphicsUnit.Point));
        }

        private Rect ToPdfUnits(Rect value)
        {
            // 1 Pdf unit = 1/72 in
            // 1 WPF unit = 1/96 in
            return new Rect(
                (value.X / 96) * 72,
                (value.Y / 96) * 72,
                (value.Width / 96) * 72,
                (value.Height / 96) * 72);
        }


        /// <summary>
        /// Allow changing the text which is about to be rendered in the report.
        /// </summary>
        public event EventHandler<TextEventArgs> PreprocessText;

        /// <summary>
        /// Raises the PreprocessText event.
        /// </summary>
        /// <param name="e">A TextEventArgs that contains event data.</param>
        protected virtual void OnPreprocessText(TextEventArgs e)
        {
            if (PreprocessText != null)
            {
                PreprocessText(this, e);
            }
        }


        /// <summary>
        /// Allows changing an image before it is encoded to the PDF output.
        /// </summary>
        public event EventHandler<ImageEncodeEventArgs> EncodeImage;

        /// <summary>
        /// Raises the EncodeImage event.
        /// </summary>
        /// <param name="e">A ImageEncodeEventArgs that contains event data.</param>
        protected virtual void OnEncodeImage(ImageEncodeEventArgs e)
        {
            if (EncodeImage != null)
            {
                EncodeImage(this, e);
            }
        }


        /// <summary>
        /// Allow handling rendering of custom Silverlight elements.
        /// </summary>
        public event EventHandler<RenderElementEventArgs> RenderElement;

        /// <summary>
        /// Raises the RenderElement event.
        /// </summary>
        /// <param name="e">A RenderElementEventArgs that contains event data.</param>
        protected virtual void OnRenderElement(RenderElementEventArgs e)
        {
            if (RenderElement != null)
            {
                RenderElement(this, e);
            }
        }


        private double translatex;
        private double translatey;
        /// <summary>
        /// Shared text event data, created once per target.
        /// </summary>
        private TextEventArgs args;

        /// <summary>
        /// Called only while JPEG encoding is on. A null Result comes from the subscriber, or from
        /// having no subscriber at all.
        /// </summary>
        private byte[] OnJpegEncode(ImageSource image)
        {
            ImageEncodeEventArgs e = new ImageEncodeEventArgs(image);
            OnEncodeImage(e);
            return e.Result;
        }

        /// <summary>
        /// Gets a value indicating whether is image jpeg encoded.
        /// </summary>
        /// <value><c>true</c> if is image jpeg encoded; otherwise, <c>false</c>.</value>
        public bool UseJpegEncoding
        {
            get
            {
                return document.UseJpegEncoding;
            }
            set
            {
                // The setter never assigns document.UseJpegEncoding itself; it only adds or
                // removes the handler. The early return guards against subscribing twice.
                if (document.UseJpegEncoding == value)
                    return;

                if (value)
                    document.JpegEncode += OnJpegEncode;
                else
                    document.JpegEncode -= OnJpegEncode;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether WriteImageMask flag 
        /// in image XObject is set.
        /// </summary>
        public bool WriteImageMask
        {
            get
            {
                return document.WriteImageMask;
            }
            set
            {
                document.WriteImageMask = value;
            }
        }

        private PdfDocument document;
    }
}
