/// <summary>
/// Six interaction states an item can be in, Normal being zero.
/// </summary>
internal enum ItemState
{
	Normal,

	Hovered,

	Pressed,

	Selected,

	Active,

	Locked
}
