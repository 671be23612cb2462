namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/SimpleShape.cs (other platform's copy).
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
