using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines different styles for table node appearance.
	/// </summary>
	public enum TableStyle
	{
		/// <summary>
		/// Table is displayed as a rectangle - normal, non-rounded corners.
		/// </summary>
		Rectangle,

		/// <summary>
		/// Table is displayed as a rectangle with rounded corners.
		/// </summary>
		RoundedRectangle
	}
}
