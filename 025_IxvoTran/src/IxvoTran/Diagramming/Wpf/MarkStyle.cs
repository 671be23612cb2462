namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies mark styles.
	/// </summary>
	public enum MarkStyle
	{
		None = 0,
		Cross = 1,
		X = 2,
		Circle = 3,
		Rectangle = 4,
		/// <summary>
		/// Custom is 5, the highest value, after the built-in marks 1 to 4.
		/// </summary>
		Custom = 5
	}
}
