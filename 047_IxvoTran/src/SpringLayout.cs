using System;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

/// <summary>
/// Implements the spring layout algorithm.
/// </summary>
internal class SpringLayout
{
	/// <value>represent the fraction part of the initial step size.</value>
	private const double fractInitialStep = 0.15;

	/// <summary>
	/// Keys into the per-box data store; they must stay distinct or one object overwrites another.
	/// </summary>
	private const int LinkDataKey = 1;
	private const int NodeStateKey = 2;
	private const int NodeSizeKey = 3;

	private double displacementFactor;
	private double initialDispl;
	private bool finalPhase;
	private IDiagramModel model;
	private Rect workingBounds;
	private Rect bounds;
	private ProgressCallback progressHandler;

	protected GraphLayoutBuilder layoutGraph;

	private SpringLayoutOptions options;
	private Random rnd;
	private AdjacencyMatrix adjacency;
	private bool hasFixedNodes;
	private NodeAction repulsiveForcesFast;
	private LinkAction attractiveForcesFast;
	private NodeAction displacementFast;
	/// <summary>
	/// Percent; each link beyond the first scales spring force by 0.7, so a node with 3 links keeps
	/// 0.49 of it.
	/// </summary>
	private double damping = 70;

	public SpringLayout()
	{
		layoutGraph = null;
		options = null;
		// Seconds only vary 0 to 59, so unseeded runs repeat often; a nonzero seed option replaces
		// this.
		rnd = new Random(DateTime.Now.Second);

		repulsiveForcesFast = new NodeAction(RepulsiveForces);
		attractiveForcesFast = new LinkAction(AttractiveForces);
		displacementFast = new NodeAction(Displacement);
	}

	/// <summary>
	/// Prepares the spring layout algorithm for the specified set of items.
	/// </summary>
	public virtual bool Initialize(IDiagramModel model, SpringLayoutOptions options, ProgressCallback handler)
	{
		this.options = options;
		this.progressHandler = handler;

		// Step cap starts at nine ideal lengths, e.g. 270 for the default 30, and shrinks as
		// iterations pass.
		this.initialDispl = this.displacementFactor = this.options.IdealLength * 9;
		if (this.options.RandomSeed != 0)
		{
			this.rnd = new Random(this.options.RandomSeed);
		}

		this.model = model;
		layoutGraph = new GraphLayoutBuilder(model);
		this.workingBounds = ComputeBounds(layoutGraph);

		// The Fruchterman-Reingold method swaps in its own force delegates, replacing the plain
		// ones set in the constructor.
		if (this.options.Method == SpringLayoutMethod.FruchtermanReingold)
		{
			repulsiveForcesFast = new NodeAction(RepulsiveForcesFR);
			attractiveForcesFast = new LinkAction(AttractiveForcesFR);
			displacementFast = new NodeAction(DisplacementFR);

			Rect theBounds = this.options.Boundary;
			if (theBounds.IsEmpty)
			{
				// Without a boundary, the area is at least a grid sized from the average node
				// side, so crowded graphs still get room to spread.
				Size n = GraphLayoutBuilder.ComputeGridSize(model, GraphLayoutBuilder.AverageSide(model), 1, 4);
				this.bounds = workingBounds;
				this.bounds.Width = Math.Max(this.bounds.Width, n.Width);
				this.bounds.Height = Math.Max(this.bounds.Height, n.Height);
			}
			else
			{
				this.bounds = this.options.Boundary;
			}
		}
		else
		{
			this.bounds = this.workingBounds;
			// The plain method gets a wide margin of fifty ideal lengths per side, e.g. 1500 for
			// length 30.
			this.bounds = this.bounds.Inflate(50 * this.options.IdealLength, 50 * this.options.IdealLength);
		}

		hasFixedNodes = false;
		foreach (NodeBox box in layoutGraph.Boxes)
		{
			var state = new SpringNodeState();
			if (box.Node != null && box.Node.tags.Contains(SpringLayoutTraits.Frozen))
			{
				// The tag value is cast to bool, so it must hold a bool when present.
				state.pinned = (bool)box.Node.tags[SpringLayoutTraits.Frozen];
			}
			else
			{
				state.pinned = false;
			}

			if (state.pinned)
			{
				hasFixedNodes = true;
				// Pinned nodes remember their centre before scattering, so scattering cannot move
				// them.
				state.pinnedPosition = box.Center;
			}

			box.SetData(NodeStateKey, state);
		}

		foreach (BoxEdge link in layoutGraph.EdgeBoxes)
		{
			link.SetData(LinkDataKey, new LinkData());
		}

		layoutGraph.Scatter(this.rnd, this.options.ShuffleNodes, this.bounds);

		foreach (NodeBox box in layoutGraph.Boxes)
		{
			Rect nodeBounds = box.Bounds;
			// Node size is a quarter of width plus height, about half the average side, used to
			// lengthen springs.
			box.SetData(NodeSizeKey, (nodeBounds.Width + nodeBounds.Height) / 4);
		}

		this.adjacency = new AdjacencyMatrix(layoutGraph);
		return true;
	}

