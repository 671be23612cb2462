namespace IxvoTran.Drawing
{
	/// <summary>
	/// The line patterns of a <see cref="HatchBrush"/>, numbered as the GDI+ flavour saves them.
	/// The MAUI.Graphics flavour's brush stores the percent and dark styles that the diagram
	/// model names.
	/// </summary>
	public enum HatchStyle
	{
		Horizontal,
		Vertical,
		ForwardDiagonal,
		BackwardDiagonal,
		Cross,
		DiagonalCross,
		Percent25 = 9,
		Percent50 = 12,
		DarkDownwardDiagonal = 20
	}
}
