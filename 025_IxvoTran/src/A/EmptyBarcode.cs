/*
 * A Barcode whose Draw and Measure overrides all do nothing, so it renders no bars and sets no
 * size.
 */
using System;
using IxvoTran.Barcodes;

namespace A
{
    internal class EmptyBarcode : Barcode
    {
        public EmptyBarcode()
        {
        }

        #region Barcode

        public override void Draw(BarcodeCanvas canvas)
        {
        }

        public override void Draw(BarcodeCanvas canvas, Double width, Double height)
        {
        }

        public override void Measure(BarcodeCanvas canvas)
        {
        }

        #endregion
    }
}
