using IxvoTran.Animations;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Arranges diagram nodes radially and creates other transformations resembling fractals.
	/// </summary>
	public class FractalLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the FractalLayout class.
		/// </summary>
		public FractalLayout()
		{
		}

		/// <summary>
		/// Builds the layout graph over the given items; the flag arguments differ from the
		/// decision layout, which passes false for the first and last.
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
			// Splits the graph into separately arranged parts; each part is arranged, aligned and
			// placed on its own.
			IDiagramModel[] subgraphs = SortGraphs(
				graph, 
				diagram, 
				true, 
				false);
			// The root is looked up once in the whole graph, and the same entry is handed to the
			// arranger of every part.
			ITreeMapNode root = FindNodeEntry(graph, Root);

			// Nodes and links are collected once on the whole graph here, not per part as in the
			// other layouts.
			CollectNodes(graph);
			CollectLinks(graph);
			
			// Parallel work only pays off with two or more parts; a single part always takes the
			// sequential path with progress reporting.
			if (EnableParallelism && subgraphs.Length > 1)
			{
				try
				{
					var parallelOptions = new ParallelOptions
					{
						MaxDegreeOfParallelism = this.MaxDegreeOfParallelism
					};

					Parallel.ForEach(subgraphs.Cast<DiagramLayout>(), parallelOptions, (subgraph) => {
						// Each parallel iteration creates its own arranger so no arranger instance
						// is shared between threads.
						var arranger = CreateArranger();
						arranger.RootNode = root;
						arranger.ApplyLayout(subgraph);
					});
				}
				catch (AggregateException)
				{
					// Rethrowing keeps the AggregateException from Parallel.ForEach, with all part
					// failures in it, intact for the caller.
					throw;
				}
			}
			else
			{
				var arranger = CreateArranger();
				var progress = CreateProgressCallback();
				foreach (DiagramLayout subgraph in subgraphs)
				{
					// The root is set again before each part because one arranger instance is
					// reused across all parts.
					arranger.RootNode = root;
					arranger.ApplyLayoutWithProgress(subgraph, progress);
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
		/// Fits the ends of links in every part, then rearranges the whole graph's links by the
		/// anchoring setting, and finally reports layouts and ends the arrangement.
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
						ArrangeLinkEnds(diagramLink, true, false);
						diagramLink.UpdateFromPoints();
					}
				}
			}
			
			foreach (LayoutItemBase link in graph.LayoutLinks)
			{
				DiagramLink diagramLink = link.Item as DiagramLink;
				if(diagramLink != null)
					diagramLink.AdjustLink(Anchoring);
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
					// The handler captures this part's own counter, so parts finish
					// independently of one another.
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
						
						// Shared across all parts' handlers; reaching zero means every part
						// has finished animating.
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
		
		FractalLayout2 CreateArranger()
		{
			return new FractalLayout2();
		}
		
		/// <summary>
		/// Gets the name of this layout instance.
		/// </summary>
		public override string Name
		{
			get { return "Fractal layout"; }
		}

		/// <summary>
		/// Gets the default value of Layout.Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size { Width = 5, Height = 5 }; }
		}

		/// <summary>
		/// Gets or sets a node that will be the center of the radial layout.
		/// </summary>
		public DiagramNode Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>
		/// Root node of the diagram.
		/// </summary>
        DiagramNode root; 
	}
}
