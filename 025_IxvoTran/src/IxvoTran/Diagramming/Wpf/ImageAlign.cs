/*
 * Image placement options in sixteen consecutive values: center, fit, stretch, tile, anchor to a
 * corner or side midpoint, or fit toward one side.
 */
namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies image alignment options.
	/// </summary>
	public enum ImageAlign
	{
		Center = 0,
		Fit = 1,
		Stretch = 2,
		Tile = 3,
		TopLeft = 4,
		BottomLeft = 5,
		TopRight = 6,
		BottomRight = 7,
		TopCenter = 8,
		BottomCenter = 9,
		MiddleLeft = 10,
		MiddleRight = 11,
		FitLeft = 12,
		FitTop = 13,
		FitRight = 14,
		FitBottom = 15
	}
}
