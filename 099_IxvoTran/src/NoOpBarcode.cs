/*
 * A barcode whose drawing and measuring overrides all do nothing.
 */
using IxvoTran.Barcodes;

class NoOpBarcode : Barcode
{
	public override void Draw(BarcodeCanvas g) 
	{
	}

	public override void Draw(BarcodeCanvas g, double x, double y) 
	{
	}

	public override void Measure(BarcodeCanvas g) 
	{
	}
}
