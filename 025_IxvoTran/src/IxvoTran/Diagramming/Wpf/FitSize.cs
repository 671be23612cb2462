namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how an item is resized to fit its content.
	/// </summary>
	public enum FitSize
	{
		/// <summary>
		/// KeepWidth is 0, so default(FitSize) equals KeepWidth.
		/// </summary>
		KeepWidth = 0,
		KeepHeight = 1,
		KeepRatio = 2
	}
}
