namespace IxvoTran.Mapping
{
	/// <summary>
	/// Colors a layer draws with: fill colors picked by a shape's color index, the line color and
	/// the highlight color.
	/// </summary>
	public interface IPalette<TColor>
	{
		TColor[] FillColors { get; set; }

		TColor LineColor { get; set; }

		TColor HighlightColor { get; set; }
	}
}
