/*
 * Places graph nodes by simulated annealing. In each round, every node in turn may move one step
 * in one of eight directions. A move is kept if it lowers that node's cost or passes a random test
 * that loosens as the temperature rises. Initialize builds the model, chooses the area, scatters
 * positions, snapshots nodes and links into arrays, and sets the first step and temperature.
 * RunStages then performs the moves, cooling and shrinking the step at each stage change, and
 * writes the final positions back to the graph nodes. CollectStatistics optionally records the
 * totals. All cost helpers read the shared nodes, links, area, step and settings fields.
 */
using IxvoTran;
using IxvoTran.Layout;
using System;
using System.Drawing;
using System.Linq;

[Access(LayoutMode.Internal)]
internal class AnnealLayouter
{
	public bool Layout(IGraph graph, AnnealLayoutSettings settings)
	{
		return Layout(graph, settings, null);
	}

	/// <summary>
	/// Must run before RunStages because it creates the model, the arrays, the step and the
	/// temperature. In this code it always returns true.
	/// </summary>
	public bool Initialize(IGraph graph, AnnealLayoutSettings settings, ProgressCallback progress)
	{
		model = new LayoutModel(graph);
		layoutSettings = settings;
		progressCallback = progress;
		averageNodeSize = LayoutModel.AverageNodeSize(graph);

		if (settings.LayoutArea != RectangleF.Empty)
		{
			area = settings.LayoutArea;
		}
		else
		{
			var size = LayoutModel.ComputeGridSize(graph, averageNodeSize, settings.WidthHeightRatio, 3.3f);
			area = new RectangleF(0, 0, size.Width, size.Height);
		}

		// An unseeded Random is used, so two runs on the same graph generally give different
		// layouts.
		random = new Random();
		model.RandomizePositions(random, layoutSettings.Randomize, area);

		if (progressCallback != null)
		{
			// Progress runs from 0 to Stages + 2. Here it reports 0, RunStages reports stage + 1
			// at each stage change, and CollectStatistics reports the end.
			progressCallback(0, layoutSettings.Stages + 2);
		}

		// BuildArrays must come first because InitializeStep reads the links and nodes arrays.
		BuildArrays();
		InitializeStep();
		temperature = layoutSettings.Temperature;

		return true;
	}

	/// <summary>
	/// Both first and last are inclusive iteration numbers, and the starting stage is first /
	/// IterationsPerStage. With the defaults, Layout passes 0 and 750, which gives up to 751
	/// rounds.
	/// </summary>
	public void RunStages(int first, int last)
	{
		// The running cost is computed once here. After that it is only adjusted by per-node
		// differences, not recomputed.
		double cost = TotalCost();
		int stage = first / layoutSettings.IterationsPerStage;

		for (int iteration = first; iteration <= last; iteration++)
		{
			// A non-positive starting Temperature ends the run at once, which also keeps the
			// acceptance test from dividing by zero.
			if (temperature <= 0)
			{
				break;
			}

			double previousCost = cost;

			for (int index = 0; index < model.Nodes.Count; index++)
			{
				LayoutVertex node = nodes[index];
				double nodeCost = NodeCost(node);
				RectangleF oldBounds = node.Bounds;
				// Enum.GetValues orders by value, so directions are tried as declared in
				// Direction2, and the first accepted move wins.
				Array values = Enum.GetValues(typeof(Direction2));

				for (int valueIndex = 0; valueIndex < values.Length; valueIndex++)
				{
					Direction2 direction = (Direction2)values.GetValue(valueIndex);
					RectangleF newBounds = MoveBounds(node.Bounds, direction, false);

					// A move that would push the node outside the area is not tried at all.
					if (area.Contains(newBounds))
					{
						node.Bounds = newBounds;
						double newNodeCost = NodeCost(node);
						// The old nodeCost stays valid across tries because a rejected move
						// restores the old bounds.
						double newCost = cost - nodeCost + newNodeCost;

						// The move is accepted with probability e^((cost - newCost) /
						// temperature). For example, a rise of 20 at temperature 40 gives about
						// 0.61. An unchanged cost gives e^0 = 1, which always exceeds NextDouble,
						// so such a move is always kept.
						if ((newNodeCost < nodeCost) || ((Math.Pow(Math.E, (cost - newCost) / temperature) > random.NextDouble())))
						{
							cost = newCost;
							// Each node moves at most once per round.
							break;
						}
						else
						{
							node.Bounds = oldBounds;
						}
					}
				}
			}

			double ratio = cost / previousCost;

			// If the round lowered the cost by at most 2 percent, or left it unchanged, the rest
			// of the stage is skipped. For example, at iteration 12 with 50 per stage, iteration
			// becomes 49, so the stage change below happens now.
			if ((ratio >= 0.98) && (ratio <= 1))
			{
				iteration += (layoutSettings.IterationsPerStage - (iteration % layoutSettings.IterationsPerStage)) - 1;
			}

			// This is the stage that the next iteration falls in. For example, at iteration 49
			// with 50 per stage it gives 1, so the stage changes once iteration 49 is done.
			int newStage = (iteration + 1) / layoutSettings.IterationsPerStage;

			if (newStage != stage)
			{
				stage = newStage;

				CoolDown();
				ShrinkStep();

				if (progressCallback != null)
					progressCallback(stage + 1, layoutSettings.Stages + 2);
			}
		}

		// Graph nodes receive positions only here, after all rounds finish.
		foreach (LayoutVertex vertex in model.Nodes)
			vertex.Node.Bounds = vertex.Bounds;
	}

