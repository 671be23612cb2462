namespace IxvoTran.Diagramming.Wpf.Lanes
{
	/// <summary>
	/// Specifies resize types.
	/// </summary>
	public enum ResizeType
	{
		/// <summary>
		/// Fixed is 0, so default(ResizeType) equals Fixed.
		/// </summary>
		Fixed = 0,
		Proportional = 1
	}
}
