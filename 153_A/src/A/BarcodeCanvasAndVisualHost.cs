/*
 * Draws barcodes with WPF. BarcodeDrawingCanvas implements the BarcodeCanvas drawing calls over a
 * DrawingContext, taking colour and font from the Barcode. It converts millimeter sizes into the
 * barcode's measure unit, fills bars as borderless rectangles and places text centred under an
 * anchor point. VisualHost lets a DrawingVisual be placed in a WPF layout tree as an element, and
 * EmptyBarcode is a barcode whose drawing and measuring do nothing.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;




using IxvoTran.Barcodes;

using IxvoTran.Reporting.Wpf;

using Barcode = IxvoTran.Reporting.Wpf.Barcode;


namespace A
{
    /// <summary>
    /// Barcode whose Draw and Measure overrides are empty, so using it paints and measures nothing.
    /// </summary>
    internal class EmptyBarcode : IxvoTran.Barcodes.Barcode
    {
         public EmptyBarcode()
         {
         }

         public override void Draw(BarcodeCanvas canvas)
         {
         }

         public override void Draw(BarcodeCanvas canvas, double width, double height)
         {
         }

         public override void Measure(BarcodeCanvas canvas)
         {
         }
    }
    internal class BarcodeDrawingCanvas : BarcodeCanvas
    {
        public BarcodeDrawingCanvas(DrawingContext context, Barcode barcode)
        {
            m_context = context;
            m_barcode = barcode;

            // Both factors come from GraphicsUnit.Convert into the barcode's measure unit, so
            // later coordinates multiply by them directly.
            GraphicsUnit drawUnit = Report.GetMeasureUnit(barcode);
            m_pixelsInPoint = GraphicsUnit.WpfPoint.Convert(1, drawUnit);
            m_pixelsInMilimeter = GraphicsUnit.Millimeter.Convert(1, drawUnit);
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            // Grows each rectangle by an eighth of a point on its right and bottom, so bars that
            // touch overlap slightly; if a point converts to 1.0 unit, a 2.0-wide bar is filled
            // 2.125 wide.
            w += m_pixelsInPoint / 8; h += m_pixelsInPoint / 8;
            // The shared transparent, zero-width pen draws no outline, so only the Foreground fill
            // shows.
            m_context.DrawRectangle(m_barcode.Foreground, s_transparentPen, new Rect((float)x, (float)y, (float)w, (float)h));
        }
        public void DrawChar(double x, double y, char c)
        {
            DrawText(m_context, c.ToString(), m_barcode, m_barcode.Foreground, new Point(x, y), TextAlignment.Center, AlignmentY.Top);
        }
        public void DrawString(double x, double y, string s)
        {
            DrawText(m_context, s, m_barcode, m_barcode.Foreground, new Point(x, y), TextAlignment.Center, AlignmentY.Top);
        }
        /// <summary>
        /// Treats point as an anchor and shifts the top-left origin by the measured text size; p
        /// starts as a copy of point, so alignment values without a case, such as Justify, leave
        /// that coordinate unshifted.
        /// </summary>
        private static void DrawText(DrawingContext drawingContext, string text, Barcode barcode, Brush brush, Point point, TextAlignment align, AlignmentY valign)
        {
            FormattedText formattedText = GetFormattedText(text, barcode, brush, Double.MaxValue, Double.MaxValue);
            Point p = point;
            switch (valign)
            {
                case AlignmentY.Top:
                    p.Y = point.Y;
                    break;
                case AlignmentY.Center:
                    p.Y = point.Y - formattedText.Height / 2;
                    break;
                case AlignmentY.Bottom:
                    p.Y = point.Y - formattedText.Height;
                    break;
            }
            switch (align)
            {
                case TextAlignment.Left:
                    p.X = point.X;
                    break;
                case TextAlignment.Center:
                    // With Center, text 20 wide anchored at x = 50 is drawn from x = 40.
                    p.X = point.X - formattedText.Width / 2;
                    break;
                case TextAlignment.Right:
                    p.X = point.X - formattedText.Width;
                    break;
            }
            drawingContext.DrawText(formattedText, p);
        }
        public static System.Windows.Size GetStringSize(string s, Barcode barcode, double maxWidth, double maxHeight)
        {
            // The brush is irrelevant for measuring, so black is used.
            FormattedText formattedText = GetFormattedText(s, barcode, Brushes.Black, maxWidth, maxHeight);
            formattedText.TextAlignment = TextAlignment.Left;
            return new System.Windows.Size(formattedText.Width, formattedText.Height);
        }

        private static FormattedText GetFormattedText(string text, Barcode barcode, Brush brush, double maxWidth, double maxHeight)
        {
            Typeface typeface = new Typeface(barcode.FontFamily, barcode.FontStyle, barcode.FontWeight, System.Windows.FontStretches.Normal);
            FormattedText formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, barcode.FontSize, brush);
            // Double.MaxValue and non-positive values mean no width limit; DrawText passes
            // Double.MaxValue, so text drawn there never wraps.
            if (maxWidth > 0 && maxWidth < Double.MaxValue)
            {
                formattedText.MaxTextWidth = maxWidth;
            }
            if (maxHeight > 0)
            {
                // Height minus Extent is the line height not covered by ink; adding it back lets
                // the height limit apply to ink, so text whose ink fits maxHeight is not cut.
                double offset = formattedText.Height - formattedText.Extent;
                formattedText.MaxTextHeight = maxHeight + offset;
            }
            return formattedText;
        }
        /// <summary>
        /// Position and size use the same factor; if a millimeter converts to 3.78 units, 10
        /// becomes 37.8.
        /// </summary>
        public double MillimeterToPixelPos(double v)
        {
            return v * m_pixelsInMilimeter;
        }

        public double MillimeterToPixelSize(double v)
        {
            return v * m_pixelsInMilimeter;
        }

        private DrawingContext m_context;
        private Barcode m_barcode;
        private double m_pixelsInPoint;
        private double m_pixelsInMilimeter;

        static BarcodeDrawingCanvas()
        {
            s_transparentPen = new Pen(Brushes.Transparent, 0.0);
            // A frozen pen cannot change and can be shared by every canvas, including across
            // threads.
            s_transparentPen.Freeze();
        }

        private static Pen s_transparentPen;
    }

    internal class VisualHost : FrameworkElement
    {
        public VisualHost(DrawingVisual v)
        {
            m_visual = v;
            // Registers v as this element's visual child so WPF renders and hit-tests it.
            AddVisualChild(v);
        }
        protected override Visual GetVisualChild(int index)
        {
            // Index is ignored: the only valid index is 0, matching the count of 1.
            return m_visual;
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        private DrawingVisual m_visual;
    }
}