	/// <summary>
	/// Performs the specified range of iterations of the spring layout computation.
	/// </summary>
	public virtual void Iterate(int start, int end)
	{
		int dtAll = this.options.Iterations;

		// Integer division: fewer than 200 iterations gives one progress step per iteration.
		double dt = dtAll / 100;
		int testabilityIter = 1;
		if (dt > 1)
		{
			testabilityIter = (int)Math.Floor(dt);
			// E.g. 500 iterations gives a step of 5 and a total of 101 progress units.
			dtAll = dtAll / testabilityIter + 1;
		}

		if (progressHandler != null)
		{
			progressHandler(0, dtAll);
		}

		for (int count = start; count <= end; count++)
		{
			// The last quarter of iterations switches to size-aware attraction and a small fixed
			// step cap.
			finalPhase = count >= this.options.Iterations * 3 / 4;

			if (progressHandler != null && count % testabilityIter == 0)
			{
				progressHandler(count / testabilityIter, dtAll);
			}

			// Order matters: repulsion resets each node's forces and velocity, so it must run
			// before attraction adds to them.
			foreach (NodeBox box in layoutGraph.Boxes)
			{
				this.repulsiveForcesFast(box);
			}
			foreach (BoxEdge link in layoutGraph.EdgeBoxes)
			{
				this.attractiveForcesFast(link);
			}
			foreach (NodeBox box in layoutGraph.Boxes)
			{
				this.displacementFast(box);
			}

			// Crossings are checked every tenth iteration and only in the first two thirds,
			// leaving later iterations to settle.
			if (this.options.ReduceCrossings && count % 10 == 0 && count < this.options.Iterations * 2 / 3)
			{
				int crossings = CountCrossings();
				if (crossings > 0)
				{
					Rect rect = this.options.Boundary;
					if (rect.IsEmpty)
					{
						rect = model.extent;
					}

					ReduceCrossingsLocally(rect, this.options.IdealLength, crossings);
				}
			}

			if (!this.finalPhase)
			{
				// Cap decays linearly to half its start by the final phase.
				this.displacementFactor = this.initialDispl * (1 - (double)count / (double)this.options.Iterations / 2);
			}
			else
				this.displacementFactor = this.initialDispl / 30;
		}

		foreach (NodeBox box in layoutGraph.Boxes)
		{
			// Node bounds are written after the loop, so callers see positions only once the run
			// ends.
			box.Node.Bounds = box.Bounds;
		}

		if (progressHandler != null)
		{
			progressHandler(dtAll, dtAll);
		}
	}

