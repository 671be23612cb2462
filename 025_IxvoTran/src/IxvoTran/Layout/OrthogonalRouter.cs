/*
 * Places a graph's nodes with one of three base layouts, then routes its links orthogonally
 * through the empty corridor rectangles of the layout. The second Arrange builds an
 * AdditionalGraphProperty and reads per-node free-space lists from node RuntimeData, optionally
 * keeping only spaces that hold the links' stub points. It then bends each link, stretches border
 * corridors out to the graph bounds, and spreads links that share a corridor evenly across it.
 * Finally it swaps the positions of crossing links in a bounded loop. The shared hash maps each
 * corridor Rect to the LinkInfo entries of links passing through it, and it must be refilled
 * before the spreading, counting and splitting passes that read it.
 */
namespace IxvoTran.Layout
{
	using System;
	using System.Collections;
	using System.Windows;
	using Diagramming.Wpf;
	using Diagramming.Wpf.Layout;
	using Graphs;
	using Math = System.Math;
	using Point = System.Windows.Point;

 
	/// <summary>
	/// Keeps routing state between calls: the corridor-to-links hash and the graph property built
	/// by the second Arrange overload. The private passes read both, so they only work after that
	/// overload has set them up.
	/// </summary>
	internal class OrthogonalRouter
	{
		// hash used for information that is obtained during the recalculation of the links points in correspondence with the layout obtained 
		private Hashtable linksContainer = new Hashtable();
		
		// flag responsible for the routing
		private bool _splitOnly;

		// random number generator
		private Random _random;

		//used as additional property for the active layout graph
		private AdditionalGraphProperty _addProp;

		//used to collect the nodes of the layout graph
		private NodeCollection _nodes;

		#region Ctor

		/// <summary>
		/// _splitOnly starts false, so the second Arrange bends every link unless SplitOnly is set
		/// first.
		/// </summary>
		public OrthogonalRouter()
		{
			_random = new Random();
			_nodes = new NodeCollection(); 
			_splitOnly = false;
		}
		#endregion

		/// <summary>
		/// Only places nodes. It builds the layout named by baseLayout and copies the matching
		/// distances from routerInfo. It returns true in every case, including a baseLayout that
		/// matches none of the three branches.
		/// </summary>
		public bool Arrange(
			IGraph fGraph,
			OrthogonalRouterInfo routerInfo, 
			BaseLayout baseLayout, 
			LayoutProgress progress, 
			bool fixStartpts)
		{
			if (baseLayout == BaseLayout.Cascading && fGraph.Nodes.Count > 0)
			{
				BorderTreeLayout cl = new BorderTreeLayout();

				TreeLayoutInfo cinfo = new TreeLayoutInfo();
				// The router's LayerDistance becomes the tree's level spacing, and NodeDistance
				// its spacing between siblings.
				cinfo.LevelDistance = routerInfo.LayerDistance;

				cinfo.NodeDistance = routerInfo.NodeDistance;
				
				// The tree layout roots at the first node, so it runs only when there is one.
				INode node = fGraph.Nodes[0];
				
				cl.Arrange(node, cinfo);
			
			}

			if (baseLayout == BaseLayout.Grid)
			{
				GridLayout gLayout = new GridLayout();
				
				GridLayoutInfo ginfo = new GridLayoutInfo(
					1,routerInfo.GridSize,routerInfo.Margins);

				// The router's seed is handed to the grid layout, so each run receives the same
				// RandomSeed value that routerInfo holds.
				ginfo.RandomSeed = routerInfo.RandomSeed;

				gLayout.Arrange(fGraph,ginfo);

			}

			if (baseLayout == BaseLayout.Layered)
			{
				LayeredLayout llayout = new LayeredLayout();
				// Orientation, layer spacing, node spacing and margins go to the constructor; the
				// direction is set separately afterwards.
				LayeredLayoutInfo linfo = new LayeredLayoutInfo(
					routerInfo.GraphOrientation,
					routerInfo.LayerDistance,
					routerInfo.NodeDistance, 
					routerInfo.Margins);
				
				linfo.Direction = routerInfo.GraphDirection;

				llayout.Arrange(fGraph, linfo);
			}

			return true;
		}

