/*
 * Supplies a Barcode whose constructor, both Draw overloads and Measure all do nothing, so it
 * leaves any canvas it is given untouched.
 */
namespace A
{
    using System.Windows;
    using IxvoTran.Barcodes;

    internal class BlankBarcode : Barcode
    {
        public BlankBarcode()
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
