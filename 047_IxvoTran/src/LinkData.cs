/// <summary>
/// Stores runtime info for spring relaxation.
/// </summary>
internal class LinkData
{
	/// <summary>
	/// Reset to zero and recounted on every crossing pass, so it only reflects the last count.
	/// </summary>
	private int crossings;

	/// <summary>
	/// Gets or sets the preferred link length.
	/// </summary>
	public double Spacing { get => spacing; set => spacing = value; }

	/// <summary>
	/// Gets or sets the number of links crossing this one.
	/// </summary>
	public int Crossings { get => crossings; set => crossings = value; }

	/// <summary>
	/// Not read by the shown layout, which derives link length from the ideal length and node
	/// sizes.
	/// </summary>
	private double spacing = 60;
}
