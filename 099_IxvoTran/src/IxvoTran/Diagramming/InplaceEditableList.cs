using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/InplaceEditableList.cs (other platform's copy).
	/// <summary>
	/// Implemented by objects whose value is chosen in place from a list.
	/// </summary>
	public interface InplaceEditableList
	{
		int GetCurrentItem();

		/// <summary>
		/// Takes an int index; GetListItems supplies the strings being chosen among.
		/// </summary>
		void SetCurrentItem(int index);

		IList<string> GetListItems();
	}
}