	/// <summary>
	/// Measures the layout as it stands now. Call it after RunStages.
	/// </summary>
	public void CollectStatistics()
	{
		if (layoutSettings.GatherStatistics)
		{
			AnnealLayoutStatistics statistics = new AnnealLayoutStatistics();
			statistics.DistributionCost = TotalDistributionCost();
			statistics.BoundaryCost = TotalBoundaryCost();
			statistics.EdgeLengthsCost = TotalEdgeLengthCost();
			statistics.EdgeCrossingsCost = TotalCrossingCost();
			statistics.NodeEdgeDistance = TotalNodeEdgeDistance();
			statistics.EdgeCrossingsFound = CountAllCrossings();

			layoutSettings.Statistics = statistics;
		}

		if (progressCallback != null)
		{
			progressCallback(layoutSettings.Stages + 2, layoutSettings.Stages + 2);
		}
	}

	public bool Layout(IGraph graph, AnnealLayoutSettings settings, ProgressCallback progress)
	{
		if (!Initialize(graph, settings, progress))
		{
			return false;
		}

		// With the defaults, last is 50 × 15 = 750.
		RunStages(0, layoutSettings.IterationsPerStage * layoutSettings.Stages);
		CollectStatistics();

		return true;
	}

	/// <summary>
	/// Returns the diagonal of the box enclosing all nodes, or 0 when there are no nodes.
	/// InitializeStep uses it when the graph has no links.
	/// </summary>
	private float GetNodesDiagonal()
	{
		if (nodes.Length == 0)
		{
			return 0;
		}

		RectangleF bounds = nodes[0].Bounds;
		float left = bounds.X;
		float top = bounds.Y;
		float right = bounds.Right;
		float bottom = bounds.Bottom;

		for (int index = 1; index < nodes.Length; index++)
		{
			bounds = nodes[index].Bounds;

			if (left > bounds.X)
			{
				left = bounds.X;
			}

			if (top > bounds.Y)
			{
				top = bounds.Y;
			}

			if (right < bounds.Right)
			{
				right = bounds.Right;
			}

			if (bottom < bounds.Bottom)
			{
				bottom = bounds.Bottom;
			}
		}

		return Distance(new PointF(right, bottom), new PointF(left, top));
	}

	private void InitializeStep()
	{
		float maxLength = 0;

		if (links.Length == 0)
		{
			maxLength = GetNodesDiagonal();
		}
		else
		{
			for (int index = 0; index < links.Length; index++)
			{
				float length = LinkLength(links[index]);

				if (maxLength < length)
				{
					maxLength = length;
				}
			}
		}

		// The step is the largest of six average node sizes, half the longest link, and 5.5. For
		// example, an average size of 30 and a longest link of 400 give a step of 200. With 15
		// stages, the step then shrinks by about 13.33 per stage.
		step = Math.Max(averageNodeSize * 6, Math.Max(maxLength / 2, 5.5f));
		stepDecrement = step / layoutSettings.Stages;
	}

