/*
 * Places a graph's nodes with one of three base layouts, or routes its links orthogonally and then
 * spaces out the parallel link segments that share a layout rectangle. The second Arrange overload
 * drives the routing. It clears each node's runtime entries, builds a ZL over the nodes and
 * filters each node's space lists against its anchored link ends. It then routes every link
 * (unless SplitOnly is set) and stretches the layout rectangles if the graph has grown past them.
 * Collecting segments into segmentsByRect must come before DistributeX/Y, the crossing counts and
 * the swaps, because all of these read that table. Crossing counts and swaps then alternate for a
 * bounded number of passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace A
{
	internal class OrthogonalRouterEngine
	{
		/// <summary>
		/// When true, the second Arrange skips per-link routing and only filters spaces and adjusts
		/// the link points already present.
		/// </summary>
		private bool splitOnly;
		private Random random;
		/// <summary>
		/// Rebuilt on each call of the second Arrange. Its X and Y info tensors supply every
		/// rectangle that the segment passes iterate over.
		/// </summary>
		private ZL additionalLayout;
		/// <summary>
		/// Receives every graph node in the second Arrange and is passed to the ZL constructor.
		/// </summary>
		private WM nodes;
		/// <summary>
		/// Maps each tensor Rect to an ArrayList of GL entries, filled through DL.I by the Collect
		/// methods. It is replaced with an empty table before each collection, so entries built
		/// from older point positions don't survive.
		/// </summary>
		private Hashtable segmentsByRect = new Hashtable();

		internal ZL AddtnlLayoutProperty
		{
			get
			{
				return additionalLayout;
			}
			set
			{
				additionalLayout = value;
			}
		}

		internal bool SplitOnly
		{
			get
			{
				return splitOnly;
			}
			set
			{
				splitOnly = value;
			}
		}

		public OrthogonalRouterEngine()
		{
			random = new Random();
			nodes = new WM();
			splitOnly = false;
		}

		/// <summary>
		/// Runs the base layout selected by the enum value. Any other value leaves the graph
		/// untouched, and the method always returns true.
		/// </summary>
		public bool Arrange(ZW graph, AQA settings, IxvoTran.Layout.BaseLayout baseLayout, WL layoutInfo, bool routeLinks)
		{
			if (baseLayout == IxvoTran.Layout.BaseLayout.Cascading)
			{
				CascadingTreeLayout cascadingLayout = new CascadingTreeLayout();
				TreeLayoutRequest cascadingSettings = new TreeLayoutRequest();
				cascadingSettings.LevelDistance = settings.LayerDistance;
				cascadingSettings.NodeDistance = settings.NodeDistance;
				// The cascading layout starts from the first node in graph.Nodes, so that node
				// becomes the root.
				EE root = graph.Nodes[0];
				cascadingLayout.Arrange(root, cascadingSettings);
			}
			if (baseLayout == IxvoTran.Layout.BaseLayout.Grid)
			{
				YK gridLayout = new YK();
				HK gridSettings = new HK(1, settings.GridSize, settings.Margins);
				gridSettings.RandomSeed = settings.RandomSeed;
				gridLayout.QA(graph, gridSettings);
			}
			if (baseLayout == IxvoTran.Layout.BaseLayout.OrientedTree)
			{
				NM treeLayout = new NM();
				HM treeSettings = new HM(settings.GraphOrientation, settings.LayerDistance, settings.NodeDistance, settings.Margins);
				treeSettings.Direction = settings.GraphDirection;
				treeLayout.UA(graph, treeSettings);
			}
			return true;
		}

		/// <summary>
		/// Returns true on every path. beforeRoute, when not null, is invoked for each link just
		/// before that link is routed.
		/// </summary>
		public bool Arrange(ZW graph, AQA settings, IxvoTran.Layout.BaseLayout baseLayout, bool anchored, IxvoTran.Layout.RoutingOptions routingOptions, JC beforeRoute)
		{
			// Every node loses these entries before ZL is constructed, so the space lookups below
			// can only see data stored after this removal.
			string[] runtimeKeys = new string[]
			{
				DXA.U(29959),
				DXA.U(29992),
				DXA.U(30001),
				DXA.U(30024),
				DXA.U(30035),
				DXA.U(30044),
				DXA.U(30051),
				DXA.U(30070),
				DXA.U(30091),
				DXA.U(30116)
			};
			// These keys are a subset of runtimeKeys. The first key is reused below for the merged
			// list of all spaces.
			string[] spaceKeys = new string[]
			{
				DXA.U(30051),
				DXA.U(29992),
				DXA.U(30024),
				DXA.U(30035),
				DXA.U(30044)
			};
			foreach (EE node in graph.Nodes)
			{
				this.nodes.Add(node);
				for (int i = 0; i < runtimeKeys.Length; i++)
				{
					string key = runtimeKeys[i];
					node.RuntimeData.Remove(key);
				}
			}
			this.additionalLayout = new ZL(this.nodes, settings.Margins);
			foreach (EE node in this.nodes)
			{
				// Collects the space rectangles from every space key of this node, with duplicates
				// skipped.
				ArrayList allSpaces = new ArrayList();
				for (int j = 0; j < spaceKeys.Length; j++)
				{
					if (node.RuntimeData.Contains(spaceKeys[j]))
					{
						ArrayList spaces = new ArrayList();
						// Works on a copy, so the filtering below does not change the list stored
						// on the node.
						spaces.AddRange((ArrayList)node.RuntimeData[spaceKeys[j]]);
						// With anchored links, a space is kept if some exit point of a link
						// anchored at both ends satisfies PC.O with it, or if the node has any
						// link with an unanchored end. Otherwise the space is dropped.
						if (anchored)
						{
							bool hasFreeLink = false;
							ArrayList exitPoints = new ArrayList();
							ArrayList selfLoopPoints = new ArrayList();
							// In-links use their destination end and out-links their origin end. A
							// link whose origin equals its destination goes to selfLoopPoints
							// instead of exitPoints.
							foreach (CE link in node.InLinks)
							{
								if (!link.OriginAnchored || !link.DestinationAnchored)
								{
									hasFreeLink = true;
								}
								else
								{
									Point exitPoint = this.GetLinkExitPoint(link, false);
									if (link.Origin != link.Destination)
									{
										exitPoints.Add(exitPoint);
									}
									else
									{
										selfLoopPoints.Add(exitPoint);
									}
								}
							}
							foreach (CE link in node.OutLinks)
							{
								if (!link.OriginAnchored || !link.DestinationAnchored)
								{
									hasFreeLink = true;
								}
								else
								{
									Point exitPoint = this.GetLinkExitPoint(link, true);
									if (link.Origin != link.Destination)
									{
										exitPoints.Add(exitPoint);
									}
									else
									{
										selfLoopPoints.Add(exitPoint);
									}
								}
							}
							bool used = false;
							bool onlySelfLoops = false;
							ArrayList remaining = (ArrayList)spaces.Clone();
							// When no ordinary exit point exists, the self-loop points become the
							// candidates, and onlySelfLoops makes each one be tested directly
							// against the space.
							if (exitPoints.Count == 0)
							{
								exitPoints = selfLoopPoints;
								onlySelfLoops = true;
							}
							foreach (Rect space in spaces)
							{
								used = false;
								foreach (Point exitPoint in exitPoints)
								{
									// A candidate that misses the space can still mark it used
									// when any self-loop point matches. Example: exitPoints {A},
									// selfLoopPoints {L}, with PC.O false for A and true for L
									// gives used = true, and used is not reset for the rest of
									// this space.
									if (!onlySelfLoops && !PC.O(space, exitPoint))
									{
										foreach (Point loopPoint in selfLoopPoints)
										{
											if (PC.O(space, loopPoint))
											{
												used = true;
												break;
											}
										}
										continue;
									}
									if (PC.O(space, exitPoint))
									{
										used = true;
										break;
									}
								}
								// A node with any free-ended link keeps all of its spaces.
								if (!used && !hasFreeLink)
								{
									remaining.Remove(space);
								}
							}
							// If every space was filtered out, the key is removed from the node.
							// Otherwise the reduced list is stored back under the same key.
							if (remaining.Count == 0)
							{
								node.RuntimeData.Remove(spaceKeys[j]);
								spaces = new ArrayList();
							}
							else
							{
								spaces = remaining;
								KC.O(node, spaceKeys[j], spaces);
							}
						}
						if (spaces.Count > 0)
						{
							// A non-empty list is also stored under a second key, formed by
							// prefixing DXA.U(30152) to the space key.
							KC.O(node, DXA.U(30152) + spaceKeys[j], spaces);
						}
						foreach (Rect space in spaces)
						{
							if (!allSpaces.Contains(space))
							{
								allSpaces.Add(space);
							}
						}
					}
				}
				// The merged list goes under the first space key, and a separate clone goes under
				// the first runtime key, so the two entries don't share one list.
				if (allSpaces.Count > 0)
				{
					KC.O(node, DXA.U(30051), allSpaces);
					KC.O(node, DXA.U(29959), allSpaces.Clone() as ArrayList);
				}
			}
			if (!this.splitOnly)
			{
				foreach (CE link in graph.Links)
				{
					if (beforeRoute != null)
					{
						beforeRoute(link);
					}
					// Each link is routed against the empty spaces of the ZL built above.
					this.RouteLink(anchored, settings.StartOrientation, settings.EndOrientation, routingOptions, link, this.additionalLayout.AllEmptySpaces);
				}
			}
			// Takes the union of the graph bounds and the layout's current area. Example: graph
			// from (-20,0) to (120,80) and area from (0,0) to (100,100) gives (-20,0) to
			// (120,100).
			Rect graphBounds = graph.GA(true);
			Point topLeft = new Point(Math.Min(graphBounds.X, this.additionalLayout.CurrentArea.X), Math.Min(graphBounds.Y, this.additionalLayout.CurrentArea.Y));
			Point bottomRight = new Point(Math.Max(graphBounds.Right, this.additionalLayout.CurrentArea.Right), Math.Max(graphBounds.Bottom, this.additionalLayout.CurrentArea.Bottom));
			Rect extendedArea = PC.I(topLeft, bottomRight);
			// Stretching happens only when the union is strictly larger than the current area and
			// still contains it.
			if (extendedArea != this.additionalLayout.CurrentArea && extendedArea.Contains(this.additionalLayout.CurrentArea))
			{
				this.ExtendInfoTensors(extendedArea, this.additionalLayout.CurrentArea);
			}
			// Segments are collected, spread evenly, then collected again from the moved points.
			// The crossing passes therefore work on the new positions.
			this.segmentsByRect = new Hashtable();
			this.CollectXSegments(anchored, graph);
			this.CollectYSegments(anchored, graph);
			this.DistributeX(graph);
			this.DistributeY(graph);
			this.segmentsByRect = new Hashtable();
			this.CollectXSegments(anchored, graph);
			this.CollectYSegments(anchored, graph);
			// Counts crossings, swaps positions, then loops. A pass that lowers the total runs
			// another swap round, alternating Y-first and X-first. An unchanged total gets one
			// final X/Y round and stops, and a higher total stops at once. Example: totals 5, 3,
			// 1, 1 run the swaps after 5, then after 3 and 1, then one final round. The loop also
			// ends when the total reaches 0 or after a fifth pass.
			int crossingsY;
			this.CountCrossingsY(graph, out crossingsY);
			int crossingsX;
			this.CountCrossingsX(graph, out crossingsX);
			int total = crossingsY + crossingsX;
			int previous = total;
			this.ResolveCrossingsX(graph);
			this.ResolveCrossingsY(graph);
			total = crossingsY + crossingsX;
			int pass = 0;
			while (total > 0)
			{
				pass++;
				this.CountCrossingsY(graph, out crossingsY);
				this.CountCrossingsX(graph, out crossingsX);
				previous = total;
				total = crossingsY + crossingsX;
				if (total < previous)
				{
					if (pass % 2 != 0)
					{
						this.ResolveCrossingsY(graph);
						this.ResolveCrossingsX(graph);
					}
					else
					{
						this.ResolveCrossingsX(graph);
						this.ResolveCrossingsY(graph);
					}
				}
				else
				{
					if (total != previous)
					{
						break;
					}
					this.ResolveCrossingsX(graph);
					this.ResolveCrossingsY(graph);
					break;
				}
				if (pass > 4)
				{
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Walks the link's points from the chosen end. It returns the first point found outside
		/// node.Bounds, or the CC.U probe built from a point inside the bounds when that probe lies
		/// outside them.
		/// </summary>
		private Point GetLinkExitPoint(CE link, bool fromOrigin)
		{
			EE node;
			if (fromOrigin)
			{
				node = link.Origin;
			}
			else
			{
				node = link.Destination;
			}
			VM points = link.Points;
			// A link with only two points is first passed through CC.V and written back to
			// link.Points before the walk.
			if (points.Count == 2)
			{
				CC.V(points);
				link.Points = points;
			}
			double distance;
			if (fromOrigin)
			{
				for (int i = 0; i < points.Count - 1; i++)
				{
					Point point = points[i];
					Point next = points[i + 1];
					Point midPoint = CC.O(point, next);
					distance = CC.J(point, midPoint);
					Point probe = CC.U(point, next, distance, fromOrigin);
					if (node.Bounds.Contains(point))
					{
						if (!node.Bounds.Contains(probe))
						{
							return probe;
						}
					}
					else
					{
						return point;
					}
				}
			}
			if (!fromOrigin)
			{
				// The loop walks back to the second point as the base of a probe. If nothing
				// qualifies, points[0] is returned even for the destination end.
				for (int i = points.Count - 1; i > 0; i--)
				{
					Point point = points[i];
					Point next = points[i - 1];
					Point midPoint = CC.O(point, next);
					distance = CC.J(point, midPoint);
					Point probe = CC.U(point, next, distance, fromOrigin);
					if (node.Bounds.Contains(point))
					{
						if (!node.Bounds.Contains(probe))
						{
							return probe;
						}
					}
					else
					{
						return point;
					}
				}
			}
			return points[0];
		}

		private void ExtendInfoTensors(Rect newArea, Rect oldArea)
		{
			// Every rectangle in both tensors is replaced in place by its stretched version.
			foreach (QL xInfo in this.additionalLayout.LayoutTensor.XInfoTensor)
			{
				for (int i = 0; i < xInfo.InfoArrayList.Count; i++)
				{
					xInfo.InfoArrayList[i] = this.ExtendRect((Rect)xInfo.InfoArrayList[i], newArea, oldArea);
				}
			}
			foreach (QL yInfo in this.additionalLayout.LayoutTensor.YInfoTensor)
			{
				for (int j = 0; j < yInfo.InfoArrayList.Count; j++)
				{
					yInfo.InfoArrayList[j] = this.ExtendRect((Rect)yInfo.InfoArrayList[j], newArea, oldArea);
				}
			}
		}

		/// <summary>
		/// Each edge lying within 2·EC.E of the matching edge of the old area is moved out to the
		/// new area's edge, while the opposite edge stays put. Example: old X range 0..100, new
		/// -20..120, rect X 0 width 30 becomes X -20 width 50. A rect of X 0 width 100 becomes X
		/// -20 width 140.
		/// </summary>
		private Rect ExtendRect(Rect rect, Rect newArea, Rect oldArea)
		{
			Point location = new Point(rect.X, rect.Y);
			Size size = new Size(rect.Width, rect.Height);
			if (Math.Abs(rect.Y - oldArea.Y) <= 2.0 * EC.E)
			{
				location.Y = newArea.Y;
				size.Height = rect.Bottom - location.Y;
			}
			if (Math.Abs(rect.Bottom - oldArea.Bottom) <= 2.0 * EC.E)
			{
				size.Height = newArea.Bottom - location.Y;
			}
			if (Math.Abs(rect.X - oldArea.X) <= 2.0 * EC.E)
			{
				location.X = newArea.X;
				size.Width = rect.Right - location.X;
			}
			if (Math.Abs(rect.Right - oldArea.Right) <= 2.0 * EC.E)
			{
				size.Width = newArea.Right - location.X;
			}
			return new Rect(location, size);
		}

		private void RouteAuto(bool anchored, CE link)
		{
			VL.O(anchored, IxvoTran.Diagramming.Wpf.Orientation.Auto, IxvoTran.Diagramming.Wpf.Orientation.Auto, link);
		}

		/// <summary>
		/// Lowers options.GridSize to the smaller of MinNodeDistance and the grid size while
		/// routing, then restores it. Example: grid 20 and MinNodeDistance 15 route with 15.
		/// </summary>
		private void RouteLink(bool anchored, IxvoTran.Diagramming.Wpf.Orientation startOrientation, IxvoTran.Diagramming.Wpf.Orientation endOrientation, IxvoTran.Layout.RoutingOptions options, CE link, ArrayList emptySpaces)
		{
			double gridSize = options.GridSize;
			double minGridSize = Math.Min((double)this.additionalLayout.MinNodeDistance, gridSize);
			options.GridSize = minGridSize;
			// When VL.O returns true, Layout.HB is applied and the end snapping and point routing
			// below are skipped.
			if (VL.O(anchored, startOrientation, endOrientation, link))
			{
				IxvoTran.Diagramming.Wpf.Layout.Layout.HB(link, true);
			}
			else
			{
				// End snapping is applied only to unanchored links and only for Horizontal or
				// Vertical orientations.
				if (!anchored)
				{
					if (startOrientation == IxvoTran.Diagramming.Wpf.Orientation.Horizontal)
					{
						this.SnapEndToSide(link, true, true);
					}
					if (startOrientation == IxvoTran.Diagramming.Wpf.Orientation.Vertical)
					{
						this.SnapEndToSide(link, false, true);
					}
					if (endOrientation == IxvoTran.Diagramming.Wpf.Orientation.Horizontal)
					{
						this.SnapEndToSide(link, true, false);
					}
					if (endOrientation == IxvoTran.Diagramming.Wpf.Orientation.Vertical)
					{
						this.SnapEndToSide(link, false, false);
					}
				}
				ArrayList points = new ArrayList();
				points.AddRange(link.Points);
				// Point lists of two or fewer points go through CC.V before being assigned with
				// CH.
				if (points.Count <= 2)
				{
					CC.V(points);
				}
				link.CH(points);
				VM routedPoints = PQA.O(link);
				// The point list from PQA.O is used when present. Otherwise VL.K routes the link
				// through the empty spaces, and its out route is not read here.
				if (routedPoints == null)
				{
					ArrayList route;
					VL.K(anchored, link, emptySpaces, out route);
				}
				else
				{
					points = new ArrayList();
					points.AddRange(routedPoints);
					link.CH(points);
				}
			}
			options.GridSize = gridSize;
		}

		/// <summary>
		/// For each X tensor rect with at least two collected segments, places them at evenly
		/// spaced X positions. step = width/(n+1) and entry j goes to rect.X + (j+1)·step. Example:
		/// width 60 with two segments gives X+20 and X+40.
		/// </summary>
		private bool DistributeX(ZW graph)
		{
			for (int i = 0; i < this.additionalLayout.LayoutTensor.XInfoTensor.Count; i++)
			{
				QL info = this.additionalLayout.LayoutTensor.XInfoTensor[i] as QL;
				foreach (Rect rect in info.InfoArrayList)
				{
					if (!this.segmentsByRect.Contains(rect))
					{
						continue;
					}
					ArrayList segments = (ArrayList)this.segmentsByRect[rect];
					if (segments.Count <= 1)
					{
						continue;
					}
					double step = rect.Width / (double)(segments.Count + 1);
					for (int j = 0; j < segments.Count; j++)
					{
						GL segment = segments[j] as GL;
						CE link = segment.O;
						int start = segment.J;
						int end = segment.V;
						// A flagged self-loop with one of these two keys has all of its points
						// rescaled in X into a band just under half a step each side of its slot.
						// Neighbouring slots' bands therefore don't meet.
						if (link.Origin == link.Destination && segment.P && (segment.K == DXA.U(30044) || segment.K == DXA.U(30139)))
						{
							double minX = double.MaxValue;
							double maxX = double.MinValue;
							foreach (Point linkPoint in link.Points)
							{
								minX = Math.Min(linkPoint.X, minX);
								maxX = Math.Max(linkPoint.X, maxX);
							}
							// Equal min and max X would make the scale divide by zero, so such
							// loops are left as they are.
							if (minX != maxX)
							{
								double left = rect.X + (double)(j + 1) * step - step * 0.44999998807907104;
								double right = rect.X + (double)(j + 1) * step + step * 0.44999998807907104;
								for (int k = 0; k < link.Points.Count; k++)
								{
									Point value = link.Points[k];
									value.X = left + (right - left) * (value.X - minX) / (maxX - minX);
									link.Points[k] = value;
								}
							}
						}
						else if (segment.U == DXA.U(30024))
						{
							for (int k = start; k < end; k++)
							{
								Point point = link.Points[k];
								if (PC.O(rect, point))
								{
									point.X = rect.X + (double)(j + 1) * step;
									link.Points[k] = point;
								}
							}
						}
						else
						{
							for (int k = end - 1; k >= start; k--)
							{
								Point point = link.Points[k];
								if (PC.O(rect, point))
								{
									point.X = rect.X + (double)(j + 1) * step;
									link.Points[k] = point;
								}
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Mirrors DistributeX on the Y tensor, using height, the I..W index range and a different
		/// pair of self-loop keys.
		/// </summary>
		private bool DistributeY(ZW graph)
		{
			for (int i = 0; i < this.additionalLayout.LayoutTensor.YInfoTensor.Count; i++)
			{
				QL info = this.additionalLayout.LayoutTensor.YInfoTensor[i] as QL;
				foreach (Rect rect in info.InfoArrayList)
				{
					if (!this.segmentsByRect.Contains(rect))
					{
						continue;
					}
					ArrayList segments = (ArrayList)this.segmentsByRect[rect];
					if (segments.Count <= 1)
					{
						continue;
					}
					double step = rect.Height / (double)(segments.Count + 1);
					for (int j = 0; j < segments.Count; j++)
					{
						GL segment = segments[j] as GL;
						CE link = segment.O;
						int start = segment.I;
						int end = segment.W;
						if (link.Origin == link.Destination && segment.P && (segment.K == DXA.U(30035) || segment.K == DXA.U(30024)))
						{
							double minY = double.MaxValue;
							double maxY = double.MinValue;
							foreach (Point linkPoint in link.Points)
							{
								minY = Math.Min(linkPoint.Y, minY);
								maxY = Math.Max(linkPoint.Y, maxY);
							}
							if (minY != maxY)
							{
								double top = rect.Y + (double)(j + 1) * step - step * 0.44999998807907104;
								double bottom = rect.Y + (double)(j + 1) * step + step * 0.44999998807907104;
								for (int k = 0; k < link.Points.Count; k++)
								{
									Point value = link.Points[k];
									value.Y = top + (bottom - top) * (value.Y - minY) / (maxY - minY);
									link.Points[k] = value;
								}
							}
						}
						else if (segment.U == DXA.U(30024))
						{
							for (int k = start; k < end; k++)
							{
								Point point = link.Points[k];
								if (PC.O(rect, point))
								{
									point.Y = rect.Y + (double)(j + 1) * step;
									link.Points[k] = point;
								}
							}
						}
						else
						{
							for (int k = end - 1; k >= start; k--)
							{
								Point point = link.Points[k];
								if (PC.O(rect, point))
								{
									point.Y = rect.Y + (double)(j + 1) * step;
									link.Points[k] = point;
								}
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Works on a copy of each rect's segment list. A segment counts once when its link meets
		/// (via FS) any padded piece of a different link in the same rect. It is then removed and
		/// the scan restarts. Each count removes one entry, and the last entry has no partner, so a
		/// rect with n entries adds at most n-1.
		/// </summary>
		private void CountCrossingsX(ZW graph, out int count)
		{
			count = 0;
			for (int i = 0; i < this.additionalLayout.LayoutTensor.XInfoTensor.Count; i++)
			{
				QL info = this.additionalLayout.LayoutTensor.XInfoTensor[i] as QL;
				foreach (Rect rect in info.InfoArrayList)
				{
					if (!this.segmentsByRect.Contains(rect))
					{
						continue;
					}
					ArrayList segments = new ArrayList();
					segments.AddRange((ArrayList)this.segmentsByRect[rect]);
					if (segments.Count <= 1)
					{
						continue;
					}
					for (int j = 0; j < segments.Count; j++)
					{
						GL segment = segments[j] as GL;
						CE link = segment.O;
						for (int k = 0; k < segments.Count; k++)
						{
							GL other = segments[k] as GL;
							CE otherLink = other.O;
							if (k != j && otherLink != link)
							{
								for (int l = 0; l < otherLink.Points.Count - 1; l++)
								{
									Point point = otherLink.Points[l];
									Point next = otherLink.Points[l + 1];
									// Both sides are padded to at least EC.E. A piece whose sides
									// both end up at EC.E is therefore a zero-length pair and is
									// skipped by the check below.
									Rect bounds = new Rect(Math.Min(point.X, next.X), Math.Min(point.Y, next.Y), Math.Max(Math.Abs(next.X - point.X), EC.E), Math.Max(Math.Abs(next.Y - point.Y), EC.E));
									if ((bounds.Height > EC.E || bounds.Width > EC.E) && link.FS(bounds))
									{
										count++;
										segments.Remove(segment);
										// Setting j to -1 and k to the count ends the inner loops
										// and restarts the outer scan on the shortened list.
										j = -1;
										k = segments.Count;
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same count as CountCrossingsX over the Y tensor rectangles.
		/// </summary>
		private void CountCrossingsY(ZW graph, out int count)
		{
			count = 0;
			for (int i = 0; i < this.additionalLayout.LayoutTensor.YInfoTensor.Count; i++)
			{
				QL info = this.additionalLayout.LayoutTensor.YInfoTensor[i] as QL;
				foreach (Rect rect in info.InfoArrayList)
				{
					if (!this.segmentsByRect.Contains(rect))
					{
						continue;
					}
					ArrayList segments = new ArrayList();
					segments.AddRange((ArrayList)this.segmentsByRect[rect]);
					if (segments.Count <= 1)
					{
						continue;
					}
					for (int j = 0; j < segments.Count; j++)
					{
						GL segment = segments[j] as GL;
						CE link = segment.O;
						for (int k = 0; k < segments.Count; k++)
						{
							GL other = segments[k] as GL;
							CE otherLink = other.O;
							if (k != j && otherLink != link)
							{
								for (int l = 0; l < otherLink.Points.Count - 1; l++)
								{
									Point point = otherLink.Points[l];
									Point next = otherLink.Points[l + 1];
									Rect bounds = new Rect(Math.Min(point.X, next.X), Math.Min(point.Y, next.Y), Math.Max(Math.Abs(next.X - point.X), EC.E), Math.Max(Math.Abs(next.Y - point.Y), EC.E));
									if ((bounds.Width > EC.E || bounds.Height > EC.E) && link.FS(bounds))
									{
										segments.Remove(segment);
										j = -1;
										k = segments.Count;
										count++;
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// When a segment's link meets another link in the same rect, the two segments exchange the
		/// positions reported by QA, but only if those positions differ by at least 1.0. position
		/// is updated after each exchange, so a later crossing in the same scan swaps from the new
		/// place.
		/// </summary>
		private void ResolveCrossingsX(ZW graph)
		{
			for (int i = 0; i < this.additionalLayout.LayoutTensor.XInfoTensor.Count; i++)
			{
				QL info = this.additionalLayout.LayoutTensor.XInfoTensor[i] as QL;
				foreach (Rect rect in info.InfoArrayList)
				{
					if (!this.segmentsByRect.Contains(rect))
					{
						continue;
					}
					ArrayList segments = new ArrayList();
					segments.AddRange((ArrayList)this.segmentsByRect[rect]);
					if (segments.Count <= 1)
					{
						continue;
					}
					double position = 0.0;
					double otherPosition = 0.0;
					bool swapped = false;
					for (int j = 0; j < segments.Count; j++)
					{
						GL segment = segments[j] as GL;
						CE link = segment.O;
						position = segment.QA(rect, DXA.U(17977));
						swapped = false;
						for (int k = 0; k < segments.Count; k++)
						{
							GL other = segments[k] as GL;
							CE otherLink = other.O;
							if (k != j && otherLink != link)
							{
								for (int l = 0; l < otherLink.Points.Count - 1; l++)
								{
									Point point = otherLink.Points[l];
									Point next = otherLink.Points[l + 1];
									Rect bounds = PC.I(point, next);
									if ((bounds.Height > EC.E || bounds.Width > EC.E) && link.FS(bounds))
									{
										otherPosition = other.QA(rect, DXA.U(17977));
										if (otherPosition != position)
										{
											if (!(Math.Abs(otherPosition - position) < 1.0))
											{
												this.MoveSegmentX(rect, segment, otherPosition);
												this.MoveSegmentX(rect, other, position);
												position = otherPosition;
												swapped = true;
											}
										}
									}
								}
							}
						}
						if (swapped)
						{
							// Removing a swapped segment and restarting means each segment is
							// swapped at most once per call.
							segments.Remove(segment);
							j = -1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Same swapping as ResolveCrossingsX on Y, except that any difference between the two
		/// positions triggers the exchange.
		/// </summary>
		private void ResolveCrossingsY(ZW graph)
		{
			for (int i = 0; i < this.additionalLayout.LayoutTensor.YInfoTensor.Count; i++)
			{
				QL info = this.additionalLayout.LayoutTensor.YInfoTensor[i] as QL;
				foreach (Rect rect in info.InfoArrayList)
				{
					if (!this.segmentsByRect.Contains(rect))
					{
						continue;
					}
					ArrayList segments = new ArrayList();
					segments.AddRange((ArrayList)this.segmentsByRect[rect]);
					if (segments.Count <= 1)
					{
						continue;
					}
					double position = 0.0;
					double otherPosition = 0.0;
					bool swapped = false;
					for (int j = 0; j < segments.Count; j++)
					{
						GL segment = segments[j] as GL;
						CE link = segment.O;
						position = segment.QA(rect, DXA.U(17991));
						swapped = false;
						for (int k = 0; k < segments.Count; k++)
						{
							GL other = segments[k] as GL;
							CE otherLink = other.O;
							if (k != j && otherLink != link)
							{
								for (int l = 0; l < otherLink.Points.Count - 1; l++)
								{
									Point point = otherLink.Points[l];
									Point next = otherLink.Points[l + 1];
									Rect bounds = PC.I(point, next);
									if ((bounds.Height > EC.E || bounds.Width > EC.E) && link.FS(bounds))
									{
										otherPosition = other.QA(rect, DXA.U(17991));
										if (otherPosition != position)
										{
											this.MoveSegmentY(rect, segment, otherPosition);
											this.MoveSegmentY(rect, other, position);
											position = otherPosition;
											swapped = true;
										}
									}
								}
							}
						}
						if (swapped)
						{
							segments.Remove(segment);
							j = -1;
						}
					}
				}
			}
		}

		/// <summary>
		/// Self-loop segments (P) are never moved by swaps. Every point of the run that shares
		/// the first matching point's X moves with it, so a whole vertical run shifts as one.
		/// </summary>
		private bool MoveSegmentX(Rect rect, GL segment, double x)
		{
			if (segment.P)
			{
				return false;
			}
			int start = segment.J;
			int end = segment.V;
			bool moved = false;
			// Scans J upward to V when U matches DXA.U(30024), otherwise from V-1 down to J.
			// Example: X values 10,10,10,30 with the first one matching the rect all become x, and
			// the run stops at 30. Returns whether any point changed.
			if (segment.U == DXA.U(30024))
			{
				for (int i = start; i < end; i++)
				{
					Point value = segment.O.Points[i];
					double oldX = value.X;
					if (PC.O(rect, value))
					{
						for (int k = i; k < end; k++)
						{
							value = segment.O.Points[k];
							if (oldX == value.X)
							{
								value.X = x;
								segment.O.Points[k] = value;
								moved = true;
							}
							else
							{
								break;
							}
						}
					}
				}
			}
			else
			{
				for (int i = end - 1; i >= start; i--)
				{
					Point value = segment.O.Points[i];
					double oldX = value.X;
					if (PC.O(rect, value))
					{
						for (int k = i; k >= start; k--)
						{
							value = segment.O.Points[k];
							if (oldX == value.X)
							{
								value.X = x;
								segment.O.Points[k] = value;
								moved = true;
							}
							else
							{
								break;
							}
						}
					}
				}
			}
			return moved;
		}

		/// <summary>
		/// Like MoveSegmentX but on Y over I..W. The inner scan has no stop at a different value,
		/// so every point up to the range end whose Y equals the matched one is moved.
		/// </summary>
		private bool MoveSegmentY(Rect rect, GL segment, double y)
		{
			if (segment.P)
			{
				return false;
			}
			int start = segment.I;
			int end = segment.W;
			bool moved = false;
			if (segment.U == DXA.U(30024))
			{
				for (int i = start; i < end; i++)
				{
					Point value = segment.O.Points[i];
					double oldY = value.Y;
					if (PC.O(rect, value))
					{
						for (int k = i; k < end; k++)
						{
							value = segment.O.Points[k];
							if (oldY == value.Y)
							{
								value.Y = y;
								segment.O.Points[k] = value;
								moved = true;
							}
						}
					}
				}
			}
			else
			{
				for (int i = end - 1; i >= start; i--)
				{
					Point value = segment.O.Points[i];
					double oldY = value.Y;
					if (PC.O(rect, value))
					{
						for (int k = i; k >= start; k--)
						{
							value = segment.O.Points[k];
							if (oldY == value.Y)
							{
								value.Y = y;
								segment.O.Points[k] = value;
								moved = true;
							}
						}
					}
				}
			}
			return moved;
		}

		/// <summary>
		/// For each X tensor rect and each link, the first non-degenerate point pair for which PC.J
		/// holds adds one GL, so each link has at most one entry per rect. Anchored links skip
		/// their first and last pairs.
		/// </summary>
		private void CollectXSegments(bool anchored, ZW graph)
		{
			foreach (QL info in this.additionalLayout.LayoutTensor.XInfoTensor)
			{
				foreach (Rect rect in info.InfoArrayList)
				{
					foreach (CE link in graph.Links)
					{
						int first = 0;
						int last = link.Points.Count - 1;
						if (anchored)
						{
							first++;
							last--;
						}
						for (int i = first; i < last; i++)
						{
							Point point = link.Points[i];
							Point next = link.Points[i + 1];
							Rect bounds = PC.I(point, next);
							if ((bounds.Width <= EC.E && bounds.Height <= EC.E) || !PC.J(rect, bounds))
							{
								continue;
							}
							string key;
							// The key given to GL depends on whether the pair runs toward
							// equal-or-larger Y.
							if (point.Y <= next.Y)
							{
								key = DXA.U(30024);
							}
							else
							{
								key = DXA.U(30676);
							}
							GL data = new GL(link, key);
							// For anchored links with more than two points, J becomes 2 when the
							// first two points differ in Y, and V becomes count-2 when the last
							// two differ. Example: five points give J 2 and V 3.
							if (anchored)
							{
								int count = link.Points.Count;
								Point firstPoint = link.Points[0];
								if (firstPoint.Y != link.Points[1].Y && count > 2)
								{
									data.J = 2;
								}
								Point lastPoint = link.Points[count - 1];
								if (lastPoint.Y != link.Points[count - 2].Y && count > 2)
								{
									data.V = count - 2;
								}
							}
							DL.I(this.segmentsByRect, rect, data);
							break;
						}
					}
				}
			}
		}

		private void CollectYSegments(bool anchored, ZW graph)
		{
			foreach (QL info in this.additionalLayout.LayoutTensor.YInfoTensor)
			{
				foreach (Rect rect in info.InfoArrayList)
				{
					foreach (CE link in graph.Links)
					{
						int first = 0;
						int last = link.Points.Count - 1;
						if (anchored)
						{
							first++;
							last--;
						}
						for (int i = first; i < last; i++)
						{
							Point point = link.Points[i];
							Point next = link.Points[i + 1];
							Rect bounds = PC.I(point, next);
							if ((bounds.Width <= EC.E && bounds.Height <= EC.E) || !PC.J(rect, bounds))
							{
								continue;
							}
							string key;
							if (point.X <= next.X)
							{
								key = DXA.U(30024);
							}
							else
							{
								key = DXA.U(30676);
							}
							GL data = new GL(link, key);
							if (anchored)
							{
								int count = link.Points.Count;
								Point firstPoint = link.Points[0];
								if (firstPoint.X != link.Points[1].X && count > 2)
								{
									data.I = 2;
								}
								Point lastPoint = link.Points[count - 1];
								if (lastPoint.X != link.Points[count - 2].X && count > 2)
								{
									data.W = count - 2;
								}
							}
							DL.I(this.segmentsByRect, rect, data);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Candidates are the left and right side midpoints at the centre Y for horizontal, or
		/// bottom and top at the centre X for vertical. The one with the smaller CC.J value against
		/// the link's opposite end wins, and a tie goes to the second candidate.
		/// </summary>
		private void SnapEndToSide(CE link, bool horizontal, bool atOrigin)
		{
			EE node;
			Point firstSide;
			Point secondSide;
			Point otherEnd;
			if (atOrigin)
			{
				node = link.Origin;
				otherEnd = link.Points[link.Points.Count - 1];
			}
			else
			{
				node = link.Destination;
				otherEnd = link.Points[0];
			}
			if (horizontal)
			{
				Rect bounds = node.Bounds;
				firstSide = new Point(bounds.Left, node.Center.Y);
				Rect bounds2 = node.Bounds;
				secondSide = new Point(bounds2.Right, node.Center.Y);
			}
			else
			{
				Point center = node.Center;
				firstSide = new Point(center.X, node.Bounds.Bottom);
				secondSide = new Point(node.Center.X, node.Bounds.Top);
			}
			if (CC.J(otherEnd, firstSide) < CC.J(otherEnd, secondSide))
			{
				this.SetEndPoint(firstSide, link, atOrigin);
				return;
			}
			this.SetEndPoint(secondSide, link, atOrigin);
		}

		/// <summary>
		/// Overwrites the link's first point for the origin end, or its last point for the
		/// destination end.
		/// </summary>
		private void SetEndPoint(Point point, CE link, bool atOrigin)
		{
			if (atOrigin)
			{
				link.Points[0] = point;
				return;
			}
			link.Points[link.Points.Count - 1] = point;
		}
	}
}
