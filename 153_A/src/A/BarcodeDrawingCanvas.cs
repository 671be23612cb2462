/*
 * Draws barcode bars and captions into a WPF DrawingContext on behalf of the barcode library,
 * which calls DrawRect, DrawChar and DrawString through the BarcodeCanvas contract. The
 * constructor reads the barcode's measure unit once and caches the size of one WPF point and one
 * millimeter in that unit. Rectangles are filled with the barcode's foreground. Text goes through
 * CreateFormattedText, which is shared by the drawing path and the static MeasureText, so measured
 * and drawn text use the same typeface and size.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

using IxvoTran.Barcodes;
using IxvoTran.Reporting.Wpf;
using Barcode = IxvoTran.Reporting.Wpf.Barcode;

namespace A
{
class BarcodeDrawingCanvas : BarcodeCanvas
{
    /// <summary>
    /// Built once for all instances; freezing makes it immutable and usable from any thread.
    /// </summary>
    private static Pen transparentPen;
    private DrawingContext drawingContext;
    private Barcode barcode;

    /// <summary>
    /// Both factors come from GraphicsUnit.Convert(1f, unit), so they are the report-unit size of
    /// one point and of one millimeter.
    /// </summary>
    private double pointUnit;
    private double millimeterUnit;

    static BarcodeDrawingCanvas()
    {
        transparentPen = new Pen(Brushes.Transparent, 0);
        transparentPen.Freeze();
    }

    public BarcodeDrawingCanvas(DrawingContext dc, Barcode barcode)
    {
        drawingContext = dc;
        this.barcode = barcode;

        GraphicsUnit unit = Report.GetMeasureUnit(barcode);
        pointUnit = GraphicsUnit.WpfPoint.Convert(1f, unit);
        millimeterUnit = GraphicsUnit.Millimeter.Convert(1f, unit);
    }

    public void DrawRect(double x, double y, double w, double h)
    {
        // Widens and heightens every rectangle by an eighth of a point in report units, so
        // rectangles placed edge to edge overlap by that amount.
        w += pointUnit / 8;
        h += pointUnit / 8;

        // A zero-width transparent pen means only the fill is visible.
        drawingContext.DrawRectangle(barcode.Foreground, new Pen(Brushes.Transparent, 0),
            new Rect((float)x, (float)y, (float)w, (float)h));
    }

    public void DrawChar(double x, double y, char c)
    {
        // The character is centered horizontally on x, with its top at y.
        DrawText(drawingContext, c.ToString(), barcode, barcode.Foreground, new Point(x, y),
            TextAlignment.Center, AlignmentY.Top);
    }

    public void DrawString(double x, double y, string s)
    {
        DrawText(drawingContext, s, barcode, barcode.Foreground, new Point(x, y),
            TextAlignment.Center, AlignmentY.Top);
    }

    private static void DrawText(DrawingContext context, string text, Barcode owner, Brush brush,
        Point location, TextAlignment alignment, AlignmentY verticalAlignment)
    {
        // Passing double.MaxValue for both limits leaves the width unbounded.
        FormattedText formatted = CreateFormattedText(text, owner, brush,
            double.MaxValue, double.MaxValue);

        Point pos = location;

        // Location is the anchor point; each case moves the top-left drawing origin to match. Top
        // keeps y as is.
        switch (verticalAlignment)
        {
            case (AlignmentY.Top):
                pos.Y = location.Y;
                break;
            case AlignmentY.Center:
                pos.Y = location.Y - formatted.Height/2;
                break;
            case AlignmentY.Bottom:
                pos.Y = location.Y - formatted.Height;
                break;
        }

        switch (alignment)
        {
            case System.Windows.TextAlignment.Left:
                pos.X = location.X;
                break;
            case System.Windows.TextAlignment.Center:
                // With a text width of 20 and x = 50, the text starts at 40 and ends at 70.
                pos.X = location.X - formatted.Width/2;
                break;
            case System.Windows.TextAlignment.Right:
                pos.X = location.X - formatted.Width;
                break;
        }

        context.DrawText(formatted, pos);
    }

    public static Size MeasureText(string text, Barcode owner, double maxWidth, double maxHeight)
    {
        // The brush has no effect on size, so a fixed one is used.
        FormattedText formatted = CreateFormattedText(text, owner, Brushes.Black, maxWidth, maxHeight);
        formatted.TextAlignment = TextAlignment.Left;

        return new Size(formatted.Width, formatted.Height);
    }

    private static FormattedText CreateFormattedText(string text, Barcode owner, Brush brush,
        double maxWidth, double maxHeight)
    {
        Typeface TFace = new Typeface(owner.FontFamily, owner.FontStyle,
            owner.FontWeight, System.Windows.FontStretches.Normal);

        FormattedText formatted = new FormattedText(text, CultureInfo.CurrentCulture,
            System.Windows.FlowDirection.LeftToRight, TFace,
            owner.FontSize, brush);

        // The draw call passes double.MaxValue, which means no width limit.
        if (maxWidth > 0 && maxWidth < double.MaxValue)
        {
            // Applied only for a positive, finite limit, which lets the text wrap to that width.
            formatted.MaxTextWidth = maxWidth;
        }

        if (maxHeight > 0)
        {
            // Height minus Extent is the part of the line box without ink, so the height limit
            // counts inked height and the line spacing is added back on top.
            double extraHeight = formatted.Height - formatted.Extent;
            formatted.MaxTextHeight = maxHeight + extraHeight;
        }

        return formatted;
    }

    public double MillimeterToPixelPos(double millimeter)
    {
        // The result is linear in the input: with a factor of 2, 5 mm gives 10 report units.
        return millimeter * millimeterUnit;
    }

    public double MillimeterToPixelSize(double millimeter)
    {
        return millimeter * millimeterUnit;
    }
}
}
