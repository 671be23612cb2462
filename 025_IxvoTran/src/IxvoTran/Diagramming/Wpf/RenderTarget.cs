namespace IxvoTran.Diagramming.Wpf
{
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
