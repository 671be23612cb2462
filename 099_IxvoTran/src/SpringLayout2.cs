/*
 * Arranges a graph with a force-directed simulation that runs on a LayoutModel built from the
 * diagram. Initialize attaches a ForceNode to each vertex and a LinkState to each edge, picks one
 * of two force schemes by LayoutMethod, sets the area forces act in, and randomizes positions.
 * RunIterations then runs three delegate passes per iteration: node initialization (repulsion),
 * link initialization (springs or attraction), and node processing (moving the node). Every few
 * iterations it may also move the node with most link crossings. RecenterLayout shifts the result
 * back to the original top-left. Initialize must run before the other two, which read its settings
 * and tags.
 */
using System;
using System.Drawing;
using IxvoTran.Layout;

internal class SpringLayout2
{
	/// <summary>
	/// Cap on a node's step, used only by NodeProcess2. It starts at initialTemperature and is
	/// lowered at the end of each iteration.
	/// </summary>
	float maxDisplacement; // maximum displacement of a node per iteration
	float initialTemperature; // initial temp.
	/// <summary>
	/// True in the last quarter of the iterations. It switches attractiveForce to a size-aware
	/// formula and drops the step cap to a thirtieth of the start value.
	/// </summary>
	bool finalPhase;
	IGraph graph;
	RectangleF docArea; // area that the nodes occupy initially
	RectangleF layoutArea; // area in which the algorithm applies forces
	ProgressCallback progressCallback;
	/// <summary>
	/// Keys for the per-object data stored with SetTag. Links hold a LinkState, nodes hold a
	/// ForceNode, and nodes also hold a boxed double size measure.
	/// </summary>
	const int linkDataTag = 1;
	const int nodeDataTag = 2;
	const int nodeSizeTag = 3;

	/// <summary>
	/// Spring stiffness used by LinkInitialize: force = kE * (length - target length).
	/// </summary>
	const double kE = 0.15; // constant affecting edge force
	const double kA = 100.0;
	/// <summary>
	/// Percentage used by NodeProcess. A node's edge force is scaled by (stretch/100)^(links-1).
	/// </summary>
	double stretch = 70.0;

	protected LayoutModel layoutGraph;
	LayoutSettings core;
	Random rand;
	GraphAdjacency connections;
	bool containsFrozenNodes;

	NodeAction nodeInitializeProc;
	LinkAction linkInitializeProc;
	NodeAction nodeProcessProc;

	public SpringLayout2()
	{
		layoutGraph = null;
		core = null;
		// Seeded from the current second; Initialize replaces it when a nonzero RandomSeed is
		// given.
		rand = new Random(DateTime.Now.Second);

		// These default to the first force scheme; Initialize swaps all three for the
		// FruchtermanReingold method.
		nodeInitializeProc = new NodeAction(NodeInitialize);
		linkInitializeProc = new LinkAction(LinkInitialize);
		nodeProcessProc = new NodeAction(NodeProcess);
	}

	// prepares the layout and allows progress callback
	public virtual bool Initialize(IGraph diagram, LayoutSettings layoutOptions, ProgressCallback callback)
	{
		core = layoutOptions;
		progressCallback = callback;

		// For example, NodeDistance 20 gives a starting cap of 180.
		initialTemperature = maxDisplacement = core.NodeDistance * 9f;

		if (core.RandomSeed != 0)
			rand = new Random(core.RandomSeed);

		graph = diagram;
		layoutGraph = new LayoutModel(diagram);
		docArea = ComputeGraphBounds(layoutGraph);

		if (core.LayoutMethod == SpringLayoutMethod.FruchtermanReingold)
		{
			nodeInitializeProc = new NodeAction(NodeInitialize2);
			linkInitializeProc = new LinkAction(LinkInitialize2);
			nodeProcessProc = new NodeAction(NodeProcess2);

			RectangleF area = core.LayoutArea;
			if (area.IsEmpty)
			{
				// With no explicit area, the document bounds are widened to at least a grid size
				// computed from the average node size, which gives the nodes room to spread.
				SizeF gridSize = LayoutModel.ComputeGridSize(diagram, LayoutModel.AverageNodeSize(diagram), 1f, 4f);
				layoutArea = docArea;
				layoutArea.Width = Math.Max(layoutArea.Width, gridSize.Width);
				layoutArea.Height = Math.Max(layoutArea.Height, gridSize.Height);
			}
			else
			{
				layoutArea = core.LayoutArea;
			}
		}
		else
		{
			// The first scheme gets the document bounds grown by 50 node distances on each side.
			// For example, NodeDistance 10 adds 500 on every side.
			layoutArea = docArea;
			layoutArea.Inflate(50f * core.NodeDistance, 50f * core.NodeDistance);
		}

		containsFrozenNodes = false;
		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			ForceNode ext = new ForceNode();

			// A node is pinned when its Frozen trait is set. Its center is recorded here, before
			// positions are randomized, and both node-processing methods put it back there every
			// step.
			if (node.Node != null && node.Node.Traits.Contains(SpringLayoutTraits.Frozen))
				ext.Pinned = (bool)node.Node.Traits[SpringLayoutTraits.Frozen];
			else
				ext.Pinned = false;

			if (ext.Pinned)
			{
				containsFrozenNodes = true;
				ext.Position = node.Center;
			}

			node.SetTag(nodeDataTag, ext);
		}

