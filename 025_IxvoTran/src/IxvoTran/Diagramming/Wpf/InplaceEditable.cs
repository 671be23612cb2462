using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Implemented by objects whose text can be edited in place.
	/// </summary>
	public interface InplaceEditable
	{
		string GetTextToEdit();

		void SetEditedText(string newText);

		/// <summary>
		/// Receives the mouse position, so the rectangle may depend on where editing starts.
		/// </summary>
		Rect GetEditRect(Point mousePosition);

		DiagramItem GetDiagramItem();
	}
}