	private void BuildArrays()
	{
		nodes = new LayoutVertex[model.Nodes.Count];
		links = new LayoutEdge[model.Links.Count];

		for (int nodeIndex = 0; nodeIndex < model.Nodes.Count; nodeIndex++)
			nodes[nodeIndex] = model.Nodes[nodeIndex];

		for (int linkIndex = 0; linkIndex < model.Links.Count; linkIndex++)
			links[linkIndex] = model.Links[linkIndex];

		// adjacentLinks[i, j] is true when i equals j or when the two links share an endpoint.
		// CountAllCrossings skips those pairs. The matrix grows with the square of the link count.
		adjacentLinks = new bool[links.Length, links.Length];

		for (int first = 0; first < links.Length; first++)
		{
			LayoutEdge firstLink = links[first];

			for (int second = 0; second < links.Length; second++)
			{
				LayoutEdge secondLink = links[second];

				adjacentLinks[first, second] = ((first == second) ||
					(firstLink.Origin == secondLink.Origin) ||
					(firstLink.Origin == secondLink.Destination) ||
					(firstLink.Destination == secondLink.Destination) ||
					(firstLink.Destination == secondLink.Origin));
			}
		}

		// nodeLinks[n, l] is true when link l is among node n's in-links or out-links.
		nodeLinks = new bool[nodes.Length, links.Length];

		for (int nodeIndex = 0; nodeIndex < nodes.Length; nodeIndex++)
		{
			LayoutVertex node = nodes[nodeIndex];

			for (int linkIndex = 0; linkIndex < links.Length; linkIndex++)
			{
				nodeLinks[nodeIndex, linkIndex] = (node.InLinks.Contains(links[linkIndex]) || node.OutLinks.Contains(links[linkIndex]));
			}
		}
	}

	/// <summary>
	/// Shifts the bounds by step along one axis, or along both for a diagonal move, keeping the
	/// size unchanged. Reverse flips the direction; RunStages passes false.
	/// </summary>
	private RectangleF MoveBounds(RectangleF bounds, Direction2 direction, bool reverse)
	{
		float sign = 1;

		if (reverse)
		{
			sign = -1f;
		}

		RectangleF result = RectangleF.Empty;

		switch (direction)
		{
			case Direction2.Up:
				result = new RectangleF(bounds.X, bounds.Y - sign * step, bounds.Width, bounds.Height);
				break;
			case Direction2.Down:
				result = new RectangleF(bounds.X, bounds.Y + sign * step, bounds.Width, bounds.Height);
				break;
			case Direction2.Left:
				result = new RectangleF(bounds.X - sign * step, bounds.Y, bounds.Width, bounds.Height);
				break;
			case Direction2.Right:
				result = new RectangleF(bounds.X + sign * step, bounds.Y, bounds.Width, bounds.Height);
				break;
			case Direction2.UpLeft:
				result = new RectangleF(bounds.X - sign * step, bounds.Y - sign * step, bounds.Width, bounds.Height);
				break;
			case Direction2.UpRight:
				result = new RectangleF(bounds.X + sign * step, bounds.Y - sign * step, bounds.Width, bounds.Height);
				break;
			case Direction2.DownLeft:
				result = new RectangleF(bounds.X - sign * step, bounds.Y + sign * step, bounds.Width, bounds.Height);
				break;
			case Direction2.DownRight:
				result = new RectangleF(bounds.X + sign * step, bounds.Y + sign * step, bounds.Width, bounds.Height);
				break;
		}
		return result;
	}

	/// <summary>
	/// Measures between the attachment points, meaning each center plus that end's offset.
	/// </summary>
	private double LinkLengthSquared(LayoutEdge link)
	{
		PointF start = link.Origin.Center;
		start.X += link.OriginOffset.Width;
		start.Y += link.OriginOffset.Height;

		PointF end = link.Destination.Center;
		end.X += link.DestinationOffset.Width;
		end.Y += link.DestinationOffset.Height;

		return DistanceSquared(start, end);
	}

