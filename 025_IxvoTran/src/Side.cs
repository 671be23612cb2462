/// <summary>
/// Enumerates four sides in the order left, top, right, bottom.
/// </summary>
internal enum Side
{
	Left,

	Top,

	Right,

	Bottom,
}
