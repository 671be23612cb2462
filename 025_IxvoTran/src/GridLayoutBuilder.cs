/*
 * Lays out a diagram on a grid. The document becomes a graph with maps back to its nodes and
 * links; GridDrawing assigns grid cells, and DrawingGrid turns cells into coordinates sized by
 * each node's bounds and the padding. Before RefineSpace, each node's links are split by the side
 * the other end lies on and numbered by angle. After RefineSpace the nodes are repositioned, and
 * every link numbered at both ends gets a four-point orthogonal route through a channel next to
 * one of its nodes. Edges that GridDrawing replaced as nonplanar are collected in Statistics.
 */
using System;
using System.Collections;
using System.Windows;
using System.Collections.Generic;

using IxvoTran.Graphs;

/// <summary>
/// Places the nodes of a graph on a grid and routes the links between them.
/// </summary>
internal class GridLayoutBuilder
{
	NonplanarResult statistics;
	IDiagramDocument document;
	LayoutOptions2 settings;
	Graph graph;

	// utility structures
	Dictionary<Vertex, LayoutNode> toVertex;
	/// <summary>
	/// Maps each graph edge back to its link, used when reporting nonplanar edges.
	/// </summary>
	Dictionary<Edge, IDiagramLink> toEdge;

	/// <summary>
	/// A link's slot among a node's links whose other end is above (vertical orientation) or left
	/// (horizontal); linkInvIndex holds its slot in the below or right group.
	/// </summary>
	Dictionary<IDiagramLink, int> linkIndex;
	Dictionary<IDiagramLink, int> linkInvIndex;

	/// <summary>
	/// Per node, the sizes of those two groups: numInLinks counts the above or left group and
	/// numOutLinks the other, regardless of link direction.
	/// </summary>
	Dictionary<LayoutNode, int> numInLinks, numOutLinks;

	/// <summary>
	/// Constructs a GridLayoutBuilder object.
	/// </summary>
	public GridLayoutBuilder()
	{
	}

	/// <summary>
	/// Executes the layout using the specified graph.
	/// </summary>
	public bool Build(IDiagramDocument document, LayoutOptions2 settings)
	{
		return BuildWithProgress(document, settings, null);
	}

	/// <summary>
	/// Executes the layout using the specified graph.
	/// </summary>
	public bool BuildWithProgress(IDiagramDocument document, LayoutOptions2 settings, ProgressCallback progress)
	{
		// All maps are recreated on every call, so results from an earlier call do not carry over.
		this.document = document;
		this.settings = settings;
		this.statistics = new NonplanarResult();
		this.linkInvIndex = new Dictionary<IDiagramLink, int>();
		this.linkIndex = new Dictionary<IDiagramLink, int>();
		this.numInLinks = new Dictionary<LayoutNode, int>();
		this.numOutLinks = new Dictionary<LayoutNode, int>();

		toVertex = new Dictionary<Vertex, LayoutNode>();
		toEdge = new Dictionary<Edge, IDiagramLink>();
		this.graph = GraphBuilder.FromNetwork(document, toVertex, toEdge);

		GridDrawing drawing = new GridDrawing(this.graph, 
			settings.Orientation == Orientation2.Horizontal,
			false);

		DrawingGrid grid = new DrawingGrid(this.graph, drawing.VertexPoints);
		// Cell sizes come from each node's bounds via Size, with Padding passed for both
		// directions.
		grid.SetCellDimensions(new VertexSizeFunction(Size),
			(float)settings.Padding, (float)settings.Padding);

		foreach (Vertex v in this.graph.Vertices)
		{
			LayoutNode node = toVertex[v];
			IxvoTran.Graphs.Point gridPos = grid.VertexPoints[v];
			PointF pos = grid.GetPosition(gridPos);

			// The grid's y axis runs opposite to the document's, so y is negated.
			node.Center = new System.Windows.Point(pos.X, -pos.Y);
		}
		
		// Vertical orientation groups links by whether the other end is above or below, and
		// horizontal by left or right. The maps read the current bounds, so they are built before
		// RefineSpace.
		if (settings.Orientation == Orientation2.Vertical)
			CreateIndexMapsForHoriz();
		else
			CreateIndexMapsForVert();

		grid.RefineSpace();

		// after grid refining, the node positions might have changed.
		// update the node positions in the graph.
		grid.SetCellDimensions(new VertexSizeFunction(Size),
			(float)settings.Padding, (float)settings.Padding);

		foreach (Vertex v in this.graph.Vertices)
		{
			LayoutNode node = toVertex[v];
			IxvoTran.Graphs.Point gridPos = grid.VertexPoints[v];
			PointF pos = grid.GetPosition(gridPos);

			node.Center = new System.Windows.Point(pos.X, -pos.Y);
		}

		// after grid refining, layer paths need to be recalculated.
		// update the edge layer paths.
		if (settings.Orientation == Orientation2.Vertical)
			RecalculateLayersHoriz();
		else
			RecalculateLayersVert();

		// update the nonplanar edges.
		UpdateNonplanarEdges(drawing);

		return true;
	}

