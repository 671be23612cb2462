namespace IxvoTran.Pdf.Silverlight
{
    /// <summary>
    /// This interface is implemented by all PDF page objects. 
    /// Provides functions for PDF stream generation.
    /// </summary>
    public interface IPdfSaver
    {
        /// <summary>
        /// Each page object writes its own PDF objects through the given writer.
        /// </summary>
        void Save(PDFWriter writer);
    }
}
