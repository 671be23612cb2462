/*
 * Places diagram nodes by simulated annealing. Prepare scatters the nodes at random inside a
 * region, copies boxes and edges into arrays and sizes the move step. Anneal then tries to shift
 * each node one grid unit in eight directions; it keeps a move that lowers the node's cost, or a
 * worse one that passes a random test tied to the temperature, and ReportStatistics finishes the
 * run. The cost combines node crowding, nearness to the region border, edge lengths, edge
 * crossings and node–edge closeness, each scaled by a field of the settings object. Prepare must
 * run before Anneal, which may be called over consecutive step ranges; temperature and grid unit
 * shrink once per round of MaxRetries steps.
 */
using System;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

internal class AnnealLayout2
{
	/// <summary>
	/// Anneal tries the directions by integer value, 0 to 7, and keeps the first accepted move, so
	/// this order decides which direction wins a tie.
	/// </summary>
	enum Direction2 { Up, Down, Left, Right, UpLeft, DownRight, UpRight, DownLeft }

	ProgressCallback progress;
	Random rndGenerator;
	GraphLayoutBuilder dg;
	Rect reg;
	AnnealLayoutSettings lp;

	/// <summary>
	/// Distance a node moves in one step; it is reduced by tempStep once per round.
	/// </summary>
	double oneGridUnit;
	double temp; // will decrease over time
	/// <summary>
	/// Amount taken off oneGridUnit per round; it is oneGridUnit divided by RetryCount, so
	/// RetryCount rounds remove roughly the starting unit.
	/// </summary>
	double tempStep;

	/// <summary>
	/// Entry [i,j] is true when edges i and j are the same edge or share an endpoint; crossing
	/// counts skip such pairs.
	/// </summary>
	bool[,] edgesIntersect;
	bool[,] edgeAndVertex;

	/// <summary>
	/// Array copies of the builder's boxes and edges, filled by InitArrays with indexes matching
	/// dg.Boxes and dg.EdgeBoxes.
	/// </summary>
	NodeBox[] nodes;
	BoxEdge[] edges;

	double vertexSize = 0;

	public bool Layout(IDiagramModel model, AnnealLayoutSettings parameters)
	{
		return Execute(model, parameters, null);
	}

	public bool Prepare(IDiagramModel model, AnnealLayoutSettings parameters, ProgressCallback progressListener)
	{
		dg = new GraphLayoutBuilder(model);
		lp = parameters;
		progress = progressListener;

		vertexSize = GraphLayoutBuilder.AverageSide(model);

		// A Bounds equal to IxvoTran.Empty.Rect means no region was given, so a region with its
		// origin at 0,0 is sized from the model's average node side.
		if (parameters.Bounds != IxvoTran.Empty.Rect)
			this.reg = parameters.Bounds;
		else
		{
			Size size = GraphLayoutBuilder.ComputeGridSize(model, vertexSize, parameters.Scale, 3.3f);
			this.reg = new Rect(0, 0, size.Width, size.Height);
		}

		rndGenerator = new Random();
		// Scatter places the boxes at random positions within reg; every later cost starts from
		// this layout.
		dg.Scatter(rndGenerator, this.lp.ShowProgress, this.reg);

		// initial progress to 0
		if (progress != null)
			progress(0, lp.RetryCount + 2); // 2 for initialization and cleanup

		// Must run after Scatter and before CalculateOneGridUnit, which reads the edges array and
		// the node bounds.
		InitArrays();

		CalculateOneGridUnit();

		// Starting temperature; Anneal stops early once it is zero or below.
		temp = lp.MinDistance;

		return true;
	}

