namespace IxvoTran.Reporting.WinForms
{
	/// <summary>
	/// Specifies how many pages the report canvas shows side by side.
	/// </summary>
	internal enum PageLayout
	{
		/// <summary>One page at a time.</summary>
		One,
		/// <summary>Two pages in a row.</summary>
		Two,
		/// <summary>Four pages, two rows of two.</summary>
		Two2,
		/// <summary>Six pages, two rows of three.</summary>
		Three
	}
}
