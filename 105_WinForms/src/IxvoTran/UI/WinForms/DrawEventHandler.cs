namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Represents the method that draws an item such as a title bar button.
	/// </summary>
	public delegate void DrawEventHandler(object sender, DrawEventArgs e);
}
