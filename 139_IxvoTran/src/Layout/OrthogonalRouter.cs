/*
 * Lays out a graph and routes its links as orthogonal polylines, then spreads and untangles links
 * that share the same free-space rectangles. The first Arrange only places nodes with a tree, grid
 * or layered layout. The second clears per-node runtime keys and builds an AdditionalGraphProperty
 * over the nodes. It then narrows each node's free-space rectangles, bends every link and widens
 * border spaces to the graph bounds, and finally works through the X and Y rectangle tensors.
 * Those passes share linksContainer, which maps each tensor rectangle to LinkInfo entries for the
 * links passing through it. Crossing counts from that map decide whether the split passes, which
 * swap link positions inside a rectangle, run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Layout
{
	internal class OrthogonalRouter
	{
		/// <summary>
		/// Keyed by tensor rectangle, each value a List&lt;object&gt; of LinkInfo; filled by
		/// FillRefineHashX/Y through BendOperations.FillHash and read by the recalc, crossing and
		/// split passes, so it must be filled before any of them run.
		/// </summary>
		private IxvoTran.Diagramming.Hashtable linksContainer = new IxvoTran.Diagramming.Hashtable();
		/// <summary>
		/// When true the second Arrange skips the BendLink pass; node collection, space filtering
		/// and all refine and split passes still run.
		/// </summary>
		private bool _splitOnly;
		private Random _random;
		private AdditionalGraphProperty _addProp;
		
		/*	****	Ctors	****	*/

		private NodeCollection _nodes;


		public OrthogonalRouter ()
		{
			_random = new Random ();
			_nodes = new NodeCollection ();
			_splitOnly = false;
		}

		/*	****	Methods	****	*/

		public bool Arrange(
			IGraph fGraph,
			OrthogonalRouterInfo routerInfo,
			BaseLayout baseLayout,
			LayoutProgress progress,
			bool fixStartpts )
		{
			/**	Base Layout	**/
			if ( baseLayout == BaseLayout.Cascading && fGraph.Nodes.Count > 0 )
			{
				BorderTreeLayout layout = new BorderTreeLayout();
				TreeLayoutInfo info = new TreeLayoutInfo();
				info.LevelDistance = routerInfo.LayerDistance;
				info.NodeDistance = routerInfo.NodeDistance;

				NodeCollection nodes = fGraph.Nodes;

				// The tree is rooted at the first node of the collection; the Count check above
				// keeps this index from being read on an empty graph.
				INode rootNode = nodes[0];

				layout.Arrange( rootNode, info );
			}

			if ( baseLayout == BaseLayout.Grid )
			{
				GridLayout layout = new GridLayout();
				// Random seed and margins come from the router settings, so the same seed
				// reproduces the same grid placement.
				GridLayoutInfo info = new GridLayoutInfo( 1 , routerInfo.GridSize , routerInfo.Margins );
				info.RandomSeed = routerInfo.RandomSeed;
				layout.Arrange( fGraph , info );
			}

			if ( baseLayout == BaseLayout.Layered )
			{
				LayeredLayout layout = new LayeredLayout();
				// Any BaseLayout value other than the three tested here leaves node positions as
				// they are, and the method still returns true.
				LayeredLayoutInfo info = new LayeredLayoutInfo( routerInfo.GraphOrientation , routerInfo.LayerDistance , routerInfo.NodeDistance , routerInfo.Margins );
				info.Direction = routerInfo.GraphDirection;
				layout.Arrange( fGraph , info );
			}
			/**	Base Layout	**/

			return true;
		}


		/// <summary>
		/// Returns true on every path; processLink, when given, is called with each link just
		/// before that link is bent.
		/// </summary>
		public bool Arrange(
			IGraph fGraph,
			OrthogonalRouterInfo routerInfo,
			BaseLayout baseLayout,
			bool fixStartpts,
			RoutingOptions routingOptions,

			//layout scheduler:
			ProcessLink processLink )
		{
			// Every key this run may write; removing them first means no rectangles left by an
			// earlier run are read back below.
			string[] allProps =
			  new string[] {
				"InitialAllSpaces",
				"Down",
				"InitialDown",
				"Right",
				"Left",
				"Top",
				"AllSpaces",
				"InitialTop",
				"InitialRight",
				"InitialLeft",
			 };
			// Keys read back per node; each value is cast straight to List<object> of Rect, so a
			// value of another type would throw InvalidCastException.
			string[] usedProps = new string[] {

				"AllSpaces",
				"Down",
				"Right",
				"Left",
				"Top"
			};

			_nodes.Clear();
			foreach ( INode n in fGraph.Nodes )
			{
				if ( _splitOnly || !_splitOnly )
					_nodes.Add( n );
				/* delete NaN data */
				for ( int i = 0; i < allProps.Length; i++ )
				{
					n.RuntimeData.Remove( allProps[ i ] );
				}
			}

			// This is the only call between the clearing loop and the scan below, so any usedProps
			// key a node holds there was set after the clearing.
			_addProp = new AdditionalGraphProperty( _nodes , routerInfo.Margins );

			/* extract fNode attributes as list of Rectangle */
			foreach ( INode n in _nodes )
			{

				List<object> data = new List<object>();
				

				// "AllSpaces" is listed first, so its rectangles enter data before the side keys,
				// and after the loop AllSpaces is overwritten with the merged union.
				for ( int i = 0; i < usedProps.Length; i++ )
				{

					//it is a fNode property
					if ( n.RuntimeData.ContainsKey( usedProps[ i ] ) )
					{
						/* determine is it starting or ending fNode */
						bool isStart = n.InLinks.Count > 0 ? true : false;

						List<object> rects = new List<object>();
						rects.AddRange( (List<object>)n.RuntimeData[ usedProps[ i ] ] );

						// With fixed start points, only rectangles that hold a point of this
						// node's links just outside the node are kept.
						if ( fixStartpts )
						{
							List<object> segmentsPointsOut = new List<object>();
							List<object> segmentsPointsIn = new List<object>();
							// In both loops a link between two different nodes feeds
							// segmentsPointsOut and a self loop feeds segmentsPointsIn; in-links
							// are probed at their destination end, out-links at their origin end.
							foreach ( ILink link in n.InLinks )
							{
								ILink l = link;
								Point p = TakeOutsideNodeSegmentPoint( l , false );
								// self loop?
								if ( l.Origin != l.Destination )
								{
									segmentsPointsOut.Add( p );
								}
								else
									segmentsPointsIn.Add( p );
							}
							foreach ( ILink link in n.OutLinks )
							{
								ILink l = link;
								Point p = TakeOutsideNodeSegmentPoint( l , true );
								// self loop?
								if ( l.Origin != l.Destination )
								{
									segmentsPointsOut.Add( p );
								}
								else
									segmentsPointsIn.Add( p );
							}



							
							bool addFlag = false, nectSideFlag = false;
							// Rejected rectangles are removed from this copy while rects is
							// enumerated, since removing from rects inside its own foreach would
							// throw; Rect compares by value, so Remove finds the matching entry.
							List<object> temp = IxvoTran.Diagramming.Utilities.Clone( rects );

							// A node with only self-loops tests against the loop points: a
							// rectangle that holds one of them is kept.
							if ( segmentsPointsOut.Count == 0 )
							{
								segmentsPointsOut = segmentsPointsIn;
								nectSideFlag = true;
							}
							foreach ( Rect rect in rects )
							{
								// Reset for each rectangle. A rectangle that contains the current
								// point ends the scan at once and is kept.
								addFlag = false;
								// Traced rule: with normal links a rectangle is kept if it holds
								// any normal point, or if some normal point lies outside it while
								// a self-loop point lies inside; a rectangle holding none of
								// either is dropped.
								foreach ( object poin in segmentsPointsOut )
								{

									Point p = (Point)poin;

									// normal link
									if ( !nectSideFlag && !RectangleOperations.ContainsPointF( rect , p ) )
									{
										foreach ( Point poin2 in segmentsPointsIn )
										{
											if ( RectangleOperations.ContainsPointF( rect , poin2 ) )
											{
												addFlag = true;
												break;
											}
										}
									}
									else
									{
										if ( RectangleOperations.ContainsPointF( rect , p ) )
										{
											addFlag = true;
											break;
										}
									}
								
								}

								if ( !addFlag )
									temp.Remove( rect );
							}



							// When nothing survives, the key is dropped and rects is emptied, so
							// this key adds nothing to the Initial copy or to data.
							if ( temp.Count == 0 )
							{
								n.RuntimeData.Remove( usedProps[ i ] );
								rects = new List<object>();
							}
							else
							{
								rects = temp;
								DataOperations.Set( n , usedProps[ i ] , rects );
							}

						}

						// The Initial copy records the rectangles as they stand after filtering.
						if ( rects.Count > 0 )
							DataOperations.Set( n , "Initial" + usedProps[ i ] , rects );

						// Rect value equality keeps the union free of duplicates; a rectangle
						// listed under both Down and Right enters data once.
						foreach ( Rect r in rects )
							if ( !data.Contains( r ) )
								data.Add( r );
					}

				}

				if ( data.Count > 0 )
				{
					// InitialAllSpaces gets its own clone, so later changes to AllSpaces leave it
					// untouched.
					DataOperations.Set( n , "AllSpaces" , data );
					DataOperations.Set( n , "InitialAllSpaces" , IxvoTran.Diagramming.Utilities.Clone( data ) );
				}
			}



			if ( !_splitOnly )
			{
				/* Bend each fLink */
				foreach ( ILink link in fGraph.Links )
				{

					if ( processLink != null )
						processLink( link );   // use layout scheduler

					// Every link is routed against the same AllEmptySpaces list computed by the
					// AdditionalGraphProperty built above.
					BendLink( fixStartpts , routerInfo.StartOrientation , routerInfo.EndOrientation , routingOptions , link , _addProp.AllEmptySpaces );
				}
			}


			/* avoid overlap - border area is too big */
			Rect area = fGraph.GetBounds( true );

			Point p1 = new Point(
			   Math.Min( area.X , _addProp.CurrentArea.X ) ,
			   Math.Min( area.Y , _addProp.CurrentArea.Y ) );

			Point p2 = new Point(
			   Math.Max( area.Right , _addProp.CurrentArea.Right ) ,
			   Math.Max( area.Bottom , _addProp.CurrentArea.Bottom ) );

			Rect newRect = RectangleOperations.Segment( p1 , p2 );


			// Border spaces are resized only when the union actually grew past the current area
			// and still contains it.
			if ( newRect != _addProp.CurrentArea &&
			   Interop.Contains( newRect , _addProp.CurrentArea ) )
				ResizeBorderEmptySpaces( newRect , _addProp.CurrentArea );





			// Fresh map, so no entries from a previous Arrange remain.
			linksContainer = new IxvoTran.Diagramming.Hashtable();

			FillRefineHashX( fixStartpts , fGraph );
			FillRefineHashY( fixStartpts , fGraph );



			// Spreads links evenly across shared rectangles; this moves points, so the map is
			// rebuilt next to match the new positions.
			RecalculXSidePoints( fGraph );
			RecalculYSidePoints( fGraph );




			linksContainer = new IxvoTran.Diagramming.Hashtable();





			FillRefineHashX( fixStartpts , fGraph );
			FillRefineHashY( fixStartpts , fGraph );



			int crossed;
			// crossedYY and crossedXX are the crossing counts measured before any split pass.
			CrossedY( fGraph , out crossed );
			int crossedYY = crossed;

			int crossedXX;
			CrossedX( fGraph , out crossedXX );




			int sum = crossedYY + crossedXX;
			int tempCrossed;

			tempCrossed = sum;


			// The first split runs X then Y regardless of the counts.
			SplitX( fGraph );

			SplitY( fGraph );


			// sum still holds the pre-split counts, so the first loop pass compares fresh
			// post-split counts against them.
			sum = crossedYY + crossedXX;
			int count = 0;



			// Trace: 5 crossings before splitting and 3 after gives a gain, so count 1 (odd)
			// splits Y then X; if the next count is again 3, one last X-then-Y split runs and the
			// loop ends. A zero count also ends it.
			while ( sum > 0 )
			{
				
				count++;

				CrossedY( fGraph , out crossed );
				crossedYY = crossed;
				CrossedX( fGraph , out crossed );
				crossedXX = crossed;
			


				tempCrossed = sum;
				sum = crossedYY + crossedXX;

				//if s. and temp. crossings are fewer than t.
				if ( sum < tempCrossed )
				{
					// Odd rounds split Y first and even rounds X first, alternating which axis
					// gets the first swap.
					if ( count % 2 != 0 )
					{
						SplitY( fGraph );
						SplitX( fGraph );
					}
					else
					{
						SplitX( fGraph );
						SplitY( fGraph );
					}
				}
				//if s. and temp. crossings are equal
				else if ( sum == tempCrossed )
				{
					
					SplitX( fGraph );
					SplitY( fGraph );


					break;

				}
				// if s. is worse
				else
					break;

					if ( count > 4 )
						break;
				
			}


			return true;
		}

		/*	****	Private Methods	****	*/
		/* get suited node side point */
		private Point TakeOutsideNodeSegmentPoint( ILink fLink , bool originFlag )
		{
			// Finds the first point along the link that leaves the chosen end node's bounds,
			// walking from the origin or back from the destination.
			INode n;
			if ( originFlag )
				n = fLink.Origin;
			else
				n = fLink.Destination;


			List<Point> points = fLink.Points;
			// A two-point link gets a middle point that is written back to the link, so afterwards
			// the caller's link has three points.
			if ( points.Count == 2 )
			{
				PointOperations.AddMiddlePoint( points );
				fLink.Points = points;
			}
			double d;

			if ( originFlag )
			{
				// A vertex outside the node is returned as is; for a vertex inside, the point
				// computed at half the segment length toward the next vertex is returned if it
				// lies outside, otherwise the walk moves on.
				for ( int i = 0; i < points.Count - 1; i++ )
				{
					Point p1 = points[ i ];
					Point p2 = points[ i + 1 ];
					Point midPoint = PointOperations.MiddlePoint( p1 , p2 );
					d = PointOperations.PointsDistance( p1 , midPoint );
					Point result = PointOperations.CertainDistancePoint( p1 , p2 , d , originFlag );
					if ( n.Bounds.Contains( p1 ) )
					{
						if ( !n.Bounds.Contains( result ) )
							return result;
					}
					else
						return p1;
				}
			}


			if ( !originFlag )
			{
				// The walk goes back to i = 1, so the segment from points[1] to points[0] is
				// examined from this end too.
				for ( int i = points.Count - 1; i > 0; i-- )
				{
					Point p1 = points[ i ];
					Point p2 = points[ i - 1 ];
					Point midPoint = PointOperations.MiddlePoint( p1 , p2 );
					d = PointOperations.PointsDistance( p1 , midPoint );
					Point result = PointOperations.CertainDistancePoint( p1 , p2 , d , originFlag );
					if ( n.Bounds.Contains( p1 ) )
					{
						if ( !n.Bounds.Contains( result ) )
							return result;
					}
					else
						return p1;
				}
			}

			// If every probe stays inside the node, the chosen end point itself is returned.
			return originFlag ? points[ 0 ] : points[ points.Count - 1 ];
		}

		private void ResizeBorderEmptySpaces( Rect newRect , Rect currentArea )
		{
			// Every rectangle in both tensors is passed through ResizeEmptySpace and replaced in
			// place.
			foreach ( InfoArray ia in _addProp.LayoutTensor.XInfoTensor )
			{
				for ( int i = 0; i < ia.InfoArrayList.Count; i++ )
					ia.InfoArrayList[ i ] = ResizeEmptySpace( (Rect)ia.InfoArrayList[ i ] , newRect , currentArea );
			}

			foreach ( InfoArray ia in _addProp.LayoutTensor.YInfoTensor )
			{
				for ( int i = 0; i < ia.InfoArrayList.Count; i++ )
					ia.InfoArrayList[ i ] = ResizeEmptySpace( (Rect)ia.InfoArrayList[ i ] , newRect , currentArea );
			}
		}

		private Rect ResizeEmptySpace( Rect rect , Rect newRect , Rect currentArea )
		{
			Point p = new Point( rect.X , rect.Y );
			Size s = new Size( rect.Width , rect.Height );

			// Edges within 2*E of the current area's edges move out to the new area, keeping the
			// opposite edge; e.g. X 0 width 30 against newRect X -20 becomes X -20 width 50, right
			// edge still 30.
			if ( Math.Abs( rect.Y - currentArea.Y ) <= 2 * Constants.E )
			{
				p.Y = newRect.Y;
				s.Height = rect.Bottom - p.Y;
			}

			// p.Y may already be newRect.Y here, so a rectangle touching both edges spans the full
			// new height.
			if ( Math.Abs( rect.Bottom - currentArea.Bottom ) <= 2 * Constants.E )
				s.Height = newRect.Bottom - p.Y;


			if ( Math.Abs( rect.X - currentArea.X ) <= 2 * Constants.E )
			{
				p.X = newRect.X;
				s.Width = rect.Right - p.X;
			}


			if ( Math.Abs( rect.Right - currentArea.Right ) <= 2 * Constants.E )
				s.Width = newRect.Right - p.X;


			return new Rect( p , s );
		}

		/// <summary>
		/// Runs the bend check with automatic orientation at both ends; the returned flag is not
		/// used.
		/// </summary>
		private void BendReflexLink( bool fixStartpts , ILink flink )
		{
			OrthogonalBendLinks.IsBended( fixStartpts , IxvoTran.Diagramming.Orientation.Auto , IxvoTran.Diagramming.Orientation.Auto , flink );
		}

		private void BendLink(
			bool fixStartpts ,
			IxvoTran.Diagramming.Orientation startOrientation ,
			IxvoTran.Diagramming.Orientation endOrientation ,
			RoutingOptions routingOptions ,
			ILink link ,
			List<object> AllSpaces )
		{

			// The grid is narrowed to the smaller of the minimum node distance and the configured
			// size and restored at the end; e.g. 15 and 20 route on 15.
			double save = routingOptions.GridSize;
			double gridSize = Math.Min( (double)_addProp.MinNodeDistance , routingOptions.GridSize );
			routingOptions.GridSize = gridSize;


			/* if line need's bending */
			if ( !OrthogonalBendLinks.IsBended( fixStartpts , startOrientation , endOrientation , link ) )
			{
				// Unless start points are fixed, each end with a fixed orientation snaps to the
				// node side centre nearest the link's other end.
				if ( !fixStartpts )
				{

					if ( startOrientation == IxvoTran.Diagramming.Orientation.Horizontal )
						SetNearestPoint( link , true , true );
					if ( startOrientation == IxvoTran.Diagramming.Orientation.Vertical )
						SetNearestPoint( link , false , true );


					if ( endOrientation == IxvoTran.Diagramming.Orientation.Horizontal )
						SetNearestPoint( link , true , false );
					if ( endOrientation == IxvoTran.Diagramming.Orientation.Vertical )
						SetNearestPoint( link , false , false );
				}

				List<Point> pointList = new List<Point>();
				pointList.AddRange( link.Points );
				// Routing needs at least three points, so a straight two-point link gets a middle
				// point.
				if ( !( pointList.Count > 2 ) )
					PointOperations.AddMiddlePoint( pointList );
				link.SetPoints( pointList );

				List<Point> strightLine = Router.Route( (Routable)link );

				// When Router.Route finds no route, PathFind searches through the free spaces
				// instead.
				if ( strightLine == null )
				{
					List<object> newLinkPoints = new List<object>();

					OrthogonalBendLinks.PathFind( fixStartpts , link , AllSpaces , out newLinkPoints );

				}
				else
				{
					List<Point> tempo = new List<Point>();
					tempo.AddRange( strightLine );
					link.SetPoints( tempo );
				}
			}
			/* line doesn't need to be bent */
			else
			{
				// A link that needs no bending drops its middle segment point.
				IxvoTran.Diagramming.Layout.Layout.RemoveMidleSegmentPoint( link , true );
			}

			routingOptions.GridSize = save;
		}

		/// <summary>
		/// For each X-tensor rectangle shared by two or more links, the k-th entry's points inside
		/// it get X = rect.X + (k+1) * width/(n+1).
		/// </summary>
		private bool RecalculXSidePoints( IGraph fGraph )
		{

			for ( int i = 0; i < _addProp.LayoutTensor.XInfoTensor.Count; i++ )
			{
				InfoArray ifr = (InfoArray)_addProp.LayoutTensor.XInfoTensor[ i ];
				foreach ( Rect rect in ifr.InfoArrayList )
				{
					List<object> links = new List<object>();
					if ( Interop.Contains( linksContainer , rect ) )
						links = (List<object>)linksContainer[ rect ];
					else
						continue;
					if ( links.Count  > 1 )
					{
						// Example: width 90 with 2 links gives 30, placing them at rect.X+30 and
						// rect.X+60.
						double sectCount = ( rect.Width ) / ( links.Count  + 1 );
						
						for(int k = 0; k < links.Count; k++)
						{
							LinkInfo lInfo = links[k] as LinkInfo;
							ILink link = lInfo._link;
							
							int fPoint = lInfo.xFirst;
							int lPoint = lInfo.xLast;

							// Both walks cover indices xFirst to xLast-1, forward for "Right" and
							// backward otherwise, and set each point independently.
							if ( (links[k] as LinkInfo)._flag == "Right" )
							{
								for ( int j = fPoint ; j < lPoint ; j++ )
								{
									Point p = link.Points[ j ];
									// any point
									if ( RectangleOperations.ContainsPointF( rect , p ) )
									{
										p.X = rect.X + ( k+1 ) * sectCount;
										(links[k] as LinkInfo)._link.Points[ j ] = p;
									}
								}
							}
							else
							{
								for ( int j = lPoint - 1; j >= fPoint; j-- )
								{
									Point p = link.Points[ j ];
									// any point
									if ( RectangleOperations.ContainsPointF( rect , p ) )
									{
										p.X = rect.X + (k +1 )* sectCount ;
										(links[k] as LinkInfo)._link.Points[ j ] = p;
									}
								}
							}
						}
					}
				}
			}
			return true;
		}


		/// <summary>
		/// Same spreading as RecalculXSidePoints over the Y tensor, moving Y by height/(n+1).
		/// </summary>
		private bool RecalculYSidePoints( IGraph fGraph )
		{
			for ( int i = 0; i < _addProp.LayoutTensor.YInfoTensor.Count; i++ )
			{
				InfoArray ifr = (InfoArray)_addProp.LayoutTensor.YInfoTensor[ i ];
				foreach ( Rect rect in ifr.InfoArrayList )
				{
					List<object> links = new List<object>();
					if ( Interop.Contains( linksContainer , rect ) )
						links = (List<object>)linksContainer[ rect ];
					else
						continue;
					if ( links.Count > 1 )
					{
						double sectCount = ( rect.Height ) / ( links.Count + 1 );

						for ( int k = 0 ; k < links.Count; k++ )
						{
							LinkInfo lInfo = links[ k ] as LinkInfo;
							ILink link = lInfo._link;

							int fPoint = lInfo.yFirst;
							int lPoint = lInfo.yLast;

							if ( ( links[ k ] as LinkInfo )._flag == "Right" )
							{
								for ( int j = fPoint ; j < lPoint ; j++ )
								{
									Point p = link.Points[ j ];
									// any point
									if ( RectangleOperations.ContainsPointF( rect , p ) )
									{
										p.Y = rect.Y + ( k + 1 ) * sectCount;
										( links[ k ] as LinkInfo )._link.Points[ j ] = p;
									}
								}
							}
							else
							{
								for ( int j = lPoint - 1; j >= fPoint; j-- )
								{
									Point p = link.Points[ j ];
									// any point
									if ( RectangleOperations.ContainsPointF( rect , p ) )
									{
										p.Y = rect.Y + ( k + 1) * sectCount;
										( links[ k ] as LinkInfo )._link.Points[ j ] = p;
									}
								}
							}
						}
					}
				}
			}
			
			return true;
		}

		/// <summary>
		/// Counts, per X-tensor rectangle, links that intersect a segment of another link sharing
		/// it; each counted link is removed from a local copy and the scan restarts.
		/// </summary>
		private void CrossedX( IGraph fGraph , out int crossed )
		{
			crossed = 0;
			for(int i = 0; i < _addProp.LayoutTensor.XInfoTensor.Count; i++ )
			{
				InfoArray ifr = (InfoArray)_addProp.LayoutTensor.XInfoTensor[ i ];
				foreach(Rect rect in ifr.InfoArrayList)
				{
					List<object> links = new List<object>();
					if ( Interop.Contains( linksContainer , rect ) )
						links.AddRange( (List<object>)linksContainer[ rect ] );	
					else 
						continue;
					
					if ( links.Count > 1 )
					{
						for ( int x = 0; x < links.Count; x++ )
						{
							LinkInfo l = links[ x ] as LinkInfo;
							ILink link = l._link;
							
								for ( int y = 0; y < links.Count;
									y++ )
								{
									LinkInfo ll = links[y] as LinkInfo;
									ILink link2 = ll._link;

									if ( y != x )
										if ( link2 != link )
										{
											for ( int i2 = 0; i2 < link2.Points.Count - 1; i2++ )
											{
												Point p = link2.Points[ i2 ];
												Point pp = link2.Points[ i2 + 1 ];

												// Each segment gets at least E in width and height,
												// so purely horizontal or vertical segments still
												// form a testable rectangle.
												Rect s = new Rect(
													Math.Min( p.X , pp.X ) ,
													Math.Min( p.Y , pp.Y ) ,
													Math.Max( Math.Abs( pp.X - p.X ) , Constants.E ) ,
													Math.Max( Math.Abs( pp.Y - p.Y ) , Constants.E ) );

												if ( s.Height <= Constants.E && s.Width <= Constants.E ) continue;

												if ( link.Intersects( s ) )
												{
													crossed = crossed + 1;
													
													
													// Example: A crosses B and B crosses C gives A
													// counted and removed, then B counted and removed, C
													// alone, total 2; a rectangle with n links adds at
													// most n-1.
													links.Remove( l );
													x = -1;
													y = links.Count;
													break;
												}
											}
										}
								}
						}
					}
				}
			}
		}


		/// <summary>
		/// Same count as CrossedX over the Y tensor.
		/// </summary>
		private void CrossedY( IGraph fGraph , out int crossed )
		{
			crossed = 0;
			for ( int i = 0; i < _addProp.LayoutTensor.YInfoTensor.Count; i++ )
			{
				InfoArray ifr = (InfoArray)_addProp.LayoutTensor.YInfoTensor[ i ];
				foreach ( Rect rect in ifr.InfoArrayList )
				{
					List<object> links = new List<object>();
					if ( Interop.Contains( linksContainer , rect ) )
						links.AddRange( (List<object>)linksContainer[ rect ] );
					else
						continue;

					if ( links.Count > 1 )
					{
						for ( int x = 0; x < links.Count; x++ )
						{
							LinkInfo l = links[ x ] as LinkInfo;
							ILink link = l._link;

							for ( int y = 0; y < links.Count; y++ )
							{
								LinkInfo ll = links[ y ] as LinkInfo;
								ILink link2 = ll._link;

								if ( y != x )
									if ( link2 != link )
									{
										for ( int i2 = 0; i2 < link2.Points.Count - 1; i2++ )
										{
											Point p = link2.Points[ i2 ];
											Point pp = link2.Points[ i2 + 1 ];

											Rect s = new Rect(
												Math.Min( p.X , pp.X ) ,
												Math.Min( p.Y , pp.Y ) ,
												Math.Max( Math.Abs( pp.X - p.X ) , Constants.E ) ,
												Math.Max( Math.Abs( pp.Y - p.Y ) , Constants.E ) );

											if ( s.Width <= Constants.E && s.Height <= Constants.E )
												continue;

											if ( link.Intersects( s ) )
											{
												links.Remove( l );
												x = -1;
												y = links.Count;
												crossed = crossed + 1;
												break;
											}
										}
									}
							}
						}
					}
				}
			}
		}



		/// <summary>
		/// For each shared X-tensor rectangle, a link that intersects another link's segment trades
		/// positions with it; a link that swapped leaves the local list and the scan restarts.
		/// </summary>
		private void SplitX( IGraph fGraph )
		{
			for (int k = 0 ; k < _addProp.LayoutTensor.XInfoTensor.Count; k++ )
			{
				InfoArray ifr = (InfoArray)_addProp.LayoutTensor.XInfoTensor[ k ];
				foreach ( Rect rect in ifr.InfoArrayList )
				{
					List<object> links = new List<object>();
					if ( Interop.Contains( linksContainer , rect ) )
						links.AddRange( (List<object>)linksContainer[ rect ] );
					else
						continue;

					int countL = links.Count;

					if (  links.Count > 1 )
					{
						double x1=0 , y1=0;
						bool end = false;
						int c=0;


						for ( int i = 0; i < links.Count; i++ )
						{
							c++;
							LinkInfo l = links[ i ] as LinkInfo;
							ILink link = l._link;

							int pts = link.Points.Count;

							// x1 tracks link l's current displacement and is updated after each
							// swap, so later swaps in the same scan use its new position.
							x1 = l.GetDisplacement( rect , "X" );
							end = false;


							for ( int j = 0; j < links.Count; j++ )
							{
								LinkInfo ll = links[ j ] as LinkInfo;
								ILink link2 = ll._link;

								if ( j != i )
									if ( link2 != link )
									{
										for ( int i2 = 0; i2 < link2.Points.Count - 1; i2++ )
										{
											Point p = link2.Points[ i2 ];
											Point pp = link2.Points[ i2 + 1 ];

											Rect s = RectangleOperations.Segment( p , pp );

											if ( s.Height <= Constants.E && s.Width <= Constants.E ) continue;
											
											if ( link.Intersects( s ))
											{
												y1 = ll.GetDisplacement( rect , "X" );


												// Displacements closer than 1.0 are treated as equal
												// and not swapped.
												if ( y1 == x1 ||
													Math.Abs( y1 - x1 ) < 1.0 )
													continue;

												// Example: l at 30 crossing ll at 60 moves l to 60
												// and ll to 30.
												ChangeX( rect , l , y1 );
												ChangeX( rect , ll , x1 );

												x1 = y1;


												end = true;

												
											}

										}

										
									}
								

								
							}

							// A link that was swapped leaves the bucket, and the scan restarts
							// at the front.
							if(end)
							{
								links.Remove( l );
								i = -1;
							}

						}
					}
				}
				
			}
		}

		/// <summary>
		/// Same as SplitX over the Y tensor, except only exactly equal displacements are skipped.
		/// </summary>
		private void SplitY( IGraph fGraph )
		{
			for ( int k = 0; k < _addProp.LayoutTensor.YInfoTensor.Count; k++ )
			{
				InfoArray ifr = (InfoArray)_addProp.LayoutTensor.YInfoTensor[ k ];
				foreach ( Rect rect in ifr.InfoArrayList )
				{
					List<object> links = new List<object>();
					if ( Interop.Contains( linksContainer , rect ) )
						links.AddRange( (List<object>)linksContainer[ rect ] );
					else
						continue;
					int countL = links.Count;

					if ( links.Count > 1 )
					{
						double x1 = 0 , y1 = 0;
						bool end = false;

						for ( int x = 0; x < links.Count; x++ )
						{
							LinkInfo l = links[ x ] as LinkInfo;
							ILink link = l._link;
							x1 = l.GetDisplacement( rect , "Y" );
							end = false;

							for ( int i = 0; i < links.Count; i++ )
							{
								LinkInfo ll = links[ i ] as LinkInfo;
								ILink link2 = ll._link;

								if ( i != x )
									if ( link2 != link )
									{

										for ( int i2 = 0; i2 < link2.Points.Count - 1; i2++ )
										{
											Point p = link2.Points[ i2 ];
											Point pp = link2.Points[ i2 + 1 ];

											Rect s = RectangleOperations.Segment( p , pp );

											if ( s.Height <= Constants.E && s.Width <= Constants.E ) continue;

											if ( link.Intersects( s ) )
											{
												y1 = ll.GetDisplacement( rect , "Y" );

												if ( y1 == x1 )
													continue;

												ChangeY( rect , l , y1 );
												ChangeY( rect , ll , x1 );

												x1 = y1;

												end = true;

												
											}

										}
										

									}
								

								
							}

							if ( end )
							{
								
								links.Remove( l );
								x = -1;
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Moves the run of consecutive points that share the starting point's X, inside the link's
		/// index range, to x; returns true if any point moved.
		/// </summary>
		private bool ChangeX( Rect rect , LinkInfo lInfo , double x )
		{
			int fPoint = lInfo.xFirst;
			int lPoint = lInfo.xLast;
			bool temp = false;

			if ( lInfo._flag == "Right" )
			{
				for ( int i = fPoint ; i < lPoint ; i++ )
				{
					Point p = lInfo._link.Points[ i ];
					// any point
					double ch = p.X;
					if ( RectangleOperations.ContainsPointF( rect , p ) )
					{
						for ( int j = i; j < lPoint ; j++ )
						{
							p = lInfo._link.Points[ j ];

							// The run stops at the first point whose X differs, so only the
							// straight vertical run through the rectangle moves.
							if ( ch == p.X )
							{
								p.X = x;
								lInfo._link.Points[ j ] = p;
								temp = true;
							}
							else
								break;
						}
					}
				}
			}
			else
			{
				for ( int i = lPoint - 1; i >= fPoint; i-- )
				{
					Point p = lInfo._link.Points[ i ];
					double ch = p.X;
					// any point
					if ( RectangleOperations.ContainsPointF( rect , p ) )
					{
						for ( int j = i; j >= fPoint; j-- )
						{
							p = lInfo._link.Points[ j ];
							if ( ch == p.X )
							{
								p.X = x;
								lInfo._link.Points[ j ] = p;
								temp = true;
							}
							else
								break;
						}
					}
				}
			}
			return temp;
		}

		/// <summary>
		/// Same as ChangeX on Y, but each inner walk goes to the end of the range and moves every
		/// point whose Y matches, skipping the rest.
		/// </summary>
		private bool ChangeY( Rect rect , LinkInfo lInfo , double y )
		{
			int fPoint = lInfo.yFirst;
			int lPoint = lInfo.yLast;
			bool temp = false;

			if ( lInfo._flag == "Right" )
			{
				for ( int i = fPoint ; i < lPoint ; i++ )
				{
					Point p = lInfo._link.Points[ i ];
					double ch = p.Y;
						// any point
						if ( RectangleOperations.ContainsPointF( rect , p ) )
						{
							for ( int j = i; j < lPoint; j++ )
							{
								p = lInfo._link.Points[ j ];
								if ( ch == p.Y )
								{
									p.Y = y;
									lInfo._link.Points[ j ] = p;
									temp = true;
								}
							}
						}
				}
			}
			else
			{
				for ( int i = lPoint - 1; i >= fPoint; i-- )
				{
					Point p = lInfo._link.Points[ i ];
					double ch = p.Y;

					// any point
					if ( RectangleOperations.ContainsPointF( rect , p ) )
					{
						for ( int j = i; j >= fPoint; j-- )
						{
							p = lInfo._link.Points[ j ];
							if ( ch == p.Y )
							{
								p.Y = y;
								lInfo._link.Points[ j ] = p;
								temp = true;
							}
						}
					}
				}
			}
			return temp;
		}

		/// <summary>
		/// Registers each link once per X-tensor rectangle, using the first non-degenerate segment
		/// contained in that rectangle.
		/// </summary>
		private void FillRefineHashX( bool fixStartpts , IGraph fGraph )
		{
			foreach ( InfoArray infa in

					_addProp.LayoutTensor.XInfoTensor )
			{
				foreach ( Rect rect in infa.InfoArrayList )
				{
					foreach ( ILink ln in fGraph.Links )
					{
						string flag = "";

						/* check if it is a straight line */
						int fPoint = 0  , lPoint = ln.Points.Count - 1;
						// Fixed start points exclude the first and last segments; with 5 points
						// only segments 1-2 and 2-3 are tested.
						if ( fixStartpts )
						{
							fPoint++;
							lPoint--;
						}
						for ( int i = fPoint; i < lPoint; i++ )
						{
							Point p1 = ln.Points[ i ];
							Point p2 = ln.Points[ i + 1 ];

							Rect s = RectangleOperations.Segment( p1 , p2 );

							// contains area and it is not point
							if ( ( s.Width > Constants.E || s.Height > Constants.E ) &&
							RectangleOperations.ContainsSegment( rect , s ) )
							{
								
								// "Right" when the segment runs toward larger or equal Y; this
								// flag picks the walk direction in the later passes.
								if ( p1.Y <= p2.Y )
									flag = "Right";
								else flag = "Reverse";
								LinkInfo lInfo = new LinkInfo( ln , flag );

								// When an end segment is not horizontal, the index range is
								// trimmed to 2 or count-2, so the end points are never moved.
								if ( fixStartpts )
								{
									int count = ln.Points.Count;
									if ( (ln.Points[ 0 ].Y != ln.Points[ 1 ].Y &&
										count > 2) )
										lInfo.xFirst = 2;
									if ( ( ln.Points[ count - 1 ].Y != ln.Points[ count - 2 ].Y &&
										count > 2 ) )
										lInfo.xLast = count - 2;
								}

								BendOperations.FillHash( linksContainer , rect , lInfo );
								// Stops after the first matching segment, so a link has at most
								// one entry per rectangle.
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same as FillRefineHashX over the Y tensor, with the flag set by X direction and the ends
		/// trimmed when an end segment is not vertical.
		/// </summary>
		private void FillRefineHashY( bool fixStartpts , IGraph fGraph )
		{
			foreach ( InfoArray infa in _addProp.LayoutTensor.YInfoTensor )
			{
				foreach ( Rect rect in infa.InfoArrayList )
				{
					foreach ( ILink ln in fGraph.Links )
					{
						string flag = "";

						/* check if it is a straight line */
						int fPoint = 0  , lPoint = ln.Points.Count - 1;
						if ( fixStartpts )
						{
							fPoint++;
							lPoint--;
						}
						for ( int i = fPoint; i < lPoint; i++ )
						{
							Point p1 = ln.Points[ i ];
							Point p2 = ln.Points[ i + 1 ];

							Rect s =  RectangleOperations.Segment( p1 , p2 );

							// contains area and it is not point
							if ( ( s.Width > Constants.E || s.Height > Constants.E ) && RectangleOperations.ContainsSegment( rect , s ) )
							{

								if ( p1.X <= p2.X )
									flag = "Right";
								else flag = "Reverse";
								LinkInfo lInfo = new LinkInfo( ln , flag );
								if ( fixStartpts )
								{
									int count = ln.Points.Count;
									if ( ( ln.Points[ 0 ].X != ln.Points[ 1 ].X &&
										count > 2 ) )
										lInfo.yFirst = 2;
									if ( ( ln.Points[ count - 1 ].X != ln.Points[ count - 2 ].X &&
										count > 2 ) )
										lInfo.yLast = count - 2;
								}

								BendOperations.FillHash( linksContainer , rect , lInfo );
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Example: node bounds (0,0,40,20), other end (100,10), horizontal: left (0,10) is 100
		/// away, right (40,10) is 60, so the right side is chosen; ties go to the second candidate.
		/// </summary>
		private void SetNearestPoint( ILink link , bool hrzntl , bool strtPt )
		{
			Point oldPoint, oldP2;
			INode fNode;

			if ( strtPt )
			{
				oldPoint = link.Points[ 0 ];
				fNode = link.Origin;
				oldP2 = link.Points[ link.Points.Count - 1 ];
			}
			else
			{
				oldPoint = link.Points[ link.Points.Count - 1 ];
				fNode = link.Destination;
				oldP2 = link.Points[ 0 ];
			}

			Point p1, p2;


			if ( hrzntl )
			{
				p1 = new Point( fNode.Bounds.Left , fNode.Center.Y );
				p2 = new Point( fNode.Bounds.Right , fNode.Center.Y );
			}
			else
			{
				p1  = new Point( fNode.Center.X , fNode.Bounds.Bottom );
				p2 = new Point( fNode.Center.X , fNode.Bounds.Top );
			}

			if ( PointOperations.PointsDistance( oldP2 , p1 ) <
			 PointOperations.PointsDistance( oldP2 , p2 ) )
				SetLinkPoint( p1 , link , strtPt );
			else SetLinkPoint( p2 , link , strtPt );
		}

		/// <summary>
		/// Writes the first or last point only; the point count stays the same.
		/// </summary>
		private void SetLinkPoint( Point pt , ILink link , bool strtPt )
		{
			if ( strtPt )
				link.Points[ 0 ] = pt;
			else
				link.Points[ link.Points.Count - 1 ] = pt;

			
		}




		/// <summary>
		/// Replaced with a new AdditionalGraphProperty on every run of the second Arrange.
		/// </summary>
		internal AdditionalGraphProperty AddtnlLayoutProperty
		{
			get { return _addProp ; }
			set { _addProp = value; }
		}

		internal bool SplitOnly
		{
			get { return _splitOnly; }
			set { _splitOnly = value; }
		}
	}
}
