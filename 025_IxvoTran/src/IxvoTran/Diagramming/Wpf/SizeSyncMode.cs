namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies how sizes are synchronized.
	/// </summary>
	public enum SizeSyncMode
	{
		/// <summary>
		/// Arrange is 0, so default(SizeSyncMode) equals Arrange.
		/// </summary>
		Arrange = 0,
		Measure = 1,
		SetSize = 2
	}
}
