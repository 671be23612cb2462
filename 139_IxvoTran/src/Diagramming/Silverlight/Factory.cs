/*
 * Creates diagram items and adds each one to the diagram's Items collection before returning it.
 * Overloads taking a Point and Size or a Rect only unpack them and forward to the form taking x,
 * y, width and height. Node methods set Bounds first and then add the node. Link methods reject
 * null nodes and out-of-range rows by returning null without adding anything, and call DoRoute
 * only once the link is in the diagram.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace IxvoTran.Diagramming.Silverlight
{  
	public class Factory
	{
		/// <summary>
		/// The diagram that receives every created item; it is set once in the constructor and all
		/// methods use it.
		/// </summary>
		private Diagram diagram;

		public Factory(Diagram diagram) 
		{
			this.diagram = diagram;
		}

		public ShapeNode CreateShapeNode(double x, double y, double width, double height)
		{
			ShapeNode node = new ShapeNode(diagram);
			node.Bounds = new Rect(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		public ShapeNode CreateShapeNode(Point location, Size size)
		{
			return CreateShapeNode(location.X, location.Y, size.Width, size.Height);
		}

		public ShapeNode CreateShapeNode(Rect bounds)
		{
			return CreateShapeNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// The node is already in the diagram when its Shape is assigned, because the shape is set
		/// after the basic overload has added it.
		/// </summary>
		public ShapeNode CreateShapeNode(double x, double y, double width, double height, Shape shape)
		{
			ShapeNode node = CreateShapeNode(x, y, width, height);
			node.Shape = shape;
			return node;
		}

		public ShapeNode CreateShapeNode(Point location, Size size, Shape shape)
		{
			return CreateShapeNode(location.X, location.Y, size.Width, size.Height, shape);
		}

		public ShapeNode CreateShapeNode(Rect bounds, Shape shape)
		{
			return CreateShapeNode(bounds.X, bounds.Y, bounds.Width, bounds.Height, shape);
		}


		public TableNode CreateTableNode(double x, double y, double width, double height)
		{
			TableNode node = new TableNode(diagram);
			node.Bounds = new Rect(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		public TableNode CreateTableNode(Point location, Size size)
		{
			return CreateTableNode(location.X, location.Y, size.Width, size.Height);
		}

		public TableNode CreateTableNode(Rect bounds)
		{
			return CreateTableNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// RedimTable runs on a node that has already been added to the diagram, with its bounds
		/// set.
		/// </summary>
		public TableNode CreateTableNode(double x, double y, double width, double height, int columns, int rows)
		{
			TableNode node = CreateTableNode(x, y, width, height);
			node.RedimTable(columns, rows);
			return node;
		}

		public TableNode CreateTableNode(Point location, Size size, int columns, int rows)
		{
			return CreateTableNode(location.X, location.Y, size.Width, size.Height, columns, rows);
		}

		public TableNode CreateTableNode(Rect bounds, int columns, int rows)
		{
			return CreateTableNode(bounds.X, bounds.Y, bounds.Width, bounds.Height, columns, rows);
		}

		public ContainerNode CreateContainerNode(double x, double y, double width, double height)
		{
			ContainerNode node = new ContainerNode(diagram);
			node.Bounds = new Rect(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		public ContainerNode CreateContainerNode(Point location, Size size)
		{
			return CreateContainerNode(location.X, location.Y, size.Width, size.Height);
		}

		public ContainerNode CreateContainerNode(Rect bounds)
		{
			return CreateContainerNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			// With either node null the method returns null before a link is built, so nothing is
			// added to the diagram.
			if (origin == null || destination == null)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

		public DiagramLink CreateDiagramLink(ShapeNode origin, int originAnchor, ShapeNode destination, int destAnchor)
		{
			if(origin == null || destination == null)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);

			// Here the link joins Items before the anchors are set; UpdatePoints then receives the
			// last control point and routing runs after that.
			link.OriginAnchor = originAnchor;
			link.DestinationAnchor = destAnchor;
			link.UpdatePoints(link.ControlPoints[link.ControlPoints.Count - 1]);
			link.DoRoute();
			return link;
		}

		public DiagramLink CreateDiagramLink(TableNode origin, TableNode destination)
		{
			// Passes -1 for both rows, the lowest value the row range check accepts.
			return CreateDiagramLink(origin, -1, destination, -1);
		}

		public DiagramLink CreateDiagramLink(TableNode origin, int originRow, TableNode destination, int destRow)
		{
			if(origin == null || destination == null)
				return null;

			// A valid row lies between -1 and RowCount - 1; with RowCount 3, the values -1, 0, 1
			// and 2 pass, while -2 and 3 return null.
			if(originRow < -1 || originRow >= origin.RowCount)
				return null;

			if(destRow < -1 || destRow >= destination.RowCount)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			// Unlike the anchor overload, both rows are set before the link is added to the
			// diagram.
			link.OriginRow = originRow;
			link.DestinationRow = destRow;

			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

		public DiagramLink CreateDiagramLink(DiagramNode origin, TableNode destination, int destRow)
		{
			if(origin == null || destination == null)
				return null;

			if(destRow < -1 || destRow >= destination.RowCount)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			// Attach the link to the table by its center
			link.DestinationConnection.RelativePosition = new Point(50, 50);
			// Only the destination row is checked and set; the origin is a plain node and needs no
			// row.
			link.DestinationRow = destRow;

			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

		public DiagramLink CreateDiagramLink(TableNode origin, int originRow, DiagramNode destination)
		{
			if(origin == null || destination == null)
				return null;

			if (originRow < -1 || originRow >= origin.RowCount)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			link.OriginRow = originRow;

			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

		public DiagramLink CreateDiagramLink(DiagramNode origin, Point destination)
		{
			if(origin == null)
				return null;

			// Built without end nodes: the origin node is assigned through the Origin property and
			// the free end is placed with SetDestination.
			DiagramLink link = new DiagramLink(diagram);
			link.Origin = origin;
			link.SetDestination(destination);

			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

		public DiagramLink CreateDiagramLink(Point origin, DiagramNode destination)
		{
			if (destination == null)
				return null;

			// Mirrors the overload above with the ends swapped; only the destination node is
			// checked for null.
			DiagramLink link = new DiagramLink(diagram);
			link.SetOrigin(origin);
			link.Destination = destination;

			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

		/// <summary>
		/// Both ends are points, so there is no null check and this overload never returns null.
		/// </summary>
		public DiagramLink CreateDiagramLink(Point origin, Point destination)
		{
			DiagramLink link = new DiagramLink(diagram);
			link.SetOrigin(origin);
			link.SetDestination(destination);

			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

        /// <summary>
        /// Same pattern as the other node methods: bounds are set, then the node is added and
        /// returned.
        /// </summary>
        public TreeViewNode CreateTreeViewNode(double x, double y, double width, double height) {

			var node = new TreeViewNode( diagram );
			node.Bounds = new Rect( x, y, width, height );
			diagram.Items.Add( node );
			return node;
		}

		public TreeViewNode CreateTreeViewNode(Point location, Size size)
		{
			return CreateTreeViewNode(location.X, location.Y, size.Width, size.Height);
		}

		public TreeViewNode CreateTreeViewNode(Rect bounds)
		{
			return CreateTreeViewNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}
	}
}
