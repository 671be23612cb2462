using System;
using System.Windows;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Automation.Peers;
using System.Xml.Linq;
using System.Linq;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides convenient methods for creation of diagram nodes and links.
	/// </summary>
	public class Factory
	{
		/// <summary>
		/// Set only in the constructor. Every item this factory creates is added to this diagram's
		/// Items, so one Factory always serves a single diagram.
		/// </summary>
		private Diagram diagram;

		/// <summary>
		/// Initializes a new instance of the Factory class.
		/// </summary>
		/// <param name="diagram">The diagram object on which to operate.</param>
		public Factory(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Creates and adds a new shape node to the diagram.
		/// </summary>
		/// <param name="x">X axis coordinate for the node's top-left corner.</param>
		/// <param name="y">Y axis coordinate for the node's top-left corner.</param>
		/// <param name="width">The width of the node's bounding rectangle.</param>
		/// <param name="height">The height of the node's bounding rectangle.</param>
		/// <returns>Created shape node.</returns>
		public ShapeNode CreateShapeNode(double x, double y, double width, double height)
		{
			// Bounds is assigned before the node is added to Items, so the node joins the diagram
			// at its final position and size. The table, container and tree view overloads keep
			// the same order.
			ShapeNode node = new ShapeNode(this.diagram);
			node.Bounds = new Rect(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		/// <summary>
		/// Creates and adds a new shape node to the diagram.
		/// </summary>
		/// <param name="location">Coordinates for the node's top-left corner.</param>
		/// <param name="size">Size of the node's bounding rectangle.</param>
		/// <returns>Created shape node.</returns>
		public ShapeNode CreateShapeNode(Point location, Size size)
		{
			return CreateShapeNode(location.X, location.Y, size.Width, size.Height);
		}

		/// <summary>
		/// Creates and adds a new shape node to the diagram.
		/// </summary>
		/// <param name="bounds">Bounding rectangle for the created shape node.</param>
		/// <returns>Created shape node.</returns>
		public ShapeNode CreateShapeNode(Rect bounds)
		{
			return CreateShapeNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Creates and adds a new shape node to the diagram.
		/// </summary>
		/// <param name="x">X axis coordinate for the node's top-left corner.</param>
		/// <param name="y">Y axis coordinate for the node's top-left corner.</param>
		/// <param name="width">The width of the node's bounding rectangle.</param>
		/// <param name="height">The height of the node's bounding rectangle.</param>
		/// <param name="shape">Node's geometry.</param>
		/// <returns>Created shape node.</returns>
		public ShapeNode CreateShapeNode(double x, double y, double width, double height, Shape shape)
		{
			// The shape is assigned after the node is already part of the diagram with its bounds
			// set.
			ShapeNode node = CreateShapeNode(x, y, width, height);
			node.Shape = shape;
			return node;
		}

		/// <summary>
		/// Creates and adds a new shape node to the diagram.
		/// </summary>
		/// <param name="location">Coordinates for the node's top-left corner.</param>
		/// <param name="size">Size of the node's bounding rectangle.</param>
		/// <param name="shape">Node's geometry.</param>
		/// <returns>Created shape node.</returns>
		public ShapeNode CreateShapeNode(Point location, Size size, Shape shape)
		{
			return CreateShapeNode(location.X, location.Y, size.Width, size.Height, shape);
		}

		/// <summary>
		/// Creates and adds a new shape node to the diagram.
		/// </summary>
		/// <param name="bounds">Bounding rectangle for the created shape node.</param>
		/// <param name="shape">Node's geometry.</param>
		/// <returns>Created shape node.</returns>
		public ShapeNode CreateShapeNode(Rect bounds, Shape shape)
		{
			return CreateShapeNode(bounds.X, bounds.Y, bounds.Width, bounds.Height, shape);
		}

		/// <summary>
		/// Creates and adds a new table node to the diagram.
		/// </summary>
		/// <param name="x">X axis coordinate for the node's top-left corner.</param>
		/// <param name="y">Y axis coordinate for the node's top-left corner.</param>
		/// <param name="width">The width of the node's bounding rectangle.</param>
		/// <param name="height">The height of the node's bounding rectangle.</param>
		/// <returns>Created table node.</returns>
		public TableNode CreateTableNode(double x, double y, double width, double height)
		{
			TableNode node = new TableNode(this.diagram);
			node.Bounds = new Rect(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		/// <summary>
		/// Creates and adds a new table node to the diagram.
		/// </summary>
		/// <param name="location">Coordinates for the node's top-left corner.</param>
		/// <param name="size">Size of the node's bounding rectangle.</param>
		/// <returns>Created table node.</returns>
		public TableNode CreateTableNode(Point location, Size size)
		{
			return CreateTableNode(location.X, location.Y, size.Width, size.Height);
		}

		/// <summary>
		/// Creates and adds a new table node to the diagram.
		/// </summary>
		/// <param name="bounds">Bounding rectangle for the created table node.</param>
		/// <returns>Created table node.</returns>
		public TableNode CreateTableNode(Rect bounds)
		{
			return CreateTableNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Creates and adds a new table node to the diagram.
		/// </summary>
		/// <param name="x">X axis coordinate for the node's top-left corner.</param>
		/// <param name="y">Y axis coordinate for the node's top-left corner.</param>
		/// <param name="width">The width of the node's bounding rectangle.</param>
		/// <param name="height">The height of the node's bounding rectangle.</param>
		/// <param name="columns">The number of columns in the created table node.</param>
		/// <param name="rows">The number of rows in the created table node.</param>
		/// <returns>Created table node.</returns>
		public TableNode CreateTableNode(double x, double y, double width, double height, int columns, int rows)
		{
			// RedimTable runs after the node is already in the diagram with its bounds set.
			TableNode node = CreateTableNode(x, y, width, height);
			node.RedimTable(columns, rows);
			return node;
		}

		/// <summary>
		/// Creates and adds a new table node to the diagram.
		/// </summary>
		/// <param name="location">Coordinates for the node's top-left corner.</param>
		/// <param name="size">Size of the node's bounding rectangle.</param>
		/// <param name="columns">The number of columns in the created table node.</param>
		/// <param name="rows">The number of rows in the created table node.</param>
		/// <returns>Created table node.</returns>
		public TableNode CreateTableNode(Point location, Size size, int columns, int rows)
		{
			return CreateTableNode(location.X, location.Y, size.Width, size.Height, columns, rows);
		}

		/// <summary>
		/// Creates and adds a new table node to the diagram.
		/// </summary>
		/// <param name="bounds">Bounding rectangle for the created table node.</param>
		/// <param name="columns">The number of columns in the created table node.</param>
		/// <param name="rows">The number of rows in the created table node.</param>
		/// <returns>Created table node.</returns>
		public TableNode CreateTableNode(Rect bounds, int columns, int rows)
		{
			return CreateTableNode(bounds.X, bounds.Y, bounds.Width, bounds.Height, columns, rows);
		}

		/// <summary>
		/// Creates and adds a new container node to the diagram.
		/// </summary>
		/// <param name="x">X axis coordinate for the node's top-left corner.</param>
		/// <param name="y">Y axis coordinate for the node's top-left corner.</param>
		/// <param name="width">The width of the node's bounding rectangle.</param>
		/// <param name="height">The height of the node's bounding rectangle.</param>
		/// <returns>Created container node.</returns>
		public ContainerNode CreateContainerNode(double x, double y, double width, double height)
		{
			ContainerNode node = new ContainerNode(this.diagram);
			node.Bounds = new Rect(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		/// <summary>
		/// Creates and adds a new container node to the diagram.
		/// </summary>
		/// <param name="location">Coordinates for the node's top-left corner.</param>
		/// <param name="size">Size of the node's bounding rectangle.</param>
		/// <returns>Created container node.</returns>
		public ContainerNode CreateContainerNode(Point location, Size size)
		{
			return CreateContainerNode(location.X, location.Y, size.Width, size.Height);
		}

		/// <summary>
		/// Creates and adds a new container node to the diagram.
		/// </summary>
		/// <param name="bounds">Bounding rectangle for the created container node.</param>
		/// <returns>Created container node.</returns>
		public ContainerNode CreateContainerNode(Rect bounds)
		{
			return CreateContainerNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting node.</param>
		/// <param name="destination">Link's ending node.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			// A missing end yields null instead of an exception. Every overload taking two node
			// ends does the same, so callers must check the result before using it.
			if (origin == null || destination == null)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);
			link.DoRoute();
			return link;
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting shape node.</param>
		/// <param name="originAnchor">Link's starting node origin anchor index.</param>
		/// <param name="destination">Link's ending shape node.</param>
		/// <param name="destAnchor">Link's ending node origin anchor index.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(ShapeNode origin, int originAnchor, ShapeNode destination, int destAnchor)
		{
			if (origin == null || destination == null)
				return null;

			// Unlike the table overloads, the anchor indexes are assigned only after the link has
			// joined Items.
			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Items.Add(link);
			link.OriginAnchor = originAnchor;
			link.DestinationAnchor = destAnchor;
			// Refreshes the points from the last control point once both anchors are set, and
			// before routing. This relies on the new link having at least one control point: with
			// an empty list the index would be -1 and the call would throw.
			link.UpdatePoints(link.ControlPoints[link.ControlPoints.Count - 1]);
			link.DoRoute();
			return link;
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting table node.</param>
		/// <param name="destination">Link's ending table node.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(TableNode origin, TableNode destination)
		{
			// Passes -1 for both rows. That is the only negative value the row checks accept, so
			// this call fails only when a node is null.
			return CreateDiagramLink(origin, -1, destination, -1);
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting table node.</param>
		/// <param name="originRow">Link's starting row index.</param>
		/// <param name="destination">Link's ending table node.</param>
		/// <param name="destRow">Link's ending row index.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(
			TableNode origin, int originRow, TableNode destination, int destRow)
		{
			// Row indexes must lie in -1 .. RowCount - 1. Anything else returns null and adds
			// nothing to the diagram. With RowCount 3, the values -1, 0, 1 and 2 pass and 3 fails.
			// A table with no rows accepts only -1.
			if (origin == null || destination == null)
				return null;

			// check origin row index is valid for table row
			if (originRow < -1 || originRow >= origin.RowCount)
				return null;

			// check destination row index is valid for table row
			if (destRow < -1 || destRow >= destination.RowCount)
				return null;

			// The row indexes are set before the link is added to Items, so it enters the diagram
			// already carrying them.
			DiagramLink link = new DiagramLink(diagram, origin, destination);
			link.OriginRow = originRow;
			link.DestinationRow = destRow;
			diagram.Items.Add(link);

			// In every link overload routing comes after Items.Add, so a link is routed only once
			// it belongs to the diagram.
			link.DoRoute();

			return link;
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting node.</param>
		/// <param name="destination">Link's ending table node.</param>
		/// <param name="destRow">Link's ending row index.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(DiagramNode origin, TableNode destination, int destRow)
		{
			// Only the destination is a table here, so only destRow is range-checked, using the
			// same -1 .. RowCount - 1 rule.
			if (origin == null || destination == null)
				return null;

			// check destination row index is valid for table row
			if (destRow < -1 || destRow >= destination.RowCount)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			// The destination connection's relative position and row are both set before the link
			// is added to Items.
			link.DestinationConnection.RelativePosition = new Point(50, 50);
			link.DestinationRow = destRow;
			diagram.Items.Add(link);

			link.DoRoute();

			return link;
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting table node.</param>
		/// <param name="originRow">Link's starting row index.</param>
		/// <param name="destination">Link's ending node.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(TableNode origin, int originRow, DiagramNode destination)
		{
			// Only the origin is a table here, so only originRow is range-checked.
			if (origin == null || destination == null)
				return null;

			// check origin row index is valid for table row
			if (originRow < -1 || originRow >= origin.RowCount)
				return null;

			DiagramLink link = new DiagramLink(diagram, origin, destination);
			link.OriginRow = originRow;
			diagram.Items.Add(link);

			link.DoRoute();

			return link;
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting node.</param>
		/// <param name="destination">Link's destination.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(DiagramNode origin, Point destination)
		{
			// The destination is a plain point, so the origin node is the only end that can be
			// missing.
			if (origin == null)
				return null;

			// The constructor without ends is used because one end is a point. Both ends are
			// assigned before the link joins Items.
			DiagramLink link = new DiagramLink(diagram);
			link.Origin = origin;
			link.SetDestination(destination);
			diagram.Items.Add(link);

			link.DoRoute();

			return link;
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting point.</param>
		/// <param name="destination">Link's ending node.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(Point origin, DiagramNode destination)
		{
			if (destination == null)
				return null;

			DiagramLink link = new DiagramLink(diagram);
			link.SetOrigin(origin);
			link.Destination = destination;
			diagram.Items.Add(link);

			link.DoRoute();

			return link;
		}

		/// <summary>
		/// Creates and adds a new diagram link to the diagram.
		/// </summary>
		/// <param name="origin">Link's starting point.</param>
		/// <param name="destination">Link's ending point.</param>
		/// <returns>Created diagram link.</returns>
		public DiagramLink CreateDiagramLink(Point origin, Point destination)
		{
			// With two points there is nothing to null-check, so this overload never returns null.
			DiagramLink link = new DiagramLink(diagram);
			link.SetOrigin(origin);
			link.SetDestination(destination);
			diagram.Items.Add(link);

			link.DoRoute();

			return link;
		}

		/// <summary>
		/// Creates and adds a new tree view node to the diagram.
		/// </summary>
		/// <param name="x">X axis coordinate for the node's top-left corner.</param>
		/// <param name="y">Y axis coordinate for the node's top-left corner.</param>
		/// <param name="width">The width of the node's bounding rectangle.</param>
		/// <param name="height">The height of the node's bounding rectangle.</param>
		/// <returns>Created tree view node.</returns>
		public TreeViewNode CreateTreeViewNode(double x, double y, double width, double height)
		{
			TreeViewNode node = new TreeViewNode(this.diagram);
			node.Bounds = new Rect(x, y, width, height);
			diagram.Items.Add(node);
			return node;
		}

		/// <summary>
		/// Creates and adds a new tree view node to the diagram.
		/// </summary>
		/// <param name="location">Coordinates for the node's top-left corner.</param>
		/// <param name="size">Size of the node's bounding rectangle.</param>
		/// <returns>Created tree view node.</returns>
		public TreeViewNode CreateTreeViewNode(Point location, Size size)
		{
			return CreateTreeViewNode(location.X, location.Y, size.Width, size.Height);
		}

		/// <summary>
		/// Creates and adds a new tree view node to the diagram.
		/// </summary>
		/// <param name="bounds">Bounding rectangle for the created tree view node.</param>
		/// <returns>Created tree view node.</returns>
		public TreeViewNode CreateTreeViewNode(Rect bounds)
		{
			return CreateTreeViewNode(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		}
	}

	/// <summary>
	/// Used internally to convert dash array value from model to view.
	/// </summary>
	public class DashArrayConverter : IValueConverter
	{
		/// <summary>
		/// Returns a clone of the DoubleCollection that is to be converted.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only an exact DoubleCollection target receives Utilities.Clone's result. A different
			// target type, or a value that is not a DoubleCollection (including null), is returned
			// unchanged.
			DoubleCollection dashArray = value as DoubleCollection;
			if (dashArray != null && targetType == typeof(DoubleCollection))
				return Utilities.Clone(dashArray);
			else
				return value;
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Always throws, so a binding that uses this converter must never push values back
			// from view to model.
			throw new NotImplementedException();
		}
	}
}
