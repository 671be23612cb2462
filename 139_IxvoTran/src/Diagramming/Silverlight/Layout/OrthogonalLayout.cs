/*
 * Arranges a diagram with the orthogonal layout engine. Arrange first turns every diagram link
 * into a non-dynamic polyline and builds a graph. It then splits the graph into components and
 * runs the engine on each with a shared OrthogonalLayoutInfo. Each component is shifted into
 * place, its link points rebuilt and its items registered; finally the components are packed into
 * a minimal area. Settings are plain fields copied into the info object on each call.
 */
using System.Windows;
using System.ComponentModel;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Extensions;
using System.Windows.Controls;
using System.Windows.Shapes;
using IxvoTran.Diagramming.Silverlight;
using Orientation = IxvoTran.Diagramming.Silverlight.Layout.Orientation;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements an orthogonal graph layout algorithm.
	/// </summary>
	[Description("Implements an orthogonal graph layout algorithm.")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class OrthogonalLayout : Layout
	{
		/// <summary>
		/// Constructs an OrthogonalLayout object.
		/// </summary>
		public OrthogonalLayout()
		{
            // These defaults mirror the DefaultValue attributes on Directed, Refine, Padding and
            // MinLaneSize.
            directed = false;
            refine = true;
            padding = 55;
            minLaneSize = 35;
        }

		internal override FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
        {
            return new FCGraph(diagram, items, KeepGroupLayout, true, true, true, true);
        }

        /// <summary>
        /// Arranges the items in a diagram.
        /// </summary>
        public override bool Arrange(Diagram diagram, DiagramItemCollection items)
        {
            if (!ValidateSettings())
                return false;

            StartLayout(diagram);

            // This loop walks every link in the diagram, not only those in items, so links outside
            // the arranged set also become static polylines.
            foreach (DiagramLink x in diagram.Links)
            {
                DiagramLink link = x;
                link.Shape = LinkStyle.Polyline;
                link.Dynamic = false;
            }

			FCGraph graph = BuildGraph(diagram, items);

			IxvoTran.Layout.OrthogonalLayout layout = new IxvoTran.Layout.OrthogonalLayout();

            LayoutProgress progress = CreateProgressDelegate();

			OrthogonalLayoutInfo info = new OrthogonalLayoutInfo();
			info.Margins = Margins;
            info.Directed = Directed;
            info.Refine = Refine;
            info.Padding = Padding;
            info.MinLaneSize = MinLaneSize;

            // The graph is split only after the info is filled, and each component is arranged
            // separately with the same engine and info.
            IGraph[] graphs = Split(graph, diagram, true, false);

			foreach (IGraph y in graphs)
            {
                FCGraph g = (FCGraph)y;

                foreach (FCNode node in g.Nodes)
                    RegisterNode(node.Node);

                foreach (ILink x1 in g.Links)
                {
                    FCLink link = (FCLink)x1;
                    DiagramLink diagramLink = link.Link;
					// Both anchor indexes are set to -1 on every link of the component before the
					// engine runs on it.
					diagramLink.OriginAnchor = -1;
					diagramLink.DestinationAnchor = -1;
                }

				layout.Arrange(g, info, progress);

                double dx = 0;
                double dy = 0;
                // MoveGraph reports the shift it applied, and the same dx and dy are passed to
                // MoveInnerLinkPoints so link points follow their nodes.
                MoveGraph(g, out dx, out dy);

                foreach (ILink x1 in g.Links)
                {
                    FCLink link = (FCLink)x1;
                    MoveInnerLinkPoints(link, dx, dy);
                }
                    
                foreach (FCLink link in g.Links)
                {
                    DiagramLink fcLink = link.Link;
                    // Links flagged IgnoreLayout are neither refreshed nor registered.
                    if (fcLink.IgnoreLayout)
                        continue;

                    fcLink.UpdateFromPoints();
                    RegisterLink(fcLink);
                }
            }

            // Unlike LayeredLayout, this layout has no root option, so components are always
            // packed before the registered objects are processed.
            ArrangeMinimalArea();
            ProcessRegisteredObjects();

            EndLayout(diagram);
            return true;
        }

        /// <summary>
        /// Gets the name of the layout.
        /// </summary>
        public override string Name
        {
            get { return "Orthogonal layout"; }
        }

        #region Settings
        /// <summary>
        /// This field is read only when Arrange copies it into OrthogonalLayoutInfo, so a change
        /// takes effect on the next call.
        /// </summary>
        bool directed;
        /// <summary>
        /// Specifies whether the layout considered links as 
        /// directed or undirected.
        /// </summary>
        [DefaultValue(false)]
        [Category("Settings"),
        Description("Specifies whether the graph being laid out is directed.")]
        public bool Directed
        {
            get { return directed; }
            set { directed = value; }
        }

        bool refine;
        /// <summary>
        /// A value specifying whether to optimize the network.
        /// </summary>
        [DefaultValue(true)]
        [Category("Settings"),
        Description("Specifies whether to refine the layout.")]
        public bool Refine
        {
            get { return refine; }
            set { refine = value; }
        }

        double padding;
        /// <summary>
        /// Padding between adjacent lanes.
        /// </summary>
        [DefaultValue(55.0)]
        [Category("Settings"),
        Description("Specifies how much space to leave between nodes in adjacent lanes.")]
        public double Padding
        {
            get { return padding; }
            set { padding = value; }
        }

        double minLaneSize;
        /// <summary>
        /// Minimum lane size.
        /// </summary>
        [DefaultValue(35.0)]
        [Category("Settings"),
        Description("Specifies the minimum size of a lane.")]
        public double MinLaneSize
        {
            get { return minLaneSize; }
            set { minLaneSize = value; }
        }
        #endregion

        protected internal override Size DefaultMarginValue
        {
            get { return new Size(5, 5); }
        }
    }
}
