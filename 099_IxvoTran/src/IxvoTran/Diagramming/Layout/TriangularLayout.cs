/*
 * Arranges each connected component of a diagram on a grid and writes the result back to the
 * diagram's links. ArrangeComponents splits the graph into components, merges path segments, lays
 * each component out (in parallel when enabled and there is more than one), then restores the
 * merged segments. ApplyLayout or ApplyLayoutAnimated then shifts every component by the given
 * width and height and finishes through tasksToDiagramInternal, which fixes link ends and realigns
 * ignored links. The Orientation, BendNonplanarLinks and GridSize properties are copied into a new
 * GridLayoutSettings2 for each layout pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using IxvoTran.Animations;
using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Performs triangular layout on simple, connected graphs.
	/// </summary>
	/// <remarks>
	/// Triangular layout algorithm provides symmetrical layout of undirected graphs. The layout is 
	/// satisfactory for simple, connected graphs.
	/// </remarks>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(TriangularLayout), "Layout.TriangularLayout")]
	[Description("Performs triangular layout on simple, connected graphs.")]
	public class TriangularLayout : Layout
	{
		private Orientation orientation;
		private float gridSize;
		private bool bendNonplanar;

		/// <summary>
		/// These defaults match the DefaultValue attributes on the properties below: Vertical,
		/// false and 20.
		/// </summary>
		public TriangularLayout()
		{
			orientation = Orientation.Vertical;
			bendNonplanar = false;
			gridSize = 20;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram d, DiagramItemCollection ignored)
		{
			DiagramGraph t = new DiagramGraph(
				d,
				ignored,
				KeepGroupLayout,
				true,
				true,
				true,
				true);

			return t;
		}

		internal override IGraph[] ArrangeComponents(Diagram d, DiagramGraph t, bool useData)
		{
			IGraph[] components = filterSingleNodeComponents(t, d, true, false);

			// path-merge
			foreach (DiagramGraph graph in components)
			{
				// Each merge here is paired with restoreMergedSegments after layout, so the layout
				// sees merged segments and the applied graphs get the original ones back.
				mergePathSegments(graph);
				mergePathSegmentsToSuccessor(graph);
			}

			// A single component always takes the sequential branch, which is also the only path
			// that passes a progress callback.
			if (EnableParallelism && components.Length > 1)
			{
				try
				{
					ParallelOptions opts = new ParallelOptions();
					opts.MaxDegreeOfParallelism = MaxDegreeOfParallelism;
					// Each iteration of layoutGraph builds its own drawer and settings, so
					// parallel components share no GridLayout4 instance.
					Parallel.ForEach(components.Cast<DiagramGraph>(), opts, layoutGraph);
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				// The sequential branch reuses one drawer and one settings object for every
				// component.
				GridLayout4 dw = createDrawer();
				GridLayoutSettings2 ctrl = createSymmetricDrawingController();
				ProgressCallback progress = getProgressCallback();

				foreach (DiagramGraph graph in components)
				{
					// components with fewer than three nodes
					if (graph.Nodes.Count < 3)
					{
						setSingleNodePosition(graph, ctrl.Orientation, ctrl.GridSize);
						continue;
					}

					// layout component
					dw.Layout(graph, ctrl, progress);
				}
			}

			// restore segments
			foreach (DiagramGraph graph in components)
			{
				restoreMergedSegments(graph, true);
			}

			endLayout();
			return components;
		}

		internal override void ApplyLayout(Diagram d, DiagramGraph t, IGraph[] cs, float width, float height)
		{
			// reverted to polyline
			foreach (DiagramLink v in d.Links)
			{
				v.Shape = LinkShape.Polyline;
				v.Dynamic = false;
			}

			foreach (IGraph graph in cs)
			{
				DiagramGraph gr = (DiagramGraph)graph;
				gr.Offset = new PointF(width, height);
				gr.ApplyOffset();
			}

			tasksToDiagramInternal(d, t, cs);
		}

		/// <summary>
		/// Component links get their ends adjusted and are rebuilt from their points. Ignored links
		/// are realigned with Anchoring, and then the whole diagram's links are updated.
		/// </summary>
		private void tasksToDiagramInternal(Diagram d, DiagramGraph t, IGraph[] cs)
		{
			foreach (IGraph n in cs)
			{
				foreach (ILinkOwner tlnk in ((DiagramGraph)n).Links)
				{
					DiagramLink lnk = tlnk.Owner as DiagramLink;
					if (lnk != null)
					{
						adjustLinkEnds(lnk, true, false);
						lnk.UpdateFromPoints();
					}
				}
			}

			// retrieve edges we haven't touched
			foreach (ILayoutLink s in t.IgnoredLinks)
			{
				DiagramLink lnk = ((ILinkOwner)s).Owner as DiagramLink;
				if (lnk != null)
					lnk.AdjustLink(this.Anchoring);
			}

			emptyProviders();
			UpdateLinks(d);
		}

		internal override void ApplyLayoutAnimated(Diagram a, DiagramGraph t, IGraph[] cs, AnimationOptions options, float width, float height)
		{
			// complete counts components whose animations are still running. With zero components,
			// the final write-back runs at once, because no callback would ever trigger it.
			int complete = cs.Length;
			if (complete == 0)
				tasksToDiagramInternal(a, t, cs);

			foreach (IGraph graph in cs)
			{
				DiagramGraph gr = (DiagramGraph)graph;

				int count = 0;
				List<Animation> animations = new List<Animation>();

				gr.Offset = new PointF(width, height);
				gr.AnimateOffset(false, options, animations);
				// count holds this component's animation total, and onComplete decrements it as
				// each animation finishes. The last one resets the links and decrements complete,
				// and the final component to finish runs tasksToDiagramInternal.
				count = animations.Count;

				EventHandler onComplete = delegate
				{
					if (--count == 0)
					{
						foreach (ILinkOwner tlnk in gr.Links)
						{
							DiagramLink lnk = tlnk.Owner as DiagramLink;
							if (lnk != null)
							{
								lnk.Shape = LinkShape.Polyline;
								lnk.Dynamic = false;
							}

							tlnk.Invalidate(width, height);
						}

						if (--complete == 0)
						{
							tasksToDiagramInternal(a, t, cs);
						}
					}
				};

				foreach (Animation anim in animations)
				{
					anim.AnimationComplete += onComplete;
					anim.Start();
				}

				// With no animations, count is set to 1 so the single direct call takes it to 0.
				// The component therefore still finishes and decrements complete.
				if (animations.Count == 0)
				{
					count = 1;
					onComplete(null, EventArgs.Empty);
				}
			}
		}

		#region Helper methods

		private GridLayout4 createDrawer()
		{
			GridLayout4 drawer = new GridLayout4();

			return drawer;
		}

		/// <summary>
		/// The Orientation enum is cast directly to RouteMode, so their underlying values must line
		/// up.
		/// </summary>
		private GridLayoutSettings2 createSymmetricDrawingController()
		{
			return new GridLayoutSettings2()
			{
				Orientation = (RouteMode)Orientation,
				BendNonplanarLinks = BendNonplanarLinks,
				GridSize = GridSize
			};
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Gets the name of the component.
		/// </summary>
		public override string Name
		{
			get { return "Triangular"; }
		}

		/// <summary>
		/// Gets the default value of the diagram's margin.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get
			{
				return new SizeF(5, 5);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the orientation of the arranged graph.
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the arranged graph.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Specifies whether the intersecting links in a non-planar graphs will be segmented and bended
		/// to improve presentation.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the intersecting links in a non-planar graphs will be segmented and bended to improve presentation.")]
		[DefaultValue(false)]
		public bool BendNonplanarLinks
		{
			get { return bendNonplanar; }
			set { bendNonplanar = value; }
		}

		/// <summary>
		/// Gets or sets the size of the virtual grid the layout will place vertices on.
		/// </summary>
		/// <remarks>Grid size determines node separation.</remarks>
		[Category("Settings")]
		[Description("The size of the virtual grid the layout will place vertices on.")]
		[DefaultValue(20.0f)]
		public float GridSize
		{
			get { return gridSize; }
			set { gridSize = value; }
		}

		#endregion

		#region Helpers

		/// <summary>
		/// This applies the same fewer-than-three-nodes rule as the sequential branch, but without
		/// a progress callback.
		/// </summary>
		private void layoutGraph(DiagramGraph gr)
		{
			GridLayout4 dw = createDrawer();
			GridLayoutSettings2 ctrl = createSymmetricDrawingController();

			if (gr.Nodes.Count >= 3)
			{
				dw.Layout(gr, ctrl);
			}
			else
			{
				setSingleNodePosition(gr, ctrl.Orientation, ctrl.GridSize);
			}
		}

		#endregion
	}
}
