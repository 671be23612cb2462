using System;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies the orientation of a report page. The first members match
	/// IxvoTran.Pdf.PageOrientation, with Unspecified where that has Auto.
	/// </summary>
	public enum PageOrientation
	{
		/// <summary>
		/// The page is taller than wide.
		/// </summary>
		Portrait,
		/// <summary>
		/// The page is wider than tall.
		/// </summary>
		Landscape,
		/// <summary>
		/// The page takes the orientation given to the layout of the report.
		/// </summary>
		Unspecified,
		/// <summary>
		/// A landscape page whose orientation comes from the report's default.
		/// </summary>
		InheritedLandscape
	}
}
