/*
 * Arranges a diagram's nodes by simulated annealing. Initialize builds a layout graph from the
 * document, picks the layout area, scatters the nodes in it, caches node and link arrays, and sets
 * the starting move radius and temperature. Anneal sweeps over the nodes, trying to shift each one
 * by the radius in up to eight directions. It judges each move by the change in that node's own
 * cost and accepts worse moves with a temperature-dependent probability. Temperature and radius
 * shrink after each stage, and the final bounds are copied to the document nodes; Execute runs
 * these steps and then CollectStatistics.
 */
using System;
using System.Windows;
using IxvoTran;

/// <summary>
/// Implements a layout algorithm that utilizes the principles of Simulated
/// Annealing.
/// </summary>
internal class AnnealingLayout
{
	#region Members

	private	System.Random random;			// local number generator
	
	private LayoutGraph2 graph;				// problem graph
	private Rect layoutBounds;				// allowed layout area
	private AnnealLayoutSettings settings;

	/// <summary>
	/// Reduced by dt after each stage in DecreaseRadius while above 0.5; MoveRect shifts a node by
	/// exactly this amount along each axis it moves on.
	/// </summary>
	private double radius;					// maximum length of node move
	private double t;						// current temperature of layout
	/// <summary>
	/// Subtracted from radius in DecreaseRadius after each stage; ComputeParameters sets it to
	/// radius / Stages.
	/// </summary>
	private double dt;						// temperature decrement per stage
	
	/// <summary>
	/// Indexed like links; an entry is true when both indexes are the same link or the two links
	/// share an endpoint node, and GetLinkCrossingsCount then skips that pair.
	/// </summary>
	private bool[,] crossing;				// lets us exclude some intersection tests
	/// <summary>
	/// One row per node and one column per link: true when the link is among that node's in or out
	/// links.
	/// </summary>
	private bool[,] linksAtNode;

	/// <summary>
	/// Filled from graph.Nodes and graph.Links in InitArrays, so array indexes match the rows and
	/// columns of crossing and linksAtNode.
	/// </summary>
	private NodeLayout[] nodes;
	private AnnealingLink[] links;

	private	ProgressCallback progressCallback = null;

	/// <summary>
	/// Average node diagonal of the document; sizes the default layout area and sets a lower bound
	/// on the starting radius.
	/// </summary>
	private double nodeSize;

	#endregion

	#region Public Methods

	/// <summary>
	/// Arranges the nodes of the specified document.
	/// </summary>
	public bool Layout(IDiagramDocument document, AnnealLayoutSettings settings)
	{
		// Runs the full layout without progress reporting.
		return Execute(document, settings, null);
	}

	/// <summary>
	/// Initializes the layout using the specified graph.
	/// </summary>
	public bool Initialize(IDiagramDocument document, AnnealLayoutSettings settings, ProgressCallback progress)
	{
		this.graph = new LayoutGraph2(document);
		this.settings = settings;
		this.progressCallback = progress;

		nodeSize = LayoutGraph2.AverageNodeDiagSize(document);

		// An explicit LayoutArea takes precedence; otherwise a rectangle at the origin is sized by
		// PreferredBoundsSize from the document, the average diagonal and the width-to-height
		// ratio.
		if (settings.LayoutArea != Rect.Empty)
			layoutBounds = settings.LayoutArea;
		else
		{
			Size layoutSize = LayoutGraph2.PreferredBoundsSize(document, nodeSize, settings.WidthHeightRatio, 3.3f);
			layoutBounds = new Rect(0, 0, layoutSize.Width, layoutSize.Height);
		}

		this.random = new Random();

		// place nodes inside given layout area:
		this.graph.RandomPlace(this.random, settings.Randomize, layoutBounds);

		// notify listeners about preparation step completion:
		if (this.progressCallback != null)
			this.progressCallback(0, settings.Stages + 2);

		// InitArrays reads the positions just placed, and ComputeParameters needs both the links
		// array and those positions to measure link lengths, so this order is required.
		InitArrays();

		ComputeParameters();
		
		t = settings.Temperature;

		return true;
	}