	// create the helper structures
	private void CreateIndexMapsForHoriz()
	{ 
		foreach (LayoutNode node in document.Nodes)
		{
			// sort edges
			List<IDiagramLink> toTop = new List<IDiagramLink>();
			List<IDiagramLink> toBottom = new List<IDiagramLink>();

			foreach (IDiagramLink link in node.InLinks)
			{
				LayoutNode other = link.GetOtherEnd(node);

				// Centers are compared after rounding to two decimals. A link between level nodes
				// lands in the bottom group at both ends, never gets a linkIndex, and is skipped
				// when routes are rebuilt.
				if ((Math.Round(other.Bounds.Y + other.Bounds.Height / 2, 2)) <
					(Math.Round(node.Bounds.Y + node.Bounds.Height / 2, 2)))
				{
					toTop.Add(link);
				}
				else
				{
					toBottom.Add(link);
				}
			}

			foreach (IDiagramLink link in node.OutLinks)
			{
				LayoutNode other = link.GetOtherEnd(node);

				if ((Math.Round(other.Bounds.Y + other.Bounds.Height / 2, 2)) <
					(Math.Round(node.Bounds.Y + node.Bounds.Height / 2, 2)))
				{
					toTop.Add(link);
				}
				else
				{
					toBottom.Add(link);
				}
			}

			// number of top and bottom links
			numInLinks[node] = toTop.Count;
			numOutLinks[node] = toBottom.Count;

			// create link index for the node edge point
			AscendingAngleComparer leftComp = new AscendingAngleComparer(node);
			// Top links are sorted by ascending angle and then reversed, and bottom links by the
			// descending comparer; a link's list position becomes its slot along that side.
			toTop.Sort(leftComp);

			DescendingAngleComparer rightComp = new DescendingAngleComparer(node);
			toBottom.Sort(rightComp);

			toTop.Reverse();

			for (int i = 0; i < toTop.Count; i++)
				linkIndex[toTop[i]] = i;

			for (int i = 0; i < toBottom.Count; i++)
				linkInvIndex[toBottom[i]] = i;
		}
	}