		foreach (LayoutEdge link in layoutGraph.Links)
			link.SetTag(linkDataTag, new LinkState());

		// Runs after pinned positions are captured, so pinned nodes still return to their original
		// centers.
		layoutGraph.RandomizePositions(rand, layoutOptions.Randomize, layoutArea);

		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			RectangleF b = node.Bounds;
			// Size measure equal to the average half-side. For example, a 40x20 node gives
			// (40+20)/4 = 15. It is stored as a double, and LinkInitialize unboxes it as such.
			node.SetTag(nodeSizeTag, (b.Width + b.Height) / 4d);
		}

		// The adjacency matrix lets NodeInitialize skip repulsion between nodes joined by a link.
		connections = new GraphAdjacency(layoutGraph);
		return true;
	}

	// do the layout
	public virtual void RunIterations(int from, int to)
	{
		int iterCount = core.IterationCount;
		// Integer division. For example, 250 iterations give 2, so progress is reported every 2nd
		// iteration out of 250/2+1 = 126 steps. Below 200 iterations the ratio stays 1.
		float tenPercent = iterCount / 100;
		int ratio = 1;

		// restrict notification frequency for long algorithms
		if (tenPercent > 1)
		{
			ratio = (int)Math.Floor(tenPercent);
			iterCount = iterCount / ratio + 1;
		}

		// report the start
		if (progressCallback != null)
			progressCallback(0, iterCount);

		for (int i = from; i <= to; i++)
		{
			// final touch - eliminate node overlaps
			finalPhase = i >= core.IterationCount * 3 / 4;

			// notify every 'ratio' iterations
			if (progressCallback != null && (i % ratio == 0))
				progressCallback(i / ratio, iterCount);

			// The order matters. Node initialization clears the displacement accumulators that the
			// link pass then adds to, and the node pass consumes both.
			foreach (LayoutVertex node in layoutGraph.Nodes)
				nodeInitializeProc(node);

			foreach (LayoutEdge link in layoutGraph.Links)
				linkInitializeProc(link);

			foreach (LayoutVertex node in layoutGraph.Nodes)
				nodeProcessProc(node);

			// check if the nodes should be reorganized again
			if (core.MinimizeCrossings && (i % 10 == 0) && (i < core.IterationCount * 2 / 3))
			{
				int crossings = CountCrossings();
				if (crossings > 0)
				{
					RectangleF bounds = core.LayoutArea;
					if (bounds.IsEmpty)
						bounds = graph.DocRect;
					ReduceCrossings(bounds, core.NodeDistance, crossings);
				}
			}

			// lower the max displacement
			if (!finalPhase)
				maxDisplacement = initialTemperature * (1f - i / (float)core.IterationCount / 2f);
			else
				maxDisplacement = initialTemperature / 30f;
		}

		// apply the result
		// no need to update links because the LayoutEdge
		// structure keeps only references to the actual links
		foreach (LayoutVertex node in layoutGraph.Nodes)
			node.Node.Bounds = node.Bounds;

		if (progressCallback != null)
			progressCallback(iterCount, iterCount);
	}

	// perturbate each node
	void nudgeViaGandom(LayoutVertex node, double distance)
	{
		// Moves the node in a random direction by a random distance below the given bound. A zero
		// draw becomes half the bound, so the node always moves. Y is subtracted, so the angle is
		// measured with Y pointing up.
		double randomAngle = rand.NextDouble() * 2 * Math.PI;
		double randomDistance = distance * rand.NextDouble();
		if (randomDistance == 0) randomDistance = distance / 2;
		PointF point = node.Center;
		point.X += (float)(randomDistance * Math.Cos(randomAngle));
		point.Y -= (float)(randomDistance * Math.Sin(randomAngle));
		node.Center = point;
	}

	void NodeInitialize(LayoutVertex node)
	{
		// Resets this iteration's accumulators. A node still slowed down after a crossing move
		// gets no repulsion.
		ForceNode pdNode = (ForceNode)node.GetTag(nodeDataTag);
		pdNode.DX = 0;
		pdNode.DY = 0;
		pdNode.EdgeDX = pdNode.EdgeDY = 0;
		pdNode.RepulsionDX = pdNode.RepulsionDY = 0;
		if (pdNode.SlowDown > 0)
			return;

		double locKA = core.RepulsionFactor;

		foreach (LayoutVertex v in layoutGraph.Nodes)
		{
			if (v == node)
				continue;

			if (connections.adjacency[node.Index, v.Index])
				continue;

			// Separates coincident centers first, so the distance below is never zero when it is
			// used as a divisor.
			while (node.Center == v.Center)
				nudgeViaGandom(v, core.NodeDistance);

			double dx = v.Center.X - node.Center.X;
			double dy = v.Center.Y - node.Center.Y;
			double delta2 = dx * dx + dy * dy;
			double delta = Math.Sqrt(delta2);

			// the repulsion calculated
			// for each node independently
			// to avoid overlaps
			double forceX = -(locKA / delta2) * (dx / delta);
			// Inverse-square repulsion, locKA / d², applied along the unit vector from v toward
			// node.
			double forceY = -(locKA / delta2) * (dy / delta);

			// Each component is clamped to ±3 node distances, so very close pairs cannot fling a
			// node; NodeDistance 10 gives at most ±30.
			if (Math.Abs(forceX) > 3 * core.NodeDistance)
				forceX = Math.Sign(forceX) * 3 * core.NodeDistance;

			if (Math.Abs(forceY) > 3 * core.NodeDistance)
				forceY = Math.Sign(forceY) * 3 * core.NodeDistance;

			pdNode.RepulsionDX += forceX;
			pdNode.RepulsionDY += forceY;
		}
	}

	void LinkInitialize(LayoutEdge link)
	{ 
		LayoutVertex from = link.Origin;
		LayoutVertex to = link.Destination;

		while (from.Center == to.Center)
			nudgeViaGandom(to, core.NodeDistance);

		PointF p1 = from.Center;
		PointF p2 = to.Center;

		double dx = p2.X - p1.X;
		double dy = p2.Y - p1.Y;
		double delta2 = dx * dx + dy * dy;
		double delta = Math.Sqrt(delta2);

		double targetLength = core.NodeDistance;
		// The target length is NodeDistance plus the mean size measure of the two ends. For
		// example, NodeDistance 20 with measures 15 and 15 gives 35.
		targetLength += ((double)from.GetTag(nodeSizeTag) + (double)to.GetTag(nodeSizeTag)) / 2d;

		bool explode = core.EnableClusters &&
			(from.LinkCount > 4 && to.LinkCount > 4);

		// When clusters are enabled and both ends have more than 4 links, the target is
		// quadrupled; otherwise it is scaled by the link's weight.
		targetLength *= explode ? 4 : link.Link.Weight;

		// A stretched link (delta > target) pulls its origin toward its destination and the
		// destination back the other way. With target 35 and delta 55, the magnitude is 0.15 * 20
		// = 3.
		double forceX = kE * (delta - targetLength) * dx / delta;
		double forceY = kE * (delta - targetLength) * dy / delta;

		ForceNode em = (ForceNode)from.GetTag(nodeDataTag);
		// Slowed-down nodes receive no edge force.
		if (em.SlowDown == 0)
		{
			em.EdgeDX += forceX; 
			em.EdgeDY += forceY;
		}

		ForceNode en = (ForceNode)to.GetTag(nodeDataTag);
		if (en.SlowDown == 0)
		{
			en.EdgeDX -= forceX; 
			en.EdgeDY -= forceY;
		}
	}

	void NodeProcess(LayoutVertex node)
	{
		ForceNode pdNode = (ForceNode)node.GetTag(nodeDataTag);

		// SlowDown counts the remaining iterations without forces. The initialization passes check
		// it before this decrement, so a value of 9 suppresses forces for 9 iterations.
		if (pdNode.SlowDown > 0)
			pdNode.SlowDown--;

		// the hops of the node are multiplied
		// to reduce the effect of the edge force
		int nodeLinkCount = node.LinkCount;
		if (nodeLinkCount > 1)
		{
			// For example, stretch 70 and 3 links scale the edge force by 0.7² = 0.49. Heavily
			// linked nodes are pulled less.
			double fXhops = Math.Pow(stretch / 100d, nodeLinkCount - 1);
			double fYhops = fXhops;
			pdNode.EdgeDX *= fXhops;
			pdNode.EdgeDY *= fYhops;
		}

		// compute total displacements
		pdNode.DX += pdNode.RepulsionDX + pdNode.EdgeDX;
		pdNode.DY += pdNode.RepulsionDY + pdNode.EdgeDY;

		PointF pos = node.Center;
		pos.X += (float)pdNode.DX;
		pos.Y += (float)pdNode.DY;

		if (core.EnableClusters)
		{
			// With clusters enabled, a move that would leave the layout area is discarded entirely
			// rather than clamped.
			if (pos.X < layoutArea.Left || pos.Y < layoutArea.Top || pos.X > layoutArea.Right || pos.Y > layoutArea.Bottom)
			{
				pos = node.Center;
			}
		}

		// With an explicit area, the center is clamped so the whole node box stays inside it.
		if (!core.LayoutArea.IsEmpty)
		{
			// bound the position in the layout area
			float hw = node.Bounds.Width / 2;
			float hh = node.Bounds.Height / 2;

			if (pos.X < core.LayoutArea.Left + hw)
				pos.X = core.LayoutArea.Left + hw;

			if (pos.X > core.LayoutArea.Right - hw)
				pos.X = core.LayoutArea.Right - hw;

			if (pos.Y < core.LayoutArea.Top + hh)
				pos.Y = core.LayoutArea.Top + hh;

			if (pos.Y > core.LayoutArea.Bottom - hh)
				pos.Y = core.LayoutArea.Bottom - hh;
		}

		// Pinned nodes ignore all computed movement.
		node.Center = pdNode.Pinned ? pdNode.Position : pos;
	}

	/// <summary>
	/// In the normal phase this returns (delta/optDist)². In the final phase it returns an
	/// elliptical distance normalized by both half-sizes plus optDist, which is below 1 exactly
	/// when the padded boxes overlap. Either value is quartered for two heavily linked nodes when
	/// clusters are enabled, then scaled by 4/3. For example, delta 40 and optDist 20 give 4 * 4/3
	/// ≈ 5.33.
	/// </summary>
	double attractiveForce(double delta, double optDist, LayoutVertex u, LayoutVertex v)
	{
		double result;
		if (finalPhase)
		{
			double deltaX = u.Center.X - v.Center.X;
			double deltaY = u.Center.Y - v.Center.Y;

			double wh = u.Bounds.Width / 2;
			double hh = u.Bounds.Height / 2;

			double wK = v.Bounds.Width / 2;
			double hK = v.Bounds.Height / 2;

			result = (deltaX) * (deltaX) / Math.Pow(wh + wK + optDist, 2)
				+ deltaY * deltaY / Math.Pow(hh + hK + optDist, 2);
		}
		else
		{
			result = delta * delta / optDist / optDist;
		}

		bool explode = core.EnableClusters && 
			(u.LinkCount > 4 && v.LinkCount > 4);
		result /= explode ? 4 : 1;
		return result * 4d / 3d;
	}

	double repulsionForce(double delta, double optDist, LayoutVertex u, LayoutVertex v)
	{
		// The reciprocal of the attraction, so the two are equal when attraction is 1. This
		// happens at delta = optDist·√3/2 in the normal phase.
		return 1 / attractiveForce(delta, optDist, u, v);
	}   

	/// <summary>
	/// Fruchterman-Reingold repulsion: every other node, linked or not, pushes v away along the
	/// line between their centers.
	/// </summary>
	void NodeInitialize2(LayoutVertex v)
	{
		ForceNode pdV = (ForceNode)v.GetTag(nodeDataTag);
		pdV.DX = 0f;
		pdV.DY = 0f;
		if (pdV.SlowDown > 0)
			return;

		float k = core.NodeDistance;

		foreach (LayoutVertex u in layoutGraph.Nodes)
		{
			if (u == v) continue;

			while (v.Center == u.Center)
				nudgeViaGandom(u, core.NodeDistance / 4f);

			// compute difference vector between current positions
			double differenceX = v.Center.X - u.Center.X;
			double differenceY = v.Center.Y - u.Center.Y;

			// compute the length and apply it on the normal
			double delta = Math.Sqrt(differenceX * differenceX
				+ differenceY * differenceY);

			double f = repulsionForce(delta, k, v, u);

			double dispX_delta = f * (differenceX / delta);
			double dispY_delta = f * (differenceY / delta);

			// apply the repulsion component for current displacement
			pdV.DX += dispX_delta;
			pdV.DY += dispY_delta;
		}
	}

	/// <summary>
	/// Attraction along each link pulls the two ends toward each other with equal and opposite
	/// components.
	/// </summary>
	void LinkInitialize2(LayoutEdge link)
	{
		LayoutVertex nodeU = link.Origin;
		LayoutVertex nodeV = link.Destination;
		double distOptimum = core.NodeDistance;
		while (nodeU.Center == nodeV.Center)
			nudgeViaGandom(nodeV, core.NodeDistance / 4f);

		// Get the current link end positions
		PointF uCenter = nodeU.Center;
		PointF vCenter = nodeV.Center;

		// compute difference vector between current positions
		double differenceX = uCenter.X - vCenter.X,
			differenceY = uCenter.Y - vCenter.Y;

		// compute the length and apply it on the normal 
		double delta = Math.Sqrt(differenceX * differenceX
			+ differenceY * differenceY);

		double a = attractiveForce(delta, distOptimum, nodeU, nodeV);
		double dispX_delta = differenceX / delta * a;
		double dispY_delta = differenceY / delta * a;

		// if the connected nodes are not slowed down, add
		// the components to each node's total disp.
		ForceNode pdU = (ForceNode)nodeU.GetTag(nodeDataTag);
		if (pdU.SlowDown == 0)
		{
			// The difference is u - v, so subtracting moves u toward v and adding moves v toward
			// u.
			pdU.DX -= dispX_delta;
			pdU.DY -= dispY_delta;
		}

		ForceNode pdV = (ForceNode)nodeV.GetTag(nodeDataTag);
		if (pdV.SlowDown == 0)
		{
			pdV.DX += dispX_delta;
			pdV.DY += dispY_delta;
		}
	}

	void NodeProcess2(LayoutVertex node)
	{
		ForceNode pdNode = (ForceNode)node.GetTag(nodeDataTag);
		if (pdNode.SlowDown > 0)
			pdNode.SlowDown--;

		// length of the total displacement
		double length = Math.Sqrt(pdNode.DX * pdNode.DX + pdNode.DY * pdNode.DY);
		// A zero total displacement leaves the node where it is, even if it is pinned.
		if (length == 0) return; // prevent div by 0's

		// move by no more than the maximum displacement
		PointF newPos = node.Center;
		// The node moves along its displacement direction by at most maxDisplacement. For example,
		// DX 30 and DY 40 give a length of 50; with a cap of 20 the node moves (12, 16).
		newPos.X += (float)(Math.Min(length, maxDisplacement) * pdNode.DX / length);
		newPos.Y += (float)(Math.Min(length, maxDisplacement) * pdNode.DY / length);

		// stay in bounds (if given)
		if (core.LayoutArea != RectangleF.Empty)
		{
			// try simple bounds checking
			float hw = node.Bounds.Width / 2;
			float hh = node.Bounds.Height / 2;

			// When an explicit area is set, layoutArea equals it in this scheme, so this clamps
			// the node box to the requested area.
			float minX = layoutArea.Left + hw;
			float maxX = layoutArea.Right - hw;
			float minY = layoutArea.Top + hh;
			float maxY = layoutArea.Bottom - hh;

			newPos.X = Math.Min(maxX, Math.Max(minX, newPos.X));
			newPos.Y = Math.Min(maxY, Math.Max(minY, newPos.Y));
		}

		node.Center = pdNode.Pinned ? pdNode.Position : newPos;
	}

	// moves the nodes back to the initial position of the graph
	// and applies the result
	public virtual void RecenterLayout()
	{
		// Shifts all nodes so the layout's top-left matches the top-left of the original document
		// bounds. For example, a left edge of 130 against an original 100 moves every node 30 to
		// the left. This is skipped when any node is frozen, so pinned nodes stay put.
		if (!containsFrozenNodes)
		{
			RectangleF bounds = ComputeGraphBounds(layoutGraph);
			float offsetX = bounds.Left - docArea.Left;
			float offsetY = bounds.Top - docArea.Top;
			foreach (LayoutVertex node in layoutGraph.Nodes)
			{
				PointF center = node.Center;
				center.X -= offsetX;
				center.Y -= offsetY;
				node.Center = center;
			}
		}

		foreach (LayoutVertex node in layoutGraph.Nodes)
			node.Node.Bounds = node.Bounds;
	}

	public bool ArrangeGraph(IGraph diagram, LayoutSettings layoutOptions)
	{
		return Arrange(diagram, layoutOptions, null);
	}

	public virtual bool Arrange(IGraph diagram, LayoutSettings layoutOptions, ProgressCallback callback)
	{
		// Runs initialization, all iterations from 1 to IterationCount, then recentering, in the
		// order the state requires.
		if (!Initialize(diagram, layoutOptions, callback))
			return false;

		RunIterations(1, core.IterationCount);
		RecenterLayout();
		return true;
	}

	/// <summary>
	/// Computes the bounding box of the nodes in a layout model.
	/// </summary>
	/// <param name="model">The layout model whose nodes should be enclosed.</param>
	/// <returns>The computed bounding box.</returns>
	protected virtual RectangleF ComputeGraphBounds(LayoutModel model)
	{
		RectangleF rcBounds = RectangleF.Empty;
		foreach (LayoutVertex cn in model.Nodes)
		{
			// While the accumulated rectangle is empty, the next node's bounds replace it instead
			// of being unioned. An empty model returns RectangleF.Empty.
			if(rcBounds.IsEmpty)
				rcBounds = cn.Bounds;
			else
				rcBounds = RectangleF.Union(rcBounds, cn.Bounds);
		}
		return rcBounds;
	}

	// returns the count of link crossings in the graph
	protected int CountCrossings()
	{
		// clear the counts
		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			ForceNode pdNode = (ForceNode)node.GetTag(nodeDataTag);
			pdNode.Crossings = 0;
		}

		foreach (LayoutEdge link in layoutGraph.Links)
		{
			LinkState pdLink = (LinkState)link.GetTag(linkDataTag);
			pdLink.Crossings = 0;
		}

		// count link intersections
		foreach (LayoutEdge link in layoutGraph.Links)
			countLinkCrossings(link);

		// compute total crossings
		int result = 0;
		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			ForceNode pdNode = (ForceNode)node.GetTag(nodeDataTag);
			result += pdNode.Crossings;
		}

		return result;
	}

	// uses line intersection to calculate link crossings
	private void countLinkCrossings(LayoutEdge contextLink)
	{
		int crossings = 0;
		LayoutVertex u = contextLink.Origin;
		LayoutVertex v = contextLink.Destination;
		ForceNode pdU = (ForceNode)u.GetTag(nodeDataTag);
		ForceNode pdV = (ForceNode)v.GetTag(nodeDataTag);

		PointF thisFromPoint = u.Center;
		PointF thisToPoint = v.Center;

		foreach (LayoutEdge link in layoutGraph.Links)
		{
			if (contextLink != link)
			{
				PointF linkFromPoint = link.Origin.Center;
				PointF linkToPoint = link.Destination.Center;

				// ignore "links" in one point
				if (thisFromPoint == linkFromPoint ||
					thisFromPoint == linkToPoint ||
					thisToPoint == linkFromPoint ||
					thisToPoint == linkToPoint)
					continue;

				IxvoTran.Geometry.Geometry2D.Line line0 = new IxvoTran.Geometry.Geometry2D.Line(thisFromPoint, thisToPoint);

				// The intersection result uses PositiveInfinity in X to mean no intersection.
				if (line0.IntersectSegment(linkFromPoint, linkToPoint).X != Single.PositiveInfinity)
				{
					crossings++;
					// Each detected crossing is charged to both endpoints of the link being
					// examined; findBiggestCrosser later reads these per-node totals.
					pdU.Crossings++;
					pdV.Crossings++;
				}
			}
		}

		LinkState pdLink = (LinkState)contextLink.GetTag(linkDataTag);
		pdLink.Crossings = crossings;
	}

	// returns the biggest crosser in the layout
	LayoutVertex findBiggestCrosser()
	{
		LayoutVertex result = null;
		int maxCrossings = 0;
		int minHops = int.MaxValue;
		foreach (LayoutVertex node in layoutGraph.Nodes)
		{
			ForceNode pdNode = (ForceNode)node.GetTag(nodeDataTag);
			if (pdNode.Pinned)
				continue;
			// handle the case when more then one node have the same crossings count
			if ((pdNode.Crossings > maxCrossings) ||
				(pdNode.Crossings == maxCrossings && node.LinkCount < minHops))
			{
				result = node;
				maxCrossings = pdNode.Crossings;
				minHops = node.LinkCount;
			}
		}
		return result;
	}

	// find a better position for the biggest crosser
	protected void ReduceCrossings(RectangleF bounds, float step, int crossings)
	{
		LayoutVertex problemChild = findBiggestCrosser();
		if (problemChild == null)
			return;

		ForceNode pdProblemChild = (ForceNode)problemChild.GetTag(nodeDataTag);

		PointF pos = problemChild.Center;
		PointF bestPos = pos;
		int bestScore = crossings;

		// Tries the 8 neighboring positions at 4, 3, 2 and 1 steps, 32 candidates in all, skipping
		// those outside the bounds. For example, step 20 at hopsUp 4 tests offsets of ±80. Each
		// candidate triggers a full crossing recount.
		for (int hopsUp = 4; hopsUp >= 1; hopsUp--)
		{
			for (int x = -1; x <= 1; x++)
			{
				for (int y = -1; y <= 1; y++)
				{
					// skip the original position
					if (x == 0 && y == 0)
						continue;

					PointF testPos = new PointF(0, 0);
					testPos.X = pos.X + hopsUp * x * step;
					testPos.Y = pos.Y + hopsUp * y * step;
					if (testPos.X < bounds.Left || testPos.X > bounds.Right || testPos.Y < bounds.Top || testPos.Y > bounds.Bottom)
						continue;

					problemChild.Center = testPos;
					int testScore = CountCrossings();
					// Only a strictly lower count than the current one replaces the best position.
					if (testScore < bestScore)
					{
						bestPos = testPos;
						bestScore = testScore;
					}
				}
			}
		}

		// only move when there's a position with better crossings score
		if (bestPos != pos)
		{
			problemChild.Center = bestPos;
			// The moved node then receives no forces for the next nine iterations, so it stays at
			// the new position apart from area clamping.
			pdProblemChild.SlowDown = 9;
		}
		else
		{
			// Restores the original center, because the candidate tests moved the node.
			problemChild.Center = pos;
		}
	}

	/// <summary>
	/// Affects only the first force scheme's edge-force scaling in NodeProcess.
	/// </summary>
	public double Stretch
	{
		get { return stretch; }
		set { stretch = value; }
	}

	/// <summary>
	/// This is meaningful only after Initialize has scanned the Frozen traits.
	/// </summary>
	internal bool GraphHasFrozenNodes
	{
		get { return containsFrozenNodes; }
	}

	/// <summary>
	/// Signatures of the per-node and per-link passes that Initialize selects for each force
	/// scheme.
	/// </summary>
	private delegate void NodeAction(LayoutVertex node);
	private delegate void LinkAction(LayoutEdge link);
}
