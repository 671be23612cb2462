using System;
using IxvoTran.Barcodes;
using Xunit;

namespace IxvoTran.Barcodes.Tests
{
	public class BarcodeTests
	{
		// 0.33 mm modules come out 3 pixels wide, QR's 1 mm modules 9 pixels.
		const double PixelsPerMm = 3 / 0.33;

		static string DrawAndDecode(Barcode barcode)
		{
			using (var measure = new BitmapCanvas(1, 1, PixelsPerMm))
				barcode.Measure(measure);
			using (var canvas = new BitmapCanvas((int)barcode.DesiredWidth + 1, (int)barcode.DesiredHeight + 40, PixelsPerMm))
			{
				barcode.Draw(canvas);
				return canvas.Decode();
			}
		}

		[Theory]
		[InlineData(BarcodeFormat.EAN13, "590123412345", "EAN-13:5901234123457")]
		[InlineData(BarcodeFormat.EAN8, "9638507", "EAN-8:96385074")]
		[InlineData(BarcodeFormat.UPCA, "03600029145", "EAN-13:0036000291452")]
		// zbarimg reports UPC-E expanded to its EAN-13 form.
		[InlineData(BarcodeFormat.UPCE, "0425261", "EAN-13:0042100005264")]
		[InlineData(BarcodeFormat.Code128, "Ab-12345678x9", "CODE-128:Ab-12345678x9")]
		public void LinearBarcodeDrawsWhatAScannerReads(BarcodeFormat format, string content, string expected)
		{
			Assert.Equal(expected, DrawAndDecode(new Barcode1D(content, format)));
		}

		[Theory]
		[InlineData("0123456789012345", CorrectionLevel.L)]
		[InlineData("HELLO WORLD $%*+-./:", CorrectionLevel.Q)]
		[InlineData("Grüße, barcodes! 1234567890 abcdefghijklmnopqrstuvwxyz ABCDEFGHIJKLMNOPQRSTUVWXYZ 1234567890 abcdefghijklmnopqrstuvwxyz ABCDEFGHIJKLMNOPQRSTUVWXYZ", CorrectionLevel.M)]
		[InlineData("Grüße", CorrectionLevel.H)]
		public void QRCodeDrawsWhatAScannerReads(string content, CorrectionLevel level)
		{
			Assert.Equal("QR-Code:" + content, DrawAndDecode(new BarcodeQR(content, level)));
		}

		[Fact]
		public void LargestQRVersionStillReads()
		{
			// 2900 bytes need version 40 at level L: seven alignment rows, 25 blocks in two groups.
			string content = new string('x', 2900);
			var barcode = new BarcodeQR(content, CorrectionLevel.L);
			using (var measure = new BitmapCanvas(1, 1, 4))
				barcode.Measure(measure);
			Assert.Equal(177 + 8, barcode.DesiredWidth / 4);
			using (var canvas = new BitmapCanvas(185 * 4, 185 * 4, 4))
			{
				barcode.Draw(canvas);
				Assert.Equal("QR-Code:" + content, canvas.Decode());
			}
		}

		[Fact]
		public void SizedDrawFitsTheBox()
		{
			// Box sizes are in millimetres: QR is centred in the smaller side, the linear code
			// scaled to the width.
			var qr = new BarcodeQR("SIZED", CorrectionLevel.M);
			using (var canvas = new BitmapCanvas(400, 300, 1))
			{
				qr.Draw(canvas, 400, 300);
				Assert.Equal("QR-Code:SIZED", canvas.Decode());
			}

			var ean = new Barcode1D("400638133393", BarcodeFormat.EAN13);
			using (var canvas = new BitmapCanvas(600, 200, 4))
			{
				ean.Draw(canvas, 150, 40);
				Assert.Equal("EAN-13:4006381333931", canvas.Decode());
			}
		}

		[Theory]
		[InlineData(BarcodeFormat.EAN13, "59012341234")]
		[InlineData(BarcodeFormat.UPCA, "0360002914A")]
		public void LinearBarcodeRefusesBadContent(BarcodeFormat format, string content)
		{
			Assert.Throws<ArgumentException>(() => new Barcode1D(content, format));
		}

		[Fact]
		public void QRCodeTooLongForVersion40DrawsNothing()
		{
			var barcode = new BarcodeQR(new string('x', 1300), CorrectionLevel.H);
			using (var canvas = new BitmapCanvas(10, 10, 1))
			{
				barcode.Measure(canvas);
				barcode.Draw(canvas);
				Assert.Equal(0, barcode.DesiredWidth);
				Assert.Equal(0, canvas.Rects);
			}
		}
	}
}