		/// <summary>
		/// Runs the whole routing pipeline in a fixed order. It gathers free spaces per node, bends
		/// links unless SplitOnly is set, then widens border corridors. Next it fills the corridor
		/// hash, spreads links, refills the hash, and runs the crossing and split loop. Each step
		/// reads point positions left by the previous one, so reordering changes the result.
		/// processLink, when not null, is called with each link just before that link is bent. The
		/// method returns true in every case.
		/// </summary>
		public bool Arrange(
			IGraph fGraph, 
			OrthogonalRouterInfo routerInfo, 
			BaseLayout baseLayout, 
			bool fixStartpts,
			RoutingOptions routingOptions,
			ProcessLink processLink)
		{
			//awaliable datas
			string[] dataType = new string[]{"InitialAllSpaces","Down","InitialDown","Right","Left","Top","AllSpaces","InitialTop", "InitialRight","InitialLeft"}; 
			// These five keys are read back after AdditionalGraphProperty is built. The loop below
			// removes all ten keys first, so any entry found must come from that construction
			// rather than from an earlier run.
			string[] dataPossib = new string[]{"AllSpaces","Down","Right","Left","Top"};

			// Clearing first keeps nodes from a previous Arrange on this router out of the new
			// graph property.
			_nodes.Clear();
			foreach (INode fNode in fGraph.Nodes)
			{
				if ( _splitOnly || !_splitOnly )
					_nodes.Add(fNode);

				//clear the data from the previous arrangements
				for (int i = 0; i < dataType.Length; i++)
				{
					// The Initial* copies are removed as well, so free spaces from an earlier
					// arrangement never survive into this one.
					fNode.RuntimeData.Remove(dataType[i]);
				}
			}

			//fill in the additional layout informations
			_addProp = new AdditionalGraphProperty(_nodes,routerInfo.Margins);

			// Each node ends up with one filtered list per direction key, an Initial copy of each
			// non-empty list, and a merged AllSpaces list with its own InitialAllSpaces copy.
			foreach (INode fNode in _nodes)
			{
				// This becomes the union of the node's direction lists. A rectangle that appears
				// under two keys is added only once, because of the Contains check.
				ArrayList nodeFreeSpaces = new ArrayList();
						
				//fill the nodeFreeSpaces with the data connected with the current node
				for (int i = 0; i < dataPossib.Length; i++)
				{
					if (fNode.RuntimeData.Contains(dataPossib[i]))
					{					
						ArrayList freeSpaces = new ArrayList();
						// The stored list is copied, so removing rectangles while filtering does
						// not change the RuntimeData list until it is explicitly set again.
						freeSpaces.AddRange((ArrayList)fNode.RuntimeData[dataPossib[i]]);
						if (fixStartpts)
						{
							bool reflexive = false;
							ArrayList pointsLine = new ArrayList();
							ArrayList pointsLineReflx = new ArrayList(); 

							//collect all outside node segment points
							foreach (ILink fLink in fNode.InLinks)
							{
								// A link not anchored at both ends contributes no stub point.
								// Instead it sets reflexive, which later turns off the removal of
								// spaces for this node altogether.
								if (!fLink.OriginAnchored || !fLink.DestinationAnchored)
								{
									reflexive = true;
									continue;
								}

								// For an in-link this node is the destination, so the stub point
								// is taken from the link's end.
								Point pt = TakeOutsideNodeSegmentPoint(fLink, false);
								// Self-loops are kept apart from the other links, because they
								// serve only as a secondary test below.
								if (fLink.Origin != fLink.Destination)
									pointsLine.Add(pt);
								else
									pointsLineReflx.Add(pt);

							}

							foreach (ILink fLink in fNode.OutLinks)
							{
								if (!fLink.OriginAnchored || !fLink.DestinationAnchored)
								{
									reflexive = true;
									continue;
								}
							
								Point pt = TakeOutsideNodeSegmentPoint(fLink, true);
								if (fLink.Origin != fLink.Destination)
									pointsLine.Add(pt);
								else 
									pointsLineReflx.Add(pt);
							}
							
							bool containsPoint = false;
							bool flagFirst = false;

							// Removals go to the clone, so the foreach over freeSpaces is not
							// disturbed while it runs.
							ArrayList fewFreeSpaces = (ArrayList)(freeSpaces.Clone());
						
							// When a node has only self-loops, their stub points become the test
							// set, and a space counts where one of them lies.
							if ( pointsLine.Count == 0 )
							{
								pointsLine = pointsLineReflx;
								flagFirst = true;
							}
						

							//if the nodeFreeSpaces doesn't contains the outside node segment points remove them
							foreach( Rect ef in freeSpaces )
							{
								// A space is kept if it contains the stub point of any non-loop
								// link, or any self-loop point, checked whenever a non-loop point
								// falls outside it. For example, with a non-loop stub at (5,5) and
								// a loop stub at (50,5), a space covering only (50,5) is still
								// kept.
								containsPoint = false;
								foreach (Point p in pointsLine )
								{
									if ( !flagFirst && !RectangleOperations.ContainsPointF(ef,p) )
									{										
										foreach (Point pr in pointsLineReflx )
										{
											if (RectangleOperations.ContainsPointF(ef,pr) )
											{
												containsPoint = true;
												break;
											}
										}
									
									}

									if ( RectangleOperations.ContainsPointF(ef,p) )
									{
										containsPoint = true;
										break;
									}
								}

								// When reflexive is set, no space is removed, whatever the point
								// tests found.
								if ( !containsPoint && !reflexive )
									fewFreeSpaces.Remove(ef);

							}

							// If nothing is left, the key is dropped and the list emptied. The
							// direction then gets no Initial entry and adds nothing to AllSpaces.
							if ( fewFreeSpaces.Count == 0 )
							{
								fNode.RuntimeData.Remove(dataPossib[i]);
								freeSpaces = new ArrayList();
								
							}
							else
							{
								freeSpaces = fewFreeSpaces;
								// The filtered list replaces the stored one under the plain
								// direction key.
								DataOperations.Set(fNode,dataPossib[i],freeSpaces);
							}
						}
						// An Initial copy is stored only for a non-empty list, so an empty
						// direction leaves no Initial key behind.
						if ( freeSpaces.Count > 0 )
							DataOperations.Set(fNode,"Initial"+dataPossib[i],freeSpaces);
						
						foreach (Rect rect in freeSpaces)
						{
							if ( !nodeFreeSpaces.Contains(rect) ) 
								nodeFreeSpaces.Add(rect);
						}
					}				
				}

				// The union is written only when at least one direction had spaces. The second key
				// gets a clone, so later edits to the AllSpaces list leave InitialAllSpaces
				// unchanged.
				if (nodeFreeSpaces.Count > 0 )
				{
					DataOperations.Set(fNode,"AllSpaces",nodeFreeSpaces);
					DataOperations.Set(fNode,"InitialAllSpaces",nodeFreeSpaces.Clone());
				}

			}

			//link bending
			
			if ( !_splitOnly )
			{
				// Every link is bent against the same AllEmptySpaces list of the graph property.
				foreach (ILink fLink in fGraph.Links)
				{
					//report the link being processed
					if (processLink != null)
					{
						processLink(fLink);
					}
					BendLink(fixStartpts,routerInfo.StartOrientation, routerInfo.EndOrientation, routingOptions, fLink, _addProp.AllEmptySpaces);
				}
			}

			

			//resize border empty spaces
			Rect fixedGraphArea = fGraph.GetBounds(true);
			// The outer rectangle spans both the graph bounds and the property's current area. For
			// example, bounds (0,0,100,80) and a current area spanning from (10,5) to (100,95)
			// give the corners (0,0) and (100,95).
			Point outerCorner = new Point(Math.Min(fixedGraphArea.X, _addProp.CurrentArea.X),
				Math.Min(fixedGraphArea.Y, _addProp.CurrentArea.Y)); // top-left
					
			Point innerCorner = new Point(Math.Max(fixedGraphArea.Right, _addProp.CurrentArea.Right), 
				Math.Max(fixedGraphArea.Bottom, _addProp.CurrentArea.Bottom)); // bottom-right
			
			Rect newRect = RectangleOperations.Segment(outerCorner, innerCorner); //outer Rect

			// Border corridors are stretched only when the union is larger than the current area
			// and contains it. Otherwise the corridor rectangles keep their size. This runs before
			// the hash is filled because the hash is keyed by corridor Rect values.
			if ( newRect != _addProp.CurrentArea && newRect.Contains(_addProp.CurrentArea) )
				ResizeBorderEmptySpaces(newRect,_addProp.CurrentArea);

			//start distributing the links
			linksContainer = new Hashtable();
			FillRefineHashX(fixStartpts,fGraph);
			FillRefineHashY(fixStartpts,fGraph);
			RecalculXSidePoints(fGraph);
			RecalculYSidePoints(fGraph);

			//validate the distibution is maintained
			linksContainer = new Hashtable();
			FillRefineHashX(fixStartpts,fGraph);
			FillRefineHashY(fixStartpts,fGraph);
			
			int crossedX;
			int crossedY;
			CrossedY(fGraph,out crossedY);
			CrossedX(fGraph,out crossedX);

			int crossed = crossedY + crossedX;
			int oldCrossed = crossed;
			// One split pass on each axis runs before the loop, whatever the initial count is.
			SplitX(fGraph);
			SplitY(fGraph);
			
			crossed = crossedY + crossedX;

			// The loop runs at most five times, because of the k > 4 check. While the count keeps
			// falling, the order of the two split passes alternates; on odd k, Y runs first. An
			// unchanged count triggers one more X-then-Y pass and stops, and a rising count stops
			// at once. For example, counts 3, 2, 2 give one alternated pass, then one final pass.
			// The hash is not refilled inside the loop.
			int k = 0;
			while(crossed > 0)
			{
				k++;
				CrossedY(fGraph,out crossedY);
				CrossedX(fGraph,out crossedX);
				
				oldCrossed = crossed;
				
				crossed=crossedY+crossedX;

				if( crossed < oldCrossed )
				{
					if ( k % 2 != 0)
					{
						SplitY(fGraph);
						SplitX(fGraph);
					}
					else
					{
						SplitX(fGraph);
						SplitY(fGraph);
					}
				}
				else if ( crossed == oldCrossed )
				{
					SplitX(fGraph);
					SplitY(fGraph);
					break;
				}
				else
				{
					break;
				}

				if ( k > 4 ) 
					break;
			}
	
			return true;
		}

