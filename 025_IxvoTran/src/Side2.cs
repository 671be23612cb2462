/// <summary>
/// Internal side choice; None is zero, so default(Side2) means no side.
/// </summary>
internal enum Side2
{
	None = 0,
	Left = 1,
	Right = 2
}