	// perform a fixed number of layout iterations
	public void Anneal(int begin, int count)
	{
		// Full layout cost, afterwards kept current incrementally by swapping one node's old
		// contribution for its new one on each accepted move.
		double currCost = ComputeCost();
		
		double newCost, ratio;
		
		// Stage the loop starts in; a stage change is detected by comparing against this value.
		int progress = begin / settings.IterationsPerStage;

		for(int i = begin; i <= count; i++)
		{
			// Stop once the temperature is not positive, since the acceptance test divides by t.
			if (t <= 0)
				break;

			// Cost at the start of this sweep, compared with the cost after it to detect a stalled
			// stage.
			newCost = currCost;

			for(int n = 0; n < nodes.Length; n++)
			{
				NodeLayout node = nodes[n];

				// This node's share of the cost before moving; a trial move is judged only by how
				// this share changes.
				double prevNodeCost = ComputeNodeCost(node);

				// Original bounds, restored whenever a trial move is rejected.
				Rect bounds = node.Bounds;

				// Directions are tried in enum order Up, Down, Left, Right, UpLeft, DownRight,
				// UpRight, DownLeft, stopping at the first accepted one, so a node moves at most
				// once per sweep.
				foreach(int idx in Enum.GetValues(typeof(MoveDirection)))
				{
					Rect rect = MoveRect(node.Bounds, (MoveDirection)idx, false);

					// Moves that would put any part of the node outside the layout area are
					// skipped without computing a cost.
					if (!layoutBounds.Contains(rect))
						continue;

					node.Bounds = rect;

					// compute resulting cost
					double nodeCost = ComputeNodeCost(node);
					// Whole-layout cost if the move is kept. A move is accepted when the node's
					// cost drops, or otherwise with probability exp(-increase / t): an increase of
					// 2 passes about 61% of the time at t = 4 and about 14% at t = 1.
					double tmpCost = currCost - prevNodeCost + nodeCost;

					// accept or abandon new position
					if (nodeCost < prevNodeCost ||
						Math.Pow(Math.E, (currCost - tmpCost) / t) > random.NextDouble())
					{
						// Keeping the new total and breaking leaves the node at its moved bounds.
						currCost = tmpCost;
						break;
					}
					else
						node.Bounds = bounds;
				}

			}

			// if the cost hardly changed, skip to the next stage
			ratio = currCost / newCost;

			// A ratio from 0.98 to 1.0 means the sweep lowered the cost by at most 2%, so the rest
			// of the stage is skipped. With IterationsPerStage 10 and i = 23, i becomes 29 and the
			// loop increment lands on 30, the first iteration of the next stage.
			if (ratio >= 0.98 && ratio <= 1.0)					
				i += (settings.IterationsPerStage - (i % settings.IterationsPerStage)) - 1;	// iterate to next stage

			// raise progress event after each stage
			int currentProgress = (i + 1) / settings.IterationsPerStage;
			// A new stage has begun: cool, shrink the radius, and report stage + 1 of Stages + 2,
			// where 0 marks preparation and Stages + 2 completion.
			if (currentProgress != progress)
			{
				progress = currentProgress;

				// update layout temperature and placement radius
				DecreaseTemperature();
				DecreaseRadius();

				if (this.progressCallback != null)
					this.progressCallback(progress + 1, settings.Stages + 2);
			}
		}

		// Moves are applied only to the layout copies during annealing; this copies the final
		// bounds to the document nodes.
		foreach(NodeLayout node in graph.Nodes)
			node.Node.Bounds = node.Bounds;
	}

	/// <summary>
	/// Performs the final steps and signals caller of completion.
	/// </summary>
	public void CollectStatistics()
	{
		// collect statistics, if necessary:
		if (settings.GatherStatistics)
		{
			// Each term is recomputed from the final positions; EdgeCrossingsFound is the raw pair
			// count without the CrossingEdgesCost weight.
			IxvoTran.Layout.AnnealLayoutStatistics stat = new IxvoTran.Layout.AnnealLayoutStatistics();
			stat.DistributionCost = CalculateDistributionCost();
			stat.BoundaryCost = BorderLines();
			stat.EdgeLengthsCost = CalculateEdgeLengthsCost();
			stat.EdgeCrossingsCost = CalculateEdgeCrossingsCost();
			stat.NodeEdgeDistance = CalculateNodeEdgeDistance();
			stat.EdgeCrossingsFound = GetLinkCrossingsCount();

			settings.Statistics = stat;
		}

		// notify listeners about completion:
		if (this.progressCallback != null)
			this.progressCallback(settings.Stages + 2, settings.Stages + 2);
	}

