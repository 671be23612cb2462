/*
 * A Barcode whose drawing and measuring methods are empty, so using it draws nothing on the
 * canvas.
 */
using IxvoTran.Barcodes;

namespace IxvoTran.Diagramming.Wpf
{
    class InvalidCode : Barcode
    {
        public override void Draw(BarcodeCanvas canvas)
        {
        }

        public override void Draw(BarcodeCanvas canvas, double width, double height)
        {
        }

        public override void Measure(BarcodeCanvas canvas)
        {
        }

        public InvalidCode() : base()
        {
        }
    }
}
