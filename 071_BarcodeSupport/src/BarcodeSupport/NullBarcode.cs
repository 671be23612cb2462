/*
 * Provides a barcode whose draw and measure overloads do nothing, so BarcodeLabel can keep
 * rendering after barcode construction throws.
 */
using IxvoTran.Barcodes;

namespace BarcodeSupport
{
	class NullBarcode : Barcode
	{
		public NullBarcode() : base()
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
}
