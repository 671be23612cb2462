/*
 * Adapts a triangular arrangement engine to the diagram. CreateLayoutGraph builds a layout group,
 * RunLayout splits it into subgroups, arranges subgroups of three or more nodes with the engine
 * and smaller ones with ProcessOneAndTwoNodeGraphs, then organizes them. ApplyLayout or
 * ApplyLayoutWithAnimation then turns every diagram link into a static polyline, offsets and syncs
 * each subgroup, and finally calls PostProcessLayout to refresh link anchors, route ignored links
 * and end the layout. The animated path runs post-processing only after every subgroup's
 * animations have completed.
 */
extern alias common;
using System ;
using System.Collections.Generic ;
using System.Linq ;
using System.Threading.Tasks ;
using System.Windows ;
using System.ComponentModel ;
using System.Runtime.InteropServices ;
using common::IxvoTran.Animations ;


namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;
	/// <summary>
	/// Performs triangular layout on simple, connected graphs.
	/// </summary>
	[ComVisible ( true )]
	[Description("Performs triangular layout on simple, connected graphs.")]
	public class TriangularLayout : Layout
	{
		#region Fields
		/// <summary>
		/// Backing fields for the settings; CreateAlgorithmParameters copies them into a new
		/// parameter object on each run, so a change takes effect on the next layout.
		/// </summary>
		private Orientation orientation ;
		private bool bendNonplanarLinks ;
		private double gridSize ;
		#endregion

		/// <summary>
		/// Class constructor.
		/// </summary>
		public TriangularLayout ( )
		{
			// These values must agree with the DefaultValue attributes on the matching properties.
			orientation = Orientation.Vertical;
			bendNonplanarLinks = false;
			gridSize = 75;
		}

		#region Layout protected overrides

		/// <summary>
		/// Data-bound diagrams get a DataBoundLayoutGroup, other diagrams a plain LayoutGroup, both
		/// built with the same KeepGroupLayout setting and flags.
		/// </summary>
		internal override LayoutGroup CreateLayoutGraph ( Diagram diagram , 
			System.Collections.IEnumerable nodes )
		{
			DataBoundDiagram dbdiagram = diagram as DataBoundDiagram;
			if (dbdiagram != null)
				return new DataBoundLayoutGroup(dbdiagram, nodes, 
					this.KeepGroupLayout, true, true, true, true);
			return new LayoutGroup(diagram, nodes, 
				this.KeepGroupLayout, true, true, true, true);
		}

		/// <summary>
		/// Returns the decomposed subgroups, which the apply methods later offset and sync; a group
		/// that decomposes into nothing yields an empty array.
		/// </summary>
		internal override IDiagramDocument[] RunLayout ( Diagram diagram , 
			LayoutGroup group , bool useExistingVertexPositions )
		{
			// Configure composite vertices
			var subgroups = new IDiagramDocument [ 0 ] ;
			{
				subgroups = this.Decompose ( group , diagram , true , false ) ;

				// Ids and cluster in-degrees are assigned to each subgroup before any arranging
				// starts.
				foreach ( LayoutGroup editable in subgroups )
				{
					this.AssignItemIds ( editable ) ;
					this.AssignClusterInDegree ( editable ) ;
				}
			}

			// Apply triangular layout to individual composite vertices
			if (this.EnableParallelism && subgroups.Length > 1)
			{
				try
				{
					// Each parallel task creates its own engine and parameter object, so subgroups
					// share no algorithm state; no progress callback is passed on this path.
					Parallel.ForEach(subgroups.Cast<LayoutGroup>(), 
						new ParallelOptions
						{
							MaxDegreeOfParallelism = this.MaxDegreeOfParallelism
						},
						tempSubgroup => 
						{
							var lagme = this.CreateAlgorithm() ;
							var algorithmParameters = this.CreateAlgorithmParameters() ;

							// A subgroup with one or two nodes bypasses the engine and is placed
							// by ProcessOneAndTwoNodeGraphs with the configured orientation and
							// GridSize.
							if (tempSubgroup.Nodes.Count >= 3)
								lagme.Arrange ( tempSubgroup , algorithmParameters ) ;
							else
								this.ProcessOneAndTwoNodeGraphs(
									tempSubgroup, 
									algorithmParameters.Orientation, 
									algorithmParameters.GridSize);
						});
				}
				catch (AggregateException)
				{
					// Failures from any subgroup surface as the single AggregateException thrown
					// by Parallel.ForEach.
					throw ;
				}
			}
			else
			{
				// The sequential path reuses one engine and one parameter object for all subgroups
				// and reports progress through args.
				var lagme = this.CreateAlgorithm() ;
				var algorithmParameters = this.CreateAlgorithmParameters() ;
				var args = this.CreateProgressCallback();

				foreach (LayoutGroup tempSubgroup in subgroups)
				{
					if (tempSubgroup.Nodes.Count >= 3)
						lagme.Arrange(tempSubgroup, algorithmParameters, args);
					else
						this.ProcessOneAndTwoNodeGraphs(
							tempSubgroup,
							algorithmParameters.Orientation,
							algorithmParameters.GridSize);
				}
			}

			// Organizing starts only once every subgroup has been arranged, on either path.
			foreach ( LayoutGroup tempSubgroup in subgroups )
				this.OrganizeGroup ( tempSubgroup , true ) ;

			this.ClearItemLayouts ( ) ;

			return subgroups;
		}

		internal override void ApplyLayout ( Diagram diagram , LayoutGroup group , 
			IDiagramDocument[] subgroups , 
			double groupOffsetX , double groupOffsetY )
		{
			// All links in the diagram, not only those in the laid-out group, are made non-dynamic
			// polylines before nodes move.
			foreach (DiagramLink link in diagram.Links)
			{
				link.Shape = LinkShape.Polyline ;
				link.Dynamic = false;
			}

			// Offset the subgroups
			foreach ( LayoutGroup vertex in subgroups )
			{
				// Every subgroup receives the same offset.
				vertex.Offset = new Point (  
					groupOffsetX , 
					groupOffsetY ) ;

				vertex.Sync ( ) ;
			}

			PostProcessLayout ( diagram, group, subgroups );
		}

		private void PostProcessLayout ( Diagram diagram, LayoutGroup group, IDiagramDocument[] subgroups )
		{
			foreach ( LayoutGroup tempGroup in subgroups )
			{
				foreach ( AbstractFCLink link in tempGroup.Links )
				{
					// Items whose owner is not a DiagramLink are skipped.
					var diagramLink = link.Owner as DiagramLink;
					if (diagramLink == null)
						continue;

					this.CheckForLinkAnchors ( diagramLink , true , false ) ;
					diagramLink.UpdateFromPoints ( ) ;
				}
			}

			// Links the group ignored were not arranged, so each is routed by the layout's
			// anchoring style instead.
			foreach ( AbstractFCLink layoutLink in group.IgnoredLinks )
			{
				var link = layoutLink.Owner as DiagramLink ;
				if ( link != null )
					link.RouteForAnchoringStyle(this.Anchoring);
			}

			this.AddRouteOnResumeOfGroups();

			this.EndLayout(diagram);
		}

		internal override void ApplyLayoutWithAnimation ( Diagram diagram , LayoutGroup group , IDiagramDocument[] subgroups , 
			AnimationOptions animationOptions , 
			double groupOffsetX , double groupOffsetY )
		{
			foreach ( DiagramLink link in diagram.Links )
			{
				link.Shape = LinkShape.Polyline ;
				link.Dynamic = false;
			}

			// Counts the subgroups whose animations are still running. Only the last one to finish
			// triggers post-processing. A subgroup that adds no animations decrements it at once.
			var layoutIterator = subgroups.Length;
			// With no subgroups the loop below never runs and no handler fires, so post-processing
			// must be called here directly.
			if ( layoutIterator == 0 )
				PostProcessLayout ( diagram , group , subgroups ) ;

			foreach ( LayoutGroup compVertex in subgroups )
			{
				compVertex.Offset = new Point ( 
					groupOffsetX , 
					groupOffsetY ) ;

				List < Animation > animations =
					new List < Animation > ( );

				compVertex.Sync ( false , animationOptions , animations ) ;
				// Declared inside the loop so each handler counts only its own subgroup; e.g. with
				// three animations the handler fires three times and only the third call, reaching
				// zero, updates the links and decrements layoutIterator.
				int pendingAnimations = animations.Count;
				EventHandler onComplete = delegate
				{
					if ( --pendingAnimations == 0 )
					{
						foreach ( AbstractFCLink link in compVertex.Links )
							link.Update ( 
								groupOffsetX , 
								groupOffsetY ) ;
						if ( --layoutIterator == 0 )
							PostProcessLayout ( diagram , group , subgroups ) ;
					}
				} ;

				foreach ( Animation a in animations )
				{
					a.AnimationComplete += onComplete ;
					a.Start ( ) ;
				}

				if ( animations.Count == 0 )
				{
					// Setting the counter to 1 and calling the handler once drops it to zero, so a
					// subgroup without animations still updates its links and counts toward
					// layoutIterator.
					pendingAnimations = 1 ;
					onComplete ( null , EventArgs.Empty ) ;
				}
			}
		}

		// create the algorithm instance that needs to be invoked
		private IxvoTran.Layout.TriangularLayout CreateAlgorithm()
		{
			return new IxvoTran.Layout.TriangularLayout();
		}

		/// <summary>
		/// Built fresh on each call from the current property values.
		/// </summary>
		private IxvoTran.Layout.TriangularLayoutInfo CreateAlgorithmParameters()
		{
			return new IxvoTran.Layout.TriangularLayoutInfo()
            {
				Orientation = (Orientation2)this.Orientation,
				BendNonplanarLinks = this.BendNonplanarLinks,
				GridSize = this.GridSize
			};
		}
    #endregion

    #region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return ResourceStrings.GetString ( 7898 ) ; }
		}

		/// <summary>
		/// Gets the value of the Margins property, used if none is assigned by the user.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size ( 5 , 5 ) ; }
		}

		/// <summary>
		/// The orientation of the arranged graph.
		/// </summary>
		[DefaultValue ( typeof ( Orientation ) , "Vertical" )]
		[Category ( "Settings" )]
		[Description ( "The orientation of the arranged graph." )]
		public Orientation Orientation
		{
			get { return orientation ; }
			set { orientation = value ; }
		}

		/// <summary>
		/// Specifies whether the intersecting links in a non-planar graphs 
		/// will be segmented and bended to improve presentation.
		/// </summary>
		[DefaultValue ( false )]
		[Category ( "Settings" )]
		[Description ( "Specifies whether the intersecting links in a non-planar graphs will be segmented and bended to improve presentation." )]
		public bool BendNonplanarLinks
		{
			get { return bendNonplanarLinks ; }
			set { bendNonplanarLinks = value ; }
		}

		/// <summary>
		/// The size of the virtual grid the layout will place vertices on.
		/// </summary>
		[DefaultValue ( 75.0 )]
		[Category ( "Settings" )]
		[Description ( "The size of the virtual grid the layout will place vertices on." )]
		public double GridSize
		{
			get { return gridSize ; }
			set { gridSize = value ; }
		}

		#endregion
    }
}