		//provide the ouside node segment point of the current link
		private Point TakeOutsideNodeSegmentPoint(
			ILink fLink, 
			bool originFlag)
		{

			//in or out node 
			INode node;

			// Returns the first point along the link, walking from the chosen end, that lies
			// outside this node's bounds. This is the stub point used to filter free spaces.
			if ( originFlag )
				node = fLink.Origin;
			else 
				node = fLink.Destination;
			
			PointList points = fLink.Points;

			// A two-point link gets a middle vertex, written back into the link, so the walk below
			// has an interior point to test.
			if ( points.Count == 2 )
			{
				PointOperations.AddMiddlePoint(points);
				fLink.Points = points;
			}
	
			double dist;

			if ( originFlag )
			{
				// For each segment, a start point outside the bounds is returned as is. If it is
				// inside, a point is derived from the segment with dist equal to half its length,
				// and that point is returned when it lies outside the bounds.
				for ( int i = 0; i < points.Count-1; i++ )
				{
					Point pOut, pIn, pM, newPIn;

					pOut = points[i];
					pIn = points[i+1];
				
					pM = PointOperations.MiddlePoint(pOut,pIn);
					dist = PointOperations.PointsDistance(pOut,pM);
					newPIn = PointOperations.CertainDistancePoint(pOut,pIn,dist,originFlag);

					if ( node.Bounds.Contains(pOut) )
					{
						if ( !node.Bounds.Contains(newPIn) )
							return newPIn;
					}
					else
					{
						return pOut;
					}
				}
			}

			if ( !originFlag )
			{
				// The destination walk goes back to the segment from points[1] to points[0].
				for ( int i = points.Count-1; i > 0; i-- )
				{
					Point pOut, pIn, pM, newPIn;
					
					pOut = points[i];
					pIn = points[i-1];
				
					pM = PointOperations.MiddlePoint(pOut,pIn);
					dist = PointOperations.PointsDistance(pOut,pM);
					newPIn = PointOperations.CertainDistancePoint(pOut,pIn,dist,originFlag);

					if ( node.Bounds.Contains(pOut) )
					{
						if ( !node.Bounds.Contains(newPIn) )
							return newPIn;
					}
					else
					{
						return pOut;
					}
				}
			}

			// This is reached when every candidate tested lay inside the node; the link's own end
			// point is then returned.
			return originFlag ? points[0] : points[points.Count-1];
		}

		//resize the empty spaces that are negihbours to the graph borders
		private void ResizeBorderEmptySpaces(Rect newRect, Rect currentfGraphArea)
		{
			//for x direction
			foreach (InfoArray rectArray in _addProp.LayoutTensor.XInfoTensor)
			{
				// Each corridor rectangle is replaced in place, so the rectangles later used as
				// hash keys already carry the stretched size.
				for ( int j = 0; j < rectArray.InfoArrayList.Count; j++ )
				{
					rectArray.InfoArrayList[j] =
						ResizeEmptySpace((Rect)(rectArray.InfoArrayList[j]),newRect, currentfGraphArea);

				}
			}

			//for y direction
			foreach (InfoArray rectArray in _addProp.LayoutTensor.YInfoTensor)
			{
				for ( int j = 0; j < rectArray.InfoArrayList.Count; j++ )
				{
					rectArray.InfoArrayList[j] =
						ResizeEmptySpace((Rect)(rectArray.InfoArrayList[j]),newRect, currentfGraphArea);

				}
			}
		}

