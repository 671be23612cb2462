using System.Collections;
using System.ComponentModel;
using System.Linq;

using mfl = IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// A tree layout algorithm that places child nodes symmetrically around their parent node.
	/// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [Description("A tree layout algorithm that places child nodes symmetrically around their parent node.")]
	public class FractalLayout : Layout
	{
		/// <summary>
		/// Null lets the core layout choose the root node.
		/// </summary>
		private object root = null;

		/// <summary>
		/// Initializes a new instance of the FractalLayout class.
		/// </summary>
		public FractalLayout()
		{
		}

		/// <summary>
		/// Creates a graph representation of the diagram that can be layed out
		/// by any layout algorithm.
		/// </summary>
		/// <param name="diagram">The diagram to arrange.</param>
		/// <returns>A graph representation of diagram's items.</returns>
		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
		    var vd = diagram as VirtualizingDiagram;
		    if (vd != null) {
		        return new VirtualFCGraph(vd, items, KeepGroupLayout,
		            true, true, true, true);
		    } else {
			    return new FCGraph(diagram, items, KeepGroupLayout,
				    true, true, true, true);
		    }
		}

		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			StartLayout(diagram);

			// in this layout links do not have a fold and must not self-intersect
			foreach (DiagramLink link in diagram.Links)
			{
				// Every link in the diagram is changed, not only those in the items being
				// arranged. Dynamic is turned off so the links keep their computed points.
				link.Shape = LinkShape.Polyline;
				link.Dynamic = false;
			}

			FCGraph fcg = BuildGraph(diagram, items);

			mfl.IGraph[] subgraphs = Split(fcg, diagram, true, false);
			
			// assign root
			var fcRoot = FindNode(fcg, Root);
			
			// register nodes & links
			RegisterNodes(fcg);
			RegisterLinks(fcg);

			var layout = CreateLayout();
            var progress = CreateProgressDelegate();

			// perform layout for each graph separately
			foreach (FCGraph layoutGraph in subgraphs)
			{
				// The same root is assigned for every subgraph. Components that do not contain it
				// still receive it.
				layout.Root = fcRoot;
                layout.Arrange(layoutGraph, progress);
			}

			// move graphs from the component tiling
			foreach (FCGraph layoutGraph in subgraphs)
				MoveGraph(layoutGraph, true);

			// lower left corner of constructed layout is at (0, 0)
			ArrangeMinimalArea();
			
			// synchronize fclayout nodes & controls
			foreach (FCGraph layoutGraph in subgraphs)
				layoutGraph.Sync();

            // update link anchoring for links in subgraphs
            foreach (FCGraph layoutGraph in subgraphs)
            {
                foreach (AbstractFCLink link in layoutGraph.Links)
                {
					DiagramLink dl = link.Owner as DiagramLink;
					if (dl == null) continue;

					UpdateLinkAnchoring(dl, true, false);
					dl.UpdateFromPoints();
                }
            }

			// arrange points of the ignored links
			foreach (AbstractFCLink layoutLink in fcg.IgnoredLinks)
			{
				DiagramLink diagramLink = layoutLink.Owner as DiagramLink;
				if (diagramLink != null)
					diagramLink.ArrangePoints(Anchoring);
			}

			// apply changes in diagram
			ProcessRegisteredObjects();

			EndLayout(diagram);

			return true;
		}

		private mfl.FractalLayout CreateLayout()
		{
			return new mfl.FractalLayout();
		}

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Fractal layout"; }
		}

		/// <summary>
		/// Gets the default value for the Margin property.
		/// </summary>
		protected internal override System.Windows.Size DefaultMarginValue
		{
			get { return new System.Windows.Size(5, 5); }
		}

		/// <summary>
		/// The node from which the layout starts.
		/// </summary>
		public object Root
		{
			get { return root; }
			set { root = value; }
		}
	}
}