	private void Adjust(NodeBox box, double factor)
	{
		// Random angle and radius; a zero radius is replaced with half the factor so the node
		// always moves.
		double x = rnd.NextDouble() * 2 * Math.PI;
		double r = factor * rnd.NextDouble();
		if (r == 0)
			r = factor / 2;

		Point pos = box.Center;
		pos.X += r * Math.Cos(x);
		pos.Y -= r * Math.Sin(x);
		box.Center = pos;
	}

	/// <summary>
	/// This method calculates the repulsive forces between non-adjacent nodes.
	/// </summary>
	private void RepulsiveForces(NodeBox box)
	{
		var theData = (SpringNodeState)box.GetData(NodeStateKey);
		theData.VelocityX = 0;
		theData.VelocityY = 0;
		theData.SpringForceX = theData.SpringForceY = 0;
		theData.RepulsionForceX = theData.RepulsionForceY = 0;

		// ignore cooling nodes
		if (theData.Cooldown > 0)
			return;

		double strength = options.RepulsionStrength;
		foreach (NodeBox adjacent in layoutGraph.Boxes)
		{
			if (adjacent == box)
				continue;

			// Linked nodes are skipped here; only the springs act between them.
			if (this.adjacency.Adjacency[box.Level, adjacent.Level])
				continue;

			// Coincident centres would give zero distance and divide by zero, so one node is
			// nudged until they differ.
			while (box.Center == adjacent.Center)
			{
				Adjust(adjacent, options.IdealLength);
			}

			var xDist = adjacent.Center.X - box.Center.X;
			var yDist = adjacent.Center.Y - box.Center.Y;
			var dSqrd = xDist * xDist + yDist * yDist;
			var d = Math.Sqrt(dSqrd);
			double vrep = -(strength / dSqrd) * (xDist / d);
			double arep = -(strength / dSqrd) * (yDist / d);

			// Each component is capped at three ideal lengths, limiting the jump when nodes are
			// very close.
			if (Math.Abs(vrep) > 3 * options.IdealLength)
				vrep = Math.Sign(vrep) * 3 * options.IdealLength;

			if (Math.Abs(arep) > 3 * options.IdealLength)
				arep = Math.Sign(arep) * 3 * options.IdealLength;

			theData.RepulsionForceX += vrep;
			theData.RepulsionForceY += arep;
		}
	}

	/// <summary>
	/// This method calculates the attractive forces along a link.
	/// </summary>
	private void AttractiveForces(BoxEdge link)
	{
		NodeBox fromNode = link.Source;
		NodeBox toNode = link.Target;
		while (fromNode.Center == toNode.Center) // it is possible both nodes to have a same position.
		{
			Adjust(toNode, this.options.IdealLength);
		}

		Point fromCenter = fromNode.Center;
		Point toCenter = toNode.Center;
		double xDiff = toCenter.X - fromCenter.X;
		double yDiff = toCenter.Y - fromCenter.Y;
		double d = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);

		double r = this.options.IdealLength;
		r += ((double)fromNode.GetData(NodeSizeKey) + (double)toNode.GetData(NodeSizeKey)) / 2;

		// Between two nodes with more than four links each, and when kept in bounds, the spring is
		// made four times longer; otherwise the link weight scales it.
		bool testability = this.options.KeepInBounds && (fromNode.EdgeCount > 4 && toNode.EdgeCount > 4);
		r *= testability ? 4 : ((IAnnotatedElement)link.Edge).weight;

		// Moves 15% of the gap from rest length; a positive gap pulls the source toward the target
		// and the target the opposite way.
		double newx = fractInitialStep * (d - r) * xDiff / d;
		double newy = fractInitialStep * (d - r) * yDiff / d;

		var fromData = (SpringNodeState)fromNode.GetData(NodeStateKey);
		if (fromData.Cooldown == 0)
		{
			fromData.SpringForceX += newx;
			fromData.SpringForceY += newy;
		}

