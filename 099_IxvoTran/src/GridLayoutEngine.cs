using System;
using System.Collections.Generic;
using System.Collections;

using IxvoTran.Graphs;

#if !MAUI
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
#endif

internal class GridLayoutEngine
{
	public GridLayoutEngine()
	{
	}

	public bool Layout(IGraph graph, GridLayoutOptions options)
	{
		return LayoutInternal(graph, options, null);
	}

	public bool LayoutInternal(IGraph graph, GridLayoutOptions options, ProgressCallback progress)
	{
		this.graph = graph;
		this.options = options;
		statistics = new LayoutStatistics();
		
		secondSideIndex = new Dictionary<ILayoutLink, int>();
		firstSideIndex = new Dictionary<ILayoutLink, int>();
		firstSideCount = new Dictionary<ILayoutNode, int>();
		secondSideCount = new Dictionary<ILayoutNode, int>();
		
		vertexToNode = new Dictionary<Vertex, ILayoutNode>();
		edgeToLink = new Dictionary<Edge, ILayoutLink>();
		mathGraph = GraphBuilder.BuildGraph(graph, vertexToNode, edgeToLink);
		
		bool horizontal = options.Orientation == RouteMode.Horizontal;
		GridDrawing drawing =
			new GridDrawing(mathGraph, horizontal, false);
			
		DrawingGrid grid = new DrawingGrid(mathGraph, drawing.VertexPoints);
		grid.SetCellDimensions(GetVertexSize, options.Padding, options.Padding);
		
		foreach (Vertex v in mathGraph.Vertices)
		{
			ILayoutNode node = vertexToNode[v];
			Point cell = grid.VertexPoints[v];
			IxvoTran.Graphs.PointF position = grid.GetPosition(cell);
			// The Y coordinate is negated when copying a grid position onto a node.
			node.Center = new PointF(position.X, -position.Y);
		}

		// Links are sorted after the first placement because the comparers read node centres and
		// bounds, so nodes must already be at their grid positions.
		if (options.Orientation == RouteMode.Vertical)
			SortLinksVertical();
		else SortLinksHorizontal();
			
		// Cell sizes are recomputed after refining, and nodes are placed again, so the routes use
		// the final positions.
		grid.RefineSpace();
		grid.SetCellDimensions(GetVertexSize, options.Padding, options.Padding);
		
		foreach (Vertex v in mathGraph.Vertices)
		{
			ILayoutNode node = vertexToNode[v];
			Point refinedCell = grid.VertexPoints[v];
			IxvoTran.Graphs.PointF refinedPosition = grid.GetPosition(refinedCell);
			node.Center = new PointF(refinedPosition.X, -refinedPosition.Y);
		}
		
		if (options.Orientation == RouteMode.Vertical)
			RouteLinksVertical();
		else RouteLinksHorizontal();

		CollectNonplanarLinks(drawing);
		
		return true;
	}
	
	private void SortLinksVertical()
	{
		foreach (ILayoutNode node in graph.Nodes)
		{
			List<ILayoutLink> up = new List<ILayoutLink>();
			List<ILayoutLink> down = new List<ILayoutLink>();
			
			foreach (ILayoutLink link in node.InLinks)
			{
				ILayoutNode other = link.GetOtherEnd(node);
					
				RectangleF bounds = other.Bounds;
				// Centres are rounded to two decimals so that nodes in the same row compare as
				// equal and fall into the second-side list rather than splitting on float noise.
				double center = Math.Round(bounds.Y + bounds.Height / 2.0f, 2);
					
				bounds = node.Bounds;
				if (center < Math.Round(bounds.Y + bounds.Height / 2.0f, 2))
					up.Add(link);
				else down.Add(link);
			}
				
			foreach (ILayoutLink link in node.OutLinks)
			{
				ILayoutNode other = link.GetOtherEnd(node);
					
				RectangleF bounds = other.Bounds;
				double center = Math.Round(bounds.Y + bounds.Height / 2.0f, 2);
					
				bounds = node.Bounds;
				if (center < Math.Round(bounds.Y + bounds.Height / 2.0f, 2))
					up.Add(link);
				else down.Add(link);
			}

			firstSideCount[node] = up.Count;
			secondSideCount[node] = down.Count;
			
			SweepAngleComparer upSort = new SweepAngleComparer(node);
			up.Sort(upSort);
			
			LinkAngleComparer downSort = new LinkAngleComparer(node);
			// The two sides are sorted by different comparers, and only one list is reversed
			// afterwards, so index 0 on each side sits at the near end of its edge.
			down.Sort(downSort);
			up.Reverse();
			
			for (int i = 0; i < up.Count; i++)
				firstSideIndex[up[i]] = i;
			for (int i = 0; i < down.Count; i++)
				secondSideIndex[down[i]] = i;
		}
	}
	
