using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using IxvoTran.Barcodes;

namespace IxvoTran.Barcodes.Tests
{
	/// <summary>
	/// Draws a barcode with GDI+ onto a white bitmap, in pixels, and reads it back with zbarimg.
	/// </summary>
	class BitmapCanvas : BarcodeCanvas, IDisposable
	{
		readonly double pixelsPerMm;
		readonly Graphics graphics;
		readonly Font font = new Font(FontFamily.GenericSansSerif, 10, GraphicsUnit.Pixel);
		public readonly Bitmap Bitmap;
		public int Rects;

		public BitmapCanvas(int width, int height, double pixelsPerMm)
		{
			this.pixelsPerMm = pixelsPerMm;
			Bitmap = new Bitmap(width, height);
			graphics = Graphics.FromImage(Bitmap);
			graphics.Clear(Color.White);
		}

		public void DrawRect(double x, double y, double w, double h)
		{
			Rects++;
			int left = (int)Math.Round(x), top = (int)Math.Round(y);
			graphics.FillRectangle(Brushes.Black, left, top, (int)Math.Round(x + w) - left, (int)Math.Round(y + h) - top);
		}

		public void DrawChar(double x, double y, char c)
		{
			DrawString(x, y, c.ToString());
		}

		public void DrawString(double x, double y, string s)
		{
			graphics.DrawString(s, font, Brushes.Black, (float)x, (float)y, new StringFormat { Alignment = StringAlignment.Center });
		}

		public double MillimeterToUnitPos(double millimeters)
		{
			return millimeters * pixelsPerMm;
		}

		public double MillimeterToUnitSize(double millimeters)
		{
			return millimeters * pixelsPerMm;
		}

		/// <summary>
		/// Saves the picture and returns zbarimg's lines, each "SYMBOLOGY:text".
		/// </summary>
		public string Decode()
		{
			graphics.Flush();
			string file = Path.Combine(Path.GetTempPath(), "barcode-" + Guid.NewGuid().ToString("N") + ".png");
			Bitmap.Save(file, ImageFormat.Png);
			try
			{
				var info = new ProcessStartInfo("zbarimg", "-q \"" + file + "\"")
				{
					UseShellExecute = false,
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					StandardOutputEncoding = System.Text.Encoding.UTF8
				};
				using (var process = Process.Start(info))
				{
					process.StandardError.ReadToEndAsync();
					string output = process.StandardOutput.ReadToEnd();
					process.WaitForExit();
					return output.TrimEnd('\n');
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		public void Dispose()
		{
			graphics.Dispose();
			Bitmap.Dispose();
			font.Dispose();
		}
	}
}
