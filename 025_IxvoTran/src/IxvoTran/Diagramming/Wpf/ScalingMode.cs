namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies scaling modes.
	/// </summary>
	public enum ScalingMode
	{
		Scale = 0,
		/// <summary>
		/// None is 1 here, so default(ScalingMode) is Scale, not None.
		/// </summary>
		None = 1
	}
}