	/// <summary>
	/// Perform the specified number of layout iterations.
	/// </summary>
	public bool Execute(IDiagramDocument document, AnnealLayoutSettings settings, ProgressCallback progress)
	{
		if (!Initialize(document, settings, progress))
			return false;

		// Runs every stage from iteration 0; stalled stages are cut short inside Anneal.
		Anneal(0, settings.IterationsPerStage * settings.Stages);

		CollectStatistics();

		return true;
	}

	// compute rectangle that surrounds all nodes
	private double ComputeBoundingRectDist()
	{
		if (nodes.Length == 0)
			return 0;

		// Starts from the first node's bounds and widens to cover the others; the result is the
		// diagonal length of that union box.
		Rect b = nodes[0].Bounds;
		double minX = b.X, minY = b.Y, maxX = b.Right, maxY = b.Bottom;
		for (int i = 1; i < nodes.Length; i++)
		{
			b = nodes[i].Bounds;
			if (minX > b.X)
				minX = b.X;
			if (minY > b.Y)
				minY = b.Y;
			if (maxX < b.Right)
				maxX = b.Right;
			if (maxY < b.Bottom)
				maxY = b.Bottom;
		}

		return Distance(new Point(maxX, maxY), new Point(minX, minY));
	}

	private void ComputeParameters()
	{
		double maxLinkLen = 0;

		// With no links, the diagonal of the box around all nodes is used as the longest length.
		if (links.Length == 0)
			maxLinkLen = ComputeBoundingRectDist();
		else
		{
			for(int i = 0; i < links.Length; i++)
			{
				double curLinkLen = LinkLengthSqr(links[i]);
				if (maxLinkLen < curLinkLen)
					maxLinkLen = curLinkLen;
			}
		}

		// The starting radius is the largest of six average diagonals, half the longest link, and
		// 5.5. For example, nodeSize 20 and a 300-long link give max(120, 150) = 150, and with 10
		// stages dt is 15.
		radius = Math.Max(nodeSize * 6.0f, maxLinkLen / 2 > 5.5 ? maxLinkLen / 2 : 5.5);

		dt = radius / settings.Stages;
	}

	private void InitArrays()
	{
		nodes = new NodeLayout[graph.Nodes.Count];

		links = new AnnealingLink[graph.Links.Count];

		for (int i = 0; i < graph.Nodes.Count; i++)
			nodes[i] = graph.Nodes[i];

		for (int i = 0; i < graph.Links.Count; i++)
			links[i] = graph.Links[i];

		// compute link crossings bitmap for faster calculations
		crossing = new bool[links.Length, links.Length];
		// Marking pairs that share an endpoint keeps them from ever counting as crossings; the
		// matrix is symmetric and its diagonal is true.
		for(int i = 0; i < links.Length; i++)
		{
			AnnealingLink link1 = links[i];

			for(int j = 0; j < links.Length; j++)
			{ 
				AnnealingLink link2 = links[j];
				
				crossing[i, j] = i == j ||
					link1.Origin == link2.Origin ||
					link1.Origin == link2.Destination ||
					link1.Destination == link2.Destination ||
					link1.Destination == link2.Origin;
			}
		}

		linksAtNode = new bool[nodes.Length, links.Length];
		for(int i = 0; i < nodes.Length; i++)
		{
			NodeLayout node = nodes[i];

			for(int j = 0; j < links.Length; j++)
			{
				linksAtNode[i, j] = node.InLinks.Contains(links[j]) ||
					node.OutLinks.Contains(links[j]);
			}		
		}
	}

	private enum MoveDirection
	{
		Up,
		Down,
		Left,
		Right,
		UpLeft,
		DownRight,
		UpRight,
		DownLeft
	}

