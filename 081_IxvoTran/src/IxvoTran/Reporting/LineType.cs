namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies how the series of a line chart are drawn: as lines, scattered points, filled
	/// areas or bubbles.
	/// </summary>
	public enum LineType
	{
		Line,
		Scatter,
		Area,
		Bubble
	}
}
