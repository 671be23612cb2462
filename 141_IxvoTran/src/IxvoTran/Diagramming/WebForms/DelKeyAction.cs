namespace IxvoTran.Diagramming.WebForms
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/DelKeyAction.cs (other platform's
	// copy); AllowDelete is the interactivity extender's (144) setting that lets its client delete
	// the items.
	/// <summary>
	/// Specifies what happens when the Delete key is pressed.
	/// </summary>
	public enum DelKeyAction
	{
		None = 0,
		DeleteActiveItem = 1,
		DeleteSelectedItems = 2,
		AllowDelete = 3
	}
}
