/*
 * Barcode whose drawing and measuring methods do nothing, so it renders as empty.
 */
using IxvoTran.Barcodes;

namespace A
{
class EmptyBarcode : Barcode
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
}