	// create the helper structures
	private void CreateIndexMapsForVert()
	{
		foreach (LayoutNode node in document.Nodes)
		{
			// sort edges
			List<IDiagramLink> toLeft = new List<IDiagramLink>();
			List<IDiagramLink> toRight = new List<IDiagramLink>();

			foreach (IDiagramLink link in node.InLinks)
			{
				LayoutNode other = link.GetOtherEnd(node);

				// Same split on horizontal centers; a link between level nodes goes right at both
				// ends and is skipped later.
				if ((Math.Round(other.Bounds.X + other.Bounds.Width / 2, 2)) <
					(Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2)))
				{
					toLeft.Add(link);
				}
				else
				{
					toRight.Add(link);
				}
			}

			foreach (IDiagramLink link in node.OutLinks)
			{
				LayoutNode other = link.GetOtherEnd(node);

				if ((Math.Round(other.Bounds.X + other.Bounds.Width / 2, 2)) <
					(Math.Round(node.Bounds.X + node.Bounds.Width / 2, 2)))
				{
					toLeft.Add(link);
				}
				else
				{
					toRight.Add(link);
				}
			}

			// number of left and right links
			numInLinks[node] = toLeft.Count;
			numOutLinks[node] = toRight.Count;

			// create link index for the node edge point
			AscendingAngleComparer comp = new AscendingAngleComparer(node);
			toLeft.Sort(comp);

			DescendingAngleComparer rightComp = new DescendingAngleComparer(node);
			toRight.Sort(rightComp);

			// Here the right group is reversed, not the left.
			toRight.Reverse();

			for (int i = 0; i < toLeft.Count; i++)
				linkIndex[toLeft[i]] = i;

			for (int i = 0; i < toRight.Count; i++)
				linkInvIndex[toRight[i]] = i;
		}
	}
	
	// recalculate layer paths for each edge after grid refining
	private void RecalculateLayersHoriz()
	{
		ArrayList points;

		foreach (IDiagramLink link in document.Links)
		{
			// Only links indexed at both ends are rerouted; the others keep their existing route
			// points.
			if (linkIndex.ContainsKey(link) && linkInvIndex.ContainsKey(link))
			{
				points = new ArrayList();

				double originCenter = Math.Round(link.Origin.Bounds.Y + link.Origin.Bounds.Height / 2, 2);
				double destinationCenter = Math.Round(link.Destination.Bounds.Y + link.Destination.Bounds.Height / 2, 2);
				// first is the upper node and last the lower; equal rounded centers make
				// Destination the first.
				LayoutNode first = (originCenter < destinationCenter) ?
					link.Origin : link.Destination;
				LayoutNode last = (originCenter < destinationCenter) ?
					link.Destination : link.Origin;

				// Exits are spread evenly along the first node's bottom and entries along the last
				// node's top: width 90 with two bottom links puts slots at X + 30 and X + 60.
				double x1 = first.Bounds.X + (linkInvIndex[link] + 1) * first.Bounds.Width /
					(numOutLinks[first] + 1);
				double x2 = last.Bounds.X + (linkIndex[link] + 1) * last.Bounds.Width /
					(numInLinks[last] + 1);

				// Channel depth below first is (1 + n - |(n - 1) / 2 - k|) times
				// UnitsPerMillimeter for slot k of n; with n = 3 the slots get 3, 4 and 3, so
				// middle links run lowest.
				double y = first.Bounds.Bottom + (1 + numOutLinks[first] -
					Math.Abs((numOutLinks[first] - 1) / 2.0 - linkInvIndex[link])) * this.settings.UnitsPerMillimeter;

				// The route goes down from first, across at the channel, then down into last's
				// top.
				points.Add(new System.Windows.Point(x1, first.Bounds.Bottom));
				points.Add(new System.Windows.Point(x1, y));
				points.Add(new System.Windows.Point(x2, y));
				points.Add(new System.Windows.Point(x2, last.Bounds.Top));

				// Reversed so the points run from the link's origin to its destination.
				if (link.Destination == first)
					points.Reverse();

				link.SetRoutePoints(points);
			}
		}
	}

	// recalculate layer paths for each edge after grid refining
	private void RecalculateLayersVert()
	{
		ArrayList points;
		foreach (IDiagramLink link in document.Links)
		{
			if (linkIndex.ContainsKey(link) && linkInvIndex.ContainsKey(link))
			{
				points = new ArrayList();

				double originCenter = Math.Round(link.Origin.Bounds.X + link.Origin.Bounds.Width / 2, 2);
				double destinationCenter = Math.Round(link.Destination.Bounds.X + link.Destination.Bounds.Width / 2, 2);
				LayoutNode first = (originCenter < destinationCenter) ?
					link.Origin : link.Destination;
				LayoutNode last = (originCenter < destinationCenter) ?
					link.Destination : link.Origin;

				// Slots are spread down the left node's height by its right-group index and down
				// the right node's height by its left-group index.
				double y1 = first.Bounds.Y + (linkInvIndex[link] + 1) * first.Bounds.Height /
					(numOutLinks[first] + 1);
				double y2 = last.Bounds.Y + (linkIndex[link] + 1) * last.Bounds.Height /
					(numInLinks[last] + 1);

				// The vertical channel sits left of the last node, offset by the same formula
				// applied to that node's left group.
				double x = last.Bounds.X - (1 + numInLinks[last] -
					Math.Abs((numInLinks[last] - 1) / 2.0 - linkIndex[link])) * this.settings.UnitsPerMillimeter;

				points.Add(new System.Windows.Point(first.Bounds.Right, y1));
				points.Add(new System.Windows.Point(x, y1));
				points.Add(new System.Windows.Point(x, y2));
				points.Add(new System.Windows.Point(last.Bounds.Left, y2));

				if (link.Destination == first)
					points.Reverse();

				link.SetRoutePoints(points);
			}
		}
	}

	// update the graph's nonplanar edges
	private void UpdateNonplanarEdges(GridDrawing drawing)
	{
		foreach (Edge e in drawing.NonplanarReplacement.Keys)
		{
			// Each edge that GridDrawing replaced is mapped back to its link.
			statistics.NonplanarLinks.Add(toEdge[e]);
		}
	}

	IxvoTran.Graphs.Size Size(Vertex v)
	{
		// Converts the node's bounds to float sizes for SetCellDimensions.
		System.Windows.Rect r = toVertex[v].Bounds;
		return new IxvoTran.Graphs.Size((float)r.Width, (float)r.Height);
	}

	/// <summary>
	/// Gets the links that could not be drawn without crossings.
	/// </summary>
	public NonplanarResult Statistics
	{
		get { return statistics; }
	}

	class AscendingAngleComparer : IComparer<IDiagramLink>
	{
		private LayoutNode node;

		public AscendingAngleComparer(LayoutNode node)
		{
			this.node = node;
		}

		public int Compare(IDiagramLink link1, IDiagramLink link2)
		{
			LayoutNode c1 = link1.GetOtherEnd(node);
			LayoutNode c2 = link2.GetOtherEnd(node);

			System.Windows.Point referenceCenter = node.Center;

			System.Windows.Point other1 = c1.Center;

			System.Windows.Point other2 = c2.Center;

			double angle1 = 0, angle2 = 0;
			double phi = 0;

			// Polar angle of each other end around this node's center; the second output, phi, is
			// discarded.
			IxvoTran.Geometry2D.Convert.CartesianToPolar(referenceCenter, other1, ref angle1, ref phi);
			IxvoTran.Geometry2D.Convert.CartesianToPolar(referenceCenter, other2, ref angle2, ref phi);

			return angle1.CompareTo(angle2);
		}
	}

	class DescendingAngleComparer : IComparer<IDiagramLink>
	{
		private LayoutNode node;

		public DescendingAngleComparer(LayoutNode node)
		{
			this.node = node;
		}

		public int Compare(IDiagramLink link1, IDiagramLink link2)
		{
			LayoutNode c1 = link1.GetOtherEnd(node);
			LayoutNode c2 = link2.GetOtherEnd(node);

			System.Windows.Point referenceCenter = node.Center;

			System.Windows.Point other1 = c1.Center;

			System.Windows.Point other2 = c2.Center;

			double angle1 = 0, angle2 = 0;
			double phi = 0;

			// The arguments are swapped compared with the ascending comparer, so each angle is
			// measured around the other end toward this node.
			IxvoTran.Geometry2D.Convert.CartesianToPolar(other1, referenceCenter, ref angle1, ref phi);
			IxvoTran.Geometry2D.Convert.CartesianToPolar(other2, referenceCenter, ref angle2, ref phi);

			return angle1.CompareTo(angle2);
		}
	}
}
