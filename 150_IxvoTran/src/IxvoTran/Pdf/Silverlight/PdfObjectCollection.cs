using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// Represents a collection of PdfObject instances.
    /// </summary>
    public class PdfObjectCollection : PdfObjectCollectionT<PdfObject>
    {
        /// <summary>
        /// Initializes a new instance of the PdfObjectCollection class.
        /// </summary>
        public PdfObjectCollection()
        {
        }
    }
}