	// move the specified rectangle in the specified direction, using the current radius
	private Rect MoveRect(Rect rect, MoveDirection direction, bool randomSign)
	{
		// Only a true randomSign reverses the direction; diagonal moves shift both axes by the
		// full radius, travelling radius times the square root of two.
		double sign = 1;

		if (randomSign)
			sign = -1;

		Rect modified = Rect.Empty;

		switch (direction)
		{
			case MoveDirection.Up:
				modified = new Rect(rect.X, rect.Y - sign * radius, rect.Width, rect.Height);
				break;
			case MoveDirection.Down:					
				modified = new Rect(rect.X, rect.Y + sign * radius, rect.Width, rect.Height);
				break;
			case MoveDirection.Left:
				modified = new Rect(rect.X - sign * radius, rect.Y, rect.Width, rect.Height);
				break;
			case MoveDirection.Right:
				modified = new Rect(rect.X + sign * radius, rect.Y, rect.Width, rect.Height);
				break;
			case MoveDirection.UpLeft:
				modified = new Rect(rect.X - sign * radius, rect.Y - sign * radius, rect.Width, rect.Height);
				break;
			case MoveDirection.UpRight:
				modified = new Rect(rect.X + sign * radius, rect.Y - sign * radius, rect.Width, rect.Height);
				break;

			case MoveDirection.DownLeft:
				modified = new Rect(rect.X - sign * radius, rect.Y + sign * radius, rect.Width, rect.Height);
				break;
			case MoveDirection.DownRight:
				modified = new Rect(rect.X + sign * radius, rect.Y + sign * radius, rect.Width, rect.Height);
				break;				
		}

		return modified;
	}

	private double ComputeLinkCost(AnnealingLink link)
	{
		// Return the link length squared. Could use actual link length, but this can be slow.
		Point originCenter = link.Origin.Center;
		// Each end is shifted by its link offset before measuring.
		originCenter.X = originCenter.X + link.OriginOffset.X;
		originCenter.Y = originCenter.Y + link.OriginOffset.Y;
		Point destinationCenter = link.Destination.Center;
		destinationCenter.X = destinationCenter.X + link.DestinationOffset.X;
		destinationCenter.Y = destinationCenter.Y + link.DestinationOffset.Y;

		return DistanceSqr(originCenter, destinationCenter);
	}

	private double ComputeLinkLengthCost(NodeLayout origin, NodeLayout destination)
	{
		Point originCenter = origin.Center;
		Point destinationCenter = destination.Center;
		double linkLenSqr = DistanceSqr(originCenter, destinationCenter);

		// Subtracts the square of both nodes' combined sizes, so close pairs cost nothing. For two
		// 40 by 20 nodes the sizes are 15 + 15 = 30: centers 50 apart cost 2500 - 900 = 1600, and
		// centers 25 apart cost 0 after the Max.
		linkLenSqr -= QuadR(GetNodeSize(origin, destination));

		return Math.Max(0, linkLenSqr);
	}

	// squared distance between two points
	private static double DistanceSqr(Point a, Point b)
	{
		double Ixd = a.X - b.X;
		double Iyd = a.Y - b.Y;

		return Ixd * Ixd + Iyd * Iyd;
	}

	// distance between two points
	private static double Distance(Point a, Point b)
	{
		return (double)Math.Sqrt(DistanceSqr(a, b));
	}

	private static double LinkLengthSqr(AnnealingLink link)
	{
		return Distance(link.Origin.Center, link.Destination.Center);
	}

	private static bool InRange(double pos, double min, double max)
	{
		// Accepts the bounds in either order.
		return (pos >= min && pos <= max) ||
			(pos <= min && pos >= max);
	}

	private static bool LinkIntersectsRange(double min1, double max1, double min2, double max2)
	{
		// True when the two intervals overlap or touch, found by checking whether any endpoint of
		// one lies within the other.
		return InRange(min1, min2, max2) || InRange(max1, min2, max2) ||
			InRange(min2, min1, max1) || InRange(max2, min1, max1);
	}

	// rectangle distance squared
	private static double RectangleDistance(Rect a, Rect b)
	{
		bool xIntr = LinkIntersectsRange(a.X, a.Right, b.X, b.Right);
		bool yIntr = LinkIntersectsRange(a.Y, a.Bottom, b.Y, b.Bottom);

		// Overlap on both axes means the rectangles touch or overlap, so the distance is 0;
		// overlap on one axis leaves only the gap along the other axis.
		if (xIntr && yIntr)
			return 0;
		else
		{
			if (xIntr)
			{
				// For a spanning y 0 to 10 and b spanning y 15 to 20, PairDistance is 5 and the
				// result is 25.
				double dist = PairDistance(a.Y, a.Bottom, b.Y, b.Bottom);
				return dist * dist;
			}
			else if (yIntr)
			{
				double dist = PairDistance(a.X, a.Right, b.X, b.Right);
				return dist * dist;
			}
			else
			{
				return RectanglePairsDistance(a, b);
			}
		}
	}

