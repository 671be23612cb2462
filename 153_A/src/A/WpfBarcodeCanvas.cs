/*
 * Draws barcodes onto a WPF DrawingContext through the BarcodeCanvas calls. Bars become rectangles
 * filled with the barcode's foreground and outlined by a shared invisible pen. Characters and
 * strings become FormattedText in the barcode's font, centered horizontally on x with their top at
 * y. The constructor uses GraphicsUnit.Convert and the measure unit that Report.GetMeasureUnit
 * gives for the barcode to derive one factor for a WPF point and one for a millimeter; the first
 * pads rectangles and the second scales millimeter input.
 */
namespace A
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using IxvoTran.Barcodes;

    internal class WpfBarcodeCanvas : BarcodeCanvas
    {
        private static Pen transparentPen;

        /// <summary>
        /// The pen is frozen so it is read-only and can be shared by all instances.
        /// </summary>
        static WpfBarcodeCanvas()
        {
            transparentPen = new Pen(Brushes.Transparent, 0);
            transparentPen.Freeze();
        }

        private DrawingContext drawingContext;
        private IxvoTran.Reporting.Wpf.Barcode barcode;

        private double pixelsInPoint;
        private double pixelsInMillimeter;

        public WpfBarcodeCanvas(DrawingContext dc, IxvoTran.Reporting.Wpf.Barcode barcode)
        {
            this.drawingContext = dc;
            this.barcode = barcode;

			IxvoTran.Reporting.Wpf.GraphicsUnit measureUnit =
				IxvoTran.Reporting.Wpf.Report.GetMeasureUnit(barcode);
            this.pixelsInPoint =
				IxvoTran.Reporting.Wpf.GraphicsUnit.WpfPoint.Convert(
				1, measureUnit);
            this.pixelsInMillimeter =
				IxvoTran.Reporting.Wpf.GraphicsUnit.Millimeter.Convert(
				1, measureUnit);
        }

        public void DrawRect(double x, double y, double w, double h)
        {
            // Each bar is padded by an eighth of a point on its right and bottom; with
            // pixelsInPoint 8, a 2 by 30 bar becomes 3 by 31.
            w += pixelsInPoint / 8;
            h += pixelsInPoint / 8;

            drawingContext.DrawRectangle(
                barcode.Foreground,
                transparentPen,
                new Rect((float)x, (float)y, (float)w, (float)h));
        }

        public void DrawChar(double x, double y, char c)
        {
            DrawText(drawingContext, c.ToString(), barcode, barcode.Foreground,
                new System.Windows.Point(x, y), TextAlignment.Center, AlignmentY.Top);
        }

        public void DrawString(double x, double y, string s)
        {
            DrawText(drawingContext, s, barcode, barcode.Foreground,
                new System.Windows.Point(x, y), TextAlignment.Center, AlignmentY.Top);
        }

        /// <summary>
        /// Places text relative to the anchor: with a measured width of 20 and Center alignment at
        /// x 100, drawing starts at x 90. Values outside the switched cases leave that anchor
        /// coordinate unchanged.
        /// </summary>
        private static void DrawText(DrawingContext drawingContext, string text,
            IxvoTran.Reporting.Wpf.Barcode barcode, Brush foreground,
            System.Windows.Point anchorPoint, TextAlignment alignment, AlignmentY position)
        {
            FormattedText ft = GetFormattedText(text, barcode, foreground,
                double.MaxValue, double.MaxValue);

            System.Windows.Point pt = anchorPoint;
            switch (position)
            {
                case AlignmentY.Top:
                    pt.Y = anchorPoint.Y;
                    break;
                case AlignmentY.Center:
                    pt.Y = anchorPoint.Y - ft.Height / 2;
                    break;
                case AlignmentY.Bottom:
                    pt.Y = anchorPoint.Y - ft.Height;
                    break;
            }

            switch (alignment)
            {
                case TextAlignment.Left:
                    pt.X = anchorPoint.X;
                    break;
                case TextAlignment.Center:
                    pt.X = anchorPoint.X - ft.Width / 2;
                    break;
                case TextAlignment.Right:
                    pt.X = anchorPoint.X - ft.Width;
                    break;
            }

            drawingContext.DrawText(ft, pt);
        }

        /// <summary>
        /// Measures text in the barcode font; the brush does not affect size, and a width or height
        /// limit of zero or less is not applied.
        /// </summary>
        public static System.Windows.Size MeasureText(string text,
            IxvoTran.Reporting.Wpf.Barcode barcode, double maxWidth, double maxHeight)
        {
            FormattedText ft = GetFormattedText(text, barcode,
                Brushes.Black, maxWidth, maxHeight);
            ft.TextAlignment = System.Windows.TextAlignment.Left;

            return new System.Windows.Size(ft.Width, ft.Height);
        }

        private static FormattedText GetFormattedText(string text,
            IxvoTran.Reporting.Wpf.Barcode barcode, Brush foreground,
            double maxWidth, double maxHeight)
        {
            Typeface typeface = new Typeface(
                barcode.FontFamily, barcode.FontStyle,
                barcode.FontWeight, FontStretches.Normal);

            FormattedText ft = new FormattedText(text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, typeface,
				barcode.FontSize, foreground);

            // A positive width limit makes FormattedText wrap; double.MaxValue, as DrawText
            // passes, means no width limit.
            if (maxWidth > 0 && maxWidth < double.MaxValue)
            {
                ft.MaxTextWidth = maxWidth;
            }

            if (maxHeight > 0)
            {
                // Fix roundoff error
                double descent = ft.Height - ft.Extent;
                // The height limit is raised by the line height minus the inked extent; maxHeight
                // 10 with Height 14 and Extent 11 gives 13.
                ft.MaxTextHeight = maxHeight + descent;
            }

            return ft;
        }

        /// <summary>
        /// Positions and sizes use the same factor, so a factor of 4 turns 10 mm into 40 for
        /// either.
        /// </summary>
        public double MillimeterToPixelPos(double position)
        {
            return position * this.pixelsInMillimeter;
        }

        public double MillimeterToPixelSize(double len)
        {
            return len * this.pixelsInMillimeter;
        }
    }
}