	public void Anneal(int from, int to)
	{
		// Runs steps from through to, inclusive. Energy is computed once here and then updated
		// incrementally: an accepted move changes it by the moved node's new GetChargingPower
		// minus its old one.
		double energy = CalculateEnergy();

		// Round index of the first step, e.g. from 25 with MaxRetries 10 gives 2; a change of
		// round triggers cooling below.
		int lastStep = from / lp.MaxRetries;
		for (int step = from; step <= to; step++)
		{
			if (temp<=0)
			{
				break; 
			}

			double beginEnergy = energy;

			for (int ni = 0; ni < dg.Boxes.Count; ni++)
			{
				NodeBox n = nodes[ni];
				double oldPower = GetChargingPower(n);
				Rect oldPos = n.Bounds;
				// Each node takes at most one move per step, because the loop stops at the first
				// accepted direction.
				for (int side = 0; side < 8; side++)
				{
					Rect newPos = DoStep(oldPos, (Direction2)side, false);

					// A move that would leave any part of the box outside reg is not tried.
					if (reg.Contains(newPos))
					{
						n.Bounds = newPos;

						double newPower = GetChargingPower(n);

						double newEnergy = energy - oldPower + newPower;

						// A lower charge is always kept. A higher one is kept with probability
						// e^((oldPower−newPower)/temp), so a rise of 2 at temperature 4 passes
						// about 61% of the time, and hardly ever near zero.
						if (newPower < oldPower || Math.Pow(Math.E, (energy - newEnergy) / temp) > rndGenerator.NextDouble())
						{
							energy = newEnergy;
							break;
						}
						else
							n.Bounds = oldPos;
					}
				}
			}

			// A ratio in [0.98, 1] means this step left the energy unchanged or lowered it by about
			// 2% at most. A zero starting energy gives infinity or NaN here, and the round is not
			// cut short.
			var ratio = energy / beginEnergy;

			if (ratio >=0.98 && ratio <= 1)
			{
				// Jumps to the last step of the current round so the loop's increment starts the
				// next one; e.g. MaxRetries 10 and step 13 give 13 + 10 − 3 − 1 = 19, and
				// progressVal becomes 2.
				step += lp.MaxRetries - step % lp.MaxRetries - 1; // acceptance of the current layout, no need to calculate any more steps
			}

			// Changes when a step closes a round, e.g. step 9 with MaxRetries 10 gives (9+1)/10 =
			// 1.
			int progressVal = (step+1) / lp.MaxRetries;

			if (progressVal!=lastStep)
			{
				lastStep = progressVal;
				// Cooling and step shrinking happen once per round, and progress reports
				// lastStep+1 out of RetryCount+2.
				DecreaseTemp();
				DecreaseGridUnit();
				if (progress!=null)
					progress(lastStep+1, lp.RetryCount + 2);
			}
		}

		// Copies the annealed positions to the model nodes at the end of every call, so a caller
		// can run the step range in chunks.
		foreach (var node in dg.Boxes)
			node.Node.Bounds = node.Bounds;
	}

	public void ReportStatistics()
	{
		// Statistics are filled only when lp.Stopped is true; the final progress value is reported
		// either way.
		if (lp.Stopped)
		{
			AnnealLayoutStatistics stats = new AnnealLayoutStatistics();
			stats.DistributionCost = DistributionCost();
			stats.BoundaryCost = CalculateBoundaryCost();
			stats.EdgeLengthsCost = EdgeLengthsCost();
			stats.EdgeCrossingsCost = EdgeCrossingsCost();
			stats.NodeEdgeDistance = VertexEdgeDistance();
			stats.EdgeCrossingsFound = EdgeCrossingsIntersections();
			lp.Statistics = stats;
		}

		if (progress != null)
			progress(lp.RetryCount + 2, lp.RetryCount + 2);
	}

	/// <summary>
	/// Lay out a diagram model and report progress to a user function.
	/// </summary>
	/// <param name="model">The model to layout.</param>
	/// <param name="parameters">The parameters dictating layout.</param>
	/// <param name="progressListener">A function which is called during operation progress.</param>
	/// <returns></returns>
	public bool Execute(IDiagramModel model, AnnealLayoutSettings parameters, ProgressCallback progressListener)
	{
		if (!Prepare(model, parameters, progressListener))
			return false;

		// Covers RetryCount rounds of MaxRetries steps plus one more step at index
		// MaxRetries*RetryCount; Prepare has no path that returns false.
		Anneal(0, this.lp.MaxRetries * this.lp.RetryCount);

		ReportStatistics();

		return true;
	}

