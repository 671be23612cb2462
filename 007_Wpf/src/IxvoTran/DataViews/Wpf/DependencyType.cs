namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// Which ends of the two activities a dependency links.
	/// </summary>
	public enum DependencyType
	{
		FinishToStart,
		StartToStart,
		FinishToFinish,
		StartToFinish
	}
}
