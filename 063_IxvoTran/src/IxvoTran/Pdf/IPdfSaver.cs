namespace IxvoTran.Pdf
{
	/// <summary>
	/// Implemented by classes that can save themselves to a PDF document.
	/// </summary>
	internal interface IPdfSaver
	{
		/// <summary>
		/// Writes specific information to a PDF document using the PDF
		/// content stream operators.
		/// </summary>
		/// <param name="writer">PDF writer that stores document data.</param>
		void Save(PDFWriter writer);
	}
}