	// returns the diagonal of the rectangle enclosing all nodes
	double GetAllGridPointsAndTotalPower()
	{
		// With no nodes the result is zero; CalculateOneGridUnit uses this value in place of the
		// longest edge when there are no edges.
		if (nodes.Length == 0)
		{
			return 0d;
		}

		Rect firstBounds = nodes[0].Bounds;

		double left = firstBounds.X;
		double top = firstBounds.Y;
		double right = firstBounds.Right;
		double bottom = firstBounds.Bottom;

		for (int v = 1; v < nodes.Length; v++)
		{
			  Rect rect = nodes[v].Bounds;

			  if (left > rect.X) left = rect.X;
			  if (top > rect.Y) top = rect.Y;
			  if (right < rect.Right) right = rect.Right;
			  if (bottom < rect.Bottom) bottom = rect.Bottom;
		}

	    return Distance(new Point(right, bottom), new Point(left, top));
	}

	void CalculateOneGridUnit()
	{
		// The step is the larger of six average node sides and half the longest center-to-center
		// edge, with 5.5 as the floor for the latter. E.g. side 10 and longest edge 100 give
		// max(60, 50) = 60, and with RetryCount 10 tempStep is 6.
		double maxLength = 0;

		if (edges.Length==0) {

			maxLength = GetAllGridPointsAndTotalPower();

		} else {

			for(int e = 0; e < edges.Length; e++)
			{
				double length = Distance(edges[e]);

				if (maxLength < length)
					maxLength = length;
			}
		
		}

		oneGridUnit = Math.Max(vertexSize * 6, ((maxLength / 2 > 5.5) ? (maxLength / 2) : 5.5));
		tempStep = oneGridUnit / lp.RetryCount;
	}

	void InitArrays()
	{
		nodes = new NodeBox[dg.Boxes.Count];
		edges = new BoxEdge[dg.EdgeBoxes.Count];
		for (int i = 0; i < dg.Boxes.Count; i++)
			nodes[i] = dg.Boxes[i];
		for (int i = 0; i < dg.EdgeBoxes.Count; i++)
			edges[i] = dg.EdgeBoxes[i];

		edgesIntersect = new bool[edges.Length, edges.Length];

	  for (int ei = 0; ei < edges.Length; ei++)
	  {
		  BoxEdge edge = edges[ei];
		  for (int ej = 0; ej < edges.Length; ej++)
		  {
			  BoxEdge otherEdge = edges[ej];
			  // The diagonal is set as well, so an edge is never tested against itself.
			  edgesIntersect[ei, ej] = ei == ej || edge.Source == otherEdge.Source || edge.Source == otherEdge.Target || edge.Target == otherEdge.Target || edge.Target == otherEdge.Source;
		  }
	  }

	  edgeAndVertex = new bool[nodes.Length, edges.Length];

	  for (int vi = 0; vi < nodes.Length; vi++)
	  {
		  NodeBox v = nodes[vi];
		  for (int ei = 0; ei < edges.Length; ei++)
		  {
			  edgeAndVertex[vi, ei] = v.Incoming.Contains(edges[ei]) || v.Outgoing.Contains(edges[ei]);
		  }
	  }
	}


