namespace IxvoTran.Drawing
{
	/// <summary>
	/// The line patterns of a <see cref="HatchBrush"/>.
	/// </summary>
	public enum HatchStyle
	{
		Horizontal,
		Vertical,
		ForwardDiagonal,
		BackwardDiagonal,
		Cross,
		DiagonalCross
	}
}
