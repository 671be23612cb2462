using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using IxvoTran.Graphs;

using Size = System.Windows.Size;
using Point = System.Windows.Point;

/// <summary>
/// Contains options for the <see cref="OrthogonalLayoutEngine"/>
/// </summary>
internal class OrthogonalLayoutOptions
{
	/// <summary>
	/// Initializes a new instance of the <see cref="OrthogonalLayoutOptions"/> class.
	/// </summary>
	public OrthogonalLayoutOptions()
	{
		Margins = new Size(5, 5);
		Directed = false;
		Refine = true;
		Padding = 55;
		MinLaneSize = 35;
		MinimizeLinkBends = true;
	}

	/// <summary>
	/// Gets or sets the margins around the links.
	/// </summary>
	public Size Margins { get; set; }

	/// <summary>
	/// Determines whether the generated drawing should be directed. That way all generated orthogonal link segments will point in the direction of the graph.
	/// </summary>
	public bool Directed { get; set; }

	/// <summary>
	/// Determines whether to try to decrease the distances between objects to a minimum.
	/// </summary>
	public bool Refine { get; set; }

	/// <summary>
	/// Determines the padding of the drawing grid.
	/// </summary>
	public double Padding { get; set; }

	/// <summary>
	/// Determines the size of the lanes in the drawing.
	/// <para>
	/// The lane sizes in the OrthogonalDrawing are deduced by adding this value to the determined column/row size.
	/// </para>
	/// </summary>
	public double MinLaneSize { get; set; }

	/// <summary>
	/// Determines whether to minimize the number of bend points of the links in order to produce more readable layouts.
	/// <para>
	/// This is based on the MinBendOrthogonalDrawing from the IxvoTran.Graphs.
	/// </para>
	/// </summary>
	public bool MinimizeLinkBends { get; set; }
}

/// <summary>
/// Places graph nodes and links in an orthogonal fashion.
/// </summary>
/// <remarks>
/// This algorithm builds upon the OrthogonalDrawing algorithm which is a part of the IxvoTran.Graphs library.
/// </remarks>
internal class OrthogonalLayoutEngine
{
	Graph denseGraph;
	Dictionary<Vertex, LayoutNode> vertexNodeMap;
	Dictionary<Edge, IDiagramLink> edgeLinkMap;

	/// <summary>
	/// Initializes a new instance of the <see cref="OrthogonalLayoutEngine"/> class.
	/// </summary>
	public OrthogonalLayoutEngine()
	{
	}

	/// <summary>
	/// Runs the layout on the specified diagram and with the specified settings.
	/// </summary>
	/// <param name="diagram">The diagram to layout.</param>
	/// <param name="settings">The settings.</param>
	/// <returns><c>true</c> if applying the algorithm was successful; otherwise <c>false</c>.</returns>
	public bool Layout(IDiagramDocument diagram, OrthogonalLayoutOptions settings)
	{
		return LayoutGraph(diagram, settings, null);
	}

