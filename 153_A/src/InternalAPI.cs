/*
 * Draws barcodes into a WPF DrawingContext and adapts data rows for value lookup by name.
 * DrawingCanvas works out its unit factors once in its constructor from the barcode's measure
 * unit. It then fills bars with the barcode's foreground and places text with the barcode's font
 * relative to a point. MeasureText sizes text through the same MakeFormattedText helper that
 * drawing uses, so measured and drawn text use the same font settings. VisualHost places a
 * DrawingVisual in the element tree. The two accessors read DataRowView properties or DataRow
 * columns through IValueProvider.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Barcodes;
using IxvoTran.Reporting.Wpf;
using Barcode = IxvoTran.Reporting.Wpf.Barcode;
using GraphicsUnit = IxvoTran.Reporting.Wpf.GraphicsUnit;

internal class DrawingCanvas : BarcodeCanvas
{
	private static Pen transparentPen;

	private DrawingContext dc;
	private Barcode barcode;
	private double pixPerPoint;
	private double pixPerMm;

	static DrawingCanvas()
	{
		// One frozen zero-width transparent pen is shared by every instance, so rectangles get no
		// visible outline and no pen is built per bar.
		transparentPen = new Pen(Brushes.Transparent, 0);
		transparentPen.Freeze();
	}

	public DrawingCanvas(DrawingContext dc, Barcode barcode)
	{
		this.dc = dc;
		this.barcode = barcode;

		// Both factors are the size of one point and one millimetre in the barcode's measure unit,
		// so later conversions are single multiplications.
		GraphicsUnit unit = Report.GetMeasureUnit(barcode);
		this.pixPerPoint = GraphicsUnit.WpfPoint.Convert(1, unit);
		this.pixPerMm = GraphicsUnit.Millimeter.Convert(1, unit);
	}

	public void DrawRect(double x, double y, double wd, double hi)
	{
		// Each rectangle grows by an eighth of a point in both directions; with pixPerPoint 8, a 3
		// by 40 bar is drawn 4 by 41.
		wd += pixPerPoint / 8;
        hi += pixPerPoint / 8;
		this.dc.DrawRectangle(barcode.Foreground, transparentPen, new Rect((float)x, (float)y, (float)wd, (float)hi));
	}

	public void DrawChar(double x, double y, char ch)
	{
		// Characters and strings alike are centred horizontally on x, with their top edge at y.
		DrawString(
            this.dc, 
            ch.ToString(), 
            barcode, 
            barcode.Foreground, 
            new Point(x, y), 
            TextAlignment.Center, 
            AlignmentY.Top);
	}

    public void DrawString(double x, double y, string s)
	{
		DrawString(
            this.dc, 
            s, 
            barcode, 
            barcode.Foreground, 
            new Point(x, y), 
            TextAlignment.Center, 
            AlignmentY.Top);
	}

	private static void DrawString(
        DrawingContext dc, 
        string text, 
        Barcode barcode, 
        Brush brush, 
        Point pt, 
        TextAlignment align, 
        AlignmentY valign)
	{
		// Passing double.MaxValue as the width skips the width limit in MakeFormattedText, so the
		// text does not wrap.
		FormattedText ft = MakeFormattedText(
            text, 
            barcode, 
            brush, 
            double.MaxValue, 
            double.MaxValue);

		Point ptDraw = pt;

        // With ft.Height 20 and pt.Y 50, Center draws at 40 and Bottom at 30.
        switch (valign)
		{
			case AlignmentY.Top:
				// no action
				ptDraw.Y = pt.Y;
				break;
			case AlignmentY.Center:
				ptDraw.Y = pt.Y - ft.Height / 2;
				break;
			case AlignmentY.Bottom:
				ptDraw.Y = pt.Y - ft.Height;
				break;
		}

		// With ft.Width 30 and pt.X 100, Center draws at 85 and Right at 70.
		switch (align)
		{
			case TextAlignment.Left:
				ptDraw.X = pt.X;
				break;
			case TextAlignment.Center:
				ptDraw.X = pt.X - ft.Width / 2;
				break;
			case TextAlignment.Right:
				ptDraw.X = pt.X - ft.Width;
				break;
		}

		dc.DrawText(ft, ptDraw);
	}

    public static Size MeasureText(
        string text,
        Barcode barcode,
        double maxWidth,
        double maxHeight)
    {
        var formatted = MakeFormattedText(
            text,
            barcode,
            Brushes.Black,
            maxWidth,
            maxHeight);

        formatted.TextAlignment = TextAlignment.Left;
        return new Size(formatted.Width, formatted.Height);
    }

    private static FormattedText MakeFormattedText(
        string text, 
        Barcode barcode, 
        Brush brush,
        double maxWidth,
		double maxHeight)
	{
		Typeface typeface = new Typeface(
            barcode.FontFamily, 
            barcode.FontStyle, 
            barcode.FontWeight, 
            FontStretches.Normal);

		FormattedText result = new FormattedText(
			text,
			CultureInfo.CurrentCulture,
			FlowDirection.LeftToRight,
			typeface,
			barcode.FontSize,
			brush);

        // Zero, a negative value or double.MaxValue means no width limit.
        if (maxWidth > 0 && maxWidth < double.MaxValue)
        {
            result.MaxTextWidth = maxWidth;
        }

        if (maxHeight > 0)
        {
            // Height minus Extent is the room below the ink; adding it lets the ink itself fill
            // maxHeight, for example Height 20, Extent 16, maxHeight 30 gives a limit of 34.
            double descenderHeight = result.Height - result.Extent;
            result.MaxTextHeight = maxHeight + descenderHeight;
        }

        return result;
	}

    public double MillimeterToUnitPos(double mm)
    {
        // Positions and sizes use the same factor, so with pixPerMm 2, 10 mm becomes 20 in either
        // method.
        return mm * this.pixPerMm;
    }

    public double MillimeterToUnitSize(double mm)
    {
        return mm * this.pixPerMm;
    }
}

/// <summary>
/// Hosts a drawing visual as the single visual child of an element.
/// </summary>
internal class VisualHost : FrameworkElement
{
	private DrawingVisual dv;

	public VisualHost(DrawingVisual dv)
	{
		this.dv = dv;
		// Registering dv as a visual child is required before WPF will render it through
		// GetVisualChild.
		this.AddVisualChild(dv);
	}

	protected override Visual GetVisualChild(int index)
	{
		// VisualChildrenCount is 1, so WPF only asks for index 0 and the index is not checked.
		return this.dv;
	}

    protected override int VisualChildrenCount
    {
        get { return 1; }
    }
}

internal class DataRowViewAccessor : IxvoTran.Reporting.IValueProvider
{
	private DataRowView view;

	public DataRowViewAccessor(DataRowView view)
	{
		this.view = view;
	}

	public bool Contains(string name)
	{
		// The lookup goes through the view's property descriptors, which stand for the row's
		// columns.
		return TypeDescriptor.GetProperties(this.view).Find(name, false) != null;
	}

	/// <summary>
	/// The name must exist; Contains uses the same case-sensitive lookup.
	/// </summary>
	public object GetValue(string name)
	{
		return TypeDescriptor.GetProperties(this.view)[name].GetValue(this.view);
	}
}

internal class DataRowAccessor : IxvoTran.Reporting.IValueProvider
{
	private DataRow view;

	public DataRowAccessor(DataRow view)
	{
		this.view = view;
	}

	public bool Contains(string name)
	{
		// DataColumnCollection.Contains matches column names without regard to case.
		return this.view.Table.Columns.Contains(name);
	}

	public object GetValue(string name)
	{
		// Field<object> returns null where the column holds DBNull.
		return this.view.Field<object>(name);
	}
}
