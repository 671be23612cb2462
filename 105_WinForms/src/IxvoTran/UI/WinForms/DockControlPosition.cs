namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// The slot a panel takes in a split: Left is the first panel (left or top), Right the
	/// second.
	/// </summary>
	internal enum DockControlPosition
	{
		Left,
		Right
	}
}
