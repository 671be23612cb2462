using System.Drawing;

/// <summary>
/// Represents the orthogonal layout algorithm parameters.
/// </summary>
internal class OrthogonalSettings
{
	/// <summary>
	/// Gets or sets the space on each side of the diagram.
	/// </summary>
	public SizeF Margins { get; set; } = new(5, 5);

	/// <summary>
	/// Gets or sets a value determining whether link bends should be minimized.
	/// The default value is true.
	/// </summary>
	public bool MinimizeLinkBends { get; set; } = true;

	/// <summary>
	/// Gets or sets a value determining whether the drawing is directed.
	/// The default value is false.
	/// </summary>
	public bool Directed { get; set; } = false;

	/// <summary>
	/// Gets or sets a value determining whether unused grid lines should be removed.
	/// The default value is true.
	/// </summary>
	public bool Refine { get; set; } = true;

	/// <summary>
	/// Gets or sets space added between cell contents and cell borders.
	/// The default value is 15.
	/// </summary>
	public float Padding { get; set; } = 15f;

	/// <summary>
	/// Gets or sets minimum lane size.
	/// The default value is 10.
	/// </summary>
	public float MinLaneSize { get; set; } = 10f;
}
