/*
 * Lays out a diagram's nodes with one of three base layouts, then routes its links orthogonally
 * and spreads link segments that share a free corridor so they do not lie on top of each other.
 * RerouteLinks drives the work in order. It rebuilds the layout space from the nodes, trims the
 * per-node rectangle lists kept in runtime data, routes the links, and then maps each corridor
 * rectangle to the link segments inside it. The X and Y passes share that map, layoutInfoHt. They
 * first space segments evenly across each corridor and then swap the positions of crossing
 * segments over a few bounded rounds. The corridors come from the LayoutSpace built inside
 * RerouteLinks, so every pass depends on that call having set _layoutProp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IxvoTran.Diagramming.Layout;
using IxvoTran.Layout;
using Layouts = IxvoTran.Diagramming.Layout;

using Orientations = IxvoTran.Diagramming.Orientation;

/// <summary>
/// Keeps state between calls: the node collection and layout space built by RerouteLinks, and the
/// segment map rebuilt during each call. A new instance routes links as well unless SplitOnly is
/// set.
/// </summary>
internal class GraphLayoutHelper
{
	/// <summary>
	/// When true, RerouteLinks skips routing the links but still runs the node and corridor passes.
	/// </summary>
	private bool _splitOnly;

	private Random _random;

	/// <summary>
	/// Free-space model built by RerouteLinks; its X and Y tensors list the corridor rectangles
	/// that the spacing passes walk. It is null until the first RerouteLinks call.
	/// </summary>
	private LayoutSpace _layoutProp;

	/// <summary>
	/// Created once in the constructor and only added to in RerouteLinks, so nodes from earlier
	/// calls stay in it.
	/// </summary>
	private LayoutNodeCollection _graph;

	/// <summary>
	/// Maps a corridor rectangle to an ArrayList of SegmentInfo entries for links with a segment
	/// inside it; the X and Y builders both add to this one map. RectangleF is a value type, so
	/// equal rectangles share a key.
	/// </summary>
	private Hashtable layoutInfoHt = new Hashtable();

	public GraphLayoutHelper()
	{
		_random = new Random();
		_graph = new LayoutNodeCollection();
		_splitOnly = false;
	}

	/// <summary>
	/// Applies the base layout chosen by layoutType; each branch copies distances and margins from
	/// options into the settings its layouter takes. The Cascading branch uses diagram.Nodes[0] as
	/// the tree root, so it needs at least one node. The method returns true in every case,
	/// including a layout type that matches no branch.
	/// </summary>
	public bool ApplyBaseLayout(IGraph diagram, LayeredLayoutSettings options, IxvoTran.Layout.BaseLayout layoutType, ProgressCallback progress, bool interactive)
	{
		if (IxvoTran.Layout.BaseLayout.Cascading == layoutType)
		{
			TreeLayouter cascadeLayout = new TreeLayouter();
			TreeLayoutSettings cascadeLayPara = new TreeLayoutSettings();
			cascadeLayPara.LevelDistance = options.LayerDistance;
			cascadeLayPara.NodeDistance = options.NodeDistance;
			ILayoutNode rootNode = diagram.Nodes[0];
			cascadeLayout.TryPlace(rootNode, cascadeLayPara);
		}

		if (IxvoTran.Layout.BaseLayout.Grid == layoutType)
		{
			GridLayout3 gridLayout = new GridLayout3();
			GridLayoutSettings gridLayPara = new GridLayoutSettings(1, options.GridSize, options.Margins);
			gridLayPara.RandomSeed = options.RandomSeed;
			gridLayout.Arrange(diagram, gridLayPara);
		}

		if (IxvoTran.Layout.BaseLayout.Layered == layoutType)
		{
			LayeredLayoutSolver treeLayout = new LayeredLayoutSolver();
			HierarchicalLayoutSettings treeLayPara = new HierarchicalLayoutSettings(options.GraphOrientation, options.LayerDistance, options.NodeDistance, options.Margins);
			treeLayPara.Direction = options.GraphDirection;
			treeLayout.Layout(diagram, treeLayPara);
		}

		return true;
	}

	/// <summary>
	/// Routes every link and then untangles segments that share a corridor. doLayout is passed on
	/// as the split-obstacle flag, which also makes the segment map leave out the first and last
	/// segment of each link. The method returns true in every case.
	/// </summary>
	public bool RerouteLinks(IGraph diagram, LayeredLayoutSettings options, IxvoTran.Layout.BaseLayout layoutType, bool doLayout, IxvoTran.Layout.RoutingOptions routingOpt, LinkAction notifyOnLink)
	{
		// Runtime data keys cleared from every node before the layout space is rebuilt, so each
		// call starts from fresh node data.
		string[] keys = new string[]
		{
			StringDecoder.Lookup(34532), StringDecoder.Lookup(34493), StringDecoder.Lookup(34486), StringDecoder.Lookup(34470), StringDecoder.Lookup(34441), StringDecoder.Lookup(34399), StringDecoder.Lookup(34387), StringDecoder.Lookup(34377), StringDecoder.Lookup(34372), StringDecoder.Lookup(34357)
		};

		// Keys of the per-node rectangle lists that are filtered and merged below; each one is
		// also among the cleared keys.
		string[] ltpkeys = new string[]
		{
			StringDecoder.Lookup(34387), StringDecoder.Lookup(34493), StringDecoder.Lookup(34470), StringDecoder.Lookup(34441), StringDecoder.Lookup(34399)
		};

		foreach (ILayoutNode node in diagram.Nodes)
		{
			_graph.AddNode(node);

			for (int i = 0; i < keys.Length; i++)
			{
				node.RuntimeData.Remove(keys[i]);
			}
		}

		// Built from every node gathered so far. It supplies the corridor rectangles, the current
		// area and the empty spaces used by the rest of this method.
		_layoutProp = new LayoutSpace(_graph, options.Margins);
		foreach (ILayoutNode node in _graph)
		{
			// Collects the distinct rectangles kept under every key for this node.
			ArrayList routerInfo = new ArrayList();
			for (int i = 0; i < ltpkeys.Length; i++)
			{
				// The removal loop above clears these same keys, so any list found here was
				// written after that loop.
				if (node.RuntimeData.Contains(ltpkeys[i]))
				{
					ArrayList pointlist = new ArrayList();
					pointlist.AddRange((ArrayList)node.RuntimeData[ltpkeys[i]]);
					// With doLayout, a rectangle is kept only when it holds a point where one of
					// the node's links leaves or enters the node.
					if (doLayout)
					{
						ArrayList mainpath = new ArrayList();
						ArrayList mainpath1 = new ArrayList();
						// Points from ordinary links go to mainpath, and points from self-loops go
						// to mainpath1.
						foreach (ILayoutLink link in node.InLinks)
						{
							PointF interestedPoint = GetInterestedPoint(link, false);
							if (link.Origin != link.Destination)
							{
								mainpath.Add(interestedPoint);
							}
							else
							{
								mainpath1.Add(interestedPoint);
							}
						}

						foreach (ILayoutLink link in node.OutLinks)
						{
							PointF interestedPoint = GetInterestedPoint(link, true);
							if (link.Origin != link.Destination)
							{
								mainpath.Add(interestedPoint);
							}
							else
							{
								mainpath1.Add(interestedPoint);
							}
						}

						bool shouldKeep = false;
						bool isCycle = false;
						// Rectangles are removed from this clone, so the list being iterated does
						// not change.
						ArrayList x = (ArrayList)pointlist.Clone();
						// A node whose only links are self-loops is judged by the self-loop points
						// alone.
						if (mainpath.Count == 0)
						{
							mainpath = mainpath1;
							isCycle = true;
						}

						// A rectangle survives when the inner loop breaks on a main point inside
						// it. For a point outside it, the self-loop check sets shouldKeep, but the
						// next point resets it, so that check decides only for the last main
						// point. With no points at all, every rectangle is dropped.
						foreach (RectangleF rectangle in pointlist)
						{
							foreach (PointF point in mainpath)
							{
								shouldKeep = false;
								if (!isCycle && !RectGeometry.RectContainsPointTolerant(rectangle, point))
								{
									foreach (PointF point2 in mainpath1)
									{
										if (RectGeometry.RectContainsPointTolerant(rectangle, point2))
										{
											shouldKeep = true;
											break;
										}
									}

									continue;
								}

								if (RectGeometry.RectContainsPointTolerant(rectangle, point))
								{
									shouldKeep = true;
									break;
								}
							}

							if (!shouldKeep)
							{
								x.Remove(rectangle);
							}
						}

						// When no rectangle survives, the key is removed and the loop moves on to
						// the next key.
						if (x.Count == 0)
						{
							node.RuntimeData.Remove(ltpkeys[i]);
							pointlist = new ArrayList();
							continue;
						}

						pointlist = x;
						RuntimeDataAccess.TrySetRuntimeData(node, ltpkeys[i], pointlist);
					}

					if (pointlist.Count > 0)
					{
						// Kept lists are also stored under a prefixed copy of their key.
						RuntimeDataAccess.TrySetRuntimeData(node, StringDecoder.Lookup(34337) + ltpkeys[i], pointlist);
					}

					foreach (RectangleF r in pointlist)
					{
						if (!routerInfo.Contains(r))
						{
							routerInfo.Add(r);
						}
					}
				}
			}

			// The merged list and a separate clone are stored under two keys, so changing one list
			// leaves the other as it was.
			if (routerInfo.Count > 0)
			{
				RuntimeDataAccess.TrySetRuntimeData(node, StringDecoder.Lookup(34387), routerInfo);
				RuntimeDataAccess.TrySetRuntimeData(node, StringDecoder.Lookup(34532), (ArrayList)routerInfo.Clone());
			}
		}

		if (!_splitOnly)
		{
			// Links are routed in the order of diagram.Links, and notifyOnLink is called before
			// each link's route is computed.
			foreach (ILayoutLink link in diagram.Links)
			{
				notifyOnLink?.Invoke(link);

				Routing(doLayout, options.StartOrientation, options.EndOrientation, routingOpt, link, _layoutProp.AllEmptySpaces);
			}
		}

		// The area is grown to the union of the document bounds and the current area. Corridor
		// rectangles must be stretched before the segment map is built below, because that map is
		// keyed by rectangle value.
		RectangleF totalBounds = diagram.GetDocRect(true);
		PointF begin = new PointF(Math.Min(totalBounds.X, _layoutProp.CurrentArea.X), Math.Min(totalBounds.Y, _layoutProp.CurrentArea.Y));
		PointF end = new PointF(Math.Max(totalBounds.Right, _layoutProp.CurrentArea.Right), Math.Max(totalBounds.Bottom, _layoutProp.CurrentArea.Bottom));
		RectangleF newRectangle = RectGeometry.RectFromPoints(begin, end);
		if (newRectangle != _layoutProp.CurrentArea && newRectangle.Contains(_layoutProp.CurrentArea))
		{
			RestoreArea(newRectangle, _layoutProp.CurrentArea);
		}

		// The map is built, segments are spaced evenly, and then the map is built again, because
		// moved points can change which rectangles contain which segments.
		layoutInfoHt = new Hashtable();
		InitPointListForX(doLayout, diagram);
		InitPointListForY(doLayout, diagram);
		AdjustHeadXForZeroDistance(diagram);
		AdjustHeadYForZeroDistance(diagram);
		layoutInfoHt = new Hashtable();
		InitPointListForX(doLayout, diagram);
		InitPointListForY(doLayout, diagram);
		// Each pass reports how many entries it found crossing another link in the same corridor.
		RemoveDuplicateHeadTailForY(diagram, out var invalidHeadTailForY);
		RemoveDuplicateHeadTailForX(diagram, out var invalidHeadTailForX);
		int invalidHeadTail = invalidHeadTailForX + invalidHeadTailForY;
		int prevInvalidHeadTail = invalidHeadTail;
		AdjustHeadXForNonZeroDistance(diagram);
		AdjustHeadYForNonZeroDistance(diagram);
		invalidHeadTail = invalidHeadTailForX + invalidHeadTailForY;
		int infiniteLoopCounter = 0;
		// While crossings remain, they are counted again. A drop triggers another swap pass, Y
		// first on odd rounds and X first on even ones. An unchanged count gets one last X-then-Y
		// pass, and a rise stops at once. The counter caps this at five rounds. Example: counts of
		// 6 and then 4 run a Y-then-X pass; a second 4 runs X then Y and stops.
		while (invalidHeadTail > 0)
		{
			infiniteLoopCounter++;
			RemoveDuplicateHeadTailForY(diagram, out invalidHeadTailForY);
			RemoveDuplicateHeadTailForX(diagram, out invalidHeadTailForX);
			prevInvalidHeadTail = invalidHeadTail;
			invalidHeadTail = invalidHeadTailForX + invalidHeadTailForY;
			if (invalidHeadTail < prevInvalidHeadTail)
			{
				if (infiniteLoopCounter % 2 != 0)
				{
					AdjustHeadYForNonZeroDistance(diagram);
					AdjustHeadXForNonZeroDistance(diagram);
				}
				else
				{
					AdjustHeadXForNonZeroDistance(diagram);
					AdjustHeadYForNonZeroDistance(diagram);
				}
			}
			else
			{
				if (invalidHeadTail != prevInvalidHeadTail)
				{
					break;
				}

				AdjustHeadXForNonZeroDistance(diagram);
				AdjustHeadYForNonZeroDistance(diagram);
				break;
			}

			if (infiniteLoopCounter > 4)
			{
				break;
			}
		}

		return true;
	}

	/// <summary>
	/// Finds a point just outside the node at one end of the link, walking from the origin for
	/// isStart and from the destination otherwise. The first point outside the node's bounds is
	/// returned; for a point inside, its perpendicular offset is returned if that lands outside.
	/// Example: p1 (0,0) and p2 (10,0) give m = 5, half the segment length.
	/// </summary>
	private PointF GetInterestedPoint(ILayoutLink link, bool isStart)
	{
		ILayoutNode node;
		if (isStart)
		{
			node = link.Origin;
		}
		else
		{
			node = link.Destination;
		}

		PointList points = link.Points;
		// A two-point link gets a midpoint inserted, and the list is written back, so the link
		// itself gains a point.
		if (points.Count == 2)
		{
			PointMath.InsertMidPoint(points);
			link.Points = points;
		}

		float m;
		if (isStart)
		{
			for (int i = 0; i < points.Count - 1; i++)
			{
				PointF p1 = points[i];
				PointF p2 = points[i + 1];
				PointF midPoint = PointMath.MidPoint(p1, p2);
				m = PointMath.Distance2D(p1, midPoint);
				PointF otherPoint = PointMath.OffsetPointPerpendicular(p1, p2, m, isStart);
				if (node.Bounds.Contains(p1))
				{
					if (!node.Bounds.Contains(otherPoint))
					{
						return otherPoint;
					}
				}
				else
				{
					return p1;
				}
			}
		}

		if (!isStart)
		{
			// The loop walks back to the segment from points[1] to points[0]. If nothing
			// qualifies, points[0] is returned.
			for (int j = points.Count - 1; j > 0; j--)
			{
				PointF p1 = points[j];
				PointF p2 = points[j - 1];
				PointF midPoint = PointMath.MidPoint(p1, p2);
				m = PointMath.Distance2D(p1, midPoint);
				PointF otherPoint = PointMath.OffsetPointPerpendicular(p1, p2, m, isStart);
				if (node.Bounds.Contains(p1))
				{
					if (!node.Bounds.Contains(otherPoint))
					{
						return otherPoint;
					}
				}
				else
				{
					return p1;
				}
			}
		}

		// When the start-side walk finds nothing, points[0] is returned as well.
		return points[0];
	}

	/// <summary>
	/// Stretches every corridor rectangle in both tensors that lies on an edge of the current area
	/// out to the enlarged bounds. The enlarged bounds are passed first, so inside ModifyRec they
	/// arrive as newRec and the current area arrives as oldRec.
	/// </summary>
	private void RestoreArea(RectangleF oldRec, RectangleF newRec)
	{
		for (int i = 0; i < _layoutProp.LayoutTensor.XInfoTensor.Count; i++)
		{
			TensorInfo infoArray2 = _layoutProp.LayoutTensor.XInfoTensor[i] as TensorInfo;
			for (int num = 0; num < infoArray2.InfoArrayList.Count; num++)
			{
				infoArray2.InfoArrayList[num] = ModifyRec((RectangleF)infoArray2.InfoArrayList[num], oldRec, newRec);
			}
		}

		for (int i = 0; i < _layoutProp.LayoutTensor.YInfoTensor.Count; i++)
		{
			TensorInfo infoArray2 = _layoutProp.LayoutTensor.YInfoTensor[i] as TensorInfo;
			for (int j = 0; j < infoArray2.InfoArrayList.Count; j++)
			{
				infoArray2.InfoArrayList[j] = ModifyRec((RectangleF)infoArray2.InfoArrayList[j], oldRec, newRec);
			}
		}
	}

	/// <summary>
	/// Each edge of rec within twice Epsilon of the matching edge of oldRec moves to newRec's edge,
	/// and the opposite edge stays put. Example: oldRec (0,0,100,100), newRec (-20,0,120,100) and
	/// rec (0,10,30,20) give X = -20 and width 50, so Right stays at 30.
	/// </summary>
	private RectangleF ModifyRec(RectangleF rec, RectangleF newRec, RectangleF oldRec)
	{
		PointF newLoc = new PointF(rec.X, rec.Y);
		SizeF newSize = new SizeF(rec.Width, rec.Height);
		if (Math.Abs(rec.Y - oldRec.Y) <= Constants2.Epsilon * 2f)
		{
			newLoc.Y = newRec.Y;
			newSize.Height = rec.Bottom - newLoc.Y;
		}

		if (Math.Abs(rec.Bottom - oldRec.Bottom) <= Constants2.Epsilon * 2f)
		{
			newSize.Height = newRec.Bottom - newLoc.Y;
		}

		if (Math.Abs(rec.X - oldRec.X) <= Constants2.Epsilon * 2f)
		{
			newLoc.X = newRec.X;
			newSize.Width = rec.Right - newLoc.X;
		}

		if (Math.Abs(rec.Right - oldRec.Right) <= Constants2.Epsilon * 2f)
		{
			newSize.Width = newRec.Right - newLoc.X;
		}

		return new RectangleF(newLoc, newSize);
	}

	/// <summary>
	/// Tries only the direct orthogonal route, with automatic orientation at both ends, and ignores
	/// whether it succeeded.
	/// </summary>
	private void DummyRouting(bool splitObstacle, ILayoutLink link)
	{
		OrthogonalRouter2.TryRouteDirect(splitObstacle, Orientations.Auto, Orientations.Auto, link);
	}

	/// <summary>
	/// Routes one link with the grid size lowered for the call and restored before returning. The
	/// direct route is tried first. If it fails, the ends may be moved to node sides, a route is
	/// built from the points, and routing around obstacles is the last resort.
	/// </summary>
	private void Routing(bool splitObstacle, Orientations inOrientation, Orientations outOrientation, IxvoTran.Layout.RoutingOptions routingOpt, ILayoutLink link, ArrayList extraEmptySpcae)
	{
		float bkupGridSize = routingOpt.GridSize;
		// Example: a grid size of 20 and a minimum node distance of 12 give a grid of 12 while
		// this link is routed.
		float newGridSize = Math.Min((float)_layoutProp.MinNodeDistance, bkupGridSize);
		routingOpt.GridSize = newGridSize;
		if (!OrthogonalRouter2.TryRouteDirect(splitObstacle, inOrientation, outOrientation, link))
		{
			// Without obstacle splitting, each end that has a fixed orientation is moved to the
			// nearer side midpoint of its node.
			if (!splitObstacle)
			{
				if (inOrientation == Orientations.Horizontal)
				{
					AdjustPointForDummy(link, rowDirection: true, inLink: true);
				}

				if (inOrientation == Orientations.Vertical)
				{
					AdjustPointForDummy(link, rowDirection: false, inLink: true);
				}

				if (outOrientation == Orientations.Horizontal)
				{
					AdjustPointForDummy(link, rowDirection: true, inLink: false);
				}

				if (outOrientation == Orientations.Vertical)
				{
					AdjustPointForDummy(link, rowDirection: false, inLink: false);
				}
			}

			ArrayList originPointList = new ArrayList();
			originPointList.AddRange((ICollection)link.Points);
			// BuildRoute is given at least three points.
			if (originPointList.Count <= 2)
			{
				PointMath.InsertMidPoint(originPointList);
			}

			link.SetPoints(originPointList);
			PointList encapPoints = RouteFinder.BuildRoute(link);
			// A null result means BuildRoute found no route, so routing around obstacles through
			// the given empty spaces takes over.
			if (encapPoints == null)
			{
				ArrayList result = new ArrayList();
				OrthogonalRouter2.RouteAroundObstacles(splitObstacle, link, extraEmptySpcae, out result);
			}
			else
			{
				ArrayList cloneEncapPoints = new ArrayList();
				cloneEncapPoints.AddRange((ICollection)encapPoints);
				link.SetPoints(cloneEncapPoints);
			}
		}
		else
		{
			Layouts.Layout.UpdateLink(link, true);
		}

		routingOpt.GridSize = bkupGridSize;
	}

	/// <summary>
	/// Spaces the entries of each shared X corridor evenly across its width: with n entries, dis =
	/// width/(n+1) and entry j goes to X + (j+1)*dis. Example: a width of 40 and three entries give
	/// offsets 10, 20 and 30. Only points inside the rectangle and within the entry's index range
	/// move.
	/// </summary>
	private bool AdjustHeadXForZeroDistance(IGraph diagram)
	{
		for (int i = 0; i < _layoutProp.LayoutTensor.XInfoTensor.Count; i++)
		{
			IEnumerator iter3 = (_layoutProp.LayoutTensor.XInfoTensor[i] as TensorInfo).InfoArrayList.GetEnumerator();
			while (iter3.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter3.Current;
				ArrayList v = new ArrayList();
				if (!layoutInfoHt.Contains(emblish))
				{
					continue;
				}

				v = (ArrayList)layoutInfoHt[emblish];
				if (v.Count <= 1)
				{
					continue;
				}

				float dis = emblish.Width / (v.Count + 1);
				for (int j = 0; j < v.Count; j++)
				{
					ILayoutLink link = (v[j] as SegmentInfo)._link;
					int begIdx = (v[j] as SegmentInfo)._begIdxX;
					int endIdx = (v[j] as SegmentInfo)._endIdxX;
					// Self-loops of certain layout types are scaled as a whole into a band 0.9*dis
					// wide around their slot, which keeps their shape. Example: X 0, dis 10 and j
					// 0 give a band from 5.5 to 14.5.
					if (link.Origin == link.Destination && (v[j] as SegmentInfo)._isCycle && ((v[j] as SegmentInfo)._layoutType == StringDecoder.Lookup(33909) || (v[j] as SegmentInfo)._layoutType == StringDecoder.Lookup(33901)))
					{
						float minX = float.MaxValue;
						float maxX = float.MinValue;
						foreach (PointF item in link.Points)
						{
							minX = Math.Min(item.X, minX);
							maxX = Math.Max(item.X, maxX);
						}

						// A loop with no X extent is left alone, which also avoids dividing by
						// zero below.
						if (minX == maxX)
						{
							continue;
						}

						float lowerX = emblish.X + (j + 1) * dis - dis * 0.45f;
						float upperX = emblish.X + (j + 1) * dis + dis * 0.45f;
						for (int k = 0; k < link.Points.Count; k++)
						{
							PointF point = link.Points[k];
							point.X = lowerX + (upperX - lowerX) * (point.X - minX) / (maxX - minX);
							link.Points[k] = point;
						}

						continue;
					}

					// The entry type sets the scan direction, forward from begIdx or backward from
					// endIdx-1; every point inside the rectangle gets the same slot.
					if ((v[j] as SegmentInfo)._type == StringDecoder.Lookup(33872))
					{
						for (int k = begIdx; k < endIdx; k++)
						{
							PointF point = link.Points[k];
							if (RectGeometry.RectContainsPointTolerant(emblish, point))
							{
								point.X = emblish.X + (j + 1) * dis;
								(v[j] as SegmentInfo)._link.Points[k] = point;
							}
						}

						continue;
					}

					for (int k = endIdx - 1; k >= begIdx; k--)
					{
						PointF point = link.Points[k];
						if (RectGeometry.RectContainsPointTolerant(emblish, point))
						{
							point.X = emblish.X + (j + 1) * dis;
							(v[j] as SegmentInfo)._link.Points[k] = point;
						}
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Same spacing as the X pass, but along Y, using the corridor height and the Y index range.
	/// </summary>
	private bool AdjustHeadYForZeroDistance(IGraph diagram)
	{
		for (int i = 0; i < _layoutProp.LayoutTensor.YInfoTensor.Count; i++)
		{
			IEnumerator iter3 = (_layoutProp.LayoutTensor.YInfoTensor[i] as TensorInfo).InfoArrayList.GetEnumerator();
			while (iter3.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter3.Current;
				ArrayList v = new ArrayList();
				if (!layoutInfoHt.Contains(emblish))
				{
					continue;
				}

				v = (ArrayList)layoutInfoHt[emblish];
				if (v.Count <= 1)
				{
					continue;
				}

				float dis = emblish.Height / (v.Count + 1);
				for (int j = 0; j < v.Count; j++)
				{
					ILayoutLink link = (v[j] as SegmentInfo)._link;
					int begIdx = (v[j] as SegmentInfo)._begIdxY;
					int endIdx = (v[j] as SegmentInfo)._endIdxY;
					if (link.Origin == link.Destination && (v[j] as SegmentInfo)._isCycle && ((v[j] as SegmentInfo)._layoutType == StringDecoder.Lookup(34285) || (v[j] as SegmentInfo)._layoutType == StringDecoder.Lookup(34278)))
					{
						float minY = float.MaxValue;
						float maxY = float.MinValue;
						foreach (PointF item in link.Points)
						{
							minY = Math.Min(item.Y, minY);
							maxY = Math.Max(item.Y, maxY);
						}

						if (minY == maxY)
						{
							continue;
						}

						float lowerY = emblish.Y + (j + 1) * dis - dis * 0.45f;
						float upperY = emblish.Y + (j + 1) * dis + dis * 0.45f;
						for (int k = 0; k < link.Points.Count; k++)
						{
							PointF point = link.Points[k];
							point.Y = lowerY + (upperY - lowerY) * (point.Y - minY) / (maxY - minY);
							link.Points[k] = point;
						}

						continue;
					}

					if ((v[j] as SegmentInfo)._type == StringDecoder.Lookup(34278))
					{
						for (int k = begIdx; k < endIdx; k++)
						{
							PointF point = link.Points[k];
							if (RectGeometry.RectContainsPointTolerant(emblish, point))
							{
								point.Y = emblish.Y + (j + 1) * dis;
								(v[j] as SegmentInfo)._link.Points[k] = point;
							}
						}

						continue;
					}

					for (int k = endIdx - 1; k >= begIdx; k--)
					{
						PointF point = link.Points[k];
						if (RectGeometry.RectContainsPointTolerant(emblish, point))
						{
							point.Y = emblish.Y + (j + 1) * dis;
							(v[j] as SegmentInfo)._link.Points[k] = point;
						}
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Counts entries in X corridors whose link crosses a segment of another link in the same
	/// corridor; each entry is counted at most once. Zero-length segments of the other link are
	/// skipped. count is not reset between corridors, so it totals all of them.
	/// </summary>
	private void RemoveDuplicateHeadTailForX(IGraph diagram, out int count)
	{
		count = 0;
		for (int i = 0; i < _layoutProp.LayoutTensor.XInfoTensor.Count; i++)
		{
			IEnumerator iter3 = (_layoutProp.LayoutTensor.XInfoTensor[i] as TensorInfo).InfoArrayList.GetEnumerator();
			while (iter3.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter3.Current;
				ArrayList v = new ArrayList();
				if (!layoutInfoHt.Contains(emblish))
				{
					continue;
				}

				v.AddRange((ArrayList)layoutInfoHt[emblish]);
				if (v.Count <= 1)
				{
					continue;
				}

				for (int j = 0; j < v.Count; j++)
				{
					SegmentInfo infoj = v[j] as SegmentInfo;
					ILayoutLink linkj = infoj._link;
					for (int k = 0; k < v.Count; k++)
					{
						ILayoutLink linkk = (v[k] as SegmentInfo)._link;
						if (k == j || linkk == linkj)
						{
							continue;
						}

						for (int m = 0; m < linkk.Points.Count - 1; m++)
						{
							PointF pointk1 = linkk.Points[m];
							PointF pointk2 = linkk.Points[m + 1];
							// The bounding box is widened to at least Epsilon in each dimension,
							// so a straight segment still has area for Intersects.
							RectangleF newRec2 = new RectangleF(Math.Min(pointk1.X, pointk2.X), Math.Min(pointk1.Y, pointk2.Y), Math.Max(Math.Abs(pointk2.X - pointk1.X), Constants2.Epsilon), Math.Max(Math.Abs(pointk2.Y - pointk1.Y), Constants2.Epsilon));
							if (newRec2.Height <= Constants2.Epsilon && newRec2.Width <= Constants2.Epsilon)
							{
								continue;
							}

							// Each time linkj crosses another segment in the same corridor, the
							// count goes up and linkj is dropped from the local copy. Restarting
							// at index 0 rescans the shortened list. Only the copy in v shrinks;
							// layoutInfoHt keeps every entry.
							if (linkj.Intersects(newRec2))
							{
								count++;
								v.Remove(infoj);
								j = -1;
								k = v.Count;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Y counterpart of RemoveDuplicateHeadTailForX over the Y corridors; it also shrinks only its
	/// local copy of each list.
	/// </summary>
	private void RemoveDuplicateHeadTailForY(IGraph diagram, out int count)
	{
		count = 0;
		for (int i = 0; i < _layoutProp.LayoutTensor.YInfoTensor.Count; i++)
		{
			IEnumerator iter3 = (_layoutProp.LayoutTensor.YInfoTensor[i] as TensorInfo).InfoArrayList.GetEnumerator();
			while (iter3.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter3.Current;
				ArrayList v = new ArrayList();
				if (!layoutInfoHt.Contains(emblish))
				{
					continue;
				}

				v.AddRange((ArrayList)layoutInfoHt[emblish]);
				if (v.Count <= 1)
				{
					continue;
				}

				for (int j = 0; j < v.Count; j++)
				{
					SegmentInfo infoj = v[j] as SegmentInfo;
					ILayoutLink linkj = infoj._link;
					for (int k = 0; k < v.Count; k++)
					{
						ILayoutLink linkk = (v[k] as SegmentInfo)._link;
						if (k == j || linkk == linkj)
						{
							continue;
						}

						for (int m = 0; m < linkk.Points.Count - 1; m++)
						{
							PointF pointk1 = linkk.Points[m];
							PointF pointk2 = linkk.Points[m + 1];
							RectangleF newRec2 = new RectangleF(Math.Min(pointk1.X, pointk2.X), Math.Min(pointk1.Y, pointk2.Y), Math.Max(Math.Abs(pointk2.X - pointk1.X), Constants2.Epsilon), Math.Max(Math.Abs(pointk2.Y - pointk1.Y), Constants2.Epsilon));
							if (newRec2.Width <= Constants2.Epsilon && newRec2.Height <= Constants2.Epsilon)
							{
								continue;
							}

							if (linkj.Intersects(newRec2))
							{
								v.Remove(infoj);
								j = -1;
								k = v.Count;
								count++;
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// In each X corridor, when one link crosses a segment of another, their head positions from
	/// GetHeadDistance are exchanged through ModifyEmblishFixedPointForX, if they differ by at
	/// least 1. The link is then dropped from the local copy and the scan restarts, which ends
	/// because the copy keeps shrinking.
	/// </summary>
	private void AdjustHeadXForNonZeroDistance(IGraph diagram)
	{
		for (int i = 0; i < _layoutProp.LayoutTensor.XInfoTensor.Count; i++)
		{
			IEnumerator iter3 = (_layoutProp.LayoutTensor.XInfoTensor[i] as TensorInfo).InfoArrayList.GetEnumerator();
			while (iter3.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter3.Current;
				ArrayList v = new ArrayList();
				if (!layoutInfoHt.Contains(emblish))
				{
					continue;
				}

				v.AddRange((ArrayList)layoutInfoHt[emblish]);
				if (v.Count <= 1)
				{
					continue;
				}

				float prevHeadX = 0f;
				float lowerX = 0f;
				bool needRemove = false;
				for (int j = 0; j < v.Count; j++)
				{
					SegmentInfo clJ = v[j] as SegmentInfo;
					ILayoutLink linkj = clJ._link;
					prevHeadX = clJ.GetHeadDistance(emblish, StringDecoder.Lookup(34207));
					needRemove = false;
					for (int k = 0; k < v.Count; k++)
					{
						SegmentInfo clK = v[k] as SegmentInfo;
						ILayoutLink linkk = clK._link;
						if (k != j && linkk != linkj)
						{
							for (int m = 0; m < linkk.Points.Count - 1; m++)
							{
								PointF pointk = linkk.Points[m];
								PointF pointk2 = linkk.Points[m + 1];
								RectangleF newRec4 = RectGeometry.RectFromPoints(pointk, pointk2);
								if (newRec4.Height <= Constants2.Epsilon && newRec4.Width <= Constants2.Epsilon)
								{
									continue;
								}

								if (linkj.Intersects(newRec4))
								{
									lowerX = clK.GetHeadDistance(emblish, StringDecoder.Lookup(34207));
									if (lowerX != prevHeadX && Math.Abs(lowerX - prevHeadX) >= 1f)
									{
										ModifyEmblishFixedPointForX(emblish, clJ, lowerX);
										ModifyEmblishFixedPointForX(emblish, clK, prevHeadX);
										// Later crossings for the same link compare against the
										// position it was just given.
										prevHeadX = lowerX;
										needRemove = true;
									}
								}
							}
						}
					}

					if (needRemove)
					{
						v.Remove(clJ);
						j = -1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Y counterpart of the X exchange; here any difference in head position triggers an exchange,
	/// with no minimum gap.
	/// </summary>
	private void AdjustHeadYForNonZeroDistance(IGraph diagram)
	{
		for (int i = 0; i < _layoutProp.LayoutTensor.YInfoTensor.Count; i++)
		{
			IEnumerator iter3 = (_layoutProp.LayoutTensor.YInfoTensor[i] as TensorInfo).InfoArrayList.GetEnumerator();
			while (iter3.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter3.Current;
				ArrayList v = new ArrayList();
				if (!layoutInfoHt.Contains(emblish))
				{
					continue;
				}

				v.AddRange((ArrayList)layoutInfoHt[emblish]);
				if (v.Count <= 1)
				{
					continue;
				}

				float prevHeadY = 0f;
				float lowerY = 0f;
				bool needRemove = false;
				for (int j = 0; j < v.Count; j++)
				{
					SegmentInfo clJ = v[j] as SegmentInfo;
					ILayoutLink linkj = clJ._link;
					prevHeadY = clJ.GetHeadDistance(emblish, StringDecoder.Lookup(34166));
					needRemove = false;
					for (int k = 0; k < v.Count; k++)
					{
						SegmentInfo clK = v[k] as SegmentInfo;
						ILayoutLink linkk = clK._link;
						if (k != j && linkk != linkj)
						{
							for (int m = 0; m < linkk.Points.Count - 1; m++)
							{
								PointF pointk = linkk.Points[m];
								PointF pointk2 = linkk.Points[m + 1];
								RectangleF newRec4 = RectGeometry.RectFromPoints(pointk, pointk2);
								if (newRec4.Height <= Constants2.Epsilon && newRec4.Width <= Constants2.Epsilon)
								{
									continue;
								}

								if (linkj.Intersects(newRec4))
								{
									lowerY = clK.GetHeadDistance(emblish, StringDecoder.Lookup(34166));
									if (lowerY != prevHeadY)
									{
										ModifyEmblishFixedPointForY(emblish, clJ, lowerY);
										ModifyEmblishFixedPointForY(emblish, clK, prevHeadY);
										prevHeadY = lowerY;
										needRemove = true;
									}
								}
							}
						}
					}

					if (needRemove)
					{
						v.Remove(clJ);
						j = -1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves the points of one entry that lie inside rect to X = value, scanning forward or
	/// backward by entry type within its X index range. Self-loops are never moved. Returns whether
	/// any point changed; the callers here do not use the result.
	/// </summary>
	private bool ModifyEmblishFixedPointForX(RectangleF rect, SegmentInfo LayoutInfo, float value)
	{
		if (LayoutInfo._isCycle)
		{
			return false;
		}

		int begIdx = LayoutInfo._begIdxX;
		int endIdx = LayoutInfo._endIdxX;
		bool isModified = false;
		if (LayoutInfo._type == StringDecoder.Lookup(34121))
		{
			for (int i = begIdx; i < endIdx; i++)
			{
				PointF headPoint = LayoutInfo._link.Points[i];
				float headX = headPoint.X;
				if (!RectGeometry.RectContainsPointTolerant(rect, headPoint))
				{
					continue;
				}

				// The later points of the run that share the head's X move together with it. This
				// keeps the run axis-aligned instead of slanting one bend.
				for (int j = i; j < endIdx; j++)
				{
					headPoint = LayoutInfo._link.Points[j];
					if (headX == headPoint.X)
					{
						headPoint.X = value;
						LayoutInfo._link.Points[j] = headPoint;
						isModified = true;
					}
					else
					{
						break;
					}
				}
			}
		}
		else
		{
			for (int i = endIdx - 1; i >= begIdx; i--)
			{
				PointF headPoint = LayoutInfo._link.Points[i];
				float headX = headPoint.X;
				if (!RectGeometry.RectContainsPointTolerant(rect, headPoint))
				{
					continue;
				}

				for (int j = i; j >= begIdx; j--)
				{
					headPoint = LayoutInfo._link.Points[j];
					if (headX == headPoint.X)
					{
						headPoint.X = value;
						LayoutInfo._link.Points[j] = headPoint;
						isModified = true;
					}
					else
					{
						break;
					}
				}
			}
		}

		return isModified;
	}

	/// <summary>
	/// Y counterpart; its inner scan goes on past points with a different Y, so every point from
	/// the head onward in the range that shares the head's Y moves.
	/// </summary>
	private bool ModifyEmblishFixedPointForY(RectangleF rect, SegmentInfo LayoutInfo, float value)
	{
		if (LayoutInfo._isCycle)
		{
			return false;
		}

		int begIdx = LayoutInfo._begIdxY;
		int endIdx = LayoutInfo._endIdxY;
		bool isModified = false;
		if (LayoutInfo._type == StringDecoder.Lookup(34119))
		{
			for (int i = begIdx; i < endIdx; i++)
			{
				PointF headPoint = LayoutInfo._link.Points[i];
				float headY = headPoint.Y;
				if (!RectGeometry.RectContainsPointTolerant(rect, headPoint))
				{
					continue;
				}

				for (int j = i; j < endIdx; j++)
				{
					headPoint = LayoutInfo._link.Points[j];
					if (headY == headPoint.Y)
					{
						headPoint.Y = value;
						LayoutInfo._link.Points[j] = headPoint;
						isModified = true;
					}
				}
			}
		}
		else
		{
			for (int i = endIdx - 1; i >= begIdx; i--)
			{
				PointF headPoint = LayoutInfo._link.Points[i];
				float headY = headPoint.Y;
				if (!RectGeometry.RectContainsPointTolerant(rect, headPoint))
				{
					continue;
				}

				for (int j = i; j >= begIdx; j--)
				{
					headPoint = LayoutInfo._link.Points[j];
					if (headY == headPoint.Y)
					{
						headPoint.Y = value;
						LayoutInfo._link.Points[j] = headPoint;
						isModified = true;
					}
				}
			}
		}

		return isModified;
	}

	/// <summary>
	/// For each X corridor rectangle, records one SegmentInfo for each link that has a segment
	/// fully inside it, using the first such segment. Segments with no extent in either dimension
	/// are skipped. The type records whether that segment runs toward larger or smaller Y.
	/// </summary>
	private void InitPointListForX(bool splitObstacle, IGraph diagram)
	{
		foreach (object item in _layoutProp.LayoutTensor.XInfoTensor)
		{
			IEnumerator iter4 = ((TensorInfo)item).InfoArrayList.GetEnumerator();
			while (iter4.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter4.Current;
				IEnumerator iter5 = diagram.Links.GetEnumerator();
				while (iter5.MoveNext())
				{
					string typeName = "";
					int start = 0;
					int end = ((ILayoutLink)iter5.Current).Points.Count - 1;
					// With obstacle splitting, the first and last segments are left out.
					if (splitObstacle)
					{
						start++;
						end--;
					}

					for (int j = start; j < end; j++)
					{
						PointF head = ((ILayoutLink)iter5.Current).Points[j];
						PointF tail = ((ILayoutLink)iter5.Current).Points[j + 1];
						RectangleF newRec2 = RectGeometry.RectFromPoints(head, tail);
						if (!(newRec2.Width > Constants2.Epsilon) && !(newRec2.Height > Constants2.Epsilon) || !RectGeometry.RectContainsRect(emblish, newRec2))
						{
							continue;
						}

						typeName = ((head.Y <= tail.Y) ? StringDecoder.Lookup(34070) : StringDecoder.Lookup(35578));

						SegmentInfo item3 = new SegmentInfo((ILayoutLink)iter5.Current, typeName);
						// A link whose first segment changes Y starts its range at 2, and one
						// whose last segment changes Y ends it at Count - 2. Example: with 6
						// points the passes move only points 2 and 3.
						if (splitObstacle)
						{
							int pointCount = ((ILayoutLink)iter5.Current).Points.Count;
							PointF p0 = ((ILayoutLink)iter5.Current).Points[0];
							float y0 = p0.Y;
							p0 = ((ILayoutLink)iter5.Current).Points[1];
							if (y0 != p0.Y && pointCount > 2)
							{
								item3._begIdxX = 2;
							}

							PointF p1 = ((ILayoutLink)iter5.Current).Points[pointCount - 1];
							float y1 = p1.Y;
							p1 = ((ILayoutLink)iter5.Current).Points[pointCount - 2];
							if (y1 != p1.Y && pointCount > 2)
							{
								item3._endIdxX = pointCount - 2;
							}
						}

						MultiMapHelper.Add(layoutInfoHt, emblish, item3);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Y counterpart: segment direction is judged by X, and the ranges depend on whether the first
	/// or last segment changes X.
	/// </summary>
	private void InitPointListForY(bool splitObstacle, IGraph diagram)
	{
		foreach (object item in _layoutProp.LayoutTensor.YInfoTensor)
		{
			IEnumerator iter4 = ((TensorInfo)item).InfoArrayList.GetEnumerator();
			while (iter4.MoveNext())
			{
				RectangleF emblish = (RectangleF)iter4.Current;
				IEnumerator iter5 = diagram.Links.GetEnumerator();
				while (iter5.MoveNext())
				{
					string typeName = "";
					int start = 0;
					int end = ((ILayoutLink)iter5.Current).Points.Count - 1;
					if (splitObstacle)
					{
						start++;
						end--;
					}

					for (int j = start; j < end; j++)
					{
						PointF head = ((ILayoutLink)iter5.Current).Points[j];
						PointF tail = ((ILayoutLink)iter5.Current).Points[j + 1];
						RectangleF newRec2 = RectGeometry.RectFromPoints(head, tail);
						if (!(newRec2.Width > Constants2.Epsilon) && !(newRec2.Height > Constants2.Epsilon) || !RectGeometry.RectContainsRect(emblish, newRec2))
						{
							continue;
						}

						typeName = ((head.X <= tail.X) ? StringDecoder.Lookup(35491) : StringDecoder.Lookup(35484));

						SegmentInfo item3 = new SegmentInfo((ILayoutLink)iter5.Current, typeName);
						if (splitObstacle)
						{
							int pointCount = ((ILayoutLink)iter5.Current).Points.Count;
							PointF p0 = ((ILayoutLink)iter5.Current).Points[0];
							float x0 = p0.X;
							p0 = ((ILayoutLink)iter5.Current).Points[1];
							if (x0 != p0.X && pointCount > 2)
							{
								item3._begIdxY = 2;
							}

							PointF p1 = ((ILayoutLink)iter5.Current).Points[pointCount - 1];
							float x1 = p1.X;
							p1 = ((ILayoutLink)iter5.Current).Points[pointCount - 2];
							if (x1 != p1.X && pointCount > 2)
							{
								item3._endIdxY = pointCount - 2;
							}
						}

						MultiMapHelper.Add(layoutInfoHt, emblish, item3);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Moves one end of the link to the midpoint of a node side: left or right at the node's center
	/// Y for rowDirection, bottom or top at its center X otherwise. The side nearer the link's
	/// opposite end wins, and a tie goes to the second side. Example: a node spanning X 0 to 100
	/// and an opposite end at (120, 50) give distances of 120 and 20, so the right side is used.
	/// </summary>
	private void AdjustPointForDummy(ILayoutLink link, bool rowDirection, bool inLink)
	{
		ILayoutNode node;
		PointF head;
		PointF tail;
		PointF relative;
		if (inLink)
		{
			node = link.Origin;
			relative = link.Points[link.Points.Count - 1];
		}
		else
		{
			node = link.Destination;
			relative = link.Points[0];
		}

		if (rowDirection)
		{
			head = new PointF(node.Bounds.Left, node.Center.Y);
			tail = new PointF(node.Bounds.Right, node.Center.Y);
		}
		else
		{
			head = new PointF(node.Center.X, node.Bounds.Bottom);
			tail = new PointF(node.Center.X, node.Bounds.Top);
		}

		if (PointMath.Distance2D(relative, head) < PointMath.Distance2D(relative, tail))
		{
			ModifyNodePoint(head, link, inLink);
		}
		else
		{
			ModifyNodePoint(tail, link, inLink);
		}
	}

	/// <summary>
	/// The in-link end is the first point, and the other end is the last.
	/// </summary>
	private void ModifyNodePoint(PointF newPoint, ILayoutLink link, bool isInLink)
	{
		if (isInLink)
		{
			link.Points[0] = newPoint;
		}
		else
		{
			link.Points[link.Points.Count - 1] = newPoint;
		}
	}

	/// <summary>
	/// Exposes the layout space. RerouteLinks replaces it on every call, so a value set beforehand
	/// does not last.
	/// </summary>
	internal LayoutSpace AddtnlLayoutProperty
	{
		get => _layoutProp;

		set => _layoutProp = value;
	}

	/// <summary>
	/// Turns link routing off in RerouteLinks while the node and corridor passes still run.
	/// </summary>
	internal bool SplitOnly
	{
		get => _splitOnly;

		set => _splitOnly = value;
	}
}
