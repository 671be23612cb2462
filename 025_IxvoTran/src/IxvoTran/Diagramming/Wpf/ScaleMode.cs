namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies scale modes.
	/// </summary>
	public enum ScaleMode
	{
		/// <summary>
		/// FitAll is 0, so default(ScaleMode) equals FitAll.
		/// </summary>
		FitAll = 0,
		CombinedScales = 1,
		FixedScale = 2
	}
}
