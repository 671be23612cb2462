namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// The modifier keys that change what dragging an item does in the browser.
	/// </summary>
	public enum Keys
	{
		None,
		Alt,
		Control,
		Shift
	}
}
