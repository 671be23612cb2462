namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/LayoutProgress.cs (other platform's copy).
	/// <summary>
	/// Reports layout progress.
	/// </summary>
	public delegate void LayoutProgress(int current, int total);
}
