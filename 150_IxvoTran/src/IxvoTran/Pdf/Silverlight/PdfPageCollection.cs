using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// Represents a collection of PdfPage instances.
    /// </summary>
    public class PdfPageCollection : PdfObjectCollectionT<PdfPage>
    {
        /// <summary>
        /// Initializes a new instance of the PdfPageCollection class.
        /// </summary>
        public PdfPageCollection()
        {
        }
        /// <summary>
        /// Page at index
        /// </summary>
        public PdfObject this[int index] {
            // Ordered by dictionary enumeration, not by ID, and a new list is built on every
            // access.
            get {
                // Throws ArgumentOutOfRangeException when index is negative or not less than
                // Count.
                return Values[index];
            }
        }

    }
}
