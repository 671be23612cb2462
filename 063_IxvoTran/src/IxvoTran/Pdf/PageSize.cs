namespace IxvoTran.Pdf
{
	/// <summary>
	/// Defines common page size identifiers. The paper sizes are those of the Silverlight copy in
	/// 150; Auto, Custom, Default and Scaling give no paper size: the page takes the size of the
	/// rectangle it is created with, and PdfGraphics.PageSize reports the document rectangle.
	/// </summary>
	public enum PageSize
	{
		Letter,
		Note,
		Legal,
		A0,
		A1,
		A2,
		A3,
		A4,
		A5,
		A6,
		B0,
		B1,
		B2,
		B3,
		B4,
		B5,
		Auto,
		Custom,
		Default,
		Scaling
	}
}
