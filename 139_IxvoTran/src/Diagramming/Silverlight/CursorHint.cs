using System.Windows.Input;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Contains cursors used for behaviors.
	/// </summary>
	internal class CursorHint
	{
		/// <summary>
		/// Cursor used when moving items. Set it to null to let the diagram use a default cursor.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/move.gif"/></para>
		/// </remarks>
		internal static Cursor Move = null;

		/// <summary>
		/// Cursor used when rotating items.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/rotate.gif"/></para>
		/// </remarks>
		internal static Cursor Rotate = Cursors.Stylus;

		/// <summary>
		/// Cursor used when resizing items horizontally.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/hsize.gif"/></para>
		/// </remarks>
		internal static Cursor HorizontalResize = Cursors.SizeWE;

		/// <summary>
		/// Cursor used when resizing items vertically.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/vsize.gif"/></para>
		/// </remarks>
		internal static Cursor VerticalResize = Cursors.SizeNS;

		/// <summary>
		/// Cursor used when resizing items diagonally.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/diagonalsize.gif"/></para>
		/// </remarks>
		internal static Cursor DiagonalResize = Cursors.SizeNS;

		/// <summary>
		/// Cursor used when resizing items diagonally on the other direction.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/ccdiagonalsize.gif"/></para>
		/// </remarks>
		internal static Cursor CounterDiagonalResize = Cursors.SizeNS;

		/// <summary>
		/// Cursor used when drawing links.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/draw_link.gif"/></para>
		/// </remarks>
		internal static Cursor DrawLink = Cursors.Hand;

		/// <summary>
		/// Cursor used when drawing or resizing freehand shapes. Set it to null to let
		/// the diagram use a default cursor.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/pointer.gif"/></para>
		/// </remarks>
		internal static Cursor Pointer = null;

		/// <summary>
		/// Cursor that indicates that a given point will be accepted as a link end or origin.
		/// Set it to null to let the diagram use a default cursor.
		/// </summary>
		///
		/// <remarks>
		/// <para><img src="Resources/allow_link.gif"/></para>
		/// </remarks>
		internal static Cursor AllowLink = null;

		/// <summary>
		/// Cursor that indicates that a given point does not accept links.
		/// </summary>
		internal static Cursor DisallowLink = Cursors.Wait;

		/// <summary>
		/// Cursor that indicates that a given point does not accept links.
		/// </summary>
		internal static Cursor Disallow = Cursors.Wait;

		/// <summary>
		/// Indicates that the diagram will not change the current cursor. 
		/// </summary>
		internal static Cursor DontChange = null;
	}
}
