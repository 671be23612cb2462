namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies the kind of target of a hyperlink.
	/// </summary>
	public enum HyperlinkType
	{
		/// <summary>
		/// A web address.
		/// </summary>
		Url,

		/// <summary>
		/// An e-mail address (mailto:), with the subject as the sub-target.
		/// </summary>
		Email,

		/// <summary>
		/// A file, with an optional location inside it as the sub-target.
		/// </summary>
		File,

		/// <summary>
		/// A cell or a named range in the current workbook.
		/// </summary>
		CellReference,

		/// <summary>The name the importers, exporters and functions use for <see cref="Url"/>.</summary>
		WebAddress = Url,
		/// <summary>The name the HYPERLINK function uses for <see cref="Url"/>.</summary>
		WebPage = Url,
		/// <summary>The name the importers and exporters use for <see cref="Email"/>.</summary>
		EmailAddress = Email,
		/// <summary>The name the importers, exporters and functions use for <see cref="File"/>.</summary>
		ExistingFile = File,
		/// <summary>The name the importers, exporters and selection use for <see cref="CellReference"/>.</summary>
		CurrentWorkbook = CellReference
	}
}
