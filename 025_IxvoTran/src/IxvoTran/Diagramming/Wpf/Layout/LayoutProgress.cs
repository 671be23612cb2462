namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Reports layout progress.
	/// </summary>
	public delegate void LayoutProgress(int current, int total);
}