		var toData = (SpringNodeState)toNode.GetData(NodeStateKey);
		if (toData.Cooldown == 0)
		{
			toData.SpringForceX -= newx;
			toData.SpringForceY -= newy;
		}
	}

	/// <summary>
	/// This method calculates the displacement (new position) of a node.
	/// </summary>
	private void Displacement(NodeBox box)
	{
		var theData = (SpringNodeState)box.GetData(NodeStateKey);
		if (theData.Cooldown > 0)
			theData.Cooldown--;

		int degree = box.EdgeCount;
		if (degree > 1)
		{
			// Damping is divided by 100 as a double, so fractions are kept.
			double factor = Math.Pow(damping / 100, degree - 1);
			theData.SpringForceX *= factor;
			theData.SpringForceY *= factor;
		}

		theData.VelocityX += theData.RepulsionForceX + theData.SpringForceX;
		theData.VelocityY += theData.RepulsionForceY + theData.SpringForceY;

		Point pos = box.Center;
		pos.X += theData.VelocityX;
		pos.Y += theData.VelocityY;

		if (this.options.KeepInBounds)
		{
			// An out-of-bounds move is dropped entirely rather than clamped to the edge.
			if (pos.X < bounds.Left || pos.Y < bounds.Top || pos.X > bounds.Right || pos.Y > bounds.Bottom)
				pos = box.Center;
		}

		// With a boundary, the whole node box, not only its centre, is kept inside.
		if (!this.options.Boundary.IsEmpty)
		{
			double halfWidth = box.Bounds.Width / 2;
			double halfHeight = box.Bounds.Height / 2;
			if (pos.X < this.options.Boundary.Left + halfWidth)
				pos.X = this.options.Boundary.Left + halfWidth;
			if (pos.X > this.options.Boundary.Right - halfWidth)
				pos.X = this.options.Boundary.Right - halfWidth;
			if (pos.Y < this.options.Boundary.Top + halfHeight)
				pos.Y = this.options.Boundary.Top + halfHeight;
			if (pos.Y > this.options.Boundary.Bottom - halfHeight)
				pos.Y = this.options.Boundary.Bottom - halfHeight;
		}

		box.Center = theData.pinned ? theData.pinnedPosition : pos;
	}

	/// <summary>
	/// This method calculates the attractive force of the Fruchterman-Reingold method.
	/// </summary>
	/// <remarks>
	/// attrct is the current distance between a and b,
	/// theRes is the optimal distance between a and b.
	/// </remarks>
	private double AttractionForce(double attrct, double theRes, NodeBox vertex, NodeBox param)
	{
		bool testability;
		double result;
		if (finalPhase)
		{
			var xDist = vertex.Center.X - param.Center.X;
			var yDist = vertex.Center.Y - param.Center.Y;
			double wa = vertex.Bounds.Width / 2;
			double ha = vertex.Bounds.Height / 2;
			double wb = param.Bounds.Width / 2;
			double hb = param.Bounds.Height / 2;
			// In the final phase the distance is measured against an ellipse grown by both
			// half-sizes, so bigger nodes get more room.
			result = ((xDist * xDist) / Math.Pow(wa + wb + theRes, 2)) + ((yDist * yDist) / Math.Pow(ha + hb + theRes, 2));
		}
		else
			result = (attrct * attrct) / theRes / theRes;

		testability = this.options.KeepInBounds && (vertex.EdgeCount > 4 && param.EdgeCount > 4);
		// Heavily linked pairs under bounds get a quarter of the force, matching their longer
		// springs.
		result = result / (testability ? 4 : 1);

		return result * 4 / 3;
	}

	/// <summary>
	/// This method calculates the repulsive force of the Fruchterman-Reingold method.
	/// </summary>
	/// <remarks>
	/// aDist is the current distance between a and b,
	/// aRes is the optimal distance between a and b.
	/// </remarks>
	private double RepulsionForce(double aDist, double aRes, NodeBox a, NodeBox b)
	{
		// Repulsion is the reciprocal of attraction, so they balance when the scaled distance
		// ratio is one.
		return 1.0 / AttractionForce(aDist, aRes, a, b);
	}

	/// <summary>
	/// This method calculates the repulsive forces of the Fruchterman-Reingold method.
	/// </summary>
	private void RepulsiveForcesFR(NodeBox vertex)
	{
		var theData = (SpringNodeState)vertex.GetData(NodeStateKey);
		theData.VelocityX = 0;
		theData.VelocityY = 0;

		// ignore cooling nodes
		if (theData.Cooldown > 0)
			return;

		double k = this.options.IdealLength;

		foreach (NodeBox dispNode in layoutGraph.Boxes)
		{
			if (dispNode == vertex)
				continue;

			while (vertex.Center == dispNode.Center)
			{
				// A smaller nudge than the plain method is used, a quarter of the ideal length.
				Adjust(dispNode, this.options.IdealLength / 4);
			}

			var deltaX = vertex.Center.X - dispNode.Center.X;
			var deltaY = vertex.Center.Y - dispNode.Center.Y;
			var xy = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
			double f = RepulsionForce(xy, k, vertex, dispNode);
			double difX = (deltaX / xy) * f;
			double difY = (deltaY / xy) * f;

			theData.VelocityX += difX;
			theData.VelocityY += difY;
		}
	}

	/// <summary>
	/// This method calculates the attractive forces of the Fruchterman-Reingold method.
	/// </summary>
	private void AttractiveForcesFR(BoxEdge link)
	{
		NodeBox frToNode = link.Source;
		NodeBox frFrNode = link.Target;

		double k = this.options.IdealLength;
		while (frToNode.Center == frFrNode.Center)
		{
			Adjust(frFrNode, this.options.IdealLength / 4);
		}

		Point fromCenter = frToNode.Center;
		Point toCenter = frFrNode.Center;
		double xDiff = fromCenter.X - toCenter.X;
		double yDiff = fromCenter.Y - toCenter.Y;
		double d = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
		double f = AttractionForce(d, k, frToNode, frFrNode);
		double newx = xDiff / d * f;
		double newy = yDiff / d * f;

		var fromData = (SpringNodeState)frToNode.GetData(NodeStateKey);
		if (fromData.Cooldown == 0)
		{
			fromData.VelocityX -= newx;
			fromData.VelocityY -= newy;
		}

		var frData = (SpringNodeState)frFrNode.GetData(NodeStateKey);
		if (frData.Cooldown == 0)
		{
			frData.VelocityX += newx;
			frData.VelocityY += newy;
		}
	}

	/// <summary>
	/// This method calculates the displacement (new position) of the Fruchterman-Reingold method.
	/// </summary>
	private void DisplacementFR(NodeBox vertex)
	{
		var theData = (SpringNodeState)vertex.GetData(NodeStateKey);
		if (theData.Cooldown > 0)
			theData.Cooldown--;

		// Zero total velocity means no direction, so the node stays put and avoids dividing by
		// zero.
		double r = Math.Sqrt(theData.VelocityX * theData.VelocityX + theData.VelocityY * theData.VelocityY);
		if (r == 0)
			return;

		Point pos = vertex.Center;
		// Step length is capped by the current displacement factor while keeping direction.
		pos.X += Math.Min(r, displacementFactor) * theData.VelocityX / r;
		pos.Y += Math.Min(r, displacementFactor) * theData.VelocityY / r;

		// Clamping uses the working bounds, which equal the boundary option when one is set.
		if (this.options.Boundary != IxvoTran.Empty.Rect)
		{
			double theFInnX = vertex.Bounds.Width / 2;
			double theFInnY = vertex.Bounds.Height / 2;
			double theFOutX = bounds.Left + theFInnX;
			double theFOutR = bounds.Right - theFInnX;
			double theFOutY = bounds.Top + theFInnY;
			double theFOutD = bounds.Bottom - theFInnY;
			pos.X = Math.Min(theFOutR, Math.Max(theFOutX, pos.X));
			pos.Y = Math.Min(theFOutD, Math.Max(theFOutY, pos.Y));
		}

		vertex.Center = theData.pinned ? theData.pinnedPosition : pos;
	}

	/// <summary>
	/// Moves the arranged nodes back to their original area and applies their bounds.
	/// </summary>
	public virtual void Recenter()
	{
		// With pinned nodes the layout is not shifted, so those nodes stay at their exact
		// positions.
		if (!this.hasFixedNodes)
		{
			Rect current = ComputeBounds(layoutGraph);
			// Shifts the result so its top-left corner matches the top-left corner before the
			// layout.
			double dx = current.Left - workingBounds.Left;
			double dy = current.Top - workingBounds.Top;
			foreach (NodeBox box in layoutGraph.Boxes)
			{
				Point pos = box.Center;
				pos.X -= dx;
				pos.Y -= dy;
				box.Center = pos;
			}
		}

		foreach (NodeBox box in layoutGraph.Boxes)
		{
			box.Node.Bounds = box.Bounds;
		}
	}

	/// <summary>
	/// Applies the spring layout algorithm to the specified model.
	/// </summary>
	public bool Execute(IDiagramModel model, SpringLayoutOptions options)
	{
		return this.ExecuteWithProgress(model, options, null);
	}

	/// <summary>
	/// Applies the spring layout algorithm to the specified model, reporting progress.
	/// </summary>
	public virtual bool ExecuteWithProgress(IDiagramModel model, SpringLayoutOptions options, ProgressCallback handler)
	{
		if (!this.Initialize(model, options, handler))
		{
			return false;
		}

		this.Iterate(1, this.options.Iterations);
		this.Recenter();
		return true;
	}

	/// <summary>
	/// Gets the bounding rectangle of the items, using the graph's current layout.
	/// </summary>
	protected virtual Rect ComputeBounds(GraphLayoutBuilder graph)
	{
		// Returns empty for a graph with no boxes.
		Rect aRect = IxvoTran.Empty.Rect;

		foreach (NodeBox box in graph.Boxes)
		{
			if (aRect.IsEmpty)
			{
				aRect = box.Bounds;
			}
			else
			{
				aRect = Rect.Union(aRect, box.Bounds);
			}
		}

		return aRect;
	}

	/// <summary>
	/// Resets the crossing counters of nodes and links and counts all link crossings.
	/// </summary>
	protected int CountCrossings()
	{
		int result;
		foreach (NodeBox item in layoutGraph.Boxes)
		{
			((SpringNodeState)item.GetData(NodeStateKey)).Crossings = 0;
		}

		foreach (BoxEdge item in layoutGraph.EdgeBoxes)
		{
			((LinkData)item.GetData(LinkDataKey)).Crossings = 0;
		}

		foreach (BoxEdge item in layoutGraph.EdgeBoxes)
		{
			this.CountEdgeCrossings(item);
		}

		result = 0;
		foreach (NodeBox item in layoutGraph.Boxes)
		{
			var m = (SpringNodeState)item.GetData(NodeStateKey);
			result += m.Crossings;
		}

		return result;
	}

	/// <summary>
	/// This method calculates the number of links crossing the specified link and increases the crossing
	/// counters of its end nodes by 1 for each crossing.
	/// </summary>
	/// <param name="anEdge">A link to be tested.</param>
	private void CountEdgeCrossings(BoxEdge anEdge)
	{
		int result = 0;
		NodeBox fromNode = anEdge.Source;
		NodeBox toNode = anEdge.Target;

		var fromNodeData = (SpringNodeState)fromNode.GetData(NodeStateKey);
		var toNodeData = (SpringNodeState)toNode.GetData(NodeStateKey);

		Point fromCenter = fromNode.Center;
		Point toCenter = toNode.Center;

		foreach (BoxEdge hEdge in layoutGraph.EdgeBoxes)
		{
			if (anEdge != hEdge)
			{
				Point hSource = hEdge.Source.Center;
				Point hTarget = hEdge.Target.Center;
				// Links sharing an end point touch there, so they are not counted as crossing.
				if (fromCenter != hSource && fromCenter != hTarget && toCenter != hSource && toCenter != hTarget)
				{
					// A positive-infinity X marks no intersection.
#if XAMARIN
					if (new IxvoTran.Line(fromCenter.ToXamarin(), toCenter.ToXamarin()).IntersectSegment(hSource.ToXamarin(), hTarget.ToXamarin()).X != double.PositiveInfinity)
#else
					if (new IxvoTran.Line(fromCenter, toCenter).IntersectSegment(hSource, hTarget).X != double.PositiveInfinity)
#endif
					{
						result++;
						fromNodeData.Crossings++;
						toNodeData.Crossings++;
					}
				}
			}
		}

		((LinkData)anEdge.GetData(LinkDataKey)).Crossings = result;
	}

	/// <summary>
	/// Finds the movable node with the most link crossings, preferring nodes with fewer links.
	/// </summary>
	private NodeBox FindMostCrossedNode()
	{
		NodeBox result = null;
		int maxCrossings = 0;
		int minLinks = int.MaxValue;
		foreach (NodeBox box in layoutGraph.Boxes)
		{
			var state = (SpringNodeState)box.GetData(NodeStateKey);
			if (!state.pinned)
			{
				// Ties on crossings go to the node with fewer links; a result of null means every
				// node is pinned or none crosses.
				if (state.Crossings > maxCrossings || state.Crossings == maxCrossings && box.EdgeCount < minLinks)
				{
					result = box;
					maxCrossings = state.Crossings;
					minLinks = box.EdgeCount;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Tries positions around the most crossed node and keeps the one with the fewest crossings.
	/// </summary>
	/// <param name="aRect">rectangle where the node must stay.</param>
	/// <param name="step">distance between the tried positions.</param>
	/// <param name="crossings">the current number of crossings.</param>
	protected void ReduceCrossingsLocally(Rect aRect, double step, int crossings)
	{
		NodeBox node = this.FindMostCrossedNode();
		if (node == null)
			return;

		var state = (SpringNodeState)node.GetData(NodeStateKey);
		Point origin = node.Center;
		Point bestPos = origin;
		int bestCount = crossings;
		// Tries the 8 neighbours at radii 4 down to 1 step, 32 candidates, each needing a full
		// recount.
		for (int radius = 4; radius >= 1; radius--)
		{
			for (int dx = -1; dx <= 1; dx++)
			{
				for (int dy = -1; dy <= 1; dy++)
				{
					if (dx != 0 || dy != 0)
					{
						Point candidate = new Point(0, 0);
						candidate.X = origin.X + radius * dx * step;
						candidate.Y = origin.Y + radius * dy * step;
						if (!(candidate.X < aRect.Left) && !(candidate.X > aRect.Right) &&
							!(candidate.Y < aRect.Top) && !(candidate.Y > aRect.Bottom))
						{
							node.Center = candidate;
							// Recounting also overwrites the stored crossing counters, leaving
							// them for the last candidate tried.
							int count = this.CountCrossings();
							if (count < bestCount)
							{
								bestPos = candidate;
								bestCount = count;
							}
						}
					}
				}
			}
		}

		if (bestPos != origin)
		{
			node.Center = bestPos;
			// The moved node is frozen for 9 iterations so forces do not undo the move at once.
			state.Cooldown = 9;
		}
		else
		{
			node.Center = origin;
		}
	}

	public double Damping { get => damping; set => damping = value; }

	internal bool HasFixedNodes => hasFixedNodes;

	private delegate void NodeAction(NodeBox item);
	private delegate void LinkAction(BoxEdge item);
}