	/// <summary>
	/// Runs the layout on the specified diagram with the specified settings.
	/// </summary>
	/// <param name="diagram">The diagram to layout.</param>
	/// <param name="settings">The settings.</param>
	/// <param name="progress">The progress callback.</param>
	/// <returns><c>true</c> if applying the algorithm was successful; otherwise <c>false</c>.</returns>
	public bool LayoutGraph(IDiagramDocument diagram, OrthogonalLayoutOptions settings, ProgressCallback progress)
	{
		// Fresh maps each run, so a reused engine never resolves vertices or edges from a previous
		// diagram; GetVertexSize reads vertexNodeMap during SetCellDimensions, so it must be
		// filled first.
		vertexNodeMap = new Dictionary<Vertex, LayoutNode>();
		edgeLinkMap = new Dictionary<Edge, IDiagramLink>();

		denseGraph = GraphBuilder.FromNetwork(diagram, vertexNodeMap, edgeLinkMap);

		// Every edge gets the same weight of 1, so no connector is favoured over another by the
		// drawing algorithm.
		foreach (var edge in denseGraph.Edges)
			edge.Weight = 1f;

		OrthogonalDrawing drawing = null;
		// The bend-minimizing drawing takes no direction argument, so Directed only has effect
		// when MinimizeLinkBends is false.
		if (settings.MinimizeLinkBends)
			drawing = new MinBendOrthogonalDrawing(denseGraph);
		else
			drawing = new OrthogonalDrawing(denseGraph, settings.Directed);

		DrawingGrid mdGrid = drawing.DrawingGrid;

		// Refining has to happen before cell sizes are set, because SetCellDimensions sizes the
		// cells of the grid as it then stands.
		if (settings.Refine)
			mdGrid.Refine(1);

		// Rows and columns are sized from each vertex's bounds plus padding; lanes get padding
		// plus MinLaneSize, so with the defaults 55 and 35 a lane is 90 wide.
		mdGrid.SetCellDimensions(GetVertexSize, (float)settings.Padding, (float)settings.Padding + (float)settings.MinLaneSize);

		foreach (var vertex in denseGraph.Vertices)
		{
			var node = vertexNodeMap[vertex];
			var gridPoint = mdGrid.VertexPoints[vertex];

			var point = mdGrid.GetPosition(gridPoint);
			node.Center = new Point(point.X, point.Y);
		}


		foreach (var edge in denseGraph.Edges)
		{
			var link = edgeLinkMap[edge];
			var points = new PointList();

			var path = mdGrid.EdgePoints[edge];
			for (int i = 0; i < path.Count; i++)
			{
			// The position is computed before the duplicate check, so even skipped points are
			// evaluated; only the first of consecutive equal grid points is kept.
			var nativeOffset = mdGrid.GetEdgePointPosition(path[i], edge, (float)settings.MinLaneSize, (float)settings.MinLaneSize);
				if (i != 0 && path[i].Equals(path[i - 1]))
					continue;
				points.Add(new Point(nativeOffset.X, nativeOffset.Y));
			}

			link.Points.Clear();
			link.Points.AddRange(points);
			link.IsModified = true;

			// Trimming runs after the points are stored, so it edits the link's own point list in
			// place.
			AdjustLink(link);
		}

		return true;
	}

	/// <summary>
	/// Moves the first and last points onto the edge of their box that faces the neighbouring
	/// point, so connectors start and stop at the box outline instead of its center. Needs at least
	/// two points; an end whose neighbour is at the same position stays unchanged.
	/// </summary>
	private void AdjustLink(IDiagramLink link)
	{
		PointList points = link.Points;
		int lastIndex = points.Count - 1;
		double x, y;

		x = points[0].X;
		y = points[0].Y;

		// Only one coordinate changes: a horizontal first segment moves x to the left or right
		// side, a vertical one moves y to the top or bottom side.
		if (points[0].X < points[1].X)
			x = link.Origin.Bounds.Right;
		else if (points[0].X > points[1].X)
			x = link.Origin.Bounds.Left;
		else if (points[0].Y < points[1].Y)
			y = link.Origin.Bounds.Bottom;
		else if (points[0].Y > points[1].Y)
			y = link.Origin.Bounds.Top;

		points[0] = new Point(x, y);

		x = points[lastIndex].X;
		y = points[lastIndex].Y;

		// Same rule for the destination, comparing against the second-to-last point.
		if (points[lastIndex].X < points[lastIndex - 1].X)
			x = link.Destination.Bounds.Right;
		else if (points[lastIndex].X > points[lastIndex - 1].X)
			x = link.Destination.Bounds.Left;
		else if (points[lastIndex].Y < points[lastIndex - 1].Y)
			y = link.Destination.Bounds.Bottom;
		else if (points[lastIndex].Y > points[lastIndex - 1].Y)
			y = link.Destination.Bounds.Top;

		points[lastIndex] = new Point(x, y);
	}

	/// <summary>
	/// Callback for SetCellDimensions; reads vertexNodeMap, so it is only valid while a layout run
	/// is in progress.
	/// </summary>
	private IxvoTran.Graphs.Size GetVertexSize(Vertex graphVertex)
	{
		var diaNode = vertexNodeMap[graphVertex];
		var bounds = diaNode.Bounds;
		return new IxvoTran.Graphs.Size((float)bounds.Width, (float)bounds.Height);
	}
}
