using System;

/// <summary>
/// Represents a combination of edges.
/// </summary>
[Flags]
internal enum EdgeFlags
{
	/// <summary>
	/// No edge.
	/// </summary>
	None = 0,
	/// <summary>
	/// The left edge.
	/// </summary>
	Left = 1,
	/// <summary>
	/// The top edge.
	/// </summary>
	Top = 2,
	/// <summary>
	/// The right edge.
	/// </summary>
	Right = 4,
	/// <summary>
	/// The bottom edge.
	/// </summary>
	Bottom = 8,
	/// <summary>
	/// The center.
	/// </summary>
	Center = 256
}
