namespace IxvoTran.Drawing
{
	/// <summary>
	/// Whether lines and curves are antialiased (<see cref="AntiAlias"/>) or not; the values are
	/// those of the GDI+ flavour.
	/// </summary>
	public enum SmoothingMode
	{
		Default = 0,
		None = 3,
		AntiAlias = 4
	}
}
