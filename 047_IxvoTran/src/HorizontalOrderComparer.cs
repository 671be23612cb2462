using System.Collections.Generic;

/// <summary>
/// A class used to compare two links by the position of their
/// source nodes across the layout direction.
/// </summary>
class HorizontalOrderComparer : IComparer<BoxEdge>
{
	private FlowDirection orientation;

	/// <summary>
	/// Initializes a new instance of the <see cref="HorizontalOrderComparer"/> class.
	/// </summary>
	/// <param name="orientation">The layout direction.</param>
	public HorizontalOrderComparer(FlowDirection orientation)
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
		// This is the axis across the flow: X for Forward and Y otherwise, the opposite of
		// VerticalOrderComparer.
		if (this.orientation == FlowDirection.Forward)
			firstPosition = x.Source.Bounds.X;
		else
			firstPosition = x.Source.Bounds.Y;

		double secondPosition = 0;
		if (this.orientation == FlowDirection.Forward)
			secondPosition = y.Source.Bounds.X;
		else
			secondPosition = y.Source.Bounds.Y;

		// Links whose sources share the same coordinate compare equal, so the sort leaves their
		// order unspecified.
		if (firstPosition < secondPosition)
			return -1;
		if (firstPosition > secondPosition)
			return 1;
		return 0;
	}
}
