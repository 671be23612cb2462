using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;
using IxvoTran.Graphs;
using Convert = IxvoTran.Geometry2D.Convert;
using Size = System.Windows.Size;
using Point = System.Windows.Point;

internal class LinkAngleComparer : IComparer<IDiagramLink>
{
	private Set<IDiagramLink> sourceLinks;
	private IDiagramLink currLink;
	private Point pivot;

	public LinkAngleComparer(Set<IDiagramLink> sourceLinks, IDiagramLink currLink)
	{
		this.sourceLinks = sourceLinks;
		this.currLink = currLink;

		// The link needs at least two points.
		pivot = currLink.Points[0];

		// Move the pivot along the first segment so that the links 'fan' from each side.
		double angle = 0;
		double magn = 0;
		Convert.CartesianToPolar(currLink.Points[1], pivot, ref angle, ref magn);
		// Pull the pivot toward Points[1] by at most 10 units and at most two thirds of the
		// segment: a 30-long segment gives max(10, 20) = 20.
		magn = Math.Max(magn / 3, magn - 10);
		pivot = Convert.PolarToCartesian(currLink.Points[1], angle, magn);
	}

	public int Compare(IDiagramLink x, IDiagramLink y)
	{
		// Use the opposite end of the links, if available, to sort in clockwise order.
		// When the target end is used, the order is counter-clockwise.
		// This way links fan around the source node in a spiral-like manner.
		bool xSource = this.sourceLinks.Contains(x);
		bool ySource = this.sourceLinks.Contains(y);
		// For links outside sourceLinks, the first point is the opposite end.
		Point fromX = xSource ? x.Points[x.Points.Count - 1] : x.Points[0];
		Point fromY = ySource ? y.Points[y.Points.Count - 1] : y.Points[0];

		double X = 0, Y = 0, magn = 0;
		Convert.CartesianToPolar(this.pivot, fromX, ref X, ref magn);
		Convert.CartesianToPolar(this.pivot, fromY, ref Y, ref magn);

		// Bring in range
		while (X < 0)
			X += 360;

		while (Y < 0)
			Y += 360;

		// The loops above leave angles at or over 360 unchanged; this wraps them.
		X = X % 360;
		Y = Y % 360;

		// Treat angles across the 0/360 seam as adjacent: X=350 and Y=10 compare as 350 against
		// 370, so X sorts first.
		if (X > 270 && Y < 90)
			Y += 360;

		if (Y > 270 && X < 90)
			X += 360;

		return X.CompareTo(Y);
	}
}

[Marker(ItemKind.Default)]
internal class LayoutOptions3
{
	private Size margins;
	private Orientation2 orientation;
	private LayoutNode startNode;
	private double horzPadding;
	private double vertPadding;
	private double linkPadding;

	public LayoutOptions3()
	{
		Margins = new Size(5, 5);
		Orientation = Orientation2.LeftToRight;
		horzPadding = 5;
		vertPadding = 5;
		linkPadding = 2;
	}

	public Size Margins
	{
		get { return margins; }
		set { margins = value; }
	}

	public Orientation2 Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}

	public LayoutNode StartNode
	{
		get { return startNode; }
		set { startNode = value; }
	}

	public double HorizontalPadding
	{
		get { return horzPadding; }
		set { horzPadding = value; }
	}

	public double VerticalPadding
	{
		get { return vertPadding; }
		set { vertPadding = value; }
	}

	public double LinkPadding
	{
		get { return linkPadding; }
		set { linkPadding = value; }
	}
}
