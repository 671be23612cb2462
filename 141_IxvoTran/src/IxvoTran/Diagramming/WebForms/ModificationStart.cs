namespace IxvoTran.Diagramming.WebForms
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ModificationStart.cs (other
	// platform's copy).
	/// <summary>
	/// Specifies how the user starts modifying an item.
	/// </summary>
	public enum ModificationStart
	{
		/// <summary>
		/// Only selected items show handles that can be dragged.
		/// </summary>
		SelectedOnly = 0,

		/// <summary>
		/// Handles appear when the mouse is over any item.
		/// </summary>
		AutoHandles = 1
	}
}
