using IxvoTran.Diagramming.Silverlight;
using IxvoTran.Layout;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;


namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements a circular layout algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Implements a circular graph layout algorithm.")]
	public class CircularLayout : Layout
	{
		private double radius;
		/// <summary>
		/// The radius of the calculated layout circle.
		/// </summary>
		[DefaultValue(225.0)]
		[Description("The radius of the layout circle.")]
		[Category("Settings")]
		public double Radius
		{
			get
			{
				return this.radius;
			}
			set
			{
				this.radius = value;
			}
		}

		private int siftingRounds;
		[DefaultValue(1)]
		[Category("")]
		[Description("The number of sifts to perform during the layout.")]
		public int SiftingRounds
		{
			get
			{
				return this.siftingRounds;
			}
			set
			{
				this.siftingRounds = value;
			}
		}

		/// <summary>
		/// Initializes new instance of the <see cref="CircularLayout"/> class.
		/// </summary>
		public CircularLayout()
		{
			this.radius = 225;
			this.siftingRounds = 1;
		}

		internal override FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
		{
			FCGraph graph = new FCGraph(
				diagram, items, 
				this.KeepGroupLayout, 
				true, true, true, true);

			return graph;
		}

		/// <summary>
		/// Performs the layout operation on the given <see cref="DiagramItemCollection"/>.
		/// </summary>
		/// <param name="diagram">Diagram instance that is passed to the layout method.</param>
		/// <param name="items">Diagram items to be laid out.</param>
		/// <returns>True if all nodes of the specified groups was successfuly laid out.</returns>
		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			if (!this.ValidateSettings()) return false;

			this.StartLayout(diagram);

			// Links are reset to single-segment polylines; Dynamic is left as it is here.
			foreach (DiagramLink link in diagram.Links)
			{
				DiagramLink link2 = link;

				link2.Shape = LinkStyle.Polyline;
				link2.SegmentCount = 1;
			}

			FCGraph graph = this.BuildGraph(diagram, items);

			IxvoTran.Layout.CircularLayout layout = new IxvoTran.Layout.CircularLayout();
			LayoutProgress progress = this.CreateProgressDelegate();
			CircularLayoutInfo info = new CircularLayoutInfo();
			info.Margins = this.Margins;
			info.Radius = this.Radius;
			info.SiftingRounds = this.SiftingRounds;

			// The whole graph is arranged on one circle without splitting it into connected parts.
			layout.Arrange(graph, info, progress);

			double dx = 0.0, dy = 0.0;
			// The returned offset is applied to link points below so links follow the moved nodes.
			this.MoveGraph(graph, out dx, out dy);

			foreach (FCLink l in graph.Links)
			{
				MoveInnerLinkPoints(l, dx, dy);
			}

			foreach (FCLink l in graph.Links)
			{
				DiagramLink link = l.Link;

				if (link.IgnoreLayout)
					continue;

				// Links are anchored again after the nodes have moved, and the redrawn links are
				// registered.
				this.UpdateLinkAnchoring(link, false, false);
				link.UpdateFromPoints();
				this.RegisterLink(link);
			}

			this.ArrangeMinimalArea();
			this.ProcessRegisteredObjects();

			this.EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Circular layout"; }
		}

		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}
	}
}