	private double ApproximateLinkLengthSquared(LayoutVertex origin, LayoutVertex destination)
	{
		PointF start = origin.Center;
		PointF end = destination.Center;
		double distance = DistanceSquared(start, end);
		// This is the squared center distance minus the squared sum of the radii, floored at 0; it
		// is not the squared gap. For example, centers 100 apart with radii 20 and 30 give 10000 -
		// 2500 = 7500.
		double result = Math.Max(0, distance - Square(RadiusSum(origin, destination)));
		return result;
	}

	private static double DistanceSquared(PointF first, PointF second)
	{
		double dx = first.X - second.X;
		double dy = first.Y - second.Y;
		return (dx * dx + dy * dy);
	}

	private static float Distance(PointF first, PointF second)
	{
		return (float)Math.Sqrt(DistanceSquared(first, second));
	}

	private static float LinkLength(LayoutEdge link)
	{
		return Distance(link.Origin.Center, link.Destination.Center);
	}

	private static bool IsBetween(double value, double low, double high)
	{
		// Returns true when value lies in the closed range between low and high, whichever of the
		// two is smaller.
		if (((low < value) == (value < high)) || (value == low) || (value == high))
		{
			return true;
		}

		return false;
	}

	private static bool RangesOverlap(double start1, double end1, double start2, double end2)
	{
		// Touching ends count as overlap.
		if ((IsBetween(start1, start2, end2)) || (IsBetween(end1, start2, end2)) || (IsBetween(start2, start1, end1)) || (IsBetween(end2, start1, end1)))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns 0 when the rectangles overlap on both axes. When they overlap on one axis, it
	/// returns the squared gap on the other axis. Otherwise it returns the squared corner-to-corner
	/// gap.
	/// </summary>
	private static double RectDistanceSquared(RectangleF first, RectangleF second)
	{
		bool overlapX = RangesOverlap(first.X, first.Right, second.X, second.Right);
		bool overlapY = RangesOverlap(first.Y, first.Bottom, second.Y, second.Bottom);

		double result;

		if (overlapX && overlapY)
		{
			result = 0;
		}
		else if (overlapX)
		{
			double gap = MinEndDistance(first.Y, first.Bottom, second.Y, second.Bottom);
			result = gap * gap;
		}
		else if (overlapY)
		{
			double gap = MinEndDistance(first.X, first.Right, second.X, second.Right);
			result = gap * gap;
		}
		else
		{
			result = CornerDistanceSquared(first, second);
		}

		return result;
	}

	private static double MinEndDistance(double start1, double end1, double start2, double end2)
	{
		// For separate ranges this is the gap. For example, [0,10] and [15,20] give 5.
		return Math.Min(Math.Min(Math.Abs(start1 - start2), Math.Abs(start1 - end2)), Math.Min(Math.Abs(end1 - start2), Math.Abs(end1 - end2)));
	}

	private static double CornerDistanceSquared(RectangleF first, RectangleF second)
	{
		double dx = MinEndDistance(first.X, first.Right, second.X, second.Right);
		double dy = MinEndDistance(first.Y, first.Bottom, second.Y, second.Bottom);
		return (dx * dx + dy * dy);
	}

	/// <summary>
	/// Sums DistributionFactor divided by the squared gap to every other node.
	/// </summary>
	private double DistributionCost(LayoutVertex node)
	{
		double sum = 0;

		for (int index = 0; index < nodes.Length; index++)
		{
			if (node != nodes[index])
			{
				double distance = RectDistanceSquared(nodes[index].Bounds, node.Bounds);

				// The floor keeps overlapping nodes from dividing by zero. With the default
				// factor, an overlap costs 40000 / 0.00001 = 4e9.
				if (distance < 0.00001)
				{
					distance = 0.00001;
				}
			
				sum += layoutSettings.DistributionFactor / distance;
			}
		}

		return sum;
	}

	private double BoundaryCost(LayoutVertex node)
	{
		double left = node.Center.X - area.Left;
		double top = node.Center.Y - area.Top;
		double right = area.Right - node.Center.X;
		double bottom = area.Bottom - node.Center.Y;
		
		// Each inverse-square term grows as the node's center nears that side of the area.
		return layoutSettings.BoundaryFactor * (1 / Square(right) + 1 / Square(left) + 1 / Square(top) + 1 / Square(bottom));
	}

	private double EdgeLengthCost(LayoutVertex node)
	{
		double sum = 0;

		foreach (LayoutEdge inLink in node.InLinks)
		{
			// Self-loops are skipped. Any other link appears in only one of this node's lists, so
			// it counts once.
			if (inLink.Origin != inLink.Destination)
			{
				if (!layoutSettings.ApproximateLinkLength)
					sum += LinkLengthSquared(inLink);
				else
					sum += ApproximateLinkLengthSquared(inLink.Origin, inLink.Destination);
			}
		}

		foreach (LayoutEdge outLink in node.OutLinks)
		{
			if (outLink.Origin != outLink.Destination)
			{
				if (!layoutSettings.ApproximateLinkLength)
					sum += LinkLengthSquared(outLink);
				else
					sum += ApproximateLinkLengthSquared(outLink.Origin, outLink.Destination);
			}
		}

		return layoutSettings.EdgeLengthFactor * sum;
	}

	private double CrossingCost(LayoutVertex node)
	{
		int count = 0;
		foreach (LayoutEdge inLink in node.InLinks)
		{
			if (inLink.Origin != inLink.Destination)
			{
				count += CountCrossings(inLink);
			}
		}

		foreach (LayoutEdge outLink in node.OutLinks)
		{
			if (outLink.Origin != outLink.Destination)
			{
				count += CountCrossings(outLink);
			}
		}

		return layoutSettings.CrossingEdgesCost * count;
	}

	private int CountCrossings(LayoutEdge link)
	{
		int count = 0;

		PointF start = link.Origin.Center;
		PointF end = link.Destination.Center;

		for (int index = 0; index < links.Length; index++)
		{
			LayoutEdge other = links[index];

			// A link sharing any endpoint with this one, including the link itself, is never
			// counted as a crossing.
			if ((link.Origin != other.Origin) && (link.Origin != other.Destination) && (link.Destination != other.Origin) && (link.Destination != other.Destination))
			{
				PointF otherStart = other.Origin.Center;
				PointF otherEnd = other.Destination.Center;

				// Crossings are tested between node centers; link offsets are ignored here.
				if (Utilities.Intersect(start, end, otherStart, otherEnd))
				{
					count++;
				}
			}
		}

		return count;
	}

	private static bool SegmentIntersectsRect(RectangleF rect, PointF start, PointF end)
	{
		// RectangleF.Contains includes the left and top edges but excludes the right and bottom
		// ones.
		if (rect.Contains(start))
		{
			return true;
		}

		if (rect.Contains(end))
		{
			return true;
		}

		// Check if the edge segment intersects any of the four
		// rectangle segments
	
		PointF topLeft = new PointF(rect.Left, rect.Top);
		PointF topRight = new PointF(rect.Right, rect.Top);
		PointF bottomRight = new PointF(rect.Right, rect.Bottom);
		PointF bottomLeft = new PointF(rect.Left, rect.Bottom);

		if (Utilities.Intersect(topLeft, topRight, start, end))
		{
			return true;
		}

		if (Utilities.Intersect(topRight, bottomRight, start, end))
		{
			return true;
		}

		if (Utilities.Intersect(bottomRight, bottomLeft, start, end))
		{
			return true;
		}

		if (Utilities.Intersect(bottomLeft, topLeft, start, end))
			return true;

		return false;
	}

	/// <summary>
	/// Samples only the four corners, so the result is the smallest squared distance from a corner
	/// to the segment.
	/// </summary>
	private static double SegmentRectDistance(PointF start, PointF end, RectangleF rect)
	{
		PointF topLeft = new PointF(rect.Left, rect.Top);
		PointF topRight = new PointF(rect.Right, rect.Top);
		PointF bottomRight = new PointF(rect.Right, rect.Bottom);
		PointF bottomLeft = new PointF(rect.Left, rect.Bottom);

		return Math.Min(Math.Min(PointSegmentDistance(topLeft, start, end), PointSegmentDistance(topRight, start, end)), Math.Min(PointSegmentDistance(bottomRight, start, end), PointSegmentDistance(bottomLeft, start, end)));
	}

	/// <summary>
	/// The sum of all five per-node terms, which is what the acceptance test compares.
	/// </summary>
	private double NodeCost(LayoutVertex node)
	{
		return DistributionCost(node) + BoundaryCost(node) + EdgeLengthCost(node) + CrossingCost(node) + NodeEdgeDistanceCost(node);
	}

	private double TotalCost()
	{
		// Sums four whole-layout totals; the node-edge term is not part of this sum.
		return TotalDistributionCost() + TotalBoundaryCost() + TotalEdgeLengthCost() + TotalCrossingCost();
	}

	/// <summary>
	/// Returns a squared distance in every branch.
	/// </summary>
	private static double PointSegmentDistance(PointF point, PointF start, PointF end)
	{
		// Finds the foot of the perpendicular from the point onto the line. If that foot lies off
		// the segment, it uses the nearer endpoint instead.
		double x1 = start.X;
		double x2 = end.X;
		double y1 = start.Y;
		double y2 = end.Y;

		double result;

		// Coefficients of the edge line equation Ax + By + C = 0
		double lineA = y1 - y2;
		double lineB = x2 - x1;
		double lineC = x1 * y2 - y1 * x2;

		double absA;
		double absB;
		double footY;
		double footX;

		absA = lineA < 0 ? -lineA : lineA;
		absB = lineB < 0 ? -lineB : lineB;

		// Both endpoints coincide, so the segment is a point.
		if (absA < 0.00001 && absB < 0.00001)
		{
			result = DistanceSquared(start, point);
		}
		else if (absA < 0.00001)
		{
			// A horizontal segment: if the point lies past both ends in x, the nearer endpoint is
			// used; otherwise the result is the squared vertical gap.
			if ((point.X > x1 && point.X > x2) || (point.X < x1 && point.X < x2))
			{
				result = Math.Min(DistanceSquared(start, point), DistanceSquared(end, point));
			}
			else
			{
				result = Square(y1 - point.Y);
			}
		}
		else
		{
			// For example, for segment (0,0) to (0,10) and point (5,4): A = -10, B = 0, C = 0.
			// This gives footY = 4 and footX = 0, so the foot (0,4) lies on the segment and the
			// result is 25.
			footY = (lineA * lineA * point.Y - lineA * lineB * point.X - lineB * lineC) / (lineA * lineA + lineB * lineB);
			footX = (-lineC - lineB * footY) / lineA;

			// A foot inside the segment's bounding box lies on the segment.
			if (((footX - x1) * (footX - x2) <= 0) && ((footY - y1) * (footY - y2) <= 0))
			{
				result = DistanceSquared(point, new PointF((float)footX, (float)footY));
			}
			else
			{
				result = Math.Min(DistanceSquared(start, point), DistanceSquared(end, point));
			}
		}

		return result;
	}

	private double NodeEdgeCost(LayoutVertex node, LayoutVertex origin, LayoutVertex destination)
	{
		double factor = layoutSettings.NodeEdgeDistFactor;
		double distance;
		double penalty = 0;

		// When the link touches the node's box, the squared distance from the center is used and
		// the fixed crossing penalty is added. Otherwise the corner-based distance is used.
		if (SegmentIntersectsRect(node.Bounds, origin.Center, destination.Center))
		{
			distance = PointSegmentDistance(node.Center, origin.Center, destination.Center);
			penalty = layoutSettings.NodeEdgeCrossingCost;
		}
		else
		{
			distance = SegmentRectDistance(origin.Center, destination.Center, node.Bounds);
		}

		if (distance < 0.00001)
		{
			distance = 0.00001;
		}

		// For example, a squared distance of 100 with the defaults gives 20000 / 100 = 200, plus
		// 15000 if the link crosses the node.
		return factor / distance + penalty;
	}

	private double NodeEdgeDistanceCost(LayoutVertex node)
	{
		double sum = 0;

		for (int index = 0; index < links.Length; index++)
		{
			LayoutEdge link = links[index];

			// Links attached to the node itself are not charged.
			if ((link.Origin != node) && (link.Destination != node))
			{
				sum += NodeEdgeCost(node, link.Origin, link.Destination);
			}
		}

		return sum;
	}

	/// <summary>
	/// Used only by CollectStatistics.
	/// </summary>
	private double TotalNodeEdgeDistance()
	{
		double sum = 0;
		for (int index = 0; index < nodes.Length; index++)
		{
			LayoutVertex node = nodes[index];
			sum += NodeEdgeDistanceCost(node);
		}

		return sum;
	}

	private static float RadiusSum(LayoutVertex first, LayoutVertex second)
	{
		return (Radius(first) + Radius(second));
	}

	private static float Radius(LayoutVertex node)
	{
		// Consider node has elliptic shape

		RectangleF bounds = node.Bounds;
		// This is the mean of the half-width and half-height. For example, a 40 by 20 node gives
		// 15.
		return ((bounds.Width + bounds.Height) / 4);
	}

	private double TotalDistributionCost()
	{
		double sum = 0;

		for (int first = 0; first < nodes.Length; first++)
		{
			// Starting at first + 1 counts each unordered pair once.
			for (int second = first + 1; second < nodes.Length; second++)
			{
				double distance = RectDistanceSquared(nodes[first].Bounds, nodes[second].Bounds);

				if (distance < 0.00001)
				{
					distance = 0.00001;
				}

				sum += layoutSettings.DistributionFactor / distance;
			}
		}

		return sum;
	}

	private double TotalBoundaryCost()
	{
		double sum = 0;

		for (int index = 0; index < nodes.Length; index++)
		{
			PointF center = nodes[index].Center;
			double left = center.X - area.Left;
			double top = center.Y - area.Top;
			double right = area.Right - center.X;
			double bottom = area.Bottom - center.Y;

			sum += 1 / Square(right) + 1 / Square(left) + 1 / Square(top) + 1 / Square(bottom);
		}

		return layoutSettings.BoundaryFactor * sum;
	}

	private double TotalEdgeLengthCost()
	{
		double sum = 0;
		for (int index = 0; index < links.Length; index++)
		{
			// Always uses the approximate length, whatever the setting. A self-loop adds 0 because
			// both of its centers coincide.
			sum += ApproximateLinkLengthSquared(links[index].Origin, links[index].Destination);
		}

		return layoutSettings.EdgeLengthFactor * sum;
	}

	private double TotalCrossingCost()
	{
		return layoutSettings.CrossingEdgesCost * CountAllCrossings();
	}

	private int CountAllCrossings()
	{
		int count = 0;

		// model.Links.Count equals links.Length after BuildArrays. The inner loop counts each
		// unordered pair once.
		for (int first = 0; first < model.Links.Count; first++)
		{
			LayoutEdge firstLink = links[first];
			LayoutVertex firstOrigin = firstLink.Origin;
			LayoutVertex firstDestination = firstLink.Destination;

			for (int second = first + 1; second < model.Links.Count; second++)
			{
				if (adjacentLinks[first, second])
				{
					continue;
				}

				LayoutEdge secondLink = links[second];
				LayoutVertex secondOrigin = secondLink.Origin;
				LayoutVertex secondDestination = secondLink.Destination;

				if (Utilities.Intersect(firstOrigin.Center, firstDestination.Center, secondOrigin.Center, secondDestination.Center))
				{
					count++;
				}
			}
		}

		return count;
	}

	private void CoolDown()
	{
		// Cooling is geometric and stops once the temperature is 0.5 or lower, so it never reaches
		// zero from a positive start.
		if (temperature > 0.5)
		{
			temperature *= layoutSettings.TemperatureScale;
		}
	}

	private void ShrinkStep()
	{
		if (step > 0.5)
		{
			// The step shrinks linearly by step / Stages, so after Stages shrinks it is near zero.
			step -= stepDecrement;
		}
	}

	private static double Square(double value)
	{
		return value * value;
	}

	private ProgressCallback progressCallback;
	private Random random;
	private LayoutModel model;
	private RectangleF area;
	private AnnealLayoutSettings layoutSettings;
	private float step;
	private double temperature;
	private float stepDecrement;
	private bool[,] adjacentLinks;
	private bool[,] nodeLinks;
	private LayoutVertex[] nodes;
	private LayoutEdge[] links;
	private float averageNodeSize;

	/// <summary>
	/// The declared order is the order in which RunStages tries moves.
	/// </summary>
	private enum Direction2
	{
		Up,
		Down,
		Left,
		Right,
		UpLeft,
		DownRight,
		UpRight,
		DownLeft,
	}
}
