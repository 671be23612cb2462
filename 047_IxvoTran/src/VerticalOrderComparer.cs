using System.Collections.Generic;

/// <summary>
/// A class used to compare two links by the position of their
/// source nodes along the layout direction.
/// </summary>
class VerticalOrderComparer : IComparer<BoxEdge>
{
	private FlowDirection orientation;

	/// <summary>
	/// Initializes a new instance of the <see cref="VerticalOrderComparer"/> class.
	/// </summary>
	/// <param name="orientation">The layout direction.</param>
	public VerticalOrderComparer(FlowDirection orientation)
	{
		this.orientation = orientation;
	}

	/// <summary>
	/// Compares the two links by their source node bounds.
	/// </summary>
	/// <param name="x">The first link.</param>
	/// <param name="y">The second link.</param>
	/// <returns>A value indicating the order of the two links.</returns>
	public int Compare(BoxEdge x, BoxEdge y)
	{
		double firstPosition = 0;
		// Forward flow stacks nodes along Y, so Y orders sources along the flow; any other
		// direction uses X.
		if (this.orientation == FlowDirection.Forward)
			firstPosition = x.Source.Bounds.Y;
		else
			firstPosition = x.Source.Bounds.X;

		double secondPosition = 0;
		if (this.orientation == FlowDirection.Forward)
			secondPosition = y.Source.Bounds.Y;
		else
			secondPosition = y.Source.Bounds.X;

		// Only the source node's position is compared, so links from sources at the same
		// coordinate compare equal and a List.Sort may leave them in any order.
		if (firstPosition < secondPosition)
			return -1;
		if (firstPosition > secondPosition)
			return 1;
		return 0;
	}
}
