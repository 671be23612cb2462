using System;
using System.Collections.Generic;
using System.Windows;


/// <summary>
/// Contains configurable parameters for the Circular diagram layout algorithm.
/// </summary>
/// <remarks>
/// <para>
/// The Circular layout algorithm positions the nodes in a diagram 
/// on a circle, ordering them in a way that attempts to reduce
/// the number of link crossings.
/// </para>
/// </remarks>
internal class CircularLayoutOptions
{
	/// <summary>
	/// SiftingRounds keeps its default of 0.
	/// </summary>
	public CircularLayoutOptions()
	{
		margins = new System.Windows.Size(5, 5);
		radius = 225;
		autoRadiusFactor = 1;
	}

	#region Properties

	System.Windows.Size margins;
	/// <summary>
	/// Gets or sets the horizontal and vertical offset of the layouted diagram.
	/// </summary>
	public System.Windows.Size Margins 
	{
		get { return margins; }
		set { margins = value; }
	}


	double radius;
	/// <summary>
	/// Gets or sets the circle radius.
	/// </summary>
	public double Radius 
	{
		get { return radius; }
		set { radius = value; }
	}


	int siftingRounds;
	/// <summary>
	/// Gets or sets how many sifting rounds to perform.
	/// </summary>
	public int SiftingRounds 
	{
		get { return siftingRounds; }
		set { siftingRounds = value; }
	}


	double autoRadiusFactor;
	/// <summary>
	/// Gets or sets the auto radius factor applied when the <see cref="Radius"/> property is set to 0.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Increase it to enlarge the layout.
	/// </para>
	/// </remarks>
	public double AutoRadiusFactor 
	{
		get { return autoRadiusFactor; }
		set { autoRadiusFactor = value; }
	}

	#endregion
}


/// <summary>
/// Implements the Circular diagram layout algorithm.
/// </summary>
internal class CircularLayoutEngine
{
	#region Interface

	/// <summary>
	/// Calculates the circular layout of a diagram.
	/// </summary>
	/// <param name="diagram">The diagram to layout.</param>
	/// <param name="settings">Layout configuration parameters.</param>
	/// <returns>
	/// True if the layout succeeded; false otherwise.
	/// </returns>
	public bool Arrange(IDiagramDocument diagram, CircularLayoutOptions settings)
	{
		return ArrangeWithContext(diagram, settings, null);
	}


	/// <summary>
	/// Calculates the circular layout of a diagram.
	/// </summary>
	/// <param name="diagram">The diagram to layout.</param>
	/// <param name="settings">Layout configuration parameters.</param>
	/// <param name="progress">A progress callback.</param>
	/// <returns>
	/// True if the layout succeeded; false otherwise.
	/// </returns>
	public bool ArrangeWithContext(IDiagramDocument diagram, CircularLayoutOptions settings,
		ProgressCallback progress)
	{
		vertexNodes = new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
		edgeLinks = new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();

		graph = GraphBuilder.FromNetwork(diagram, vertexNodes, edgeLinks);

		// The vertex order is computed before the empty-diagram check, so an empty diagram still
		// gets a graph built and sifted.
		List<IxvoTran.Graphs.Vertex> order = 
			(new IxvoTran.Graphs.CircularDrawing(graph, settings.SiftingRounds)).VertexOrder;

		// An empty diagram counts as a successful layout, with nothing moved.
		if (diagram.Nodes.Count == 0)
			return true;

		double radius = settings.Radius;
		// Only a radius of exactly zero (or one below Double.Epsilon in magnitude) switches to the
		// auto radius. A negative radius is used as given.
		if (Math.Abs(radius) < Double.Epsilon)
			radius = ComputeAutoRadius(diagram.Nodes, settings.AutoRadiusFactor);

		// Places the circle's bounding box at the first node's original top-left corner, so the
		// layout stays near where the diagram already was.
		Rect rr = diagram.Nodes[0].Bounds;
		System.Windows.Point center = new System.Windows.Point(radius + rr.X, radius + rr.Y);

		for (int i = 0; i < order.Count; i++)
		{
			// Every vertex in the order must have a node in vertexNodes, or the lookup throws.
			LayoutNode n = vertexNodes[order[i]];

			// Spaces nodes evenly by angle. For 4 nodes the angles are 0°, 90°, 180° and 270°, and
			// with WPF's downward y axis they run clockwise starting at the right.
			double
				x = center.X + radius * Math.Cos(2 * i * Math.PI / order.Count),
				y = center.Y + radius * Math.Sin(2 * i * Math.PI / order.Count);

			n.Center = new System.Windows.Point(x, y);
		}
		
		return true;
	}

	#endregion

	#region Implementation

	/// <summary>
	/// Treats each node's diagonal as its share of the circumference and scales the total by 1.5 *
	/// factor, then divides by 2π. For example, two 30x40 nodes have diagonals of 50, so 100 * 1.5
	/// = 150 and the radius is about 23.9.
	/// </summary>
	private double ComputeAutoRadius(NodeList nodes, double factor)
	{
		double len = 0.0;
		foreach (LayoutNode node in nodes)
		{
			var bounds = node.Bounds;
			double rad = Math.Sqrt(
				Math.Pow(bounds.Width, 2) +
				Math.Pow(bounds.Height, 2));

			len += rad;
		}
		len *= 1.5 * factor;
		return len / (2 * Math.PI);
	}
	#endregion

	private Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> vertexNodes;
	private Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edgeLinks;
	private IxvoTran.Graphs.Graph graph;
}
