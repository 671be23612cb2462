using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/TreeMapLayout.cs (the MAUI copy) onto
	// this platform's engine TreeMapLayout2 / TreeMapSettings (root of 099).
	/// <summary>
	/// Fills an area with the nodes, each getting a part proportional to its weight (a container
	/// the sum of its children's), as a tree map.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(TreeMapLayout), "Layout.TreeMapLayout")]
	[Description("Arranges the nodes of a diagram as a tree map.")]
	public class TreeMapLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the TreeMapLayout class.
		/// </summary>
		public TreeMapLayout()
		{
			orientation = Orientation.Vertical;
			squarify = true;
			padding = 1;
		}

		/// <summary>
		/// Containers are not merged with their children: the children are laid out inside them.
		/// </summary>
		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, false, false, false, false, false);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			mergePathSegments(graph);
			mergePathSegmentsToSuccessor(graph);

			TreeMapSettings settings = new TreeMapSettings();
			settings.Orientation = (RouteMode)orientation;
			settings.Squarify = squarify;
			settings.Padding = padding;
			// Without an area of its own the layout fills the diagram's bounds.
			settings.LayoutArea = layoutArea.HasValue ? layoutArea.Value : diagram.Bounds;
			settings.MinNodeSize = (float)MeasureUnit.Millimeter.Convert(1, diagram.MeasureUnit, null);
			settings.ContainerPadding = containerPadding;
			new TreeMapLayout2().Layout(graph, settings, getProgressCallback());

			restoreMergedSegments(graph, true);
			return new IGraph[] { graph };
		}

		/// <summary>
		/// The nodes are moved and resized to their cells.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			foreach (IGraph component in components)
			{
				DiagramGraph g = (DiagramGraph)component;
				g.Offset = new PointF(dx, dy);
				g.ApplyOffset(true);
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "TreeMap"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the direction the cells of one level are sliced in (when not squarified).
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the arranged diagram.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets whether the cells are kept close to squares.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the layout should attempt to keep the dimension ratio of the nodes closer to 1.")]
		[DefaultValue(true)]
		public bool Squarify
		{
			get { return squarify; }
			set { squarify = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent cells.
		/// </summary>
		[Category("Settings")]
		[Description("The distance between adjacent nodes.")]
		[DefaultValue(1f)]
		public float Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		/// <summary>
		/// Gets or sets the area to fill (null: the diagram's bounds).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(null)]
		public RectangleF? LayoutArea
		{
			get { return layoutArea; }
			set { layoutArea = value; }
		}

		/// <summary>
		/// Gets or sets the distance between a container's border and its children's cells.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(0f)]
		public float ContainerPadding
		{
			get { return containerPadding; }
			set { containerPadding = value; }
		}

		private Orientation orientation;
		private bool squarify;
		private float padding;
		private RectangleF? layoutArea;
		private float containerPadding;
	}
}
