using IxvoTran.Barcodes;
using System.Drawing;

namespace IxvoTran.Diagramming.Fluent
{
    /// <summary>
    /// Provides extension methods for <see cref="BarcodeNode"/>.
    /// </summary> 
    public static class BarcodeNodeExtensions
    {
        /// <summary>
        /// Sets the <see cref="BarcodeNode.Content"/> property.
        /// </summary>
        public static T Content<T>(this T barcodeNode, string value) where T : BarcodeNode
        {
            // Content and Format are set separately; whether a given content string suits the
            // current format is decided by the BarcodeNode setters.
            barcodeNode.Content = value;
            return barcodeNode;
        }

        /// <summary>
        /// Sets the <see cref="BarcodeNode.Format"/> property.
        /// </summary>
        public static T Format<T>(this T barcodeNode, BarcodeFormat value) where T : BarcodeNode
        {
            barcodeNode.Format = value;
            return barcodeNode;
        }

        /// <summary>
        /// Sets the <see cref="BarcodeNode.QRCorrectionLevel"/> property.
        /// </summary>
        public static T QRCorrectionLevel<T>(this T barcodeNode, CorrectionLevel value) 
            where T : BarcodeNode
        {
            // Set only through this call; the value is passed through as given.
            barcodeNode.QRCorrectionLevel = value;
            return barcodeNode;
        }
        
        /// <summary>
        /// Sets the <see cref="BarcodeNode.BarColor"/> property.
        /// </summary>
        public static T BarColor<T>(this T barcodeNode, Color value) where T : BarcodeNode
        {
            barcodeNode.BarColor = value;
            return barcodeNode;
        }
    }
}
