using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates items with the diagram's defaults and adds them to it (Diagram.Factory). Written
	/// from its callers (the data-bound diagram, the layouts, the JSON reader).
	/// </summary>
	public class Factory
	{
		/// <summary>Creates the factory of a diagram.</summary>
		public Factory(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>Creates a shape node with the bounds and adds it to the diagram.</summary>
		public ShapeNode CreateShapeNode(Rect bounds)
		{
			ShapeNode node = new ShapeNode(diagram);
			node.Bounds = bounds;
			diagram.Nodes.Add(node);
			return node;
		}

		/// <summary>Creates a shape node at a position with a size and adds it to the diagram.</summary>
		public ShapeNode CreateShapeNode(double x, double y, double width, double height)
		{
			return CreateShapeNode(new Rect(x, y, width, height));
		}

		/// <summary>Creates a table with the bounds and adds it to the diagram.</summary>
		public TableNode CreateTableNode(Rect bounds)
		{
			TableNode node = new TableNode(diagram);
			node.Bounds = bounds;
			diagram.Nodes.Add(node);
			return node;
		}

		/// <summary>Creates a table at a position with a size and adds it to the diagram.</summary>
		public TableNode CreateTableNode(double x, double y, double width, double height)
		{
			return CreateTableNode(new Rect(x, y, width, height));
		}

		/// <summary>Creates a container with the bounds and adds it to the diagram.</summary>
		public ContainerNode CreateContainerNode(Rect bounds)
		{
			ContainerNode node = new ContainerNode(diagram);
			node.Bounds = bounds;
			diagram.Nodes.Add(node);
			return node;
		}

		/// <summary>Creates a templated node with the bounds and adds it to the diagram.</summary>
		public TemplatedNode CreateTemplatedNode(Rect bounds)
		{
			TemplatedNode node = new TemplatedNode(diagram);
			node.Bounds = bounds;
			diagram.Nodes.Add(node);
			return node;
		}

		/// <summary>Creates an SVG node with the bounds and adds it to the diagram.</summary>
		public SvgNode CreateSvgNode(Rect bounds)
		{
			SvgNode node = new SvgNode(diagram);
			node.Bounds = bounds;
			diagram.Nodes.Add(node);
			return node;
		}

		/// <summary>Creates an SVG node showing the content and adds it to the diagram.</summary>
		public SvgNode CreateSvgNode(double x, double y, double width, double height, IxvoTran.Svg.SvgContent content)
		{
			SvgNode node = CreateSvgNode(new Rect(x, y, width, height));
			node.Content = content;
			return node;
		}

		/// <summary>Creates a link between two nodes and adds it to the diagram.</summary>
		public DiagramLink CreateDiagramLink(DiagramNode origin, DiagramNode destination)
		{
			DiagramLink link = new DiagramLink(diagram, origin, destination);
			diagram.Links.Add(link);
			return link;
		}

		/// <summary>Creates a link between two points and adds it to the diagram.</summary>
		public DiagramLink CreateDiagramLink(Point start, Point end)
		{
			DiagramLink link = new DiagramLink(diagram, start, end);
			diagram.Links.Add(link);
			return link;
		}

		private readonly Diagram diagram;
	}
}