	// distance between two ranges
	private static double PairDistance(double min1, double max1, double min2, double max2)
	{
		// Smallest gap between any endpoint of one range and any endpoint of the other; callers
		// use it only where the ranges do not overlap.
		return Math.Min(Math.Min(Math.Abs(min1 - min2), Math.Abs(min1 - max2)),
			Math.Min(Math.Abs(max1 - min2), Math.Abs(max1 - max2)));
	}

	// distance between non-intersecting rectangle
	private static double RectanglePairsDistance(Rect a, Rect b)
	{
		double xMin = PairDistance(a.X, a.Right, b.X, b.Right);
		double yMin = PairDistance(a.Y, a.Bottom, b.Y, b.Bottom);

		// Squared corner-to-corner gap for rectangles that are apart on both axes.
		return xMin * xMin + yMin * yMin;
	}

	private double ComputeNodesDistanceCost(NodeLayout node)
	{
		double value = 0.0;
		
		for(int i = 0; i < nodes.Length; i++)
		{
			if (node != nodes[i])
			{
				double dist = RectangleDistance(nodes[i].Bounds, node.Bounds);
				// Clamping keeps touching or overlapping nodes from dividing by zero; instead they
				// add the large term DistributionFactor / 1e-5.
				if (dist < 1e-5)
					dist = 1e-5;
				
				value += settings.DistributionFactor / dist;
			}

		}

		return value;
	}

	private double ComputeBorderDistanceCost(NodeLayout node)
	{
		// Distances from the node center to each side of the layout area; their inverse squares
		// make the cost climb sharply as a node nears any border.
		double left = node.Center.X - layoutBounds.Left;
		double top = node.Center.Y - layoutBounds.Top;
		double right = layoutBounds.Right - node.Center.X;
		double bottom = layoutBounds.Bottom - node.Center.Y;

		return settings.BoundaryFactor * (
			1.0 / QuadR(right) +
			1.0 / QuadR(left) +
			1.0 / QuadR(top) +
			1.0 / QuadR(bottom) );
	}

	private double ComputeSingleNodeEdgeLengths(NodeLayout node)
	{
		double cost = 0.0;

		foreach (AnnealingLink link in node.InLinks)
		{
			// Self-loops add nothing, since moving the node cannot change their length.
			if (link.Origin != link.Destination)
			{
				// The exact mode measures between offset link ends; the approximate mode measures
				// between centers minus the node sizes.
				if (!settings.ApproximateLinkLength)
					cost += ComputeLinkCost(link);
				else
					cost+= ComputeLinkLengthCost(link.Origin, link.Destination);
			}
		}

		foreach (AnnealingLink link in node.OutLinks)
		{
			if (link.Origin != link.Destination)
			{
				if (!settings.ApproximateLinkLength)
					cost += ComputeLinkCost(link);
				else
					cost+= ComputeLinkLengthCost(link.Origin, link.Destination);
			}

		}
	
		return (settings.EdgeLengthFactor * cost);
	}

	private double ComputeLinkCrossingCost(NodeLayout node)
	{
		int crossings = 0;

		foreach (AnnealingLink link in node.InLinks)
		{
			if (link.Origin != link.Destination)
				crossings += CountLinkCrossings(link);
		}

		foreach (AnnealingLink link in node.OutLinks)
		{
			if (link.Origin != link.Destination)
				crossings += CountLinkCrossings(link);
		}

		return (settings.CrossingEdgesCost * crossings);
	}

	private int CountLinkCrossings(AnnealingLink link)
	{
		int crossings = 0;

		Point originCenter = link.Origin.Center;
		Point destinationCenter = link.Destination.Center;

		for(int i = 0; i < links.Length; i++)
		{

			AnnealingLink otherLink = links[i];

			// Skips links sharing an endpoint with this one, which also excludes the link itself;
			// the test uses node centers, not offset ends.
			if (link.Origin != otherLink.Origin &&
				link.Origin != otherLink.Destination &&
				link.Destination != otherLink.Origin &&
				link.Destination != otherLink.Destination)
			{
				Point origin = otherLink.Origin.Center;
				Point dest = otherLink.Destination.Center;

				if (Utilities.Intersect(originCenter, destinationCenter, origin, dest))
				{
					crossings++;
				}
			}

		}

		return crossings;
	}