		//resize one empty space which is negihbour to the graph border
		private Rect ResizeEmptySpace(
			Rect rect,
			Rect newRect,
			Rect currentfGraphArea)
		{
			// Any edge lying within 2*E of the matching edge of the old area is moved out to the
			// new outer rectangle. For example, with the old top at 20, the new top at 0 and a
			// rect from y=20 to y=60, the result runs from 0 to 60. The bottom test then measures
			// from the moved top.
			Point resizedLocation = new Point(rect.Left, rect.Top);
			Size resizedSize = new Size(rect.Width,rect.Height);

			if (Math.Abs(rect.Top - currentfGraphArea.Top) <= Constants.E * 2)
			{
				resizedLocation.Y = newRect.Top;
				resizedSize.Height = rect.Bottom - resizedLocation.Y;
			}
				
			if (Math.Abs(rect.Bottom - currentfGraphArea.Bottom) <= Constants.E * 2)
				resizedSize.Height = newRect.Bottom - resizedLocation.Y;

			if (Math.Abs(rect.Left - currentfGraphArea.Left) <= Constants.E * 2)
			{
				resizedLocation.X = newRect.Left;
				resizedSize.Width = rect.Right - resizedLocation.X;
			}

			if (Math.Abs(rect.Right - currentfGraphArea.Right) <= Constants.E * 2)
				resizedSize.Width = newRect.Right - resizedLocation.X;

			return new Rect(resizedLocation, resizedSize);
		}

		//tests if the reflexive link needs bending
		private void BendReflexLink( bool fixStartpts, ILink flink)
		{
			// Both ends are passed as Auto orientation, and the result of the test is not kept.
			OrthogonalBendLinks.IsBended(
				fixStartpts,
				Diagramming.Wpf.Orientation.Auto,
				Diagramming.Wpf.Orientation.Auto,
				flink);
		}
	
		//bend the links 
		private void BendLink(
			bool fixStartpts,
			Diagramming.Wpf.Orientation startOrientation,
			Diagramming.Wpf.Orientation endOrientation,
			RoutingOptions routingOptions,
			ILink link,
			ArrayList AllSpaces)
		{
			// The grid size is lowered only for this routing to the smaller of MinNodeDistance and
			// the current size. For example, a size of 20 with a minimum node distance of 12
			// routes at 12. The original size is restored at the end, because routingOptions is
			// shared by every link.
			double initGridSize = routingOptions.GridSize;
			
			//decrese the grid size 
			double gridSize = Math.Min( (double)_addProp.MinNodeDistance, initGridSize );
			routingOptions.GridSize = gridSize;
			
			// Links that IsBended reports as false are rerouted. The others only lose their middle
			// segment point.
			if ( !OrthogonalBendLinks.IsBended (
				fixStartpts,	
				startOrientation,
				endOrientation,
				link) )
			{
				// With ends not fixed, each end whose orientation is Horizontal or Vertical is
				// snapped to a side midpoint of its node. Auto leaves that end where it is.
				if (!fixStartpts)
				{
					if (startOrientation == Diagramming.Wpf.Orientation.Horizontal )
						SetNearestPoint ( link, true, true );
					if (startOrientation == Diagramming.Wpf.Orientation.Vertical )
						SetNearestPoint ( link, false, true );
					if (endOrientation == Diagramming.Wpf.Orientation.Horizontal )
						SetNearestPoint ( link, true, false );
					if (endOrientation == Diagramming.Wpf.Orientation.Vertical )
						SetNearestPoint ( link, false, false );
				}

				ArrayList currentPoints = new ArrayList();
				currentPoints.AddRange(link.Points);
				
				
				// The router always receives at least three points.
				if ( currentPoints.Count <= 2 )
					PointOperations.AddMiddlePoint(currentPoints);
				
				link.SetPoints(currentPoints);

				// When the router returns no points, PathFind over the free spaces handles the
				// link; otherwise the routed points replace the link's points.
				PointList points = Router.Route((Routable)link);

				if( points == null)
				{	
					ArrayList bestPoints = new ArrayList();
					OrthogonalBendLinks.PathFind(fixStartpts,link,AllSpaces, out bestPoints);
				}
				else
				{
					ArrayList arrayPoints = new ArrayList();
					arrayPoints.AddRange(points);
					link.SetPoints(arrayPoints);
				}

				
			}
			else
			{
				Layout.RemoveMidleSegmentPoint(link,true);
			}

	
			routingOptions.GridSize = initGridSize;
			
		}
		
		//recalculates points in the link data containers for each side of every rectangle
		private bool RecalculXSidePoints(IGraph fGraph)
		{
			// In each X corridor holding two or more links, link j is placed at rect.X +
			// (j+1)*growth, where growth is the width divided by the link count plus one. For
			// example, a width of 60 with 2 links gives growth 20 and slots at X+20 and X+40.
			// Corridors with a single link are left unchanged.
			for (int i = 0; i < _addProp.LayoutTensor.XInfoTensor.Count; i++)
			{
				foreach (Rect rect in (_addProp.LayoutTensor.XInfoTensor[i] as InfoArray).InfoArrayList)
				{
					ArrayList LinksInfo = new ArrayList();

					if ( linksContainer.Contains(rect) ) 
					{
						LinksInfo = (ArrayList)linksContainer[rect];

						if (LinksInfo.Count > 1)
						{
							double growth = (rect.Width)/(LinksInfo.Count+1);

							for (int j = 0; j < LinksInfo.Count; j++)
							{
								LinkInfo li = LinksInfo[j] as LinkInfo;
								
								ILink link = li._link;

								int ic = li.xFirst;
								int ix = li.xLast;

								// A self-loop on a single Top or Bottom side is not moved to one
								// line. Its whole point set is rescaled into a band around its
								// slot, so the loop keeps its shape.
								if ( link.Origin == link.Destination && li.IsSingleSideReflexive)
								{
									if ( li.SingleSide == "Top" || li.SingleSide == "Bottom" )
									{
										//keep the reflex link surface
										double minX = double.MaxValue;
										double maxX = double.MinValue;
										foreach (Point p in link.Points)
										{
											minX = Math.Min(p.X,minX);
											maxX = Math.Max(p.X,maxX);
										}

										//nothing to scale
										if ( minX == maxX ) 
											continue;

										// The band is 0.45*growth on each side of the slot. With
										// growth 20 and j=0, it runs from X+11 to X+29.
										double left = rect.X+(j+1)*growth - growth * 0.45f;
										double right = rect.X+(j+1)*growth + growth * 0.45f;

										for (int k = 0; k < link.Points.Count; k++)
										{
											Point pt = link.Points[k];
											// This maps X linearly from [minX,maxX] onto
											// [left,right], so the loop's leftmost point lands on
											// left and its rightmost on right.
											pt.X = left + (right - left ) * (pt.X - minX) / ( maxX - minX );
											link.Points[k] = pt;
										}
										continue;
									}
								}
								
								// Only points inside the corridor within the LinkInfo index range
								// are moved, and each gets the same X. The forward or backward
								// order therefore gives the same result here.
								if ((LinksInfo[j] as LinkInfo)._flag == "Right")
								{
									for (int k = ic; k < ix; k++)
									{
										Point pt = link.Points[k];
										
										if (RectangleOperations.ContainsPointF(rect,pt) )
										{
											pt.X = rect.X + (j + 1) * growth;
											((LinksInfo[j] as LinkInfo))._link.Points[k] = pt;
										}
									}
								}
								else
								{
									for (int k = ix-1; k >= ic; k--)
									{
										Point pt = link.Points[k];
									
										if ( RectangleOperations.ContainsPointF(rect,pt) )
										{
											pt.X = rect.X + (j + 1) * growth;
											(LinksInfo[j] as LinkInfo)._link.Points[k] = pt;
										}
									}
								}
							}
						}
					}
				}
			}

			return true;
		}

