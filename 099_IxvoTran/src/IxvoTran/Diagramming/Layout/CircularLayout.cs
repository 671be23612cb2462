using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/CircularLayout.cs (the MAUI copy)
	// onto this platform's engine CircularLayoutEngine / CircularLayoutOptions (root of 099).
	/// <summary>
	/// Arranges the nodes of each graph on a circle, in an order that keeps linked nodes close.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(CircularLayout), "Layout.CircularLayout")]
	[Description("Arranges the nodes of a diagram on a circle.")]
	public class CircularLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the CircularLayout class.
		/// </summary>
		public CircularLayout()
		{
			radius = 60;
			siftingRounds = 1;
			autoRadiusFactor = 1;
			splitGraph = true;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, splitGraph, false);
			return ArrangeGraphs(graphs,
				(component, progress) => new CircularLayoutEngine().LayoutInternal(component, CreateOptions(), progress),
				true);
		}

		/// <summary>
		/// The links become straight one-segment Bezier curves between the nodes' outlines.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			ResetLinkShapes(components, LinkShape.Bezier);
			OffsetComponents(components, dx, dy);
			FinishLinks(diagram, components, false);
		}

		private CircularLayoutOptions CreateOptions()
		{
			CircularLayoutOptions options = new CircularLayoutOptions();
			options.Margins = Margins;
			options.Radius = radius;
			options.SiftingRounds = siftingRounds;
			options.AutoRadiusFactor = autoRadiusFactor;
			return options;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Circular"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the radius of the circle (0: the radius is worked out from the nodes' sizes,
		/// times AutoRadiusFactor).
		/// </summary>
		[Category("Settings")]
		[Description("The radius of the layout circle.")]
		[DefaultValue(60f)]
		public float Radius
		{
			get { return radius; }
			set { radius = value; }
		}

		/// <summary>
		/// Gets or sets how many rounds reorder the nodes to reduce link crossings.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(1)]
		public int SiftingRounds
		{
			get { return siftingRounds; }
			set { siftingRounds = value; }
		}

		/// <summary>
		/// Gets or sets the factor of a radius worked out from the nodes' sizes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(1f)]
		public float AutoRadiusFactor
		{
			get { return autoRadiusFactor; }
			set { autoRadiusFactor = value; }
		}

		/// <summary>
		/// Gets or sets whether each independent graph gets its own circle.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		private float radius;
		private int siftingRounds;
		private float autoRadiusFactor;
		private bool splitGraph;
	}
}
