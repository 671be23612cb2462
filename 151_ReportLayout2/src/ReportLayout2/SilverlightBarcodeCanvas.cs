/*
 * Draws barcode bars as Rectangle children and characters as TextBlock children of a Silverlight
 * Canvas. Bar coordinates are cut to whole numbers and then shifted back by the fractional part of
 * the canvas origin. Text is measured and drawn with the barcode's font settings, and conversion
 * factors come from the item's measure unit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using IxvoTran.Reporting.Silverlight;

namespace ReportLayout2
{
	class SilverlightBarcodeCanvas : IxvoTran.Barcodes.BarcodeCanvas
	{
		Barcode barcode;
		double distPixel;
		double distMM;
		double xdiff, ydiff;
		Canvas canvas;

		public SilverlightBarcodeCanvas(Canvas canvas, Barcode item, double x, double y)
		{
			this.canvas = canvas;
			this.barcode = item;

			// This is the fractional part of the origin; for example, x=10.4 gives xdiff 0.4.
			xdiff = x - (int)x;
			ydiff = y - (int)y;

			var u = Report.GetMeasureUnit(item);
			distPixel = GraphicsUnit.WpfPoint.Convert(1, u);
			distMM = GraphicsUnit.Millimeter.Convert(1, u);
		}


		public void DrawRect(double x, double y, double w, double h)
		{
			// One eighth of a WPF point, in item units, is added before truncation. For example,
			// x=3.7 and w=2.0 give _x 3 and _w 2, drawn at 3 minus xdiff.
			w += distPixel / 8;
			h += distPixel / 8;
			int _x = (int)x;
			int _y = (int)y;
			int _w = (int)(x + w) - _x;
			int _h = (int)(y + h) - _y;
			var element = new Rectangle();
			element.Fill = barcode.Foreground;
			element.Width = _w;
			element.Height = _h;
			canvas.Children.Add(element);
			Canvas.SetLeft(element, _x - xdiff);
			Canvas.SetTop(element, _y - ydiff);
		}

		public void DrawChar(double x, double y, char c)
		{
			// The zero-size bounds leave MaxWidth and MaxHeight unset, and the character is
			// centered.
			DrawTextBlock(canvas, c.ToString(), barcode, barcode.Foreground, new Rect(x, y, 0, 0), true);
		}

		internal static void DrawTextBlock(
			Canvas canvas, string text, Barcode barcode,
			Brush fontBrush, Rect bounds, bool centerText)
		{
			TextBlock t = CreateTextBlock(text, barcode, bounds.Width, bounds.Height);

			if (centerText)
				t.TextAlignment = TextAlignment.Center;

			canvas.Children.Add(t);
			Canvas.SetLeft(t, bounds.X);
			Canvas.SetTop(t, bounds.Y);
		}

		public static Size MeasureString(string text, Barcode barcode, double maxWidth, double maxHeight)
		{
			var t = CreateTextBlock(text, barcode, maxWidth, maxHeight);

			t.TextAlignment = TextAlignment.Left;

			// A limit of zero or less becomes infinity, the same as in CreateTextBlock.
			t.Measure(new Size(
				maxWidth > 0 ? maxWidth : double.PositiveInfinity,
				maxHeight > 0 ? maxHeight : double.PositiveInfinity));

			// If a desired dimension is zero, ActualWidth or ActualHeight is used in its place.
			return t.DesiredSize.Width > 0 ? new Size(t.DesiredSize.Width, t.DesiredSize.Height > 0 ? t.DesiredSize.Height : t.ActualHeight)
				: new Size(t.ActualWidth, t.DesiredSize.Height > 0 ? t.DesiredSize.Height: t.ActualHeight);
		}

		static TextBlock CreateTextBlock(string text, Barcode barcode, double maxWidth, double maxHeight)
		{
			TextBlock t = new TextBlock();

			t.Text = text;

			t.FlowDirection = System.Windows.FlowDirection.LeftToRight;

			t.FontFamily = barcode.FontFamily;
			t.FontSize = barcode.FontSize;
			t.FontStyle = barcode.FontStyle;
			t.FontWeight = barcode.FontWeight;

			if (maxWidth > 0)
				t.MaxWidth = maxWidth;
			if (maxHeight > 0)
				t.MaxHeight = maxHeight;

			return t;
		}

		public double MillimeterToPixelPos(double x)
		{
			// The position and size conversions both multiply by the same millimeter factor.
			return x * distMM;
		}

		public double MillimeterToPixelSize(double x)
		{
			return x * distMM;
		}
	}
}
