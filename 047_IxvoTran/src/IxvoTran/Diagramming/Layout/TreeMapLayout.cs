using System;
using System.Collections.Generic;
using System.ComponentModel;
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using IxvoTran.Layout;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Defines a tree map layout that arranges nodes as rectangles over the diagram area.
	/// </summary>
	public class TreeMapLayout : Layout
	{
		#region Public methods
		/// <summary>
		/// Initializes a new instance of the <b>TreeMapLayout</b> class.
		/// </summary>
		public TreeMapLayout()
		{
			Orientation = Orientation.Vertical;
			Squarify = true;
			Padding = 1;
		}
		#endregion

		#region Infrastructure

		/// <summary>
		/// Each container's caption height is copied into the element tags so the layouter can read
		/// it from the context. The tag is temporary: both apply paths remove it again.
		/// </summary>
		internal override DiagramLayout CreateGraphContext(Diagram diagram, DiagramItemCollection set)
		{
			var context = new DiagramLayout(diagram, set, false, false, false, false, false);

			foreach (LayoutElement node in context.nodes)
			{
				if (node.SourceItem is ContainerNode)
					node.tags[TreeMapLayoutTraits.HeaderSize] = (node.SourceItem as ContainerNode).CaptionHeight;
			}

			return context;
		}

		internal override IDiagramModel[] SplitGraphs(Diagram diagram, DiagramLayout context, bool animate)
		{
			CollectNodes(context);
			CollectLinks(context);

			TreeMapLayouter logic = CreateLogic();
			LayoutItemState options = GetOptions(diagram);
			ProgressCallback progress = CreateProgressCallback();

			logic.LayoutWithProgress(context, options, progress);

			// Alignment runs after the layouter has placed every element, so it works on the final
			// rectangles.
			AlignGraph(context, true);
			// No separate graphs are produced. Both apply methods receive this null and never read
			// it.
			return null;
		}

		internal override void ApplyArrangement(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs, double horzOrigin, double vertOrigin)
		{
			// The anchor must be set before UpdatePositions so that the computed positions are
			// offset by the requested origin.
			context.AnchorPoint = new Point(horzOrigin, vertOrigin);
			context.UpdatePositions(true);

			// Removes the temporary caption tag once positions are applied, so it does not stay on
			// the elements.
			foreach (LayoutElement node in context.nodes)
			{
				if (node.SourceItem is ContainerNode)
					node.tags.Remove(TreeMapLayoutTraits.HeaderSize);
			}

			ReportItemLayouts();
			EndArrange3(diagram);
		}

		internal override void ApplyAnimatedArrangement(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs, AnimationOptions options, double horzOrigin, double vertOrigin)
		{
			// Move the items to their new positions with animation.
				var transitionsConclusion = new TreeMapAnimationState();

				transitionsConclusion.SourceLayout = context;
				transitionsConclusion.StartX = horzOrigin;
				transitionsConclusion.StartY = vertOrigin;
				transitionsConclusion.Owner = this;
				transitionsConclusion.TargetDiagram = diagram;

				List<Animation> transList = new List<Animation>();

				// The anchor is set before AnimatePositions, which fills transList with one
				// animation per moved item.
				transitionsConclusion.SourceLayout.AnchorPoint = new Point(transitionsConclusion.StartX, transitionsConclusion.StartY);

				transitionsConclusion.SourceLayout.AnimatePositions(true, options, transList);

				// The counter is set before any animation starts. Otherwise an animation that
				// finished at once could bring it to zero early and finish the arrangement twice.
				transitionsConclusion.PendingAnimations = transList.Count;
				if (transList.Count == 0)
				{
					transitionsConclusion.PendingAnimations = 1;
					transitionsConclusion.OnAnimationComplete(this, EventArgs.Empty);
				}

				foreach (Animation anim in transList)
				{
					anim.AnimationComplete += transitionsConclusion.OnAnimationComplete;
					anim.Start();
				}
		}

		private TreeMapLayouter CreateLogic()
		{
			return new TreeMapLayouter();
		}

		private LayoutItemState GetOptions(Diagram diagram)
		{
			LayoutItemState options = new LayoutItemState();
			// The option fields are reused as carriers. Style holds the orientation, IsVisible
			// holds Squarify, Weight holds the spacing, Offset holds the scale and Angle holds the
			// container padding. The layouter reads them under these names.
			options.Style = (FlowDirection)Orientation;
			options.IsVisible = Squarify;
			options.Weight = Padding;

			// Without an explicit area, the whole diagram bounds is filled.
			if (LayoutArea != null)
				options.Bounds = LayoutArea.Value;
			else
				options.Bounds = diagram.Bounds;

			options.Offset = millimeterScale;
			options.Angle = ContainerPadding;

			return options;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Tree map layout"; }
		}

		internal override bool KeepGroupLayoutEnabled
		{
			get { return false; }
		}
		#endregion

		#region Protected / internal properties
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets the orientation of the arranged diagram.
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
		/// Gets or sets whether the layout should attempt to keep the dimension ratio of the nodes closer to 1.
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
		/// Gets or sets the distance between adjacent nodes.
		/// </summary>
		[Category("Settings")]
		[Description("The distance between adjacent nodes.")]
		[DefaultValue(1d)]
		public double Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		/// <summary>
		/// Gets or sets the rectangle in which the layout will try to arrange the nodes.
		/// </summary>
		[Category("Settings")]
		[Description("The rectangle in which the layout will try to arrange the nodes.")]
		[DefaultValue((string)null)]
		public Rect? LayoutArea
		{
			get { return layoutArea; }
			set { layoutArea = value; }
		}

		/// <summary>
		/// Gets or sets the padding inside containers.
		/// </summary>
		[Category("Settings")]
		[Description("The padding inside containers.")]
		[DefaultValue(0d)]
		public double ContainerPadding
		{
			get { return containerPadding; }
			set { containerPadding = value; }
		}

		private Orientation orientation;
		private bool squarify;
		private double padding;
		private Rect? layoutArea;
		private double containerPadding;
		#endregion

		#region Animation state
		/// <summary>
		/// Completes an animated arrangement once all of its animations have finished.
		/// </summary>
		private sealed class TreeMapAnimationState
		{
			public int PendingAnimations;
			public DiagramLayout SourceLayout;
			public double StartX;
			public double StartY;
			public TreeMapLayout Owner;
			public Diagram TargetDiagram;

			internal void OnAnimationComplete(object sender, EventArgs e)
			{
				// Finalization runs only once, when the last pending animation reports completion.
				PendingAnimations--;
				if (PendingAnimations == 0)
				{
					// The start offset is applied only after all animations end, then the
					// temporary tags are cleared and the layout is reported.
					foreach (LayoutItemBase item in SourceLayout.layers)
						item.MoveBy(StartX, StartY);

					foreach (LayoutElement node in SourceLayout.nodes)
					{
						if (node.SourceItem is ContainerNode)
							node.tags.Remove(TreeMapLayoutTraits.HeaderSize);
					}

					Owner.ReportItemLayouts();
					Owner.EndArrange3(TargetDiagram);
				}
			}
		}
		#endregion
	}
}