	// side - the direction in which the rectangle is moved by one grid unit
	// smallJump - if no step is possible, this means that the direction of the movement must be reversed
	Rect DoStep(Rect pos, Direction2 side, bool smallJump)
	{
		// Returns a box of the same size moved by oneGridUnit on one or both axes; a diagonal move
		// shifts X and Y by the full unit each. Anneal passes smallJump as false.
		double direction = 1;

		if (smallJump)
		{
			direction = -1;
		}

		Rect newPos = IxvoTran.Empty.Rect;

		switch (side)
		{
		  case Direction2.Up:
			newPos = new Rect(pos.X, pos.Y - direction * oneGridUnit, pos.Width, pos.Height);
			break;
		  case Direction2.Down:
			newPos = new Rect(pos.X, pos.Y + direction * oneGridUnit, pos.Width, pos.Height);
			break;
		  case Direction2.Left:
			newPos = new Rect(pos.X - direction * oneGridUnit, pos.Y, pos.Width, pos.Height);
			break;
		  case Direction2.Right:
			newPos = new Rect(pos.X + direction * oneGridUnit, pos.Y, pos.Width, pos.Height);
			break;
		  case Direction2.UpLeft:
			newPos = new Rect(pos.X - direction * oneGridUnit, pos.Y - direction * oneGridUnit, pos.Width, pos.Height);
			break;
		  case Direction2.UpRight:
			newPos = new Rect(pos.X + direction * oneGridUnit, pos.Y - direction * oneGridUnit, pos.Width, pos.Height);
			break;
		  case Direction2.DownLeft:
			newPos = new Rect(pos.X - direction * oneGridUnit, pos.Y + direction * oneGridUnit, pos.Width, pos.Height);
			break;
		  case Direction2.DownRight:
			newPos = new Rect(pos.X + direction * oneGridUnit, pos.Y + direction * oneGridUnit, pos.Width, pos.Height);
			break;
		}
		return newPos;
	}

	double CalculateLen(BoxEdge e)
	{
		// Squared distance between the two attachment points, each node center shifted by that
		// end's offset.
		Point orgPoint = e.Source.Center;
		orgPoint.X += e.SourceOffset.Width;
		orgPoint.Y += e.SourceOffset.Height;

		Point destPoint = e.Target.Center;
		destPoint.X += e.TargetOffset.Width;
		destPoint.Y += e.TargetOffset.Height;

		return DistSqr(orgPoint, destPoint);
	}

	double CalculateLen(NodeBox vo, NodeBox vd)
	{
		// Squared center distance minus the square of the two boxes' combined quarter-perimeters,
		// floored at 0; e.g. two 20×20 boxes with centers 30 apart give 900 − 400 = 500, and
		// centers 20 or less apart give 0.
		Point orgPoint = vo.Center;
		Point destPoint = vd.Center;

		double len = DistSqr(orgPoint, destPoint);

		// vertice size buffer
		return Math.Max(0, len - Pow2(Distance(vo, vd)));
	}

	// returns squared distance
	static double DistSqr(Point a, Point b)
	{
		double dX = a.X - b.X;
		double dY = a.Y - b.Y;
		return dX * dX + dY * dY;
	}

	// returns distance
	static double Distance(Point a, Point b)
	{
		return (double)Math.Sqrt(DistSqr(a, b));
	}

	static double Distance(BoxEdge e)
	{
		return Distance(e.Source.Center, e.Target.Center);
	}

	/// <summary>
	/// True when x lies between b and c inclusive, in either order; for Between(5, 8, 2) both
	/// comparisons are false, so they match and the result is true.
	/// </summary>
	static bool Between(double x, double b, double c)
	{
		if ((b < x) == (x < c) || x == b || x == c)
			return true;
		else
			return false;
	}

	/// <summary>
	/// True when the intervals [a,b] and [c,d] share at least one point, touching ends included.
	/// </summary>
	static bool Overlaps(double a, double b, double c, double d)
	{
		return Between(a, c, d) || Between(b, c, d) ||
		   Between(c, a, b) || Between(d, a, b);
	}

