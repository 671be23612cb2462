/*
 * Places graph nodes evenly around a circle. LayoutInternal converts the graph through
 * GraphBuilder, takes the vertex order from CircularDrawing, and puts each node's center at equal
 * angular steps around a center point. When the configured radius is zero, ComputeRadius derives
 * one from the node sizes. CircularLayoutOptions supplies the radius, the sifting rounds and the
 * automatic radius factor.
 */
using System;
using System.Collections.Generic;

using IxvoTran.Graphs;

using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;

internal class CircularLayoutEngine
{
	public CircularLayoutEngine()
	{
	}
	
	public bool Layout(IGraph graph, CircularLayoutOptions options)
	{
		return LayoutInternal(graph, options, null);
	}
	
	public bool LayoutInternal(IGraph graph, CircularLayoutOptions options, ProgressCallback progress)
	{
		this.vertexToNode = new Dictionary<Vertex, ILayoutNode>();
		this.edgeToLink = new Dictionary<Edge, ILayoutLink>();
		this.mathGraph = GraphBuilder.BuildGraph(graph, this.vertexToNode, this.edgeToLink);
		
		CircularDrawing cd = new CircularDrawing(this.mathGraph, options.SiftingRounds);
		List<Vertex> vertices = cd.VertexOrder;
	
		// The empty check comes after the drawing is built, so an empty graph still passes through
		// GraphBuilder and CircularDrawing before returning true.
		if (graph.Nodes.Count == 0)
			return true;

		float radius = options.Radius;
		// Only a radius of zero, within float epsilon, selects the automatic radius; a negative
		// radius is used as given.
		if (Math.Abs(radius) < float.Epsilon)
			radius = ComputeRadius(graph.Nodes, options.AutoRadiusFactor);

		RectangleF bounds = graph.Nodes[0].Bounds;
		// The circle's bounding square starts at the first node's top-left corner, so the center
		// lies one radius right of it and one radius below it.
		PointF center = new PointF(radius + bounds.X, radius + bounds.Y);
					
		// Vertex i sits at angle 2πi/n. With 4 vertices, i = 1 lands one radius below the center
		// in Y, and i = 2 lands one radius to its left.
		for (int i = 0; i < vertices.Count; i++)
		{
			ILayoutNode n = this.vertexToNode[vertices[i]];
			n.Center = new PointF(
				(float)(center.X + radius * Math.Cos(2 * i * Math.PI / vertices.Count)),
				(float)(center.Y + radius * Math.Sin(2 * i * Math.PI / vertices.Count)));
		}
		
		return true;
	}
	
	/// <summary>
	/// Sums each node's diagonal, scales the total by 1.5 times the factor, and treats the result
	/// as a circumference. Two 30 by 40 nodes give 100, then 150, and a radius of about 23.9.
	/// </summary>
	private float ComputeRadius(LayoutNodeCollection nodes, float factor)
	{
		double sum = 0;
		foreach (ILayoutNode n in nodes)
		{
			double circumference =
				Math.Sqrt(
					  Math.Pow(n.Bounds.Width, 2)
					+ Math.Pow(n.Bounds.Height, 2));
			sum += circumference;
		}
		
		sum *= 1.5f * factor;
		return (float)(sum / (2 * Math.PI));
	}
	
	private Graph mathGraph;
	private Dictionary<Vertex, ILayoutNode> vertexToNode;
	private Dictionary<Edge, ILayoutLink> edgeToLink;
}

internal class CircularLayoutOptions
{
	public CircularLayoutOptions()
	{
		this.margins = new SizeF(5, 5);
		this.radius = 60;
		this.autoRadiusFactor = 1f;
	}
	
	public SizeF Margins
	{
		get { return this.margins; }
		set { this.margins = value; }
	}
	
	public float Radius
	{
		get { return this.radius; }
		set { this.radius = value; }
	}
	
	public int SiftingRounds
	{
		get { return this.siftingRounds; }
		set { this.siftingRounds = value; }
	}

	public float AutoRadiusFactor
	{
		get { return this.autoRadiusFactor; }
		set { this.autoRadiusFactor = value; }
	}

	SizeF margins;
	float radius;
	int siftingRounds;
	float autoRadiusFactor;
}