	private void SortLinksHorizontal()
	{
		foreach (ILayoutNode node in graph.Nodes)
		{
			List<ILayoutLink> right = new List<ILayoutLink>();
			List<ILayoutLink> left = new List<ILayoutLink>();
			
			foreach (ILayoutLink link in node.InLinks)
			{
				ILayoutNode other = link.GetOtherEnd(node);
					
				RectangleF bounds = other.Bounds;
				double center = Math.Round(bounds.X + bounds.Width / 2.0f, 2);
					
				bounds = node.Bounds;
				if (center < Math.Round(bounds.X + bounds.Width / 2.0f, 2))
					right.Add(link);
				else left.Add(link);
			}

			foreach (ILayoutLink link in node.OutLinks)
			{
				ILayoutNode other = link.GetOtherEnd(node);
					
				RectangleF bounds = other.Bounds;
				double center = Math.Round(bounds.X + bounds.Width / 2.0f, 2);
					
				bounds = node.Bounds;
				if (center < Math.Round(bounds.X + bounds.Width / 2.0f, 2))
					right.Add(link);
				else left.Add(link);
			}

			firstSideCount[node] = right.Count;
			secondSideCount[node] = left.Count;
			
			SweepAngleComparer rightSort = new SweepAngleComparer(node);
			right.Sort(rightSort);
			
			LinkAngleComparer leftSort = new LinkAngleComparer(node);
			left.Sort(leftSort);
			left.Reverse();				
			
			for (int i = 0; i < right.Count; i++)
				firstSideIndex[right[i]] = i;
			for (int i = 0; i < left.Count; i++)
				secondSideIndex[left[i]] = i;
		}
	}
	
	private void RouteLinksVertical()
	{
		foreach (ILayoutLink lk in graph.Links)
		{
			// Links missing from either index map are left unrouted.
			if (!firstSideIndex.ContainsKey(lk) || !secondSideIndex.ContainsKey(lk))
				continue;
			
			ArrayList route = new ArrayList();

			// The route is always built from the upper node down; if the link runs the other way,
			// the point list is reversed below so the first point stays at lk.Origin.
			double originCenter = Math.Round(lk.Origin.Bounds.Y + lk.Origin.Bounds.Height / 2.0f, 2);
			double destinationCenter = Math.Round(lk.Destination.Bounds.Y + lk.Destination.Bounds.Height / 2.0f, 2);
			ILayoutNode origin =
				originCenter < destinationCenter ?
					lk.Origin : lk.Destination;
			ILayoutNode destination =
				originCenter < destinationCenter ?
					lk.Destination : lk.Origin;

			// Spreads links evenly across the node's width: with 3 links on the side, index 0
			// lands at a quarter of the width, index 2 at three quarters.
			float x1 = origin.Bounds.X +
				(secondSideIndex[lk] + 1) * origin.Bounds.Width / (secondSideCount[origin] + 1);

			float x2 = destination.Bounds.X +
				(firstSideIndex[lk] + 1) * destination.Bounds.Width / (firstSideCount[destination] + 1);

			// The horizontal jog sits below the upper node, and middle links get the largest
			// offset. With count 3 the indices 0, 1, 2 give 3, 4, 3 units, so the outer links turn
			// first and the routes stay nested.
			float y = origin.Bounds.Bottom +
				(1 + secondSideCount[origin] - Math.Abs((secondSideCount[origin] - 1) / 2.0f - secondSideIndex[lk])) *
				options.UnitsPerMillimeter;

			route.Add(new PointF(x1, origin.Bounds.Bottom));
			route.Add(new PointF(x1, y));
			route.Add(new PointF(x2, y));
			route.Add(new PointF(x2, destination.Bounds.Top));

			// Reversing keeps the first route point at the link's own origin.
			if (lk.Destination == origin)
				route.Reverse();
			
			lk.SetPoints(route);
		}
	}

	private void RouteLinksHorizontal()
	{
		foreach (ILayoutLink lk in graph.Links)
		{
			if (!firstSideIndex.ContainsKey(lk) || !secondSideIndex.ContainsKey(lk))
				continue;

			ArrayList route = new ArrayList();

			double originCenter = Math.Round(lk.Origin.Bounds.X + lk.Origin.Bounds.Width / 2.0f, 2);
			double destinationCenter = Math.Round(lk.Destination.Bounds.X + lk.Destination.Bounds.Width / 2.0f, 2);
			ILayoutNode origin =
				originCenter < destinationCenter ?
					lk.Origin : lk.Destination;
			ILayoutNode destination =
				originCenter < destinationCenter ?
					lk.Destination : lk.Origin;

			float y1 = origin.Bounds.Y +
				(secondSideIndex[lk] + 1) * origin.Bounds.Height / (secondSideCount[origin] + 1);

			float y2 = destination.Bounds.Y +
				(firstSideIndex[lk] + 1) * destination.Bounds.Height / (firstSideCount[destination] + 1);

			// The vertical jog sits left of the right-hand node, using the same centre-peaked
			// offset as the vertical routing but counted on the destination's side.
			float x = destination.Bounds.X -
				(1 + firstSideCount[destination] - Math.Abs((firstSideCount[destination] - 1) / 2.0f - firstSideIndex[lk])) *
				options.UnitsPerMillimeter;
			
			route.Add(new PointF(origin.Bounds.Right, y1));
			route.Add(new PointF(x, y1));
			route.Add(new PointF(x, y2));
			route.Add(new PointF(destination.Bounds.Left, y2));

			if (lk.Destination == origin)
				route.Reverse();
			
			lk.SetPoints(route);
		}
	}
	
