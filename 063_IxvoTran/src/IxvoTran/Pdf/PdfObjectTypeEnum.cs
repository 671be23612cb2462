namespace IxvoTran.Pdf
{
	/// <summary>
	/// Defines the possible types of PDF objects. Joined from the Silverlight copy in 150
	/// (IxvoTran.Pdf.Silverlight.PdfObjectTypeEnum); Path, Operator, CMap and EmbeddedFile are the
	/// kinds this library's objects add.
	/// </summary>
	public enum PdfObjectTypeEnum
	{
		Catalog = 1,
		PagesRoot = 2,
		Page = 3,
		GraphicsState = 4,
		Font = 5,
		Pattern = 6,
		Shading = 7,
		SampledFunction = 8,
		FontDescription = 9,
		Object = 10,
		Rect = 11,
		Image = 12,
		ImageHolder = 13,
		Text = 14,
		Hyperlink = 15,
		Path = 16,
		Operator = 17,
		CMap = 18,
		EmbeddedFile = 19
	}
}