	private static bool RectIntersectsLink(Rect rect, Point p1, Point p2)
	{
		// A segment meets the rectangle if either end lies inside it or the segment crosses one of
		// the four sides.
		if (rect.Contains(p1))
			return true;

		if (rect.Contains(p2))
			return true;

		Point p01 = new Point(rect.Left, rect.Top);

		Point p11 = new Point(rect.Right, rect.Top);

		Point p10 = new Point(rect.Right, rect.Bottom);

		Point p00 = new Point(rect.Left, rect.Bottom);

		if (Utilities.Intersect(p01, p11, p1, p2))
			return true;

		if (Utilities.Intersect(p11, p10, p1, p2))
			return true;

		if (Utilities.Intersect(p10, p00, p1, p2))
			return true;

		if (Utilities.Intersect(p00, p01, p1, p2))
			return true;

		return false;
	}

	private static double SqrDistance(Point p, Point e1, Rect box)
	{
		Point eb1 = new Point(box.Left, box.Top);
		Point eb2 = new Point(box.Right, box.Top);
		Point eb3 = new Point(box.Right, box.Bottom);
		Point eb4 = new Point(box.Left, box.Bottom);

		// Smallest squared distance from any box corner to the segment from p to e1; used when the
		// segment misses the box.
		return Math.Min(Math.Min(SqrDistance(eb1, p, e1), SqrDistance(eb2, p, e1)),
			Math.Min(SqrDistance(eb3, p, e1), SqrDistance(eb4, p, e1)));
	}

	// total cost contributed by a single node
	private double ComputeNodeCost(NodeLayout node)
	{
		// Evaluated before and after each trial move in Anneal; only the difference between the
		// two values is used.
		return ComputeNodesDistanceCost(node) +
			ComputeBorderDistanceCost(node) +
			ComputeSingleNodeEdgeLengths(node) +
			ComputeLinkCrossingCost(node) +
			ComputeNodeEdgeDistance(node);
	}

	// total cost of the current layout
	private double ComputeCost()
	{
		return CalculateDistributionCost() +
			BorderLines() +
			CalculateEdgeLengthsCost() +
			CalculateEdgeCrossingsCost();
	}

	// distance between a point and a line segment
	private static double SqrDistance(Point p, Point e1, Point e2)
	{
		double x1 = e1.X;
		double x2 = e2.X;
		double y1 = e1.Y;
		double y2 = e2.Y;
		double dist;

		// The segment's line is written as a*x + b*y + c = 0 from its end points.
		double a = y1 - y2;
		double b = x2 - x1;
		double c = x1 * y2 - y1 * x2;

		double absA = Math.Abs(a);
		double absB = Math.Abs(b);

		// Both coefficients near zero means the ends coincide, so the distance is to that single
		// point.
		if (absA < 1e-5 && absB < 1e-5)
		{
			dist = DistanceSqr(e1, p);
		}
		else if (absA < 1e-5)
		{
			// For a horizontal segment, a point beyond either end measures to the nearer end;
			// otherwise the vertical offset is the distance.
			if (p.X > x1 && p.X > x2 || p.X < x1 && p.X < x2)
				dist = Math.Min(DistanceSqr(e1, p), DistanceSqr(e2, p));
			else
				dist = QuadR(y1 - p.Y);
		}
		else
		{
			// Foot of the perpendicular from p onto the line; x is solved from the line equation,
			// which needs a nonzero a, hence the separate branch above.
			double y = (a * a * p.Y - a * b * p.X - b * c) / (a * a + b * b);
			double x = (-c - b * y) / a;

			// If the foot lies within the segment's bounding box, it is on the segment and its
			// squared distance is used; otherwise the nearer end point is used.
			if ((x - x1) * (x - x2) <= 0 && (y - y1) * (y - y2) <= 0)
				dist = DistanceSqr(p, new Point(x, y));
			else
				dist = Math.Min(DistanceSqr(e1, p), DistanceSqr(e2, p));
		}

		return dist;
	}

	private double ComputeNodeEdgeDistance(NodeLayout node)
	{
		double cost = 0.0;

		for(int i = 0; i < links.Length; i++)
		{
			AnnealingLink link = links[i];

			// Links attached to this node always touch it, so they are left out.
			if (link.Origin == node || link.Destination == node)
				continue;

			cost += ComputeSingleNodeEdgeDistance(node, link.Origin, link.Destination);
		}

		return cost;
	}

