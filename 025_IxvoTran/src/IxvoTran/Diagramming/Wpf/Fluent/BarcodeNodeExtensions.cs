using IxvoTran.Barcodes;

namespace IxvoTran.Diagramming.Wpf.Fluent
{
    using System.Windows.Media;

    /// <summary>
    /// Provides extension methods for the barcode node.
    /// </summary>
    public static class BarcodeNodeExtensions
    {
        /// <summary>
        /// Gets or sets the barcode data in text format.
        /// </summary>
        public static T Content<T>(this T barcodeNode, string value) where T : IxvoTran.Diagramming.Wpf.BarcodeNode
        {
            // The text is assigned as it is. This helper does not check it against the chosen
            // Format.
            barcodeNode.Content = value;
            return barcodeNode;
        }

        /// <summary>
        /// Gets or sets the type of the barcode as defined in IxvoTran.Barcodes.BarcodeFormat.
        /// </summary>
        public static T Format<T>(this T barcodeNode, IxvoTran.Barcodes.BarcodeFormat value) where T : IxvoTran.Diagramming.Wpf.BarcodeNode
        {
            // Format and Content are set by separate helpers, so either order compiles. Any check
            // between them belongs to the node's properties.
            barcodeNode.Format = value;
            return barcodeNode;
        }

        /// <summary>
        /// Gets or sets the correction level of the QR barcode.
        /// </summary>
        public static T QRCorrectionLevel<T>(this T barcodeNode, IxvoTran.Barcodes.CorrectionLevel value) where T : IxvoTran.Diagramming.Wpf.BarcodeNode
        {
            // This sets only the QR correction level property.
            barcodeNode.QRCorrectionLevel = value;
            return barcodeNode;
        }

        /// <summary>
        /// Gets or sets the barcode color.
        /// </summary>
        public static T BarColor<T>(this T barcodeNode, Color value) where T : IxvoTran.Diagramming.Wpf.BarcodeNode
        {
            // This property takes a Color rather than a Brush, so no brush is created here.
            barcodeNode.BarColor = value;
            return barcodeNode;
        }
    }
}