		//recalculates points in the link data containers for each side of every rectangle
		private bool RecalculYSidePoints(IGraph fGraph)
		{
			// This mirrors the X pass for Y corridors: growth is the height divided by the link
			// count plus one, and side-loops on Left or Right are rescaled vertically.
			for (int i = 0; i < _addProp.LayoutTensor.YInfoTensor.Count; i++)
			{
				foreach (Rect rect in (_addProp.LayoutTensor.YInfoTensor[i] as InfoArray).InfoArrayList)
				{
					ArrayList LinksInfo = new ArrayList();

					if ( linksContainer.Contains(rect) ) 
					{
						LinksInfo = (ArrayList)linksContainer[rect];

						if (LinksInfo.Count > 1)
						{
							double growth = (rect.Height)/(LinksInfo.Count+1);

							for (int j = 0; j < LinksInfo.Count; j++)
							{
								LinkInfo li = LinksInfo[j] as LinkInfo;

								ILink link = li._link;

								int ic = li.yFirst;
								int ix = li.yLast;

								if ( link.Origin == link.Destination && li.IsSingleSideReflexive)
								{
									if ( li.SingleSide == "Left" || li.SingleSide == "Right" )
									{
										//keep the reflex link surface
										double minY = double.MaxValue;
										double maxY = double.MinValue;
										foreach (Point p in link.Points)
										{
											minY = Math.Min(p.Y,minY);
											maxY = Math.Max(p.Y,maxY);
										}

										//nothing to scale
										if ( minY == maxY ) 
											continue;

										double top = rect.Y+(j+1)*growth - growth * 0.45f;
										double bottom = rect.Y+(j+1)*growth + growth * 0.45f;

										for (int k = 0; k < link.Points.Count; k++)
										{
											Point pt = link.Points[k];
											pt.Y = top + (bottom - top ) * (pt.Y - minY) / ( maxY - minY );
											link.Points[k] = pt;
										}
										continue;
									}
								}
								
								if ((LinksInfo[j] as LinkInfo)._flag == "Right")
								{
									for (int k = ic; k < ix; k++)
									{
										Point pt = link.Points[k];
										
										if (RectangleOperations.ContainsPointF(rect,pt) )
										{
											pt.Y = rect.Y + (j + 1) * growth;
											(LinksInfo[j] as LinkInfo)._link.Points[k] = pt;
										}
									}
								}
								else
								{
									for (int k = ix-1; k >= ic; k--)
									{
										Point pt = link.Points[k];
									
										if ( RectangleOperations.ContainsPointF(rect,pt) )
										{
											pt.Y = rect.Y + (j + 1) * growth;
											(LinksInfo[j] as LinkInfo)._link.Points[k] = pt;
										}
									}
								}
							}
						}
					}
				}
			}

			return true;
		}

