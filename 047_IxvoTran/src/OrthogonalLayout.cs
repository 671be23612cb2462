using System;
using System.Collections.Generic;
using IxvoTran.Graphs;
#if UWP
using Graph = IxvoTran.Graphs.Graph; // beside the UWP engine's IxvoTran.Layout.Graph
#endif
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using IxvoTran.Diagramming.Layout;
using Microsoft.Maui.Graphics;
using Point = Microsoft.Maui.Graphics.Point;
using Rect = Microsoft.Maui.Graphics.Rect;
using Size = Microsoft.Maui.Graphics.Size;

/// <summary>
/// Defines the settings of the orthogonal layout.
/// </summary>
internal class LayoutSettings2
{
	#region Data members

	private Size nodeSize;
	private bool compact;
	private bool refine;
	private double cellWidth;
	private double cellHeight;
	private bool useMinBends;

	#endregion

	/// <summary>
	/// Create an instance of this class.
	/// </summary>
	public LayoutSettings2()
	{
		// These defaults are used unless a caller sets the properties: 5 by 5 nodes and 15 by 10
		// cells.
		nodeSize = new Size(5, 5);
		compact = false;
		refine = true;
		cellWidth = 15;
		cellHeight = 10;
		useMinBends = true;
	}

	/// <summary>
	/// Gets or sets the node size.
	/// </summary>
	public Size NodeSize
	{
		get { return nodeSize; }
		set { nodeSize = value; }
	}

	/// <summary>
	/// Gets or sets a value determining if the orthogonal drawing is compact.
	/// </summary>
	public bool Compact
	{
		get { return compact; }
		set { compact = value; }
	}

	/// <summary>
	/// Gets or sets a value determining if the drawing grid should be refined.
	/// </summary>
	public bool Refine
	{
		get { return refine; }
		set { refine = value; }
	}

	/// <summary>
	/// Gets or sets the cell width.
	/// </summary>
	public double CellWidth
	{
		get { return cellWidth; }
		set { cellWidth = value; }
	}

	/// <summary>
	/// Gets or sets the cell height.
	/// </summary>
	public double CellHeight
	{
		get { return cellHeight; }
		set { cellHeight = value; }
	}

	/// <summary>
	/// Gets or sets a value determining if the number of bends should be minimal.
	/// </summary>
	public bool UseMinBends
	{
		get { return useMinBends; }
		set { useMinBends = value; }
	}
}

internal class OrthogonalLayoutApplier
{
	#region Data members

	Graph graph;
	Dictionary<Vertex, ITreeMapNode> vertexMap;
	Dictionary<Edge, IConnectorLink> edgeMap;

	#endregion

	public OrthogonalLayoutApplier()
	{
	}

	public bool Apply(IDiagramModel context, LayoutSettings2 options)
	{
		return Apply(context, options, null);
	}

	public bool Apply(IDiagramModel context, LayoutSettings2 options, ProgressCallback progress)
	{
		vertexMap = new Dictionary<Vertex, ITreeMapNode>();
		edgeMap = new Dictionary<Edge, IConnectorLink>();

		graph = GraphBuilder.BuildGraph(context, vertexMap, edgeMap);
		// Every edge gets the same weight, so no edge is preferred by the drawing algorithm.
		foreach (Edge edge in graph.Edges)
			edge.Weight = 1.0f;
		
		OrthogonalDrawing algorithm = null;
		
		if (options.UseMinBends)
			algorithm = new MinBendOrthogonalDrawing(graph);
		else
			algorithm = new OrthogonalDrawing(graph, options.Compact);

		DrawingGrid grid = algorithm.DrawingGrid;
		// Refine is applied before cell sizes are set so that the size pass covers the refined
		// grid.
		if (options.Refine)
			grid.Refine(1);

		// The third argument is width plus height, not height alone.
		grid.SetCellDimensions(
			GetVertexSize, 
			(float)options.CellWidth, 
			(float)options.CellWidth + (float)options.CellHeight);

		foreach (Vertex vertex in graph.Vertices)
		{
			ITreeMapNode nodeInfo = vertexMap[vertex];
			IxvoTran.Graphs.Point gridPos = grid.VertexPoints[vertex];
			IxvoTran.Graphs.PointF realPos = grid.GetPosition(gridPos);

			nodeInfo.position = new Point(realPos.X, realPos.Y);
		}
			
		foreach(Edge edge in graph.Edges)
		{
			IConnectorLink linkInfo = edgeMap[edge];
			IxvoTran.Layout.PointList linkPoints = new IxvoTran.Layout.PointList();

			List<IxvoTran.Graphs.Point> bends = grid.EdgePoints[edge];
			for (int i = 0; i < bends.Count; ++i)
			{
				IxvoTran.Graphs.PointF gridPos = grid.GetEdgePointPosition(
					bends[i], 
					edge, 
					(float)options.CellHeight, 
					(float)options.CellHeight);

				// Consecutive equal grid bends would add a zero-length segment, so only the first
				// one is kept.
				if (i != 0 && bends[i].Equals(bends[i - 1]))
					continue;

                linkPoints.Add(new Point(gridPos.X, gridPos.Y));
            }

			// Copy cached points
			linkInfo.Points.Clear();
			linkInfo.Points.AddRange(linkPoints);
			linkInfo.Dirty = true;

			// Clamp runs after the points are copied in, because it edits the link's own point
			// list.
			Clamp(linkInfo);
		}

		return true;
	}

	/// <summary>
	/// This needs at least two points; a link with fewer throws on the index access.
	/// </summary>
	private void Clamp(IConnectorLink info)
	{
		IxvoTran.Layout.PointList p = info.Points;
		int last = p.Count - 1;

		// Start point
		double x = p[0].X, y = p[0].Y;
			
		// The first segment's direction decides which border of the origin node the start point
		// snaps to; only the coordinate across that border changes.
		if (p[0].X < p[1].X)
			x = info.Origin.Bounds.Right;
		else if (p[0].X > p[1].X)
			x = info.Origin.Bounds.Left;
		else if (p[0].Y < p[1].Y)
			y = info.Origin.Bounds.Bottom;
		else if (p[0].Y > p[1].Y)
			y = info.Origin.Bounds.Top;

		p[0] = new Point(x, y);

		// End point
		x = p[last].X;
		y = p[last].Y;
			
		// The end point snaps the same way, mirrored, onto the destination's border.
		if (p[last].X < p[last - 1].X)
			x = info.Destination.Bounds.Right;
		else if (p[last].X > p[last - 1].X)
			x = info.Destination.Bounds.Left;
		else if (p[last].Y < p[last - 1].Y)
			y = info.Destination.Bounds.Bottom;
		else if (p[last].Y > p[last - 1].Y)
			y = info.Destination.Bounds.Top;

		p[last] = new Point(x, y);
	}

	/// <summary>
	/// The grid uses each node's current bounds as the size of its cell.
	/// </summary>
	private IxvoTran.Graphs.Size GetVertexSize(Vertex vertex)
	{
		Rect b = vertexMap[vertex].Bounds;
		return new IxvoTran.Graphs.Size((float)b.Width, (float)b.Height);
	}
}
