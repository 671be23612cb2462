namespace IxvoTran;

/// <summary>
/// Contains constants describing the way a text is aligned horizontally, 
/// or the layout of text relative to the containing rectangle.
/// </summary>
public enum Alignment
{
	/// <summary>
	/// Near is the default value, since it is zero.
	/// </summary>
	Near,
	Center,
	Far
}
