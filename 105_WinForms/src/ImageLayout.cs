/// <summary>
/// Flags that place an image in a rectangle for ImageRenderer: a side flag aligns the image to
/// that side, two opposite side flags stretch it across that axis, no flag on an axis centres it.
/// Scale fits the image keeping its proportions; Repeat tiles it over the rectangle.
/// </summary>
[System.Flags]
internal enum ImageLayout
{
	None = 0,
	Left = 1,
	Right = 2,
	Top = 4,
	Bottom = 8,
	Scale = 16,
	Repeat = 32
}