	// Calculates squared distance between the closest parallel sides of two rectangles
	static double Proximity(Rect r1, Rect r2)
	{
		// The result is zero when the boxes overlap or touch on both axes, the squared gap on the
		// other axis when they overlap on one, and otherwise the squared gap between the nearest
		// corners. E.g. x ranges 0–10 and 15–25 with overlapping y give 25.
		bool overlapX = Overlaps(r1.X, r1.Right, r2.X, r2.Right);
		bool overlapY = Overlaps(r1.Y, r1.Bottom, r2.Y, r2.Bottom);

		if (overlapX & overlapY)
			return 0;
		if (overlapX)
		{
			double dY = Min(r1.Y, r1.Bottom, r2.Y, r2.Bottom);
			return dY * dY;
		}
		if (overlapY)
		{
			double dX = Min(r1.X, r1.Right, r2.X, r2.Right);
			return dX * dX;
		}

		return DistSqr(r1, r2);
	}

	/// <summary>
	/// Smallest absolute difference between an end of [a,b] and an end of [c,d]; for disjoint
	/// intervals this is the gap between them.
	/// </summary>
	static double Min(double a, double b, double c, double d)
	{
		return Math.Min(Math.Min(Math.Abs(a - c), Math.Abs(a - d)),
				Math.Min(Math.Abs(b - c), Math.Abs(b - d)));
	}

	// distance squared between the closest vertices of two rectangles 
	// (sizes of the rectangles are not subtracted)
	static double DistSqr(Rect r1, Rect r2)
	{
		double dX = Min(r1.X, r1.Right, r2.X, r2.Right);
		double dY = Min(r1.Y, r1.Bottom, r2.Y, r2.Bottom);
		return dX * dX + dY * dY;
	}

	// DistributionCost
	double DistributionNodes(NodeBox hostVertex)
	{
		// Crowding charge of one node: InitialTemperature over its squared proximity to each other
		// node. The 0.00001 floor turns an overlap into a large finite cost instead of a division
		// by zero.
		double ndValue = 0;

		for (int v = 0; v < nodes.Length; v++)
		{
			if (hostVertex != nodes[v])
			{
				double distance = Proximity(nodes[v].Bounds, hostVertex.Bounds);
				if (distance < 0.00001)
					distance = 0.00001;

				ndValue += lp.InitialTemperature / distance;
			}

		}

		return ndValue;
	}

	// BoundaryCost
	double DistributionBounds(NodeBox hostVertex)
	{
		// Border charge: MinTemperature times the inverse squared distances from the node center
		// to the four sides of reg; e.g. a center 10 from the left of a 100-wide region adds 1/100
		// + 1/8100.
		double distLeft = hostVertex.Center.X - reg.Left;
		double distTop = hostVertex.Center.Y - reg.Top;
		double distRight = reg.Right - hostVertex.Center.X;
		double distBottom = reg.Bottom - hostVertex.Center.Y;

		return lp.MinTemperature * (1 / (Pow2(distRight)) + 1 / (Pow2(distLeft)) +
							1 / (Pow2(distTop)) + 1 / (Pow2(distBottom)));
	}

	// VertexEdgeCost
	double DistributionVertexEdge(NodeBox hostVertex)
	{
		// Length charge of the node's edges, skipping self-loops, weighted by CoolingFactor; with
		// AllowSwaps false the offset-aware length is used, otherwise the size-reduced one.
		double dvePower = 0;
		foreach (BoxEdge inEdge in hostVertex.Incoming)
		{
			if (inEdge.Target != inEdge.Source)
			{
				if (lp.AllowSwaps == false)
				{
					dvePower += CalculateLen(inEdge);
				}
				else
				{
					dvePower += CalculateLen(inEdge.Source, inEdge.Target);
				}
			}
		}

		foreach (BoxEdge outEdge in hostVertex.Outgoing)
		{
			if (outEdge.Target != outEdge.Source)
			{
				if (lp.AllowSwaps == false)
				{
					dvePower += CalculateLen(outEdge);
				}
				else
				{
					dvePower += CalculateLen(outEdge.Source, outEdge.Target);
				}
			}
		}

		return lp.CoolingFactor * dvePower;
	}

