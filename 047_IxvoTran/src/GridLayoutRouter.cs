/*
 * Routes diagram links as four-point orthogonal paths on a grid drawing. RouteWithCallback builds
 * a graph from the model, places its vertices with GridDrawing and DrawingGrid and writes each
 * node's position with Y negated. It then gives each link a slot index on the facing sides of its
 * two nodes, sorted by angle, refines the grid and repositions the nodes, and last turns the slots
 * into routes. Forward flow uses the top/bottom methods and any other direction the left/right
 * ones; links whose edges GridDrawing lists as nonplanar are gathered into Result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Graphs;
using Point = Microsoft.Maui.Graphics.Point;

internal class GridLayoutRouter
{
	/// <summary>
	/// Model links whose edges GridDrawing lists as nonplanar replacements; read through Result.
	/// </summary>
	EdgeCollection result;
	IDiagramModel graph;
	GridOptions parameters;
	Graph gridGraph;

	Dictionary<Vertex, ITreeMapNode> nodeTable;
	Dictionary<Edge, IConnectorLink> linkTable;

	/// <summary>
	/// origIndex holds a link's slot on the trailing side (bottom or right) of one node, and
	/// destIndex its slot on the leading side (top or left) of the other.
	/// </summary>
	Dictionary<IConnectorLink, int> origIndex;
	Dictionary<IConnectorLink, int> destIndex;

	/// <summary>
	/// Per node, the number of links on the leading side (top or left) and on the trailing side
	/// (bottom or right); used as slot counts.
	/// </summary>
	Dictionary<ITreeMapNode, int> leadingLinks;
	Dictionary<ITreeMapNode, int> trailingLinks;

	public GridLayoutRouter()
	{
	}

	public bool Route(IDiagramModel graph, GridOptions parameters)
	{
		return RouteWithCallback(graph, parameters, null);
	}

	public bool RouteWithCallback(IDiagramModel graph, GridOptions parameters, ProgressCallback progressListener)
	{
		this.graph = graph;
		this.parameters = parameters;

		this.result = new EdgeCollection();

		this.origIndex = new Dictionary<IConnectorLink, int>();
		this.destIndex = new Dictionary<IConnectorLink, int>();

		this.leadingLinks = new Dictionary<ITreeMapNode, int>();
		this.trailingLinks = new Dictionary<ITreeMapNode, int>();

		nodeTable = new Dictionary<Vertex, ITreeMapNode>();
		linkTable = new Dictionary<Edge, IConnectorLink>();

		// Fills nodeTable and linkTable so grid vertices and edges map back to model nodes and
		// links.
		gridGraph = GraphBuilder.BuildGraph(graph, nodeTable, linkTable);

		GridDrawing gd = new GridDrawing(gridGraph, parameters.RoutingDirection == FlowDirection.Backward, false);

		DrawingGrid drawGrid = new DrawingGrid(gridGraph, gd.VertexPoints);
		drawGrid.SetCellDimensions(this.GetVertexSize, (float)parameters.CellSize, (float)parameters.CellSize);

		foreach (Vertex v in gridGraph.Vertices)
		{
			ITreeMapNode node = nodeTable[v];
			IxvoTran.Graphs.Point p = drawGrid.VertexPoints[v];
			IxvoTran.Graphs.PointF pointInGrid = drawGrid.GetPosition(p);
			// The angle comparers in the link assignment below read the positions set in this
			// first pass.
			node.position = new Point(pointInGrid.X, -pointInGrid.Y);
		}

		// Forward flow uses the top and bottom sides; every other direction uses left and right.
		if (parameters.RoutingDirection == FlowDirection.Forward)
		{
			this.AssignLinksForTTBCase();
		}
		else
		{
			this.AssignLinksForLTRCase();
		}

		// After refinement the cell sizes are set again and the positions recomputed before the
		// link ends are placed.
		drawGrid.RefineSpace();
		drawGrid.SetCellDimensions(this.GetVertexSize, (float)parameters.CellSize, (float)parameters.CellSize);

		foreach (Vertex v in gridGraph.Vertices)
		{
			ITreeMapNode node = nodeTable[v];
			IxvoTran.Graphs.Point p = drawGrid.VertexPoints[v];
			IxvoTran.Graphs.PointF pointInGrid = drawGrid.GetPosition(p);
			node.position = new Point(pointInGrid.X, -pointInGrid.Y);
		}

		if (parameters.RoutingDirection == FlowDirection.Forward)
		{
			this.AssignLinkEndsForTTBCase();
		}
		else
		{
			this.AssignLinkEndsForLTRCase();
		}

		AssignNonplanarEdgeSegments(gd);

		return true;
	}

	void AssignLinksForTTBCase()
	{
		// Sorts each node's in links (styleInfo) and out links (OutLinkSet) by whether the
		// neighbor's vertical center, rounded to two decimals, lies above this node's; equal
		// centers go to the bottom. Top links are sorted by AngleComparer and reversed, bottom
		// links by ReverseAngleComparer, and the position in the list becomes the slot index.
		foreach (ITreeMapNode node in this.graph.nodes)
		{
			List<IConnectorLink> topLinks = new List<IConnectorLink>();
			List<IConnectorLink> bottomLinks = new List<IConnectorLink>();

			foreach (IConnectorLink inLink in node.styleInfo)
			{
				ITreeMapNode neighbor = inLink.OtherEnd(node);
				if (Math.Round(neighbor.Bounds.Y + neighbor.Bounds.Height / 2, 2) < Math.Round(node.Bounds.Y + node.Bounds.Height / 2, 2))
				{
					topLinks.Add(inLink);
				}
				else
				{
					bottomLinks.Add(inLink);
				}
			}

			foreach (IConnectorLink outLink in node.OutLinkSet)
			{
				ITreeMapNode neighbor = outLink.OtherEnd(node);

				if (Math.Round(neighbor.Bounds.Y + neighbor.Bounds.Height / 2, 2) < Math.Round(node.Bounds.Y + node.Bounds.Height / 2, 2))
				{
					topLinks.Add(outLink);
				}
				else
				{
					bottomLinks.Add(outLink);
				}
			}

			this.leadingLinks[node] = topLinks.Count;
			this.trailingLinks[node] = bottomLinks.Count;

			AngleComparer topLinkOrder = new AngleComparer(node);
			topLinks.Sort(topLinkOrder);

			ReverseAngleComparer bottomLinkOrder = new ReverseAngleComparer(node);
			bottomLinks.Sort(bottomLinkOrder);

			topLinks.Reverse();

			for (int index = 0; index < topLinks.Count; index++)
			{
				// A neighbor above gives this end a destIndex slot and a neighbor below an
				// origIndex slot. A link between nodes with equal rounded centers gets only
				// origIndex and is skipped when routes are built.
				this.destIndex[topLinks[index]] = index;
			}

			for (int index = 0; index < bottomLinks.Count; index++)
			{
				this.origIndex[bottomLinks[index]] = index;
			}
		}
	}

	void AssignLinksForLTRCase()
	{
		// Same as the top/bottom case with horizontal centers: left neighbors give destIndex
		// slots, right ones origIndex slots, and here the right list is the one reversed.
		foreach (ITreeMapNode node in this.graph.nodes)
		{
			List<IConnectorLink> leftLinks = new List<IConnectorLink>();
			List<IConnectorLink> rightLinks = new List<IConnectorLink>();

			foreach (IConnectorLink inLink in node.styleInfo)
			{
				ITreeMapNode neighbor = inLink.OtherEnd(node);

				if (Math.Round(neighbor.Bounds.X + neighbor.Bounds.Width / 2, 2) < Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2))
				{
					leftLinks.Add(inLink);
				}
				else
				{
					rightLinks.Add(inLink);
				}
			}

			foreach (IConnectorLink outLink in node.OutLinkSet)
			{
				ITreeMapNode neighbor = outLink.OtherEnd(node);
				if (Math.Round(neighbor.Bounds.X + neighbor.Bounds.Width / 2, 2) < Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2))
				{
					leftLinks.Add(outLink);
				}
				else
				{
					rightLinks.Add(outLink);
				}
			}

			this.leadingLinks[node] = leftLinks.Count;
			this.trailingLinks[node] = rightLinks.Count;

			AngleComparer leftSideComparer = new AngleComparer(node);
			leftLinks.Sort(leftSideComparer);

			ReverseAngleComparer rightSideComparer = new ReverseAngleComparer(node);
			rightLinks.Sort(rightSideComparer);

			rightLinks.Reverse();

			for (int index = 0; index < leftLinks.Count; index++)
			{
				this.destIndex[leftLinks[index]] = index;
			}

			for (int index = 0; index < rightLinks.Count; index++)
			{
				this.origIndex[rightLinks[index]] = index;
			}
		}
	}

	void AssignLinkEndsForTTBCase()
	{
		// Builds a down-across-down route for each link in graph.layers that has both slot
		// indices, running from the upper node's bottom to the lower node's top.
		foreach (IConnectorLink link in this.graph.layers)
		{
			if (this.origIndex.ContainsKey(link) && this.destIndex.ContainsKey(link))
			{
				ArrayList points = new ArrayList();

				double originCenter = Math.Round(link.Origin.Bounds.Y + link.Origin.Bounds.Height / 2, 2);
				double destinationCenter = Math.Round(link.Destination.Bounds.Y + link.Destination.Bounds.Height / 2, 2);
				ITreeMapNode closestNode = originCenter < destinationCenter ? link.Origin : link.Destination;
				ITreeMapNode furthestNode = originCenter < destinationCenter ? link.Destination : link.Origin;

				// Slots are spaced evenly along the side: e.g. width 90 with 2 bottom links puts
				// slot 0 at X+30 and slot 1 at X+60.
				double startX = closestNode.Bounds.X + ((this.origIndex[link] + 1) * closestNode.Bounds.Width) / (this.trailingLinks[closestNode] + 1);
				double startY = closestNode.Bounds.Bottom;

				double endX = furthestNode.Bounds.X + ((this.destIndex[link] + 1) * furthestNode.Bounds.Width) / (this.leadingLinks[furthestNode] + 1);
				double endY = furthestNode.Bounds.Top;

				// Horizontal channel below the upper node, with middle slots lowest so routes
				// nest; e.g. 3 bottom links have center (3−1)/2 = 1, and slots 0, 1, 2 give
				// factors 3, 4, 3 times RouteSpacing.
				double edgeY = closestNode.Bounds.Bottom + (1 + this.trailingLinks[closestNode] - Math.Abs((this.trailingLinks[closestNode] - 1) / 2d - this.origIndex[link])) * this.parameters.RouteSpacing;

				points.Add(new Point(startX, startY));
				points.Add(new Point(startX, edgeY));
				points.Add(new Point(endX, edgeY));
				points.Add(new Point(endX, endY));

				// Reversing makes the points run from the link's origin to its destination.
				if (link.Destination == closestNode)
				{
					points.Reverse();
				}

				link.SetRoute(points);
			}
		}
	}

	void AssignLinkEndsForLTRCase()
	{
		foreach (IConnectorLink link in this.graph.layers)
		{
			if (this.origIndex.ContainsKey(link) && this.destIndex.ContainsKey(link))
			{
				ArrayList points = new ArrayList();

				double originCenter = Math.Round(link.Origin.Bounds.X + link.Origin.Bounds.Width / 2, 2);
				double destinationCenter = Math.Round(link.Destination.Bounds.X + link.Destination.Bounds.Width / 2, 2);
				ITreeMapNode closestNode = originCenter < destinationCenter ? link.Origin : link.Destination;
				ITreeMapNode furthestNode = originCenter < destinationCenter ? link.Destination : link.Origin;

				double startY = closestNode.Bounds.Y + ((this.origIndex[link] + 1) * closestNode.Bounds.Height) / (this.trailingLinks[closestNode] + 1);
				double startX = closestNode.Bounds.Right;

				double endY = furthestNode.Bounds.Y + ((this.destIndex[link] + 1) * furthestNode.Bounds.Height) / (this.leadingLinks[furthestNode] + 1);

				// The vertical channel sits left of the right-hand node, offset by the same
				// nesting formula with leadingLinks and destIndex; the route runs right, across
				// and right again.
				double edgeX = furthestNode.Bounds.X - (1 + this.leadingLinks[furthestNode] - Math.Abs((this.leadingLinks[furthestNode] - 1) / 2d - this.destIndex[link])) * this.parameters.RouteSpacing;
				points.Add(new Point(startX, startY));
				points.Add(new Point(edgeX, startY));
				points.Add(new Point(edgeX, endY));
				points.Add(new Point(furthestNode.Bounds.Left, endY));

				if (link.Destination == closestNode)
				{
					points.Reverse();
				}

				link.SetRoute(points);
			}
		}
	}

	void AssignNonplanarEdgeSegments(GridDrawing gd)
	{
		// Maps each edge key of NonplanarReplacement back to its model link.
		foreach (Edge e in gd.NonplanarReplacement.Keys)
		{
			result.Items.Add(linkTable[e]);
		}
	}

	/// <summary>
	/// Size callback for SetCellDimensions: the model node's bounds as floats.
	/// </summary>
	IxvoTran.Graphs.Size GetVertexSize(Vertex vertex)
	{
		var bounds = nodeTable[vertex].Bounds;
		return new IxvoTran.Graphs.Size((float)bounds.Width, (float)bounds.Height);
	}

	public EdgeCollection Result
	{
		get { return result; }
	}

	/// <summary>
	/// Orders links by the direction from the center node's position to the position of the link's
	/// other end.
	/// </summary>
	class AngleComparer : IComparer<IConnectorLink>
	{
		private ITreeMapNode center;

		public AngleComparer(ITreeMapNode center)
		{
			this.center = center;
		}

		public int Compare(IConnectorLink x, IConnectorLink y)
		{
			ITreeMapNode nodeX = x.OtherEnd(center);
			ITreeMapNode nodeY = y.OtherEnd(center);

			Point centerPoint = center.position;
			Point firstPointOrigin = nodeX.position;
			Point secondPointOrigin = nodeY.position;

			double firstAngle = 0, firstDist = 0;
			double secondAngle = 0, secondDist = 0;
			GetAngleAndLength(centerPoint, firstPointOrigin, ref firstAngle, ref firstDist);
			GetAngleAndLength(centerPoint, secondPointOrigin, ref secondAngle, ref secondDist);

			return firstAngle.CompareTo(secondAngle);
		}

		/// <summary>
		/// Angle in degrees with Y flipped: atan(−dY/dX), plus 180 when dX &lt; 0, so results fall
		/// in [−90, 270). E.g. (10,0) gives 0, (−10,0) gives 180, and (0,5) gives −90 because −5/0
		/// is negative infinity; equal points give 0.
		/// </summary>
		public static void GetAngleAndLength(Point p1, Point p2, ref double angle, ref double distance)
		{
			if (p1 == p2)
			{
				angle = 0;
				distance = 0;
				return;
			}

			double dX = p2.X - p1.X;
			double dY = p2.Y - p1.Y;

			distance = (double)Math.Sqrt(Math.Pow(dX, 2) + Math.Pow(dY, 2));
			angle = (double)(Math.Atan(-dY / dX) * 180 / Math.PI);

			if (dX < 0)
				angle += 180;
		}
	}

	/// <summary>
	/// Compares the opposite direction, from the link's other end toward the center node.
	/// </summary>
	class ReverseAngleComparer : IComparer<IConnectorLink>
	{
		private ITreeMapNode center;

		public ReverseAngleComparer(ITreeMapNode center)
		{
			this.center = center;
		}

		public int Compare(IConnectorLink x, IConnectorLink y)
		{
			ITreeMapNode nodeX = x.OtherEnd(center);
			ITreeMapNode nodeY = y.OtherEnd(center);

			Point centerPoint = center.position;
			Point firstPointOrigin = nodeX.position;
			Point secondPointOrigin = nodeY.position;

			double firstAngle = 0, firstDist = 0;
			double secondAngle = 0, secondDist = 0;
			AngleComparer.GetAngleAndLength(firstPointOrigin, centerPoint, ref firstAngle, ref firstDist);
			AngleComparer.GetAngleAndLength(secondPointOrigin, centerPoint, ref secondAngle, ref secondDist);

			return firstAngle.CompareTo(secondAngle);
		}
	}
}
