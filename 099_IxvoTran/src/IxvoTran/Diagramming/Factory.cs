using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Diagram.cs (the Silverlight Factory), ported to
	// GDI+; CreateGroup is written from its WinForms caller (DiagramLoader). The table and
	// container overloads are the 139 copy's (Silverlight/Factory.cs); CreateTreeViewNode is
	// written after them for its web caller (141's DiagramWebAdapter).
	/// <summary>
	/// Creates items and adds them to a diagram.
	/// </summary>
	public class Factory
	{
		private Diagram diagram;

		public Factory(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Creates a shape node with the specified bounds and adds it to the diagram.
		/// </summary>
		public ShapeNode CreateShapeNode(float x, float y, float width, float height)
		{
			// Bounds is assigned before the node is added to Items, so the node joins the diagram
			// at its final position and size.
			ShapeNode node = new ShapeNode(diagram);
			node.Bounds = new RectangleF(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		public ShapeNode CreateShapeNode(PointF location, SizeF size)
		{
			return CreateShapeNode(location.X, location.Y, size.Width, size.Height);
		}

		public ShapeNode CreateShapeNode(RectangleF bounds)
		{
			return CreateShapeNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Creates a shape node with the specified bounds and shape and adds it to the diagram.
		/// </summary>
		public ShapeNode CreateShapeNode(float x, float y, float width, float height, Shape shape)
		{
			ShapeNode node = CreateShapeNode(x, y, width, height);
			node.Shape = shape;
			return node;
		}

		public ShapeNode CreateShapeNode(PointF location, SizeF size, Shape shape)
		{
			return CreateShapeNode(location.X, location.Y, size.Width, size.Height, shape);
		}

		public ShapeNode CreateShapeNode(RectangleF bounds, Shape shape)
		{
			return CreateShapeNode(bounds.X, bounds.Y, bounds.Width, bounds.Height, shape);
		}

		/// <summary>
		/// Creates a table node with the specified bounds and adds it to the diagram.
		/// </summary>
		public TableNode CreateTableNode(float x, float y, float width, float height)
		{
			TableNode node = new TableNode(diagram);
			node.Bounds = new RectangleF(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		public TableNode CreateTableNode(PointF location, SizeF size)
		{
			return CreateTableNode(location.X, location.Y, size.Width, size.Height);
		}

		public TableNode CreateTableNode(RectangleF bounds)
		{
			return CreateTableNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Creates a table node with the specified bounds, columns and rows and adds it to the
		/// diagram.
		/// </summary>
		public TableNode CreateTableNode(float x, float y, float width, float height, int columns, int rows)
		{
			TableNode node = CreateTableNode(x, y, width, height);
			node.RedimTable(columns, rows);
			return node;
		}

		public TableNode CreateTableNode(PointF location, SizeF size, int columns, int rows)
		{
			return CreateTableNode(location.X, location.Y, size.Width, size.Height, columns, rows);
		}

		public TableNode CreateTableNode(RectangleF bounds, int columns, int rows)
		{
			return CreateTableNode(bounds.X, bounds.Y, bounds.Width, bounds.Height, columns, rows);
		}

		/// <summary>
		/// Creates a container node with the specified bounds and adds it to the diagram.
		/// </summary>
		public ContainerNode CreateContainerNode(float x, float y, float width, float height)
		{
			ContainerNode node = new ContainerNode(diagram);
			node.Bounds = new RectangleF(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		public ContainerNode CreateContainerNode(PointF location, SizeF size)
		{
			return CreateContainerNode(location.X, location.Y, size.Width, size.Height);
		}

		public ContainerNode CreateContainerNode(RectangleF bounds)
		{
			return CreateContainerNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Creates a tree view node with the specified bounds and adds it to the diagram.
		/// </summary>
		public TreeViewNode CreateTreeViewNode(RectangleF bounds)
		{
			TreeViewNode node = new TreeViewNode(diagram);
			node.Bounds = bounds;
			diagram.Items.Add(node);
			return node;
		}

		/// <summary>
		/// Creates a link between two nodes and adds it to the diagram; returns null when a node
		/// is missing.
		/// </summary>
		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			if (origin == null || destination == null)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);
			if (diagram.RouteLinks)
				link.Route();
			return link;
		}

		/// <summary>
		/// Creates a link between anchor points of two shape nodes and adds it to the diagram.
		/// </summary>
		public DiagramLink CreateDiagramLink(ShapeNode origin, int originAnchor, ShapeNode destination, int destAnchor)
		{
			if (origin == null || destination == null)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);
			link.OriginAnchor = originAnchor;
			link.DestinationAnchor = destAnchor;
			if (diagram.RouteLinks)
				link.Route();
			return link;
		}

		/// <summary>
		/// Creates a link from a node to a point and adds it to the diagram.
		/// </summary>
		public DiagramLink CreateDiagramLink(DiagramNode origin, PointF destination)
		{
			if (origin == null)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);
			if (diagram.RouteLinks)
				link.Route();
			return link;
		}

		/// <summary>
		/// Creates a link between two points that are not on nodes and adds it to the diagram.
		/// </summary>
		public DiagramLink CreateDiagramLink(PointF origin, PointF destination)
		{
			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);
			if (diagram.RouteLinks)
				link.Route();
			return link;
		}

#if !MAUI
		/// <summary>
		/// Creates an SVG node with the specified bounds and adds it to the diagram.
		/// </summary>
		public SvgNode CreateSvgNode(RectangleF bounds)
		{
			SvgNode node = new SvgNode(diagram);
			node.Bounds = bounds;
			diagram.Items.Add(node);
			return node;
		}
#endif

		/// <summary>
		/// Creates a group with the specified master item.
		/// </summary>
		public Group CreateGroup(DiagramItem mainItem)
		{
			if (mainItem == null || mainItem.SubordinateGroup != null)
				return mainItem != null ? mainItem.SubordinateGroup : null;
			return new Group(diagram, mainItem);
		}
	}
}
