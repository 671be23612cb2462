using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/InplaceEditable.cs (WPF copy), ported
	// to the GDI+ form its WinForms callers use (ItemLabel, DiagramView.BeginEdit).
	/// <summary>
	/// Implemented by objects whose text can be edited in place.
	/// </summary>
	public interface InplaceEditable
	{
		/// <summary>
		/// Returns the text shown in the edit box.
		/// </summary>
		string GetTextToEdit();

		/// <summary>
		/// Stores the edited text.
		/// </summary>
		void SetEditedText(string newText);

		/// <summary>
		/// Returns the rectangle, in diagram coordinates, the edit box covers.
		/// </summary>
		RectangleF GetEditRect(DiagramItem item, PointF mousePosition);
	}
}
