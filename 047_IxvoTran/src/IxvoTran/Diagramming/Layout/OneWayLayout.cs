using IxvoTran.Animations;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Arranges the diagram in a single pass from top to bottom or from left to right.
	/// </summary>
	public class OneWayLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the OneWayLayout class.
		/// </summary>
		public OneWayLayout()
		{
			// Defaults match the DefaultValue attributes on RoundedLinks, Orientation and
			// NodeDistance.
			roundedLinks = false;
			orientation = Orientation.Vertical;
			nodeDistance = 20f;
		}

		/// <summary>
		/// Builds the layout graph over the given items, with the same flags the fractal layout
		/// uses.
		/// </summary>
		internal override DiagramLayout CreateGraphContext(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramItemCollection items)
		{
			var graph = new DiagramLayout(
				diagram, 
				items, 
				KeepGroupLayout, 
				true, 
				true, 
				true, 
				true);
			return graph;
		}
		
		internal override IDiagramModel[] SplitGraphs(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramLayout graph, 
			bool animate)
		{
			IDiagramModel[] subgraphs = SortGraphs(
				graph, 
				diagram, 
				true, 
				false);
			// Collection runs per part here, unlike the fractal layout, which collects once on the
			// whole graph.
			foreach (DiagramLayout subgraph in subgraphs)
			{
				CollectNodes(subgraph);
				CollectLinks(subgraph);
			}
			
			if (EnableParallelism && subgraphs.Length > 1)
			{
				try
				{
					var parallelOptions = new ParallelOptions
					{
						MaxDegreeOfParallelism = this.MaxDegreeOfParallelism
					};

					Parallel.ForEach(subgraphs.Cast<DiagramLayout>(), parallelOptions, (subgraph) => {
						// Each parallel iteration builds its own applier and settings, so no state
						// is shared between threads.
						PlainComponentLayout(subgraph);
					});
				}
				catch (AggregateException)
				{
					// Rethrowing keeps all part failures from Parallel.ForEach intact for the
					// caller.
					throw;
				}
			}
			else
			{
				// On the sequential path one applier and one settings object serve every part, and
				// progress is reported.
				QuasiUpwardLayoutApplier applier = CreateApplier();
				DefaultSettings settings = CreateSettings();
				var progress = CreateProgressCallback();
				foreach (DiagramLayout subgraph in subgraphs)
				{
					applier.Apply(
						subgraph, 
						settings,
						progress);
				}
			}

			// Alignment runs only after every part is arranged, so parallel and sequential runs
			// finish the same way.
			foreach (DiagramLayout subgraph in subgraphs)
				AlignGraph(subgraph, true);

			// Packs the aligned parts together; it must follow alignment of every part.
			ApplyMinimalAreaPlacement();
			return subgraphs;
		}
		
		internal override void ApplyArrangement(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramLayout graph, 
			IDiagramModel[] subgraphs,
			double root_x, 
			double root_y)
		{
			// The arranged links become non-dynamic polylines before positions refresh, so node
			// moves do not reroute them afterwards.
			foreach (var link in GetArrangedLinks(subgraphs))
			{
				link.Shape = LinkShape.Polyline;
				link.Dynamic = false;
			}

			foreach (var component in subgraphs)
			{
				var subgraph = (DiagramLayout)component;
				subgraph.AnchorPoint = new Point(root_x, root_y);
				subgraph.RefreshPositions();
			}
			
			ArrangeLinks(diagram, graph, subgraphs);
		}

		/// <summary>
		/// Adjusts each link's path, fits its ends, optionally smooths it, and then reports the
		/// item layouts and ends the arrangement.
		/// </summary>
		void ArrangeLinks(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramLayout graph,
			IDiagramModel[] subgraphs)
		{
			foreach (var component in subgraphs)
			{
				var subgraph = (DiagramLayout)component;
				foreach(LayoutItemBase link in subgraph.layers)
				{
					DiagramLink diagramLink = link.Item as DiagramLink;
					if(diagramLink != null)
					{
						// Edits are made on a clone and written back as control points only when
						// the link has more than two points.
						PointCollection points = diagramLink.Points.Clone();
						if(points.Count > 2)
						{
							// If the first bend lies inside the origin node, the start moves to
							// the node border toward point 2 and the bend becomes the midpoint.
							// For example, with the start at (10,0) and point 2 at (10,40), the
							// bend becomes (10,20).
							if(diagramLink.Origin.Bounds.Contains(points[1]))
							{
								points[0] = diagramLink.Origin.GetIntersection(points[0], points[2]);
								points[1] = InternalUtils.MidPoint(points[0], points[2]);
							}
							
							// The same correction at the destination end, using the last point and
							// the point two before it.
							int last = points.Count-1;
							if(diagramLink.Destination.Bounds.Contains(points[last-1]))
							{
								points[last] = diagramLink.Destination.GetIntersection(points[last], points[last-2]);
								points[last-1] = InternalUtils.MidPoint(points[last], points[last-2]);
							}
							
							diagramLink.ControlPoints.Clear();
							diagramLink.ControlPoints.AddRange(points);
						}
						
						ArrangeLinkEnds(diagramLink, true, false);
						
						// workaround -- no easy way to smooth links in current
						// arrangement, we route them and then smooth using 
						// Bezier technics, unless the link has less than 4 points
						if(roundedLinks && diagramLink.Points.Count >= 4)
						{
							points = diagramLink.Points.Clone();
							diagramLink.Shape = LinkShape.Bezier;

							diagramLink.ControlPoints.Clear();
							diagramLink.ControlPoints.AddRange(points);
						}

						diagramLink.UpdateFromPoints(false);
						diagramLink.UpdateIntersections();
					}
				}
			}
			
			ReportItemLayouts();
			EndArrange3(diagram);
		}
		
		internal override void ApplyAnimatedArrangement(
			Diagram diagram, 
			DiagramLayout graph, 
			IDiagramModel[] subgraphs,
			AnimationOptions options,
			double root_x,
			double root_y)
		{
			// Counts parts still animating; link arrangement runs once, when the last part
			// finishes.
			int pendingCount = subgraphs.Length;
			
			foreach(DiagramLayout subgraph in subgraphs)
			{
				int remaining = 0;

				List<Animation> animations = new List<Animation>();
				subgraph.AnchorPoint = new Point(root_x, root_y);
				subgraph.AnimatePositions(false, options, animations);
				// A part that yields no animations runs the handler at once.
				remaining = animations.Count;
				EventHandler onComplete = delegate(object sender, EventArgs e)
				{
					remaining--;
					if(remaining == 0)
					{
						foreach(LayoutItemBase link in subgraph.layers)
						{
							DiagramLink diagramLink = link.Item as DiagramLink;
							if(diagramLink != null)
							{
								diagramLink.Shape = LinkShape.Polyline;
								diagramLink.Dynamic = false;
							}
							
							link.MoveBy(root_x, root_y);
						}
						
						pendingCount--;
						if(pendingCount == 0)
						{
							ArrangeLinks(diagram, graph, subgraphs);
						}
					}
				};
				foreach (Animation anim in animations)
				{
					anim.AnimationComplete += onComplete;
					anim.Start();
				}
				if (animations.Count == 0)
				{
					remaining = 1;
					onComplete(null, EventArgs.Empty);
				}
			}
		}
		
		QuasiUpwardLayoutApplier CreateApplier()
		{
			return new QuasiUpwardLayoutApplier();
		}
		
		/// <summary>
		/// Maps the public properties onto applier settings; the orientation cast relies on both
		/// enums sharing the same values.
		/// </summary>
		DefaultSettings CreateSettings()
		{
			return new DefaultSettings
			{
				MarkerSize = Margins,
				IsActive = RoundedLinks,
				DisplayMode = (FlowDirection)Orientation,
				Spacing = NodeDistance,
			};
		}
		
		/// <summary>
		/// Gets the name of this layout instance.
		/// </summary>
		public override string Name
		{
			get { return "One-way layout"; }
		}

		/// <summary>
		/// Gets the default value of Layout.Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size { Width = 5, Height = 5 }; }
		}
		
		/// <summary>
		/// Gets or sets if the layout should smooth link bends.
		/// </summary>
		/// <remarks>
		/// Setting this property will reset all link control points and smooth the link paths.
		/// </remarks>
		[Category("Settings")]
		[Description("Specifies whether the layout should smooth link bends.")]
		[DefaultValue(false)]
		public bool RoundedLinks
		{
			get { return roundedLinks; }
			set { roundedLinks = value; }
		}
		
		/// <summary>
		/// Gets or sets the orientation of the arranged graph.
		/// </summary>
		/// <remarks>
		/// If set to Vertical, layers in the arranged graph are placed from top to bottom.
		/// Otherwise, if the value of the property is Horizontal, layers are placed
		/// from left to right.
		/// </remarks>
		[Category("Settings")]
		[Description("The orientation of the arranged graph.")]
		[DefaultValue(Orientation.Vertical)]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}
		
		/// <summary>
		/// Gets or sets the distance between adjacent nodes.
		/// </summary>
		/// <remarks>
		/// This property specifies the minimum spacing between adjacent nodes
		/// in the final layout. Setting the value to small numbers can cause nodes to overlap.
		/// </remarks>
		[Category("Settings")]
		[Description("The minimum spacing between adjacent nodes in the final layout.")]
		[DefaultValue(20d)]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}
		
		/// <summary>
		/// Applies the layout to one part with a fresh applier and settings so it can run in
		/// parallel; no progress is reported.
		/// </summary>
		void PlainComponentLayout(DiagramLayout subgraph)
		{
			QuasiUpwardLayoutApplier applier = CreateApplier();
			DefaultSettings settings = CreateSettings();
			applier.Apply(subgraph, settings);
		}

		bool roundedLinks;
		Orientation orientation;
		double nodeDistance;
	}
}
