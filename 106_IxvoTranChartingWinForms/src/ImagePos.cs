/*
 * Positions for placing an image; Center is zero, later members count upward.
 */
namespace IxvoTran.Charting.WinForms
{
    public enum ImagePos : int
    {
		Center = 0,

		Fit,

		Stretch,

		Tile,

		TopLeft,

		BottomLeft,

		TopRight,

		BottomRight,

		TopCenter,

		BottomCenter,

		CenterLeft,

		CenterRight,

		Scroll
    }
}
