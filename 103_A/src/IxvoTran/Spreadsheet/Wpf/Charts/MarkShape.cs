using System.Windows;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	/// <summary>
	/// Defines the shape of a chart mark.
	/// </summary>
	public enum MarkShape
	{
		/// <summary>
		/// The mark is displayed as circle.
		/// </summary>
		Circle,

		/// <summary>
		/// The mark is displayed as rhombus.
		/// </summary>
		Rhombus,

		/// <summary>
		/// The mark is displayed as a square.
		/// </summary>
		Square,

		/// <summary>
		/// The mark is displayed as a triangle.
		/// </summary>
		Triangle,

		/// <summary>
		/// The mark is displayed as a cross.
		/// </summary>
		Cross,

		/// <summary>
		/// The mark is displayed as an upside-down triangle.
		/// </summary>
		InvertedTriangle,

		/// <summary>
		/// The mark is displayed as a star.
		/// </summary>
		Star,

		/// <summary>
		/// The mark is displayed as a short horizontal line.
		/// </summary>
		HorStick,

		/// <summary>
		/// The mark is displayed as a short vertical line.
		/// </summary>
		VertStick,

		/// <summary>
		/// The mark is displayed as a plus sign.
		/// </summary>
		Plus,
	}
}