	// Edge crossings
	double DistributionEdgeIntersections(NodeBox vertex)
	{
		// Crossings of this node's edges with other edges, each weighted by IterationLimit;
		// self-loops are skipped.
		int ieCount = 0;
		foreach (BoxEdge inEdge in vertex.Incoming)
		{
			if (inEdge.Target != inEdge.Source)
			{
				ieCount += CalculateEdgeCrossings(inEdge);
			}
		}

		foreach (BoxEdge outEdge in vertex.Outgoing)
		{
			if (outEdge.Target != outEdge.Source)
			{
				ieCount += CalculateEdgeCrossings(outEdge);
			}
		}

		return lp.IterationLimit * ieCount;
	}


	/// <summary>
	/// Counts edges whose center-to-center segment crosses e's, as decided by
	/// IxvoTran.Utilities.Intersect; any edge sharing an endpoint with e, e itself included, is
	/// skipped.
	/// </summary>
	int CalculateEdgeCrossings(BoxEdge e)
	{
		int edgeInter = 0;

		Point l1p1 = e.Source.Center;
		Point l1p2 = e.Target.Center;
		for (int otherEdgeX = 0; otherEdgeX < edges.Length; otherEdgeX++)
		{
			// If both edges start from the vertice, they cannot intersect
			if (e.Source != edges[otherEdgeX].Source &&
				e.Source != edges[otherEdgeX].Target &&
				e.Target != edges[otherEdgeX].Source &&
				e.Target != edges[otherEdgeX].Target)
			{
				Point l2p1 = edges[otherEdgeX].Source.Center;
				Point l2p2 = edges[otherEdgeX].Target.Center;
				if (IxvoTran.Utilities.Intersect(l1p1, l1p2, l2p1, l2p2))
					edgeInter += 1;
			}
		}

		return edgeInter;
	}


	// VertexEdge distance
	static bool LineIntersectsRect(Rect r, Point p1, Point p2)
	{
		// True when an end of the segment lies inside r or the segment crosses one of r's four
		// sides.
		if (r.Contains(p1))
			return true;
		if (r.Contains(p2))
			return true;

		Point r1 = new Point(r.Left, r.Top);
		Point r2 = new Point(r.Right, r.Top);
		Point r3 = new Point(r.Right, r.Bottom);
		Point r4 = new Point(r.Left, r.Bottom);

		if (IxvoTran.Utilities.Intersect(r1, r2, p1, p2)) return true;
		if (IxvoTran.Utilities.Intersect(r2, r3, p1, p2)) return true;
		if (IxvoTran.Utilities.Intersect(r3, r4, p1, p2)) return true;
		if (IxvoTran.Utilities.Intersect(r4, r1, p1, p2)) return true;

		return false;
	}

	/// <summary>
	/// Smallest squared distance from a corner of r to the segment, since DistanceToLineParam
	/// returns squared values.
	/// </summary>
	static double DistanceToLine(Point linePointA, Point linePointB, Rect r)
	{
		Point r1 = new Point(r.Left, r.Top);
		Point r2 = new Point(r.Right, r.Top);
		Point r3 = new Point(r.Right, r.Bottom);
		Point r4 = new Point(r.Left, r.Bottom);

		return Math.Min(
			Math.Min(DistanceToLineParam(r1, linePointA, linePointB), 
					 DistanceToLineParam(r2, linePointA, linePointB)), 
			Math.Min(
				DistanceToLineParam(r3, linePointA, linePointB), 
				DistanceToLineParam(r4, linePointA, linePointB)));
	}

	/// <summary>
	/// Charge that belongs to one node, the sum of its five local terms; Anneal compares it before
	/// and after a move.
	/// </summary>
	double GetChargingPower(NodeBox v)
	{
		return DistributionNodes(v) + DistributionBounds(v) + DistributionVertexEdge(v) + 
				DistributionEdgeIntersections(v) + DistributionNodeEdge(v);
	}

