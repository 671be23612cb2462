using System;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies on which pages an item of a page header or footer is shown.
	/// </summary>
	[Flags]
	public enum PageSectionVisibility
	{
		/// <summary>
		/// The item is shown on the first page.
		/// </summary>
		FirstPage = 1,
		/// <summary>
		/// The item is shown on even pages.
		/// </summary>
		EvenPages = 2,
		/// <summary>
		/// The item is shown on odd pages.
		/// </summary>
		OddPages = 4,
		/// <summary>
		/// The item is shown on the last page.
		/// </summary>
		LastPage = 8,
		/// <summary>
		/// The item is shown on all pages.
		/// </summary>
		AllPages = FirstPage | EvenPages | OddPages | LastPage
	}
}
