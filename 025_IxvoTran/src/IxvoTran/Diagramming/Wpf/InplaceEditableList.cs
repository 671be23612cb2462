using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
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
