#region Using Directives

using System.Collections;
using System.Collections.Generic;
using System.Windows;

#endregion

/// <summary>
/// Shared contract for the nodes and links that the diagram document works with.
/// </summary>
[Marker(ItemKind.Standard)]
internal interface IDiagramElement
{
	/// <summary>
	/// Calculates the bounding rectangle of the item.
	/// </summary>
	/// <returns>The bounding rectangle of the item.</returns>
	Rect GetBounds();

	void Refresh();

	void Reset();

	/// <summary>
	/// Traits and RuntimeData are untyped dictionaries; callers cast the values they read.
	/// </summary>
	IDictionary Traits { get; }

	double Weight { get; }

	IDictionary RuntimeData { get; }

	/// <summary>
	/// Virtual elements can be set apart from real ones when searching for items.
	/// </summary>
	bool IsVirtual { get; set; }
}
