using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Automation;

internal static class GeometryHelper
{
	/// <summary>
	/// Checks if a point is not initialized i.e. it has non-numerical coordinates.
	/// </summary>
	internal static bool IsNaNPoint(Point pt)
	{
		// NaN marks a point not yet set, so a NaN in either coordinate counts as uninitialized.
		if (double.IsNaN(pt.X) || double.IsNaN(pt.Y))
			return true;
		else
			return false;
	}

	/// <summary>
	/// Checks if a rect is considered non existing.
	/// </summary>
	internal static bool IsEmptyRect(Rect bounds)
	{
		// A rect counts as missing only when it is Empty or both width and height are zero; a
		// zero-width line with height still counts.
		if (bounds.IsEmpty)
			return true;
		else if (bounds.Width == 0)
			if (bounds.Height == 0)
				return true;

		return false;
	}

	/// <summary>
	/// Calculates the length and the angle of a line given with two points.
	/// </summary>
	/// <param name="start">The start of the line.</param>
	/// <param name="finish">The end of the line.</param>
	/// <param name="angleFromStartToFinish">The angle to be calculated.</param>
	/// <param name="length">The length to be calculated.</param>
	internal static void ComputeAngleAndLength(Point start, Point finish, ref double angleFromStartToFinish, ref double length)
	{
		// Equal points would give 0/0 in the angle; they return length 0 and angle 0 instead.
		if (start == finish)
		{
			angleFromStartToFinish = 0;
			length = 0;
			return;
		}

		double dx = finish.X - start.X;
		double dy = finish.Y - start.Y;

		// Length
		length = Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));

		// Angle
		angleFromStartToFinish = Math.Atan(-dy  /  dx ) * 180 / Math.PI;

		// Atan only covers -90..90 degrees, so a leftward line gets 180 added; (-1,0) gives 0 +
		// 180 = 180.
		if (dx < 0)
			angleFromStartToFinish += 180;
	}

	internal static Color GetPixelColor(BitmapSource bitmap, int x, int y)
	{
		Color clr;

		// Rounds bits up to whole bytes: 32 bpp gives 4 and 24 bpp gives 3.
		int bytesPerPixel = (bitmap.Format.BitsPerPixel + 7) / 8;
		byte[] pixel = new byte[bytesPerPixel];

		// Extract pixel    
		Int32Rect area = new Int32Rect(x, y, 1, 1);
		bitmap.CopyPixels(area, pixel, bytesPerPixel, 0);
		// Only the Bgra32 and Bgr32 byte orders are decoded; every other format returns black.
		if (bitmap.Format == PixelFormats.Bgra32) 
			clr = Color.FromArgb(pixel[3], pixel[2], pixel[1], pixel[0]);
		else if(bitmap.Format == PixelFormats.Bgr32)
			clr = Color.FromRgb(pixel[2], pixel[1], pixel[0]);
		else 
			clr = Colors.Black;

		return clr;
	}
}
