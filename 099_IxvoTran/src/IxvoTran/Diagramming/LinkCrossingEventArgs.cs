using System;
using System.Drawing;

namespace IxvoTran.Diagramming;

/// <summary>
/// Specifies the data for the Diagram.LinkCrossing event.
/// </summary>
/// <remarks>
/// You can use the TopLink property to fetch instance of the link
/// that is above the crossing link, and the BottomLink to fetch an instance
/// of the link that is below the crossing link. Use the IntersectionPoint to
/// find the exact point where the crossing occured. Set the Cancel property to true
/// to cancel the insertion of the line break.
/// </remarks>
public class LinkCrossingEventArgs : EventArgs
{
	/// <summary>
	/// There is no constructor; the diagram sets every field through the public setters before
	/// raising the event, and its default values are what the remarks refer to.
	/// </summary>
	DiagramLink topLink;
	/// <summary>
	/// Segment indexes are not checked against the link's segments; a handler that changes a link
	/// should also update its matching index.
	/// </summary>
	int topSegmentIndex;
	DiagramLink bottomLink;
	int bottomSegmentIndex;
	/// <summary>
	/// Handlers may move this point; the shown code does not require it to lie on either segment.
	/// </summary>
	PointF intersectionPoint;
	/// <summary>
	/// Starts false by default, so a line jump is inserted unless a handler sets Cancel to true.
	/// </summary>
	bool cancel;

    /// <summary>
    /// Gets or sets an instance of the link that is above the other.
    /// </summary>
    /// <remarks>
    /// This property allows you to change the default values that the diagram
    /// sets after the LinkCrossing event is raised.
    /// </remarks>
    public DiagramLink TopLink
	{
		get { return topLink; }
		// Swapping TopLink and BottomLink reverses which link jumps over the other, so swap the
		// segment indexes together with them.
		set { topLink = value; }
	}

    /// <summary>
    /// Gets or sets the index of the segment of the top link where it crosses the bottom link.
    /// </summary>
    /// <remarks>
    /// This property allows you to change the default values that the diagram
    /// sets after the LinkCrossing event is raised.
    /// </remarks>
    public int TopSegmentIndex
	{
		get { return topSegmentIndex; }
		set { topSegmentIndex = value; }
	}

    /// <summary>
    /// Gets or sets an instance of the link that is behind the other.
    /// </summary>
    /// <remarks>
    /// This property allows you to change the default values that the diagram
    /// sets after the LinkCrossing event is raised.
    /// </remarks>
    public DiagramLink BottomLink
	{
		get { return bottomLink; }
		set { bottomLink = value; }
	}

    /// <summary>
    /// Gets or sets the index of the segment of the bottom link that it's crossed by top link.
    /// </summary>
    /// <remarks>
    /// This property allows you to change the default values that the diagram
    /// sets after the LinkCrossing event is raised.
    /// </remarks>
    public int BottomSegmentIndex
	{
		get { return bottomSegmentIndex; }
		set { bottomSegmentIndex = value; }
	}

    /// <summary>
    /// Gets or sets the point in which the two links intersect.
    /// </summary>
    /// <remarks>
    /// This property allows you to change the default values that the diagram
    /// sets after the LinkCrossing event is raised.
    /// </remarks>
    public PointF IntersectionPoint
	{
		get { return intersectionPoint; }
		set { intersectionPoint = value; }
	}

    /// <summary>
    /// Gets or sets whether to cancel the insertion of a line jump.
    /// </summary>
    /// <remarks>
    /// Set this property to true to cancel the insertion of a line jump.
    /// </remarks>
    public bool Cancel
	{
		get { return cancel; }
		set { cancel = value; }
	}
}
