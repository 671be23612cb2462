using System;
using System.Collections.Generic;
using Windows.Foundation;
using IxvoTran.Layout;
using System.Collections;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Serves as a connection between IGraph and the chart.
	/// </summary>	
	/// <seealso cref="StraightFactory"/>
	internal class FCGraph : IGraph
	{
		private Diagram diagram;

		private IxvoTran.Layout.NodeCollection nodes;
		private IxvoTran.Layout.LinkCollection links;

		private IFactory factory;
		private bool ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, keepLinkDirection, keepTwoWayLinkDirection, directedGraph;

		/// <summary>
		/// Initializes a new instance of the FCGraph class with full diagram support.
		/// </summary>		
		/// <param name="diagram">Diagram to read nodes and links from.</param>
		/// <seealso cref="Diagram"/>
		public FCGraph(Diagram diagram)
		{
			this.diagram = diagram;
			this.directedGraph = true;
			this.nodes = new NodeCollection();
			this.links = new LinkCollection();
			// Accepts a null diagram and then passes null items to the factory. Unlike the list
			// constructors, this one creates no nodes or links.
			this.factory = CreateFactory(diagram != null ? diagram.Items : null);
		}

		/// <summary>
		/// Initializes a new instance of the FCGraph class with stand-alone node support
		/// (different factory instance required).
		/// </summary>
		/// <param name="directed">Determines whether the graph is directed.</param>
		public FCGraph(bool directed)
		{
			this.directedGraph = directed;
			this.nodes = new NodeCollection();
			this.links = new LinkCollection();
			this.factory = CreateFactory(null);
		}

		/// <summary>
		/// Initializes a new instance of the FCGraph class from the specified diagram items.
		/// </summary>
		/// <param name="diagram">Diagram to read nodes and links from.</param>
		/// <param name="list">Items passed to the factory.</param>
		/// <param name="ignoreTraversed">
		/// If true, nodes which are supposed to be 'child nodes' or 
		/// have been traversed will not be added to <see cref="Nodes"/> collection.</param>
		/// <seealso cref="Diagram"/>
		public FCGraph(Diagram diagram, IEnumerable list, bool ignoreTraversed)
		{
			this.diagram = diagram;
			this.directedGraph = true;
			// The defaults here are: no shapes span, keep source and target shapes, and no
			// preservation of link direction.
			this.Init(list, ignoreTraversed, false, true, true, false, false);
		}

		public FCGraph(Diagram diagram, IEnumerable list, bool ignoreTraversed,
			bool useShapesSpan)
		{
			this.diagram = diagram;
			// Turning on shapes span makes the graph undirected.
			this.directedGraph = !useShapesSpan;
			this.Init(list, ignoreTraversed, useShapesSpan, true, true, false, false);
		}

		public FCGraph(Diagram diagram, IEnumerable list, bool ignoreTraversed,
			bool useShapesSpan, bool keepSourceShapes)
		{
			this.diagram = diagram;
			this.directedGraph = !useShapesSpan;
			this.Init(list, ignoreTraversed, useShapesSpan, keepSourceShapes, true, false, false);
		}

		public FCGraph(Diagram diagram, IEnumerable list, bool ignoreTraversed,
			bool useShapesSpan, bool keepSourceShapes, bool keepTargetShape)
		{
			this.diagram = diagram;
			this.directedGraph = !useShapesSpan;
			this.Init(list, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, false, false);
		}

		public FCGraph(Diagram diagram, IEnumerable list, bool ignoreTraversed,
			bool useShapesSpan, bool keepSourceShapes, bool keepTargetShape,
			bool preserveLinkDirection)
		{
			this.diagram = diagram;
			this.directedGraph = !useShapesSpan;
			this.Init(list, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape,
				preserveLinkDirection, false);
		}

		public FCGraph(Diagram diagram, IEnumerable list, bool ignoreTraversed,
			bool useShapesSpan, bool keepSourceShapes, bool keepTargetShape,
			bool preserveLinkDirection, bool preserveTwoWayLinkDirection)
		{
			this.diagram = diagram;
			this.directedGraph = !useShapesSpan;
			this.Init(list, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape,
				preserveLinkDirection, preserveTwoWayLinkDirection);
		}

		private void Init(
			IEnumerable list, bool ignoreTraversed,
			bool useShapesSpan,
			bool keepSourceShapes, bool keepTargetShape,
			bool preserveLinkDirection, bool preserveTwoWayLinkDirection)
		{
			this.factory = this.CreateFactory(list);

			this.ignoreTraversed = ignoreTraversed;
			this.useShapesSpan = useShapesSpan;
			this.keepSourceShapes = keepSourceShapes;
			this.keepTargetShape = keepTargetShape;
			this.keepLinkDirection = preserveLinkDirection;
			this.keepTwoWayLinkDirection = preserveTwoWayLinkDirection;

			// All nodes are created before any link, so CreateLink can find both end nodes through
			// the factory.
			foreach (object o in GetNodeEnumerator())
			{
				factory.CreateNode(o, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, preserveLinkDirection);
			}
			// The base class returns null here, so only subclasses add links during Init.
			IEnumerable linkEnum = GetLinkEnumerator();
			if (linkEnum != null)
			{
				foreach (object o in linkEnum)
				{
					factory.CreateLink(o, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, preserveLinkDirection);
				}
			}

			// nodes and links are read from the factory only after UpdateFactory has run, so they
			// include its final changes.
			factory.UpdateFactory(preserveTwoWayLinkDirection);
			this.nodes = factory.Nodes;
			this.links = factory.Links;
		}

		/// <summary>
		/// Gets the collection of objects to be analyzed for nodes to be added to the FCGraph.
		/// </summary>
		/// <returns>IEnumerator instance with nodes.</returns>
		protected virtual IEnumerable GetNodeEnumerator()
		{
			return diagram.Nodes;
		}

		/// <summary>
		/// Gets the collection of objects to be analyzed for links to be added to the FCGraph.
		/// </summary>
		/// <returns>IEnumerator instance with links.</returns>
		protected virtual IEnumerable GetLinkEnumerator()
		{
			return null;
		}

		/// <summary>
		/// Creates an FCNode for diagram node.
		/// </summary>
		/// <param name="node">Diagram node.</param>
		/// <returns>FCNode representing diagram node.</returns>
		public FCNode CreateFCNode(DiagramNode node)
		{
			FCNode retNode = factory.CreateNode(node, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, keepLinkDirection) as FCNode;
			// The collections are refreshed from the factory after every single addition, because
			// UpdateFactory may replace them.
			factory.UpdateFactory(keepTwoWayLinkDirection);
			nodes = factory.Nodes;
			links = factory.Links;

			return retNode;
		}

		public void CreateFCLink(DiagramLink link)
		{
			ILink retLink = factory.CreateLink(link, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, keepLinkDirection);
			factory.UpdateFactory(keepTwoWayLinkDirection);
			nodes = factory.Nodes;

			links = factory.Links;
		}

		public INode CreateNode(Rect rect)
		{	
			object newNode = CreateDiagramNode(rect);

			INode n = factory.CreateNode(newNode, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, keepLinkDirection) as INode;
			// Nodes added by layout algorithms are marked GraphBinded and added to the local
			// collection by hand.
			factory.UpdateFactory(false);
			n.GraphBinded = true;
			nodes.Add(n);
			return n;
		}

		protected virtual object CreateDiagramNode(Rect rect)
		{
			object ret = diagram.Factory.CreateShapeNode(rect);
			// New diagram items map to themselves in DiagramMap, when a map exists, so the factory
			// can look them up like items that were passed in.
			if (factory.DiagramMap != null)
				factory.DiagramMap.Add(ret, ret);

			return ret;
		}

		/// <summary>
		/// Removes a node from the graph and its diagram node from the diagram.
		/// </summary>
		/// <param name="node">INode instance to be removed.</param>
		public void RemoveNode(INode node)
		{
			RemoveDiagramNode(node);
		}

		protected virtual void RemoveDiagramNode(INode node)
		{
			// The diagram node is removed only if the diagram still holds it. The graph node is
			// removed from the collection in every case.
			DiagramNode dnode = ((node as AbstractFCNode).BaseNode as DiagramNode);
			if (dnode != null)
			{
				if (diagram.Nodes.Contains(dnode))
					diagram.Nodes.Remove(dnode);
			}

			nodes.Remove(node);
		}

		public virtual ILink CreateLink(INode origin, INode destination)
		{
			object newLink = CreateDiagramLink(origin, destination);
			ILink link = factory.CreateLink(newLink, ignoreTraversed, useShapesSpan, keepSourceShapes, keepTargetShape, keepLinkDirection) as ILink;
			factory.UpdateFactory(false);
			link.GraphBinded = true;
			links.Add(link);
			return link;
		}

		protected virtual object CreateDiagramLink(INode originNode, INode destinationNode)
		{
			object ret = diagram.Factory.CreateDiagramLink((originNode as FCNode).Node, (destinationNode as FCNode).Node);
			if (factory.DiagramMap != null)
				factory.DiagramMap.Add(ret, ret);

			return ret;
		}

		public virtual void RemoveLink(ILink link)
		{
			RemoveDiagramLink(link);
		}

		protected virtual void RemoveDiagramLink(ILink link)
		{
			DiagramLink dlink = ((link as AbstractFCLink).BaseLink as DiagramLink);
			if(dlink != null)
			{
				if(diagram.Links.Contains(dlink))
					diagram.Links.Remove(dlink);
			}

			links.Remove(link);
		}

		/// <summary>
		/// Assigns node positions and link routings to diagram nodes and links.
		/// </summary>
		/// <seealso cref="FCNode"/>
		/// <seealso cref="FCLink"/>
		public void ApplyLayout()
		{
			this.ApplyLayout(false);
		}

		public void ApplyLayout(bool ignoreTraversedNodes)
		{
			// Nodes are positioned before links are applied.
			foreach (INode node in this.nodes)
			{
				(node as AbstractFCNode).ApplyLayout(ignoreTraversedNodes);
			}
			foreach (ILink link in this.links)
				(link as AbstractFCLink).ApplyLayout();
		}

		public virtual NodeCollection Nodes
		{
			get { return this.nodes; }
		}

		public virtual LinkCollection Links
		{
			get { return this.links; }
		}

		public virtual List<ILink> EmptyLinks
		{
			get { return factory.EmptyLinks; }
		}

		public virtual Dictionary<ILink, List<ILink>> SharedLinkBends
		{
			get { return factory.EdgeBendLinks; }
		}

		public virtual Rect Bounds
		{
			// A fixed 2000 by 2000 area, no matter how large the diagram is.
			get { return new Rect(0, 0, 2000, 2000); }
		}

		public virtual bool DirectedGraph
		{
			get { return this.directedGraph; }
		}

		public INode GetOrphanNode
		{
			get
			{
				// Returns the first node with no links, or null when every node has at least one.
				foreach (INode node in this.nodes)
				{
					if (node.Links.Count == 0)
						return node;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns the ranges of the graph.
		/// </summary>
		/// <param name="useNodeSpan">If true, the link points will be taken into consideration as well;
		/// otherwise, only the nodes will be.</param>		
		/// <returns>Rectangle representing the range of the graph.</returns>	
		public virtual Rect CalculateBounds(bool useNodeSpan)
		{
			double minX = 0, minY = 0, maxX = 0, maxY = 0;

			// The seed is a zero-sized rectangle at the origin. UnionNonEmptyRects is expected to
			// skip it, so the result covers only real node bounds.
			Rect ret = new Rect(
				minX, minY, maxX, maxY);

			foreach (FCNode node in nodes)
			{
				ret = Utilities.UnionNonEmptyRects(ret, node.OriginalRect);
			}

			if (useNodeSpan)
			{
				// This cast assumes every link is an FCLink, so a graph holding VirtualFCLink
				// items would fail here.
				foreach (FCLink link in links)
				{
					if (link.Link == null)
						continue;

					// Only the points of hierarchical links add to the bounds. Each point counts
					// as a 0.01-sized box.
					if (!link.UseHierachy)
						continue;

					foreach (Point p in link.Points)
						ret = Utilities.UnionRects(ret,
							new Rect(p, new Size(0.01, 0.01)));
				}
			}

			return ret;
		}

		/// <summary>
		/// Initializes an IFactory which will be used to create graph nodes and links.
		/// </summary>       
		/// <returns>IFactory implementator.</returns>
		protected virtual IFactory CreateFactory(IEnumerable diagramItems)
		{
			return new StraightFactory(diagramItems);
		}

		protected Diagram Diagram
		{
			get { return diagram; }
		}

		protected IFactory Factory
		{
			get { return factory; }
		}

		protected bool IgnoreTraversed
		{
			get { return ignoreTraversed; }
		}

		protected bool UseShapesSpan
		{
			get { return useShapesSpan; }
		}

		protected bool KeepSourceShapes
		{
			get { return keepSourceShapes; }
		}

		protected bool KeepTargetShape
		{
			get { return keepTargetShape; }
		}

		protected bool KeepLinkDirection
		{
			get { return keepLinkDirection; }
		}
	}
}
