using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/FractalLayout.cs (the MAUI copy)
	// onto this platform's engine GraphLayoutRunner (IxvoTran.Diagramming.cs, root of 099), which
	// draws the graph with IxvoTran.Graphs' FractalDrawing.
	/// <summary>
	/// Arranges tree-like graphs as fractals: each node's children are placed around it, at
	/// distances that shrink with the size of their subtrees.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(FractalLayout), "Layout.FractalLayout")]
	[Description("Arranges tree-like graphs as fractals.")]
	public class FractalLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the FractalLayout class.
		/// </summary>
		public FractalLayout()
		{
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, true, false);
			ILayoutNode rootNode = FindNode(graph, root);
			return ArrangeGraphs(graphs, (component, progress) =>
			{
				GraphLayoutRunner runner = new GraphLayoutRunner();
				runner.Root = rootNode;
				runner.LayoutWithProgress(component, progress);
			}, true);
		}

		/// <summary>
		/// The links become fixed straight polylines between the nodes.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
					{
						link.Shape = LinkShape.Polyline;
						link.Dynamic = false;
					}
				}
			}

			OffsetComponents(components, dx, dy);

			// The links the graph left out (repeated ones) are laid between their nodes too.
			foreach (ILayoutLink ignored in graph.IgnoredLinks)
			{
				DiagramLink link = ((ILinkOwner)ignored).Owner as DiagramLink;
				if (link != null)
					link.UpdatePosFromOrgAndDest();
			}

			FinishLinks(diagram, components, true);
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Fractal"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the node at the center of the fractal.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return root; }
			set { root = value; }
		}

		private DiagramNode root;
	}
}
