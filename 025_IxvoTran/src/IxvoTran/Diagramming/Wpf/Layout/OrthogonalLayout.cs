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
	/// Implements an orthogonal graph layout algorithm.
	/// </summary>
	[ComVisible ( true )]
	[Description("Implements an orthogonal graph layout algorithm.")]
	public class OrthogonalLayout : Layout
	{
		#region Fields

		private bool refine ;
		private bool directed ;
		private double padding ;
		private double minLaneSize ;
		private bool minimizeLinkBends ;

		#endregion

		/// <summary>
		/// Class constructor.
		/// </summary>
		public OrthogonalLayout ( )
		{
			directed = false;
			refine = true;
			padding = 55;
			minLaneSize = 35;
			minimizeLinkBends = true;
		}

		#region Layout protected overrides

		/// <summary>
		/// A DataBoundDiagram gets a DataBoundLayoutGroup. Both kinds of group are built with the
		/// same flags.
		/// </summary>
		internal override LayoutGroup CreateLayoutGraph ( Diagram diagram , 
			System.Collections.IEnumerable nodes )
		{
			DataBoundDiagram dbdiagram = diagram as DataBoundDiagram;
			if (dbdiagram != null)
				return new DataBoundLayoutGroup(
					dbdiagram, nodes, 
					this.KeepGroupLayout, true, true, true, true);
			return new LayoutGroup(diagram, nodes, 
				this.KeepGroupLayout, true, true, true, true);
		}

		internal override IDiagramDocument[] RunLayout ( Diagram diagram , 
			LayoutGroup group , bool forceIncremental )
		{
			// will contain the subgroups to which the input graph would decompose
			var subgroups = new IDiagramDocument [ 0 ] ;
			{
				// The graph is split into subgroups, and each one is prepared separately so it can
				// be laid out on its own.
				subgroups = this.Decompose ( group, diagram, true, false );

				foreach(LayoutGroup tempGroup in subgroups)
				{
					this.AssignItemIds( tempGroup ) ;
					this.AssignClusterInDegree( tempGroup ) ;
				}
			}

			// layout the decomposed subgroups
			if (this.EnableParallelism && subgroups.Length > 1)
			{
				try
				{
					Parallel.ForEach(subgroups.Cast<LayoutGroup>(), 
						new ParallelOptions
						{
							MaxDegreeOfParallelism = this.MaxDegreeOfParallelism
						},
						tempSubgroup => 
						{
							var lagme = this.CreateAlgorithm() ;
							var algorithmParameters = this.CreateAlgorithmParameters() ;

							// Subgroups with fewer than 3 nodes bypass the engine and only have
							// their short links oriented. This reads Nodes[0], so each subgroup
							// needs at least one node. For example, Padding 55 and a node height
							// of 40 give a spacing of 95.
							if (tempSubgroup.Nodes.Count >= 3)
								lagme.Layout ( tempSubgroup , algorithmParameters ) ;
							else
								this.ProcessOneAndTwoNodeGraphs( 
									tempSubgroup, Orientation2.Horizontal,
									algorithmParameters.Padding + tempSubgroup.Nodes[0].Bounds.Height);
						});
				}
				catch (AggregateException)
				{
					// A bare throw keeps the original AggregateException and its stack trace.
					throw ;
				}
			}
			else
			{
				var lagme = this.CreateAlgorithm() ;
				var algorithmParameters = this.CreateAlgorithmParameters() ;
				// A progress callback exists only on this sequential path; the parallel path
				// reports no progress.
				var args = this.CreateProgressCallback();

                foreach (LayoutGroup tempSubgroup in subgroups)
                {
					if (tempSubgroup.Nodes.Count >= 3)
						lagme.LayoutGraph(tempSubgroup, algorithmParameters, args);
					else
						this.ProcessOneAndTwoNodeGraphs(
						tempSubgroup, Orientation2.Horizontal,
						algorithmParameters.Padding + tempSubgroup.Nodes[0].Bounds.Height);
				}
			}

			// Endpoints and vertex offsets are handled only after every subgroup is laid out. On
			// the parallel path this means after Parallel.ForEach has returned.
			foreach ( LayoutGroup tempSubgroup in subgroups )
				this.OrganizeGroup ( tempSubgroup , true ) ;

			this.ClearItemLayouts ( ) ;

			return subgroups;
		}

		internal override void ApplyLayout ( Diagram diagram , LayoutGroup group , 
			IDiagramDocument[] subgroups , 
			double groupOffsetX , double groupOffsetY )
		{
			// This affects the links of the arranged subgroups. On this path the anchor indices
			// are reset as well; the animated path does not reset them.
			foreach ( LayoutGroup compositeVertex in subgroups )
			foreach ( AbstractFCLink fcLink in compositeVertex.Links )
			{
				DiagramLink link = fcLink.Owner as DiagramLink;
				if ( link == null ) continue;
				link.Shape = LinkShape.Polyline ;
				link.Dynamic = false;
				link.OriginAnchor = -1;
				link.DestinationAnchor = -1;
			}

			// Offset the subgroups
			foreach ( LayoutGroup compositeVertex in subgroups )
			{
				compositeVertex.Offset = new Point(
					groupOffsetX, 
					groupOffsetY );

				compositeVertex.Sync ( ) ;
			}

			PostProcessLayout( diagram, group, subgroups);
		}

		private void PostProcessLayout(Diagram diagram, LayoutGroup group, IDiagramDocument[] subgroups)
		{
			this.AddRouteOnResumeOfGroups();

			this.EndLayout(diagram);
		}


		/// <summary>
		/// Two counters are kept: pendingAnimations for each subgroup and pendingGroups overall.
		/// Post-processing runs once, after the last animation of the last subgroup. A subgroup
		/// that adds no animations is completed at once and decrements pendingGroups directly.
		/// </summary>
		internal override void ApplyLayoutWithAnimation ( Diagram diagram , LayoutGroup group , 
			IDiagramDocument[] subgroups , 
			AnimationOptions animationOptions , 
			double groupOffsetX , double groupOffsetY )
		{
			int pendingGroups = subgroups.Length;

            foreach ( LayoutGroup compositeVertex in subgroups )
            {
				compositeVertex.Offset = new Point ( 
					groupOffsetX , 
					groupOffsetY ) ;
                List < Animation > animations =
                    new List<Animation>();

                compositeVertex.Sync(false, animationOptions, animations);
                int pendingAnimations = animations.Count;
                EventHandler onComplete = delegate
                {
                    if (--pendingAnimations == 0)
                    {
                        // This runs each time a subgroup finishes and resets that subgroup's links
                        // before shifting them by the group offset.
                        foreach (AbstractFCLink link in compositeVertex.Links)
                        {
                            DiagramLink diagramLink = link.Owner as DiagramLink;
                            if (diagramLink != null)
                            {
                                diagramLink.Shape = LinkShape.Polyline;
                                diagramLink.Dynamic = false;
                            }
                            link.Update(
                                groupOffsetX,
                                groupOffsetY);
                        }
                        if (--pendingGroups == 0)
                            PostProcessLayout(diagram, group, subgroups);
                    }
                };

                foreach (Animation a in animations)
                {
                    a.AnimationComplete += onComplete;
                    a.Start();
                }

                if (animations.Count == 0)
                {
                    pendingAnimations = 1;
                    onComplete(null, EventArgs.Empty);
                }
            }
		}

		// create the algorithm instance that needs to be invoked
		private OrthogonalLayoutEngine CreateAlgorithm()
		{
			return new OrthogonalLayoutEngine();
		}

		private OrthogonalLayoutOptions CreateAlgorithmParameters()
		{
			// A new options object is built on every call, so parallel workers never share one.
			return new OrthogonalLayoutOptions()
			{
				Margins = this.Margins,
				Directed = this.Directed,
                Refine = this.Refine,
                Padding = this.Padding,
                MinLaneSize = this.MinLaneSize,
                MinimizeLinkBends = this.MinimizeLinkBends
			};
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return ResourceStrings.GetString ( 7866 ) ; }
		}

		/// <summary>
		/// Gets the value of the Margins property, used if none is assigned by the user.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size ( 5 , 5 ) ; }
		}

		/// <summary>
		/// Specifies whether the graph being laid out is directed.
		/// </summary>
		[DefaultValue ( false )]
		[Category ( "Settings" )]
		[Description ( "Specifies whether the graph being laid out is directed." )]
		public bool Directed
		{
			get { return directed ; }
			set { directed = value ; }
		}

		/// <summary>
		/// Specifies whether to refine the layout.
		/// </summary>
		[DefaultValue ( true )]
		[Category ( "Settings" )]
		[Description ( "Specifies whether to refine the layout." )]
		public bool Refine
		{
			get { return refine ; }
			set { refine = value ; }
		}

		/// <summary>
		/// Specifies how much space to leave between nodes in adjacent lanes.
		/// </summary>
		[DefaultValue ( 55.0 )]
		[Category ( "Settings" )]
		[Description ( "Specifies how much space to leave between nodes in adjacent lanes." )]
		public double Padding
		{
			get { return padding ; }
			set { padding = value ; }
		}

		/// <summary>
		/// Specifies the minimum size of a lane.
		/// </summary>
		[DefaultValue ( 35.0 )]
		[Category ( "Settings" )]
		[Description ( "Specifies the minimum size of a lane." )]
		public double MinLaneSize
		{
			get { return minLaneSize ; }
			set { minLaneSize = value ; }
		}

		/// <summary>
		/// Specifies whether the layout should attempt to minimize link bending.
		/// </summary>
		[DefaultValue ( true )]
		[Category ( "Settings" )]
		[Description ( "Specifies whether the layout should attempt to minimize link bending." )]
		public bool MinimizeLinkBends
		{
			get { return minimizeLinkBends ; }
			set { minimizeLinkBends = value ; }
		}

		#endregion
	}
}