	private double ComputeSingleNodeEdgeDistance(NodeLayout node, NodeLayout linkOrigin, NodeLayout linkDestination)
	{
		double factor = settings.NodeEdgeDistFactor;

		double dist;
		double sp = 0;

		// A link passing through the node adds the fixed NodeEdgeCrossingCost on top of the
		// distance term, measured here from the node center to the segment.
		if (RectIntersectsLink(node.Bounds, linkOrigin.Center, linkDestination.Center))
		{
			dist = SqrDistance(node.Center, linkOrigin.Center, linkDestination.Center);
			sp = settings.NodeEdgeCrossingCost;
		}
		else
		{
			dist = SqrDistance(linkOrigin.Center, linkDestination.Center, node.Bounds);
		}

		// Clamped as in the distribution cost to avoid division by zero.
		if (dist < 1e-5)
			dist = 1e-5;

		return (factor / dist) + sp;
	}

	private double CalculateNodeEdgeDistance()
	{
		double cost = 0;
		for(int i = 0; i < nodes.Length; i++)
		{
			NodeLayout node = nodes[i];

			cost += ComputeNodeEdgeDistance(node);
		}

		return cost;
	}

	// returns the "radius" of node for link-length purpose
	private static double GetNodeSize(NodeLayout node, NodeLayout otherNode)
	{
		return GetNodeSize(node) + GetNodeSize(otherNode);
	}

	private static double GetNodeSize(NodeLayout node)
	{
		Rect b = node.Bounds;
		// Half of the mean of width and height: a 40 by 20 node gives 15.
		return (b.Width + b.Height) / 4;
	}

	private double CalculateDistributionCost()
	{
		double cost = 0;

		for(int i = 0; i < nodes.Length; i++)
		{
			// Starting j at i + 1 counts each pair of nodes once.
			for(int j = i + 1; j < nodes.Length; j++)
			{
				double dist = RectangleDistance(nodes[i].Bounds, nodes[j].Bounds);
				if (dist < 1e-5)
					dist = 1e-5;
				
				cost += settings.DistributionFactor / dist;
			}
		}

		return cost;
	}

	private double BorderLines()
	{
		double cost = 0;

		for(int i = 0; i < nodes.Length; i++)
		{
			Point center = nodes[i].Center;

			double left = center.X - layoutBounds.Left;
			double top = center.Y - layoutBounds.Top;
			double right = layoutBounds.Right - center.X;
			double bottom = layoutBounds.Bottom - center.Y;

			cost += 1.0 / QuadR(right) +
				1.0 / QuadR(left) +
				1.0 / QuadR(top) +
				1.0 / QuadR(bottom);
		}

		return settings.BoundaryFactor * cost;
	}

	private double CalculateEdgeLengthsCost()
	{
		double cost = 0;

		for (int i = 0; i < links.Length; i++)
			cost += ComputeLinkLengthCost(links[i].Origin, links[i].Destination);

		return (settings.EdgeLengthFactor * cost);
	}

	private double CalculateEdgeCrossingsCost()
	{
		return settings.CrossingEdgesCost * GetLinkCrossingsCount();
	}

	private	int GetLinkCrossingsCount()
	{
		int cost = 0;

		// Tests each unordered pair once, with j above i, skipping pairs marked in crossing.
		for (int i = 0; i < graph.Links.Count; i++)
		{
			AnnealingLink linkI = links[i];

			NodeLayout p = linkI.Origin;
			NodeLayout q = linkI.Destination;

			for (int j = i + 1; j < graph.Links.Count; j++)
			{
				if (crossing[i, j])
					continue;

				AnnealingLink linkJ = links[j];

				NodeLayout r = linkJ.Origin;
				NodeLayout s = linkJ.Destination;

				if (Utilities.Intersect(p.Center, q.Center, r.Center, s.Center))
					cost++;
			}
		}

		return cost;
	}

	// Does temperature reduction -- t = r * t,
	// where t is temperature.
	private void DecreaseTemperature()
	{
		// Cooling stops once t is 0.5 or less.
		if (t > 0.5)
			t *= settings.TemperatureScale;
	}

	// decreases the placement radius 
	private void DecreaseRadius()
	{
		// Shrinking stops once the radius is 0.5 or less.
		if (radius > 0.5)
			radius -= dt;
	}

	private static double QuadR(double val)
	{
		return val * val;
	}

	#endregion
}
