using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Layout;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Maui.Tests
{
	// The core also holds a global-namespace PointList (the item model's), which would hide the engines' one.
	using PointList = IxvoTran.Layout.PointList;

	// A graph of the engines' own node and link types (LayoutElement, LayoutItemBase, IDiagramModel), as the
	// item model's adapters (NodeLayoutItem2, LinkLayoutItem2, DiagramLayout) present a diagram to them.
	internal class TestGraph : IDiagramModel, IDiagramProvider
	{
		private readonly NodeCollection nodeList = new NodeCollection();
		private readonly EdgeCollection2 linkList = new EdgeCollection2();

		public TestNode Node(string label, double x = 0, double y = 0, double width = 40, double height = 30)
		{
			var node = new TestNode(label, new Rect(x, y, width, height));
			nodeList.Append(node);
			return node;
		}

		public TestLink Link(TestNode origin, TestNode destination)
		{
			var link = new TestLink(origin, destination);
			linkList.Append(link);
			return link;
		}

		public NodeCollection nodes => nodeList;
		public EdgeCollection2 layers => linkList;
		public Rect extent => GetBounds(false);
		public bool isEmpty => nodeList.Count == 0;

		public Rect GetBounds(bool includeLinks)
		{
			Rect bounds = Rect.Zero;
			foreach (ITreeMapNode node in nodeList)
				bounds = bounds == Rect.Zero ? node.Bounds : bounds.Union(node.Bounds);
			return bounds;
		}

		// A new flagged node over the rectangle, as the adapter (DiagramLayout.NodeAt) makes one for a cluster.
		public ITreeMapNode NodeAt(Rect bounds)
		{
			TestNode node = Node("cluster", bounds.X, bounds.Y, bounds.Width, bounds.Height);
			node.isFlagged = true;
			return node;
		}

		public IDiagramModel GetDiagram() => new TestGraph();
		public void RemoveNode(ITreeMapNode node) => nodeList.RemoveItem(node);
		public IConnectorLink CreateConnector(ITreeMapNode origin, ITreeMapNode destination)
		{
			TestLink link = Link((TestNode)origin, (TestNode)destination);
			link.isFlagged = true;
			return link;
		}

		public void RemoveConnector(IConnectorLink link) => linkList.RemoveItem(link);
	}

	internal class TestNode : LayoutElement
	{
		private readonly EdgeCollection2 incoming = new EdgeCollection2();
		private readonly EdgeCollection2 outgoing = new EdgeCollection2();
		private NodeCollection childNodes;
		private readonly Hashtable tagTable = new Hashtable();
		private readonly Hashtable dataTable = new Hashtable();
		private readonly string text;
		private TestNode parentNode;

		public TestNode(string text, Rect bounds)
		{
			this.text = text;
			Bounds = bounds;
		}

		public double Weight { get; set; } = 1;

		public void AddLink(TestLink link) => (link.Origin == this ? outgoing : incoming).Append(link);

		// Containment, as a container or group presents its members.
		public void Contain(TestNode child)
		{
			childNodes ??= new NodeCollection();
			childNodes.Append(child);
			child.parentNode = this;
		}

		public override Rect Bounds { get; set; }

		public override Point position
		{
			get => Bounds.Center;
			set => Bounds = new Rect(value.X - Bounds.Width / 2, value.Y - Bounds.Height / 2, Bounds.Width, Bounds.Height);
		}

		public override void Attach(ILayoutContext context) { }
		public override EdgeCollection2 styleInfo => incoming;
		public override EdgeCollection2 OutLinkSet => outgoing;
		public override ITreeMapNode parent => parentNode;
		public override NodeCollection children => childNodes;
		public override IDictionary tags => tagTable;
		public override double weight => Weight;
		public override IDictionary data => dataTable;
		public override object SourceItem => this;
		public override bool IsLeaf => childNodes == null;
		public override bool IsRoot => parentNode == null;
		public override string label => text;
		public override int CompareTo(ITreeMapNode other) => string.CompareOrdinal(text, other.label);
		public override string ToString() => text + " " + Bounds;
	}

	internal class TestLink : LayoutItemBase
	{
		private readonly TestNode origin;
		private readonly TestNode destination;
		private readonly Hashtable tagTable = new Hashtable();
		private readonly Hashtable dataTable = new Hashtable();

		public TestLink(TestNode origin, TestNode destination)
		{
			this.origin = origin;
			this.destination = destination;
			Points = new PointList { origin.position, destination.position };
			origin.AddLink(this);
			destination.AddLink(this);
		}

		public override void SetRoute(ArrayList route)
		{
			base.SetRoute(route);
			Points = new PointList(route);
		}

		public override PointList Points { get; set; }
		public override ITreeMapNode Origin => origin;
		public override ITreeMapNode Destination => destination;
		public override ITreeMapNode OtherEnd(ITreeMapNode end) => end == origin ? destination : origin;
		public override bool IntersectsBounds(Rect rect) => GetBounds().IntersectsWith(rect);

		public override Rect GetBounds()
		{
			double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
			foreach (Point point in Points)
			{
				left = Math.Min(left, point.X);
				top = Math.Min(top, point.Y);
				right = Math.Max(right, point.X);
				bottom = Math.Max(bottom, point.Y);
			}
			return new Rect(left, top, right - left, bottom - top);
		}

		public override void Attach(ILayoutContext context) { }
		public override void Refresh() { }
		public override void MoveBy(double dx, double dy) { }
		public override RouteDescriptor CreateRouteDescriptor() => null;
		public override void ApplyRoute(List<PointI> route, RouteDescriptor descriptor, PointList points) { }
		public override IDictionary tags => tagTable;
		public override double weight => 1;
		public override IDictionary data => dataTable;
		public override object Item => this;
		public override bool IsFrozen => false;
		public override bool IgnoreLayout => false;
	}
}
