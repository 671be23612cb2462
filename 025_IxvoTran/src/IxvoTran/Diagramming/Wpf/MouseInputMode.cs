namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies who handles mouse input.
	/// </summary>
	public enum MouseInputMode
	{
		/// <summary>
		/// HandledByDiagram is 0, so default(MouseInputMode) equals HandledByDiagram.
		/// </summary>
		HandledByDiagram = 0,
		HandledByHostedControl = 1
	}
}
