namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies simple shapes.
	/// </summary>
	public enum SimpleShape
	{
		/// <summary>
		/// Rectangle is 0, so default(SimpleShape) equals Rectangle.
		/// </summary>
		Rectangle = 0,
		RoundedRectangle = 1
	}
}