	/// <summary>
	/// Whole-layout energy from the four global terms.
	/// </summary>
	double CalculateEnergy()
	{
		return DistributionCost() + CalculateBoundaryCost() + EdgeLengthsCost() + EdgeCrossingsCost();
	}

	/// <summary>
	/// Squared distance from location to the segment pointA–pointB, using the line A·x + B·y + C =
	/// 0 through both points.
	/// </summary>
	static double DistanceToLineParam(Point location, Point pointA, Point pointB)
	{
		double x1 = pointA.X, x2 = pointB.X, y1 = pointA.Y, y2 = pointB.Y;

		const double epsilon = 0.00001;

		double A = y1 - y2;
		double B = x2 - x1;
		double C = x1 * y2 - y1 * x2;

		// it may show an unreal position because of rounding errors
		// this is why we should make sure that near-zero distance points are considered 
		// 0 distance
		double absA = A < 0 ? -A : A;
		double absB = B < 0 ? -B : B;
		// Both coefficients near zero mean the ends coincide, so the distance to pointA is
		// returned.
		if (absA < epsilon && absB < epsilon)
			return DistSqr(pointA, location);
		else if (absA < epsilon)
		{
			// A near zero means a horizontal segment: outside its X span the nearer end counts,
			// inside it the vertical gap. E.g. segment (0,0)–(10,0) gives 9 for (5,3) and 13 for
			// (12,3).
			if (location.X > x1 && location.X > x2 ||
				location.X < x1 && location.X < x2)
				return Math.Min(DistSqr(pointA, location), DistSqr(pointB, location));
			else
				return (y1 - location.Y) * (y1 - location.Y);
		}
		else
		{
			// Foot of the perpendicular from location onto the line; its X comes from the line
			// equation by dividing by A, which is not near zero in this branch.
			double pointY = (A * A * location.Y - A * B * location.X - B * C) / (A * A + B * B);
			double pointX = (-C - B * pointY) / A;
			// The foot counts only when it lies inside the segment's bounding box; otherwise the
			// nearer endpoint is used.
			if ((pointX - x1) * (pointX - x2) <= 0 && (pointY - y1) * (pointY - y2) <= 0)
			{
				return DistSqr(location, new Point((double)pointX, (double)pointY));
			}
			else
				return Math.Min(DistSqr(pointA, location), DistSqr(pointB, location));
		}
	}

	double NodeEdgeCost(NodeBox vertex, NodeBox origin, NodeBox destination)
	{
		// Charge of a node near one edge: StagnationLimit over the squared distance, floored at
		// 0.00001. If the segment touches the node box, the distance is measured from the node
		// center and ConvergenceLimit is added; otherwise it is measured from the nearest corner.
		double param = lp.StagnationLimit;
		double distance;
		double penalty = 0;

		if (LineIntersectsRect(vertex.Bounds, origin.Center, destination.Center))
		{
			distance = DistanceToLineParam(vertex.Center, origin.Center, destination.Center);
			penalty = lp.ConvergenceLimit;
		}
		else
		{
			distance = DistanceToLine(origin.Center, destination.Center, vertex.Bounds);
		}

		if (distance < 0.00001)
			distance = 0.00001;

		return param / distance + penalty;
	}

	double DistributionNodeEdge(NodeBox activeVertex)
	{
		double result = 0;

		// calculate distance between the vertice and the edges which do not start or end on the vertice
		for (int e = 0; e < edges.Length; e++)
		{
			BoxEdge edge = edges[e];
			if (edge.Source != activeVertex && edge.Target != activeVertex)
			{
				result += NodeEdgeCost(activeVertex, edge.Source, edge.Target);
			}
		}

		return result;
	}

	double VertexEdgeDistance()
	{
		// Adds DistributionNodeEdge for every node, so each node–edge pair is counted once;
		// ReportStatistics stores it as NodeEdgeDistance.
		double result = 0;

		for (int v = 0; v < nodes.Length; v++)
		{
			NodeBox vertex = nodes[v];

			result += DistributionNodeEdge(vertex);
		}

		return result;
	}

