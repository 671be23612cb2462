namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/RenderTarget.cs (other platform's copy).
	/// <summary>
	/// Identifies rendering targets.
	/// </summary>
	public enum RenderTarget
	{
		/// <summary>
		/// Display is 0, so default(RenderTarget) equals Display.
		/// </summary>
		Display = 0,
		Printer = 1,
		Overview = 2
	}
}
