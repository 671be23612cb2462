/// <summary>
/// Represents an integer position.
/// </summary>
internal struct Position
{
	/// <summary>
	/// The horizontal coordinate.
	/// </summary>
	public int X;

	/// <summary>
	/// The vertical coordinate.
	/// </summary>
	public int Y;
}