	/// <summary>
	/// Size buffer of two boxes; ToAxes is a quarter of width plus height, e.g. 10 for a 20×20 box.
	/// </summary>
	static double Distance(NodeBox va, NodeBox vb)
	{
		return ToAxes(va) + ToAxes(vb);
	}

	static double ToAxes(NodeBox v)
	{
		Rect bounds = v.Bounds;
		return (bounds.Width + bounds.Height) / 4;
	}

	//Clustering Cost
	double DistributionCost()
	{
		// Counts each unordered node pair once and uses the same formula and floor as
		// DistributionNodes.
		double distanceSum = 0;
		for (int v = 0; v < nodes.Length; v++)
		{
			for (int next = v + 1; next < nodes.Length; next++)
			{
				double distance = Proximity(nodes[v].Bounds, nodes[next].Bounds);
				if (distance < 0.00001)
					distance = 0.00001;

				distanceSum += lp.InitialTemperature / distance;
			}
		}

		return distanceSum;
	}

	//Boundary Cost
	double CalculateBoundaryCost()
	{
		// DistributionBounds summed over all nodes; a center exactly on a side of reg makes the
		// sum infinite.
		double res = 0.0;

		for (int v = 0; v < nodes.Length; v++)
		{
			Point p = nodes[v].Center;
			double dx = p.X - reg.Left;
			double dy = p.Y - reg.Top;
			double dx2 = reg.Right - p.X;
			double dy2 = reg.Bottom - p.Y;

			res += 1 / Pow2(dx2) + 1 / Pow2(dx) + 1 / Pow2(dy) + 1 / Pow2(dy2);
		}

		return lp.MinTemperature * res;
	}

	//Edges lengths cost
	double EdgeLengthsCost()
	{
		// Size-reduced squared lengths of all edges, weighted by CoolingFactor; edge offsets are
		// not used here.
		double len = 0;
	 
		for (int e = 0; e < edges.Length; e++)
		{
			len += CalculateLen(edges[e].Source, edges[e].Target);
		}

		return lp.CoolingFactor * len;
	}

	//Edge crossings cost
	double EdgeCrossingsCost()
	{
		return lp.IterationLimit * EdgeCrossingsIntersections();
	}

	//Calculate Edge Intersections
	int EdgeCrossingsIntersections()
	{
		// Counts each crossing pair once (otherEdge starts at edge + 1) and skips pairs flagged in
		// edgesIntersect.
		var edgeCrossings = 0;
		for (var edge = 0; edge < dg.EdgeBoxes.Count; edge++)
		{
			BoxEdge currentEdge = edges[edge];
			NodeBox origin = currentEdge.Source;
			NodeBox destination = currentEdge.Target;

			for (var otherEdge = edge + 1; otherEdge < dg.EdgeBoxes.Count; otherEdge++)
			  if (!edgesIntersect[edge, otherEdge])
			  {
				  BoxEdge otherE = edges[otherEdge];

				  NodeBox otherOrigin = otherE.Source;
				  NodeBox otherDest = otherE.Target;

				  if (IxvoTran.Utilities.Intersect(origin.Center, destination.Center, otherOrigin.Center, otherDest.Center))
					edgeCrossings += 1;
			  }
		}
		return edgeCrossings;
	}

	/// <summary>
	/// Geometric cooling by AcceptanceRatio while temp is above 0.5; from then on temp stays fixed.
	/// </summary>
	void DecreaseTemp()
	{
		if (temp > 0.5)
			temp *= lp.AcceptanceRatio;
	}

	/// <summary>
	/// The last subtraction can bring the unit to zero or below, e.g. 60 minus 6 ten times gives 0.
	/// </summary>
	void DecreaseGridUnit()
	{
		if (oneGridUnit > 0.5)
			oneGridUnit -= tempStep;
	}

	static double Pow2(double x)
	{
		return x * x;
	}
}
