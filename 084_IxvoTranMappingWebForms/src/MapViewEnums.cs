namespace IxvoTran.Mapping.WebForms
{
	using System.Web.UI;
	using IxvoTran.Mapping;

	/// <summary>
	/// Encapsulates the maps supported by MfMap2D.js.
	/// </summary>
	public enum ClientSideMode
	{
		/// <summary>
		/// Use when GdiMap or creatng a map of custom type.
		/// </summary>
		GdiMap = 0,

		/// <summary>
		/// Use when SlippyTiles.
		/// </summary>
		SlippyTiles = 1
	}

	/// <summary>
	///  Encapsulates mouse button codes.
	/// </summary>
	public enum MouseButton
	{
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		//
		// Summary:
		//     The left mouse button.
		Left = 1048576,
		//
		// Summary:
		//     The right mouse button.
		Right = 2097152,
		//
		// Summary:
		//     The middle mouse button.
		Middle = 4194304,
		//
		// Summary:
		//     The first XBUTTON.
		XButton1 = 8388608,
		//
		// Summary:
		//     The second XBUTTON.
		XButton2 = 16777216,
	}
}
