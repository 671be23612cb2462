using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines rotation angles allowed for tabs of page info object.
	/// </summary>
	public enum TabRotation
	{
		/// <summary>
		/// Text is displayed horizontally.
		/// </summary>
		None = 0,

		/// <summary>
		/// Text is displayed vertically with all letters rotated
		/// clockwise by 90 degrees.
		/// </summary>
		Clockwise = 1,

		/// <summary>
		/// Text is displayed vertically with all letters rotated
		/// counterclockwise by 90 degrees.
		/// </summary>
		Counterclockwise = 2
	}
}