		//counts the number of the crossings between the links and the infoArray in x direction 
		/// <param name="crossed">Number of links that cross the rect</param>
		private void CrossedX(
			IGraph fGraph,
			out int crossed)
		{
			crossed = 0;

			// Counts the links that intersect a segment of another link in the same X corridor. A
			// counted link is dropped from a working copy and the scan restarts. Each link is
			// therefore counted at most once per corridor, and the last link left is never
			// counted. For example, three mutually crossing links give 2.
			for (int ix = 0; ix < _addProp.LayoutTensor.XInfoTensor.Count; ix++)
			{
				foreach (Rect rect in (_addProp.LayoutTensor.XInfoTensor[ix] as InfoArray).InfoArrayList)
				{
					ArrayList LinksInfo = new ArrayList();

					if ( linksContainer.Contains(rect) ) 
					{
						// The entries are copied, so removals during counting leave the hash lists
						// unchanged.
						LinksInfo.AddRange((ArrayList)linksContainer[rect]);
					
						if (LinksInfo.Count > 1)
						{
							for (int j = 0; j < LinksInfo.Count; j++)
							{
								LinkInfo LInfoj = LinksInfo[j] as LinkInfo;
								ILink link = LInfoj._link;
								
								//for the link stored in j position
								//get all other links and combare them with LInfoj
								for (int o = 0; o < LinksInfo.Count; o++)
								{

									ILink comparedLink = (LinksInfo[o] as LinkInfo)._link;
									// Entries for the same link are never compared with each
									// other.
									if (o != j && comparedLink != link )
									{	
										for (int k = 0; k < comparedLink.Points.Count -1; k++)
										{
											Point p1 = comparedLink.Points[k];
											Point p2 = comparedLink.Points[k+1];
											
											Rect comparedRect = new Rect(
												Math.Min(p1.X,p2.X),
												Math.Min(p1.Y,p2.Y),
												Math.Max(Math.Abs(p2.X - p1.X),Constants.E),
												Math.Max(Math.Abs(p2.Y - p1.Y),Constants.E));

											if ( comparedRect.Height > Constants.E || comparedRect.Width > Constants.E) 
											{
												if(link.Intersects(comparedRect))
												{
													crossed++;
													LinksInfo.Remove(LInfoj);
													
													// Resetting j to -1 resumes at index 0, and the
													// partner loop ends with this link.
													j = -1;
													o = LinksInfo.Count;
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
			}

		}

		//counts the number of the crossings between the links and the infoArray in y direction 
		/// <param name="crossed">Number of links that cross the rect</param>
		private void CrossedY(		
			IGraph fGraph,
			out int crossed)
		{
			crossed = 0;

			// This mirrors CrossedX over the Y corridors.
			for (int iy = 0; iy < _addProp.LayoutTensor.YInfoTensor.Count; iy++)
			{
				foreach (Rect rect in (_addProp.LayoutTensor.YInfoTensor[iy] as InfoArray).InfoArrayList)
				{
					ArrayList LinksInfo = new ArrayList();

					if ( linksContainer.Contains(rect) ) 
					{
						LinksInfo.AddRange((ArrayList)linksContainer[rect]);
					
						if (LinksInfo.Count > 1)
						{
							for (int j = 0; j < LinksInfo.Count; j++)
							{
								LinkInfo LInfoj = LinksInfo[j] as LinkInfo;
								ILink link = LInfoj._link;
								
								//for the link stored in j position
								//get all other links and combare them with LInfoj
								for (int o = 0; o < LinksInfo.Count; o++)
								{
									ILink comparedLink = (LinksInfo[o] as LinkInfo)._link;
									if (o != j && comparedLink != link )
									{									
										for (int k = 0; k < comparedLink.Points.Count -1; k++)
										{
											Point p1 = comparedLink.Points[k];
											Point p2 = comparedLink.Points[k+1];
									
											Rect comparedRect = new Rect(
												Math.Min(p1.X,p2.X),
												Math.Min(p1.Y,p2.Y),
												Math.Max(Math.Abs(p2.X - p1.X),Constants.E),
												Math.Max(Math.Abs(p2.Y - p1.Y),Constants.E));
																						
											if ( comparedRect.Width > Constants.E || comparedRect.Height > Constants.E  ) 
											{
												if(link.Intersects(comparedRect))
												{
													LinksInfo.Remove(LInfoj);
													j = -1;
													o = LinksInfo.Count;
													crossed++;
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
			}
		}

		// splits the links so that they don't overlap horizontally
		private void SplitX(
			IGraph fGraph)
		{
			// For each link j in a corridor, any other link it intersects whose displacement
			// differs by at least 1 has its position swapped with j's. For example, 20 and 40
			// become 40 and 20. After a swap, j leaves the working copy and the scan restarts, so
			// every link can move at most once per call in each corridor.
			for (int ix = 0; ix < _addProp.LayoutTensor.XInfoTensor.Count; ix++)
			{
				foreach (Rect rect in (_addProp.LayoutTensor.XInfoTensor[ix] as InfoArray).InfoArrayList)
				{
					ArrayList LinksInfo = new ArrayList();

					if ( linksContainer.Contains(rect) ) 
					{
						LinksInfo.AddRange((ArrayList)linksContainer[rect]);
	
						if (LinksInfo.Count > 1)
						{
							double crdsOldX = 0;
							double crdsNewX = 0;

							bool flag = false;
							for (int j = 0; j < LinksInfo.Count; j++)
							{
								LinkInfo LInfoj = LinksInfo[j] as LinkInfo;
								ILink link = LInfoj._link;
								
								crdsOldX = LInfoj.GetDisplacement(rect,"X");
								flag = false;
								
								//for the link stored in j position
								//get all other links and combare them with LInfoj
								for (int l = 0; l < LinksInfo.Count; l++)
								{
									
									LinkInfo LInfoComparedInfo = LinksInfo[l] as LinkInfo;

									ILink comparedLink = LInfoComparedInfo._link;

									if (l != j && comparedLink != link )
									{
										for (int z = 0; z < comparedLink.Points.Count-1; z++)
										{
											Point pt1 = comparedLink.Points[z];
											Point pt2 = comparedLink.Points[z+1];
											
											Rect comparedSegment = RectangleOperations.Segment(pt1,pt2);

											// Segments whose extent is at most E on both axes are
											// skipped.
											if ( comparedSegment.Height > Constants.E || comparedSegment.Width > Constants.E  ) 
											{
												if( link.Intersects(comparedSegment) )
												{
													crdsNewX = LInfoComparedInfo.GetDisplacement(rect,"X");
											
												
													if ( crdsNewX != crdsOldX )
													{
														//set the distribution
														if (!(Math.Abs(crdsNewX - crdsOldX) < 1))
														{
																ChangeX(rect,LInfoj,crdsNewX);
																ChangeX(rect,LInfoComparedInfo,crdsOldX);
																// j now sits at the partner's old position, so any
																// further swap in this scan uses that value.
																crdsOldX = crdsNewX;
																flag = true;
		
														}
													}
												}
											}
										}
									}
								}

								if ( flag == true )
								{
									LinksInfo.Remove(LInfoj);
									j = -1;
								}
							}
						}
					}
				}
			}
		}

		// splits the links so that they don't overlap vertically
		private void SplitY(
			IGraph fGraph)
		{
			// Same swapping as SplitX on the Y axis, except that any difference in displacement
			// triggers a swap, with no one-unit threshold.
			for (int iy = 0; iy < _addProp.LayoutTensor.YInfoTensor.Count; iy++)
			{
				foreach (Rect rect in (_addProp.LayoutTensor.YInfoTensor[iy] as InfoArray).InfoArrayList)
				{
					ArrayList LinksInfo = new ArrayList();
					if ( linksContainer.Contains(rect) ) 
					{
						LinksInfo.AddRange((ArrayList)linksContainer[rect]);

						if (LinksInfo.Count > 1)
						{
							double crdsNewY = 0;
							double crdsOldY = 0;
							bool flag = false;
							for (int j = 0; j < LinksInfo.Count; j++)
							{
								LinkInfo LInfoj = LinksInfo[j] as LinkInfo;
								ILink link = LInfoj._link;
								
								crdsOldY = LInfoj.GetDisplacement(rect,"Y");
								flag = false;
								
								//for the link stored in y position
								//get all other links and combare them with LInfoj
								for (int y = 0; y < LinksInfo.Count; y++)
								{
									LinkInfo LInfoComparedInfo = LinksInfo[y] as LinkInfo;

									ILink comparedLink = LInfoComparedInfo._link;

									if (y != j && comparedLink != link)
									{	
										for (int k = 0; k < comparedLink.Points.Count-1; k++)
										{
											Point pt1 = comparedLink.Points[k];
											Point pt2 = comparedLink.Points[k+1];
								
											Rect comparedSegment = RectangleOperations.Segment(pt1,pt2);

											if ( comparedSegment.Height > Constants.E || comparedSegment.Width > Constants.E  ) 
											{
												if( link.Intersects(comparedSegment) )
												{
													crdsNewY = LInfoComparedInfo.GetDisplacement(rect,"Y");

													if( crdsNewY != crdsOldY  )
													{
																ChangeY(rect,LInfoj,crdsNewY);
														   		ChangeY(rect,LInfoComparedInfo,crdsOldY);
																crdsOldY = crdsNewY;
																flag = true;
													}
												}
											}
										}
									}
								}

								if ( flag == true )
								{
									LinksInfo.Remove(LInfoj);
									j = -1;
								}
								
							}
						}
					}
				}
			}
		}

		// change horizontally segment points
		/// <param name="x">Moving value.</param>
		private bool ChangeX(Rect rect,LinkInfo lInfo, double x)
		{
			// Single-side self-loops are never moved here, so the shape set for them during
			// spreading stays intact. In that case the method returns false.
			if ( lInfo.IsSingleSideReflexive ) 
				return false;
			
			int ic = lInfo.xFirst; 
			int ix = lInfo.xLast;

			bool isChanged = false;
			// Walks the index range from xFirst to xLast-1. It returns true when at least one
			// point was moved to x.
			if( lInfo._flag == "Right" )
			{
				for (int k = ic; k < ix; k++)
				{
					//test if the point is inside the rectangle
					Point pt = lInfo._link.Points[k];
					double oldX = pt.X;
					
					// For example, points at X 30, 30 and 50 with the first inside the corridor
					// give X values x, x and 50.
					if (RectangleOperations.ContainsPointF(rect,pt) )
					{
						// The following points of the run that share the old X are moved with it,
						// so the vertical run through the corridor stays vertical.
						for (int z = k; z < ix; z++)
						{
							pt = lInfo._link.Points[z];
							
							if(oldX == pt.X)
							{
								pt.X = x;
								lInfo._link.Points[z] = pt;
								isChanged = true;
							}
							else
								break;
						}
					}
				}
			}
			else
			{
				// Reverse entries walk the range backwards, and the run of equal X values extends
				// towards xFirst.
				for (int k = ix-1; k >= ic; k--)
				{
					Point pt = lInfo._link.Points[k];
					double oldX = pt.X;

					if (RectangleOperations.ContainsPointF(rect,pt) )
					{
						for (int z = k; z >= ic; z--) 
						{
							
							pt = lInfo._link.Points[z];
							
							if(oldX == pt.X)
							{
								pt.X = x;
								lInfo._link.Points[z] = pt;
								isChanged = true;
							}
							else
								break;
						}
					}
				}
			}


			return isChanged;
		}

		// change vertically segment points
		/// <param name="y">Moving value.</param>
		private bool ChangeY(Rect rect, LinkInfo lInfo, double y)
		{
			// This mirrors ChangeX on Y, but the inner walk does not stop at a point with a
			// different Y. It moves every point further in the range whose Y equals the old value.
			if ( lInfo.IsSingleSideReflexive ) 
				return false;

			int ic = lInfo.yFirst; 
			int ix = lInfo.yLast;

			bool isChanged = false;
			if( lInfo._flag == "Right")
			{
				for (int k = ic; k < ix; k++)
				{
					//test if the point is inside the rectangle
					Point pt = lInfo._link.Points[k];
					double oldY = pt.Y;

					if (RectangleOperations.ContainsPointF(rect,pt) )
					{
						for (int z = k; z < ix; z++)
						{
							pt = lInfo._link.Points[z];
							if(oldY == pt.Y)
							{
								pt.Y = y;
								lInfo._link.Points[z] = pt;
							
								isChanged = true;
							}
						}
					
					}
				}
			}
			else
			{
				for (int k = ix-1; k >= ic; k--)
				{
					Point pt = lInfo._link.Points[k];
					double oldY = pt.Y;

					if (RectangleOperations.ContainsPointF(rect,pt) )
					{
						for (int z = k; z >= ic; z--) 
						{
							pt = lInfo._link.Points[z];
						
							if(oldY == pt.Y)
							{
								pt.Y = y;
								lInfo._link.Points[z] = pt;
								isChanged = true;
							}
						}
					}
				}
			}

			return isChanged;
		}

		//fill the hash for links and rectangles that the x links cross
		private void FillRefineHashX(
			bool fixStartpts,
			IGraph fGraph)
		{
			// Each link adds at most one entry per X corridor: one for the first segment lying in
			// it according to ContainsSegment. The flag is Right when that segment runs downward
			// or stays level (pt1.Y <= pt2.Y), and Reverse otherwise.
			foreach (InfoArray IArray in _addProp.LayoutTensor.XInfoTensor)
			{
				foreach (Rect XRect in IArray.InfoArrayList)
				{
					//this foreach is for getting all the crossings beetween the edges
					//and the rects, not only those obatined after bending
					foreach (ILink link in fGraph.Links)
					{
						string flag = "";
						int first = 0;
						int last = link.Points.Count - 1;

						// With fixed start points the first and last segments are not tested. For
						// 5 points, only segments 1-2 and 2-3 are checked.
						if (fixStartpts)
						{
							first++;
							last--;
						}
										
						for (int i = first; i < last; i++)
						{
							Point pt1 = link.Points[i];
							Point pt2 = link.Points[i+1];

							Rect LinkRect = RectangleOperations.Segment(pt1,pt2);
 
							if ( LinkRect.Width > Constants.E || LinkRect.Height > Constants.E ) 
								if ( RectangleOperations.ContainsSegment(XRect,LinkRect) )
								{
									if( pt1.Y <= pt2.Y)
									{
										flag = "Right";
									}
									else
									{
										flag ="Reverse";
									}
	
									LinkInfo LInfo = new LinkInfo(link, flag);

										// If the segment at either end is not horizontal and the
										// link has more than two points, the index range narrows.
										// xFirst becomes 2 and xLast becomes size-2, so later
										// moves skip the points next to the nodes.
										if (fixStartpts)
										{
											int size = link.Points.Count;
											Point startPoint = link.Points[0];

											double vert = startPoint.Y;

											startPoint = link.Points[1];

											if ( vert != startPoint.Y && size > 2)
												LInfo.xFirst = 2;
									
											Point endPoint = link.Points[size-1];

											vert = endPoint.Y;

											endPoint = link.Points[size-2];
									
											if ( vert != endPoint.Y && size > 2 )
												LInfo.xLast = size - 2 ;
										}

									//fill the hash
									BendOperations.FillHash(linksContainer,XRect,LInfo);
									// Stopping at the first matching segment keeps the entry
									// unique for this link and corridor within one fill.
									break;
								}
						}
					}
				}
			}
		}

		//fill the hash for links and rectangles that the y links cross
		private void FillRefineHashY(
			bool fixStartpts,
			IGraph fGraph)
		{
			// This mirrors the X fill for Y corridors. The direction flag comes from X (Right when
			// pt1.X <= pt2.X), and the ends narrow when the end segments are not vertical.
			foreach (InfoArray IArray in _addProp.LayoutTensor.YInfoTensor)
			{
				foreach (Rect YRect in IArray.InfoArrayList)
				{
					//this foreach is for getting all the crossings beetween the edges
					//and the rects, not only those obatined after bending
					foreach ( ILink link in fGraph.Links)
					{
						string flag = "";
						
						int first = 0;
						int last = link.Points.Count - 1;

						if (fixStartpts)
						{
							first++;
							last--;
						}

						for (int i = first; i < last; i++)
						{
							Point pt1 = link.Points[i];
							Point pt2 = link.Points[i+1];

							Rect LinkRect = RectangleOperations.Segment(pt1,pt2);

							if ( LinkRect.Width > Constants.E || LinkRect.Height > Constants.E ) 
								if ( RectangleOperations.ContainsSegment(YRect,LinkRect) )
								{
									if( pt1.X <= pt2.X)
									{
										flag = "Right";
									}
									else
									{
										flag = "Reverse";
									}

									LinkInfo LInfo = new LinkInfo(link, flag);

									if (fixStartpts)
									{			
										int size = link.Points.Count;
										Point startPoint = link.Points[0];

										double horiz = startPoint.X;

										startPoint = link.Points[1];

										if ( horiz != startPoint.X && size > 2)
											LInfo.yFirst = 2;
										
										Point endPoint = link.Points[size-1];
										horiz = endPoint.X;

										endPoint = link.Points[size-2];
										if ( horiz != endPoint.X && size > 2 )
											LInfo.yLast = size - 2 ;
									}

									//fill the hash
									BendOperations.FillHash(linksContainer,YRect,LInfo);
									break;
								}
						}

					}
				}
			}
		}

		//set the nearest link point to node bounds
		private void SetNearestPoint( ILink link, bool hrzntl, bool strtPt )
		{
			// Picks the midpoint of the node side, of the pair chosen by hrzntl, that is nearer
			// the link's opposite end, and writes it as the chosen end point.
			INode n;
			Point p1, p2, p3;
			if (strtPt)
			{
				p1 = link.Points[0];
				n = link.Origin;
				p3 =link.Points[link.Points.Count-1];
			}
			else
			{
				p1 = link.Points[link.Points.Count-1];
				n = link.Destination;
				p3 =link.Points[0];
			}
			
			// Horizontal offers the left and right side midpoints; otherwise the bottom and top
			// side midpoints are offered.
			if (hrzntl)
			{
				p1 = new Point(n.Bounds.Left,n.Center.Y);
				p2 = new Point(n.Bounds.Right,n.Center.Y);
			}
			else
			{
				p1 = new Point(n.Center.X,n.Bounds.Bottom);
				p2 = new Point(n.Center.X,n.Bounds.Top);
			}

			// On a tie, the second candidate (right or top) is chosen. For example, a node
			// spanning 0..40 in X with the far end at (100,10) gets the right midpoint (40,10).
			if (PointOperations.PointsDistance(p3,p1) < PointOperations.PointsDistance(p3,p2))
				SetLinkPoint( p1, link, strtPt );
			else SetLinkPoint( p2, link, strtPt );
		}

		//change the link start point with the new point pt
		//each link and its new start or destination point is given with the function params
		private void SetLinkPoint( Point pt, ILink link, bool strtPt)
		{
			if (strtPt)
				link.Points[0] = pt;
			else
				link.Points[link.Points.Count - 1 ] = pt;
		}

		/// <summary>
		/// The second Arrange replaces this value on every call, so a value set from outside lasts
		/// only until the next arrangement.
		/// </summary>
		internal AdditionalGraphProperty AddtnlLayoutProperty
		{
			get{ return _addProp; }
			set{ _addProp = value; }
		}

		/// <summary>
		/// When true, the second Arrange skips bending and only distributes and splits the existing
		/// link points.
		/// </summary>
		internal bool SplitOnly
		{
			get { return _splitOnly; }
			set	{ _splitOnly = value; }
		}
	}
}
