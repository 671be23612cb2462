using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

/// <summary>
/// Associates a cell with a sweep key, weight and cost, and links it into a tree of segments.
/// </summary>
internal class DiagramNodeSegment : IComparable
{

	/// <summary>
	/// The cell this segment refers to.
	/// </summary>
	internal VisibilityCell Node;

	/// <summary>
	/// The key used first when ordering segments.
	/// </summary>
	internal double SweepKey;

	/// <summary>
	/// The weight of the segment.
	/// </summary>
	internal double Weight;

	/// <summary>
	/// The cost of the segment.
	/// </summary>
	internal double Cost;

	/// <summary>
	/// Determines whether this segment is active.
	/// </summary>
	internal bool IsActive;

	/// <summary>
	/// The parent segment of this one.
	/// </summary>
	internal DiagramNodeSegment Parent;

	/// <summary>
	/// The child segments.
	/// </summary>
	internal List<DiagramNodeSegment> Children = new List<DiagramNodeSegment>();

	/// <summary>
	/// Initializes a new instance of the <see cref="DiagramNodeSegment"/> class.
	/// </summary>
	/// <param name="node">The node.</param>
	public DiagramNodeSegment(VisibilityCell node)
	{
		// A new segment starts active and without a parent; callers attach it to a tree by setting
		// Parent and Children.
		Node = node;
		IsActive = true;
		Parent = null;
	}

	/// <summary>
	/// Compares segments by sweep key, then by the left and top of the node's rectangle.
	/// </summary>
	/// <param name="objCompareWith">Object to compare with.</param>
	/// <exception cref="ArgumentException">Invalid CompareTo argument</exception>
	public int CompareTo(object objCompareWith)
	{
		// A null argument sorts before every segment, so this segment compares greater.
		if (objCompareWith == null)
			return 1;
		DiagramNodeSegment lnodeWithLevel;
		if (!(objCompareWith is DiagramNodeSegment))
			throw new ArgumentException(ResourceStrings.GetString(55007), ResourceStrings.GetString(54288));
		else
			lnodeWithLevel = objCompareWith as DiagramNodeSegment;

		// Comparing a segment with itself returns zero at once, without reading Node.
		if (this == lnodeWithLevel)
			return 0;

		// Ties on SweepKey fall through to the rectangle's Left and then its Top, so segments with
		// an equal key still order by position.
		if (this.SweepKey > lnodeWithLevel.SweepKey)
			return 1;
		else if (this.SweepKey < lnodeWithLevel.SweepKey)
			return -1;

		else if (this.Node.DRect.Left > lnodeWithLevel.Node.DRect.Left)
			return 1;
		else if (this.Node.DRect.Left < lnodeWithLevel.Node.DRect.Left)
			return -1;

		else if (this.Node.DRect.Top > lnodeWithLevel.Node.DRect.Top)
			return 1;
		else if (this.Node.DRect.Top < lnodeWithLevel.Node.DRect.Top)
			return -1;

		// Equal key, left and top count as equal, even for distinct segments.
		return 0;
	}
}