	/// <summary>
	/// Links that the grid drawing had to replace to make the graph planar are reported through
	/// Statistics.
	/// </summary>
	private void CollectNonplanarLinks(GridDrawing gd)
	{
		foreach (Edge eg in gd.NonplanarReplacement.Keys)
			statistics.NonplanarLinks.Add(edgeToLink[eg]);
	}
	
	/// <summary>
	/// Grid cells are sized from the node bounds looked up through vertexToNode.
	/// </summary>
	private Size GetVertexSize(Vertex vertex)
	{
		ILayoutNode n = vertexToNode[vertex];
		RectangleF bounds = n.Bounds;
		return new Size(bounds.Width, bounds.Height);
	}
	
	private class SweepAngleComparer : IComparer<ILayoutLink>
	{
		public SweepAngleComparer(ILayoutNode node)
		{
			this.node = node;
		}
		
		public int Compare(ILayoutLink a, ILayoutLink b)
		{
			ILayoutNode origin = a.GetOtherEnd(node);
			ILayoutNode destination = b.GetOtherEnd(node);

			PointF center = node.Center;
			PointF first = origin.Center;
			PointF second = destination.Center;

			float alpha = 0, beta = 0;
			float gamma = 0, delta = 0;

			ComputeAngleAndLength(center, first, ref alpha, ref beta);
			ComputeAngleAndLength(center, second, ref gamma, ref delta);

			// Only the angle is compared; the computed length is not used.
			return alpha.CompareTo(gamma);
		}

		public static void ComputeAngleAndLength(PointF zero, PointF vertex,
			ref float angle, ref float norm)
		{
			// Coincident points would divide by zero below, so they get angle 0.
			if (zero == vertex)
			{
				angle = norm = 0;
				return;
			}

			float dx = vertex.X - zero.X;
			float dy = vertex.Y - zero.Y;

			norm = (float)Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
			// Math.Atan gives an angle only between -90 and 90 degrees; adding 180 when dx < 0
			// turns it into a full sweep from -90 to 270.
			angle = (float)(Math.Atan(-dy / dx) * 180 / Math.PI);
			
			if (dx < 0)
				angle += 180;
		}
		
		private ILayoutNode node;
	}
	
	private class LinkAngleComparer : IComparer<ILayoutLink>
	{
		public LinkAngleComparer(ILayoutNode node)
		{
			this.node = node;
		}

		public int Compare(ILayoutLink a, ILayoutLink b)
		{
			ILayoutNode origin = a.GetOtherEnd(node);
			ILayoutNode destination = b.GetOtherEnd(node);

			PointF center = node.Center;	// Vertex this comparer serves
			PointF first = origin.Center;
			PointF second = destination.Center;
			
			float alpha = 0, beta = 0;
			float gamma = 0, delta = 0;

			// Unlike SweepAngleComparer, this measures the angle from the other end toward this
			// node, which is the same angle turned by 180 degrees.
			SweepAngleComparer.ComputeAngleAndLength(first, center, ref alpha, ref beta);
			SweepAngleComparer.ComputeAngleAndLength(second, center, ref gamma, ref delta);

			return alpha.CompareTo(gamma);
		}
		
		private ILayoutNode node;
	}

	private LayoutStatistics statistics;
	private IGraph graph;
	private GridLayoutOptions options;
	private Graph mathGraph;
	private Dictionary<Vertex, ILayoutNode> vertexToNode;
	private Dictionary<Edge, ILayoutLink> edgeToLink;
	private Dictionary<ILayoutLink, int> secondSideIndex, firstSideIndex;
	private Dictionary<ILayoutNode, int> firstSideCount, secondSideCount;

	public LayoutStatistics Statistics { get { return statistics; } }
}

internal class GridLayoutOptions
{
	public GridLayoutOptions()
	{
		orientation = RouteMode.Vertical;
		padding = 15;
		// Sets how many drawing units one gap step between parallel link segments takes.
		unitsPerMillimeter = 1f;
	}
	
	public RouteMode Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}
	
	public float Padding
	{
		get { return padding; }
		set { padding = value; }	
	}
	
	public float UnitsPerMillimeter
	{
		get { return unitsPerMillimeter; }
		set { unitsPerMillimeter = value; }
	}
	
	private RouteMode orientation;
	private float padding;
	private float unitsPerMillimeter;
}

internal class LayoutStatistics
{
	internal LayoutStatistics()
	{
		nonplanarLinks = new List<ILayoutLink>();
	}

	public List<ILayoutLink> NonplanarLinks { get { return nonplanarLinks; } }
	
	private List<ILayoutLink> nonplanarLinks;
}
