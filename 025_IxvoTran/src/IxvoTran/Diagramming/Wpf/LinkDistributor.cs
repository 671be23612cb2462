/*
 * Spreads apart link segments that run along the same horizontal or vertical line, so parallel
 * orthogonal routes no longer sit on top of each other. Each polyline-like link is turned into a
 * list of LinkSegment objects that know their path and index. Inner segments are grouped by exact
 * coordinate and then by overlapping extent. MoveLinksApart fans every overlapping group out
 * around its shared coordinate. RemoveOverlaps shifts one link's inner segments to nearby
 * coordinates that avoid the other links, preferring the spot with the fewest crossings. Links
 * whose segments were marked modified get their points rebuilt from the start point and segment
 * lengths, then written back; the constructor must run first because it sets the static mm and
 * epsilon used when segments are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Graphs;
using Point = System.Windows.Point;

namespace IxvoTran.Diagramming.Wpf
{
	internal class LinkDistributor
	{
		/// <summary>
		/// Supplies the links to process and the measure unit read by the constructor.
		/// </summary>
		internal Diagram diagram;
		/// <summary>
		/// Limits how far, in diagram units, a segment may be spread or shifted from its original
		/// coordinate.
		/// </summary>
		private double range = 10;

		internal LinkDistributor(Diagram diagram, double range)
		{
			this.diagram = diagram;
			this.range = range;

			// The constructor overwrites the static mm and epsilon, so every LinkSegment built
			// afterwards uses this diagram's unit, whichever distributor made it.
			GraphicsUnit fromUnit = diagram.MeasureUnit;
			// Holds the length of one millimeter in the diagram's unit; it is the spacing step
			// between spread segments.
			mm = GraphicsUnit.Millimeter.Convert(1, fromUnit);
			// Sets the tolerance for treating a segment as horizontal or vertical to a
			// ten-thousandth of a millimeter.
			epsilon = mm / 10000;
		}

		internal void MoveLinksApart()
		{
			MoveLinksApart(null);
		}

		/// <summary>
		/// A null argument spreads every link; otherwise only links in allowMove get new points,
		/// though nearby links still take part in the grouping. An empty collection unions no
		/// bounds, so the starting set stays empty and nothing changes.
		/// </summary>
		internal void MoveLinksApart(DiagramLinkCollection allowMove)
		{
			
			Set<DiagramLink> startingSet;
			if (allowMove != null)
			{
				// Links whose bounds touch the union of the movable links' bounds are included, so
				// fixed neighbors still count when spacing is assigned.
				Rect bounds = Rect.Empty;

				foreach (DiagramLink l in allowMove)
					bounds = InternalUtils.UnionNonEmptyRects(bounds, l.GetBounds());

				startingSet = new Set<DiagramLink>();
				foreach (DiagramLink l in diagram.Links)
					if (bounds.IntersectsWith(l.GetBounds()))
						startingSet.Add(l);

				foreach (DiagramLink l in allowMove)
					startingSet.Add(l);
			}
			else
				startingSet = new Set<DiagramLink>(diagram.Links); 

		
			List<List<LinkSegment>> allPolylinesPaths = new List<List<LinkSegment>>();
			// The set is null both for a null argument and for an empty collection, and a null set
			// means every processed link may be written back.
			Set<DiagramLink> setAllowMove = allowMove != null && allowMove.Count > 0 ?
				new Set<DiagramLink>(allowMove) :
				null;
			Dictionary<DiagramLink, List<LinkSegment>> pathList = new Dictionary<DiagramLink, List<LinkSegment>>();
			foreach (DiagramLink link in startingSet)
			{
				  List<LinkSegment> segments = Segments(link);
				  if (segments != null)
				  {
					allPolylinesPaths.Add(segments);
				
						// Fixed links still add their segments to allPolylinesPaths, so their
						// segments are grouped and shifted like the rest, but their points are
						// never written back.
						if (setAllowMove == null || allowMove.Contains(link))
							pathList[link] = segments;
				  }
			}

			// Horizontal segments are spread first, then vertical ones; each pass works only on
			// segments of its own orientation.
			SplitPaths(allPolylinesPaths, true);
			SplitPaths(allPolylinesPaths, false);

			foreach (KeyValuePair<DiagramLink, List<LinkSegment>> p in pathList)
			{
				DiagramLink link = p.Key;
				List<LinkSegment> path = p.Value;

				// Links whose segments all stayed in place keep their original points untouched.
				if (Modified(path))
				{
					PointCollection points = AssignRoutePoints(link.StartPoint, link.EndPoint, path);
					SetLinkPoints(link, points);
				}
			}
		}

		/// <summary>
		/// Only the given link moves; links whose bounds intersect it are used as fixed obstacles.
		/// The method returns early for spline or Bezier links and when no obstacle path exists.
		/// </summary>
		internal void RemoveOverlaps(DiagramLink link)
		{
			List<LinkSegment> thisSegments = Segments(link);
			if (thisSegments == null)
				return;
			Rect thisBounds = link.GetBounds();

			Set<DiagramLink> allPolylinesCollection = new Set<DiagramLink>();
			foreach (DiagramLink link0 in diagram.Links)
				if (link0 != link)
					if (thisBounds.IntersectsWith(link0.GetBounds()))
						allPolylinesCollection.Add(link0);
			if (allPolylinesCollection.Count == 0)
				return;

			List<List<LinkSegment>> allPolylinesPaths = new List<List<LinkSegment>>();
			foreach (DiagramLink link0 in allPolylinesCollection)
			{
				List<LinkSegment> segments = Segments(link0);
				if (segments != null)
				{
					allPolylinesPaths.Add(segments);
				}
			}
			if (allPolylinesPaths.Count == 0)
				return;

			// Horizontal segments are placed before vertical ones, and both passes edit
			// thisSegments in place.
			RemoveOverlaps(thisSegments, allPolylinesPaths, true);
			RemoveOverlaps(thisSegments, allPolylinesPaths, false);
			
			if (Modified(thisSegments))
			{
				PointCollection points = AssignRoutePoints(link.StartPoint, link.EndPoint, thisSegments);
				SetLinkPoints(link, points);
			}


			
		}

		/// <summary>
		/// The points are cloned before being changed, so the caller's collection is left as it is.
		/// </summary>
		private static void SetLinkPoints(DiagramLink link, PointCollection points)
		{
			PointCollection pc = points.Clone();
			// A two-point cascading route gets its end point repeated, giving three points.
			if (link.Shape == LinkShape.Cascading && points.Count == 2)
				pc.Add(pc[pc.Count - 1]);
		
			if (link.Shape == LinkShape.Bezier)
				pc = InternalUtils.ConvertPolylineToBezier(pc);

			link.SetPoints(link.Shape, pc);
		}

		private bool Modified(List<LinkSegment> segments)
		{
			foreach (LinkSegment segment in segments)
				if (segment.modified)
					return true;

			return false;
		}

		/// <summary>
		/// Rebuilds the route by walking from start and adding each segment's length or dx/dy, so
		/// length changes made by SplitPaths or MoveTo move the later points. The stored end point
		/// is appended instead of the last computed point, which keeps the end fixed.
		/// </summary>
		private PointCollection AssignRoutePoints(Point start, Point end, List<LinkSegment> segments)
		{
			PointCollection result = new PointCollection(0);
			Point prev = start;
			foreach (LinkSegment s in segments)
			{
				result.Add(prev);
				prev = s.AddTo(prev);
			}
			result.Add(end);
			return result;
		}

		/// <summary>
		/// Returns null for spline and Bezier links, which callers then skip. N control points give
		/// N-1 segments, each remembering the shared list and the index of its start point.
		/// </summary>
		private List<LinkSegment> Segments(DiagramLink link)
		{
			if (link.Shape == LinkShape.Spline || link.Shape == LinkShape.Bezier)
				return null;

			PointCollection points = link.ControlPoints;
			
			List<LinkSegment> result = new List<LinkSegment>();
			for (int i = 0; i < points.Count - 1; i++)
			{
				LinkSegment segment = new LinkSegment(result, i, points[i], points[i + 1]);
				result.Add(segment);
			}
			return result;
		}

		/// <summary>
		/// Sorts segments of one orientation by coordinate, collects runs with exactly equal
		/// coordinates, splits each run into groups whose extents overlap, and spaces every group
		/// of two or more evenly inside a window around the shared coordinate.
		/// </summary>
		private void SplitPaths(List<List<LinkSegment>> paths, bool horizontal)
		{
			List<LinkSegment> sortedSegments = new List<LinkSegment>();
			foreach (List<LinkSegment> path in paths)
				foreach (LinkSegment segment in path)
				{
					if (horizontal && segment.horizontal)
						sortedSegments.Add(segment);
					if (!horizontal && segment.vertical)
						sortedSegments.Add(segment);
				}
			sortedSegments.Sort(new PositionComparer());
			double lastPos = double.MinValue;
			List<LinkSegment> equalPosSegments = new List<LinkSegment>();
			int count = sortedSegments.Count;
			// The extra pass with a null segment flushes the last run of equal coordinates.
			for (int i = 0; i <= count; i++)
			{
				LinkSegment segment = i < count ? sortedSegments[i] : null;
				if (segment == null || segment.position != lastPos)
				{
					if (equalPosSegments.Count > 1)
					{
						// Segments on the same line but with disjoint extents land in separate
						// groups and are not moved.
						foreach (List<LinkSegment> sameCoordGroup in GetSplitGroups(equalPosSegments))
						{
							if (sameCoordGroup.Count >= 2)
							{
								double currentPos = sameCoordGroup[0].position;

								// The comparer decides which segment gets which slot, since slots
								// are handed out in sorted order from begin upward.
								sameCoordGroup.Sort(new NeighborComparer());
								double leftEdge = double.MinValue;
								double rightEdge = double.MaxValue;
								foreach (LinkSegment segm in sameCoordGroup)
								{
									// All members share one coordinate, so the window is that
									// coordinate plus or minus range, and it is empty only when
									// range is not positive.
									leftEdge = Math.Max(leftEdge, segm.position - range);
									rightEdge = Math.Min(rightEdge, segm.position + range);
								}
								if (leftEdge < rightEdge)
								{
									double center = (leftEdge + rightEdge) / 2;
									// Example with range 10, mm 1 and three segments at 50: the
									// window is 40 to 60, criticalPlace is min(10, 6) = 6, step is
									// 3 and begin is 47, so the segments go to 47, 50 and 53.
									double criticalPlace = Math.Min((rightEdge - leftEdge) / 2, (sameCoordGroup.Count - 1) * 3 * mm);
									double step = criticalPlace / (sameCoordGroup.Count - 1);
									// The spread starts below the current coordinate when that
									// start stays at least one step inside the window; otherwise
									// it is centered in the window.
									double begin = currentPos - criticalPlace / 2 >= leftEdge + step ?
										currentPos - criticalPlace / 2 :
										center - criticalPlace / 2;
									foreach (LinkSegment segm in sameCoordGroup)
									{
										// The difference is taken before the position changes; the
										// previous segment grows by it to reach the new line, and
										// the next one shrinks by it so the point after it stays
										// put.
										double diff = begin - segm.position;
										if (segm.position != begin)
										{
											segm.modified = true;
											segm.position = begin;
										}
										// Both neighbors exist because only inner segments are
										// collected, which also keeps every link's first and last
										// segments, and so its end points, where they are.
										LinkSegment prevSegment = segm.containingPath[segm.fromIndex - 1];
										LinkSegment nextSegment = segm.containingPath[segm.fromIndex + 1];
										prevSegment.length += diff;
										nextSegment.length -= diff;
										begin += step;
									}
								}
							}
						}
					}
					equalPosSegments.Clear();
				}
				if (segment != null)
				{
					lastPos = segment.position;
					if (segment.fromIndex > 0 && segment.fromIndex < segment.containingPath.Count - 1)
						equalPosSegments.Add(segment);
				}
			}
		}

		/// <summary>
		/// Orders segments by coordinate only; equal coordinates compare as 0.
		/// </summary>
		internal class PositionComparer : IComparer<LinkSegment>
		{
			public int Compare(LinkSegment x, LinkSegment y)
			{
				if (x.position < y.position)
					return -1;
				if (x.position > y.position)
					return 1;
				else
					return 0;
			}
		}

		/// <summary>
		/// Orders segments that share one coordinate by direction and by where their neighbors lie,
		/// which sets each segment's offset in SplitPaths.
		/// </summary>
		internal class NeighborComparer : IComparer<LinkSegment>
		{
			public int Compare(LinkSegment seg1, LinkSegment seg2)
			{
				if (seg1 == seg2)
					return 0;
				// The primary lane is -1, 0 or 1 and is taken from the direction of this segment
				// and the segment before or after it; lower lanes sort first.
				int thisSortLane = GetSortLane(seg1);
				int othriSortLane = GetSortLane(seg2);
				if (thisSortLane != othriSortLane)
					return thisSortLane.CompareTo(othriSortLane);

				double thisMinSide = MinSide(seg1);
				double otherMinSide = MinSide(seg2);
				// In lane -1, a larger MinSide sorts first; in lane 1, a smaller one does.
				if (thisSortLane == -1 && thisMinSide != otherMinSide)
					return -thisMinSide.CompareTo(otherMinSide);
				if (thisSortLane == 1 && thisMinSide != otherMinSide)
					return thisMinSide.CompareTo(otherMinSide);

				int thisSecondSortLane = GetSecondaryLane(seg1);
				int otherSecondSortLane = GetSecondaryLane(seg2);
				if (thisSecondSortLane != otherSecondSortLane)
					return thisSecondSortLane.CompareTo(otherSecondSortLane);

				double thisMaxSide = MaxSide(seg1);
				// Multiplying by the secondary lane gives descending MaxSide in lane 1, ascending
				// in lane -1, and equality in lane 0.
				return MaxSide(seg2).CompareTo(thisMaxSide) * thisSecondSortLane;
			}

			/// <summary>
			/// A non-negative segment is ranked by the sign of its predecessor, a negative one by
			/// the sign of its successor; a segment with no such neighbor gets 0.
			/// </summary>
			private static int GetSortLane(LinkSegment segment)
			{
				List<LinkSegment> seg = segment.containingPath;
				int lastIndex = seg.Count - 1;
				int ind = segment.fromIndex;
				if (segment.length >= 0)
				{
					if (ind == 0)
						return 0;
					if (seg[ind - 1].length >= 0)
						return -1;
					if (seg[ind - 1].length < 0)
						return 1;
				}
				if (segment.length < 0)
				{
					if (ind == lastIndex)
						return 0;
					if (seg[ind + 1].length < 0)
						return -1;
					if (seg[ind + 1].length >= 0)
						return 1;
				}
				return 0;
			}

			/// <summary>
			/// Returns the coordinate of the neighbor used by GetSortLane, or double.MinValue when
			/// that neighbor does not exist.
			/// </summary>
			private static double MinSide(LinkSegment segment)
			{
				List<LinkSegment> seg = segment.containingPath;
				int lastIndex = seg.Count - 1;
				int ind = segment.fromIndex;
				if (segment.length >= 0)
				{
					if (ind == 0)
						return double.MinValue;
					else
						return seg[ind - 1].position;
				}
				if (segment.length < 0)
				{
					if (ind == lastIndex)
						return double.MinValue;
					else
						return seg[ind + 1].position;
				}
				return 0;
			}

			/// <summary>
			/// Like GetSortLane but looks at the opposite neighbor: the predecessor for negative
			/// segments and the successor for non-negative ones.
			/// </summary>
			private static int GetSecondaryLane(LinkSegment segment)
			{
				List<LinkSegment> seg = segment.containingPath;
				int lastIndex = seg.Count - 1;
				int ind = segment.fromIndex;
				if (segment.length < 0)
				{
					if (ind == 0)
						return 0;
					if (seg[ind - 1].length >= 0)
						return -1;
					if (seg[ind - 1].length < 0)
						return 1;
				}
				if (segment.length >= 0)
				{
					if (ind == lastIndex)
						return 0;
					if (seg[ind + 1].length < 0)
						return -1;
					if (seg[ind + 1].length >= 0)
						return 1;
				}
				return 0;
			}

			/// <summary>
			/// Returns the coordinate of the neighbor used by GetSecondaryLane, or double.MaxValue
			/// when it does not exist.
			/// </summary>
			private static double MaxSide(LinkSegment segment)
			{
				List<LinkSegment> seg = segment.containingPath;
				int lastIndex = seg.Count - 1;
				int ind = segment.fromIndex;
				if (segment.length < 0)
				{
					if (ind == 0)
						return double.MaxValue;
					else
						return seg[ind - 1].position;
				}
				if (segment.length >= 0)
				{
					if (ind == lastIndex)
						return double.MaxValue;
					else
						return seg[ind + 1].position;
				}
				return 0;
			}
		}

		/// <summary>
		/// The constructor resets these on every new distributor.
		/// </summary>
		private static double mm = 1;
		private static double epsilon = 0.0001f;

		/// <summary>
		/// Holds one straight piece of a link route. For an axis-aligned piece, position is the
		/// fixed coordinate and length is the signed extent along the other axis; fromIndex is its
		/// place in containingPath.
		/// </summary>
		public class LinkSegment
		{
			internal bool horizontal;
			internal bool vertical;
			internal double position;
			internal double length;
			internal double dx;
			internal double dy;
			internal Point from;
			internal Point to;
			internal List<LinkSegment> containingPath;
			internal int fromIndex;
			internal bool modified;

			internal LinkSegment(List<LinkSegment> containingPath, int fromIndex, Point from, Point to)
			{
				this.containingPath = containingPath;
				this.fromIndex = fromIndex;
				this.from = from;
				this.to = to;

				// A zero-length segment is both horizontal and vertical, so the vertical branch
				// wins: position becomes from.X and length is 0. A diagonal segment is neither,
				// and position and length stay 0.
				horizontal = Math.Abs(from.Y - to.Y) < epsilon;
				vertical = Math.Abs(from.X - to.X) < epsilon;
				if (horizontal)
				{
					length = to.X - from.X;
					position = from.Y;
				}
				if (vertical)
				{
					length = to.Y - from.Y;
					position = from.X;
				}
				dx = to.X - from.X;
				dy = to.Y - from.Y;
			}

			/// <summary>
			/// Moves p along the segment's axis by length, or by dx and dy for a diagonal, so a
			/// point stays in line with the segment even after its length was changed.
			/// </summary>
			internal Point AddTo(Point p)
			{
				if (horizontal)
				{
					p.X += length;
					return p;
				}
				else
					if (vertical)
					{
						p.Y += length;
						return p;
					}
				p.X += dx; p.Y += dy;
				return p;
			}

			/// <summary>
			/// Undoes AddTo, giving the start point from the end point.
			/// </summary>
			public Point SubtractFrom(Point p)
			{
				if (horizontal)
				{
					p.X -= length;
					return p;
				}
				else
					if (vertical)
					{
						p.Y -= length;
						return p;
					}

				p.X -= dx;
				p.Y -= dy;
				return p;
			}

			/// <summary>
			/// Returns the segment's extent along its axis as [min, max]; a diagonal returns [0,
			/// 0].
			/// </summary>
			public double[] Interval
			{
				get
				{
					if (horizontal)
					{
						double a = from.X, b = to.X;
						if (a < b)
							return new double[2] { a, b };
						return new double[2] { b, a };
					}
					else
						if (vertical)
						{
							double a = from.Y, b = to.Y;
							if (a < b)
								return new double[2] { a, b };
							return new double[2] { b, a };
						}

					return new double[2];
				}
			}

			/// <summary>
			/// Moves the segment to a new coordinate and drags the shared end points of
			/// perpendicular neighbors along. Example: a horizontal segment at Y 50 moved to 53
			/// raises its own Y values and the previous vertical segment's end Y to 53, adds 3 to
			/// its length and takes 3 from the next one's length.
			/// </summary>
			internal void MoveTo(double newPos)
			{
				double diff = newPos - position;
				position = newPos;

				if (horizontal)
				{
					from.Y = position;
					to.Y = position;
				}
				if (vertical)
				{
					from.X = position;
					to.X = position;
				}
				if (fromIndex > 0)
				{
					LinkSegment prevSegment = containingPath[fromIndex - 1];
					prevSegment.length += diff;
					if (prevSegment.horizontal && vertical)
						prevSegment.to.X = position;
					if (prevSegment.vertical && horizontal)
						prevSegment.to.Y = position;
				}
				if (fromIndex < containingPath.Count - 1)
				{
					LinkSegment nextSegment = containingPath[fromIndex + 1];
					nextSegment.length -= diff;
					if (nextSegment.horizontal && vertical)
						nextSegment.from.X = position;
					if (nextSegment.vertical && horizontal)
						nextSegment.from.Y = position;
				}
			}
		}

		/// <summary>
		/// Places each inner segment of one path against fixed paths. It maps every coordinate used
		/// by a fixed inner segment to those segments, then tries nearby coordinates and moves the
		/// segment where it overlaps no fixed extent.
		/// </summary>
		private void RemoveOverlaps(List<LinkSegment> path, List<List<LinkSegment>> fixedPaths, bool horizontal)
		{
			List<LinkSegment> sortedList = new List<LinkSegment>();
			foreach (List<LinkSegment> otherPath in fixedPaths)
				foreach (LinkSegment otherSegment in otherPath)
				{
					if (horizontal && otherSegment.horizontal)
						sortedList.Add(otherSegment);
					if (!horizontal && otherSegment.vertical)
						sortedList.Add(otherSegment);
				}
			sortedList.Sort(new PositionComparer());

			double lastPos = double.MinValue;
			List<LinkSegment> equalPosList = new List<LinkSegment>();
			// Keys are exact coordinates, so lookups match only segments at exactly the same
			// value.
			Dictionary<double, List<LinkSegment>> safeCoordList = new Dictionary<double, List<LinkSegment>>();

			int count = sortedList.Count;
			for (int i = 0; i <= count; i++)
			{
				LinkSegment segment = i < count ? sortedList[i] : null;
				if (segment == null || segment.position != lastPos)
				{
					if (equalPosList.Count > 0)
						safeCoordList[lastPos] = equalPosList;
					equalPosList = new List<LinkSegment>();
				}
				if (segment != null)
				{
					lastPos = segment.position;
					if (segment.fromIndex > 0 && segment.fromIndex < segment.containingPath.Count - 1)
						equalPosList.Add(segment);
				}
			}

			for (int i = 1; i < path.Count - 1; i++)
			{
				LinkSegment segment = path[i];
				if (horizontal && !segment.horizontal)
					continue;
				if (!horizontal && !segment.vertical)
					continue;
				double oldPos = segment.position;
				List<double> candidatePos = new List<double>();
				bool candidatePosR = false;
				bool candidatePosL = false;
				// Example with a coordinate of 50, range 10 and mm 1: the candidates are tried in
				// the order 50, 53, 47, 56, 44, 59, 41.
				foreach (double coord in EnumRangeFromCenter(oldPos, range, 3 * mm))
				{
					// Once one side has a candidate, that side is skipped, so at most two
					// candidates are kept: the first free one at or above the old coordinate and
					// the first one below it.
					if (candidatePosL && coord < oldPos)
						continue;
					if (candidatePosR && coord >= oldPos)
						continue;
					// A coordinate used by no fixed segment is free at once.
					if (!safeCoordList.TryGetValue(coord, out equalPosList))
					{
						candidatePos.Add(coord);
						if (coord >= oldPos)
							candidatePosR = true;
						else
							candidatePosL = true;
						continue;
					}
					// The segment is briefly added to the fixed list to see whether its extent
					// overlaps any of theirs, and removed again afterwards because the list
					// belongs to safeCoordList.
					bool sameGroupSameCoord = false;
					equalPosList.Add(segment);
					segment.position = coord;
					List<List<LinkSegment>> allSplit = GetSplitGroups(equalPosList);
					segment.position = oldPos;
					foreach (List<LinkSegment> sameCoord in allSplit)
					{
						if (sameCoord.Contains(segment))
						{
							if (sameCoord.Count <= 1)
								break;
							else
							{
								sameGroupSameCoord = true;
								break;
							}
						}
					}
					equalPosList.Remove(segment);
					if (!sameGroupSameCoord)
					{
						candidatePos.Add(coord);
						if (coord >= oldPos)
							candidatePosR = true;
						else
							candidatePosL = true;
					}
				}
				// Each candidate is applied with MoveTo and scored by crossings; ties keep the
				// earlier candidate, and the last MoveTo applies the winner.
				if (candidatePos.Count > 0)
				{
					double result = oldPos;
					int minCount = int.MaxValue;
					foreach (double c in candidatePos)
					{
						segment.MoveTo(c);
						int intersections = CountIntersections(segment, safeCoordList);
						if (intersections < minCount)
						{
							minCount = intersections;
							result = c;
						}
					}
					segment.MoveTo(result);
					if (result != oldPos)
						segment.modified = true;
				}
				else
				{
					// Without a candidate the segment stays put and is marked unmodified.
					segment.position = oldPos;
					segment.modified = false;
				}
			}

		}

		/// <summary>
		/// Yields coord first, then pairs of coord plus and minus each multiple of padding up to
		/// range inclusive.
		/// </summary>
		private IEnumerable<double> EnumRangeFromCenter(double coord, double range, double padding)
		{
			yield return coord;
			for (double offset = padding; offset <= range; offset += padding)
			{
				yield return coord + offset;
				yield return coord - offset;
			}
		}

		/// <summary>
		/// Builds a graph with a vertex for each segment and an edge between each pair whose
		/// extents overlap; every connected component becomes one group. The comparison is
		/// pairwise, so cost grows with the square of the count.
		/// </summary>
		private static List<List<LinkSegment>> GetSplitGroups(List<LinkSegment> segments)
		{
			// Construct auxialiary graph
			Graph aux = new Graph();
			List<Vertex> nodes = new List<Vertex>();
			Dictionary<Vertex, LinkSegment> reverse = new Dictionary<Vertex, LinkSegment>();
			foreach (LinkSegment segment in segments)
			{
				Vertex node = new Vertex();
				nodes.Add(node);
				aux.Vertices.Add(node);
				reverse[node] = segment;
			}
			// connecting nodes represent touching intervals
			for (int i = 0; i < segments.Count - 1; i++)
				for (int j = i + 1; j < segments.Count; j++)
				{
					double[] interval1 = segments[i].Interval;
					double[] interval2 = segments[j].Interval;
					if (IntervalsIntersect(interval1, interval2))
						aux.AddEdge(nodes[i], nodes[j]);
				}
			// Calculate connetive compnents in aux
			Graph[] connectiveComponents = aux.GetConnectedComponents();
			// For all compnents create corresponding lists of line segments
			List<List<LinkSegment>> result = new List<List<LinkSegment>>();
			foreach (Graph component in connectiveComponents)
			{
				List<LinkSegment> line = new List<LinkSegment>();
				foreach (Vertex v in component.Vertices)
					line.Add(reverse[v]);
				result.Add(line);
			}
			return result;
		}

		/// <summary>
		/// The comparisons are strict, so intervals that share only an end point, such as [0, 5]
		/// and [5, 9], do not intersect.
		/// </summary>
		internal static bool IntervalsIntersect(double[] i1, double[] i2)
		{
			if (i1[0] >= i2[1])
				return false;
			if (i2[0] >= i1[1])
				return false;
			return true;
		}
		
		/// <summary>
		/// Sums crossings against fixed segments whose coordinate lies within range of the
		/// segment's current coordinate, both bounds included.
		/// </summary>
		private int CountIntersections(LinkSegment segment, Dictionary<double, List<LinkSegment>> coordMap)
		{
			int result = 0;
			foreach (double coord in coordMap.Keys)
			{
				if (segment.position - range <= coord && coord <= segment.position + range) // include max range
				{
					List<LinkSegment> siblings = coordMap[coord];
					foreach (LinkSegment s2 in siblings)
						result += CountIntersections(segment, s2);
				}
			}
			return result;
		}

		/// <summary>
		/// Pairs whose extents overlap are checked by testing each segment against the two
		/// neighbors of the other; each hit adds one.
		/// </summary>
		private int CountIntersections(LinkSegment s1, LinkSegment s2)
		{
			int result = 0;

			if (IntervalsIntersect(s1.Interval, s2.Interval))
			{
				bool isFirstS1 = s1.fromIndex == 0;
				bool isLastS1 = s1.fromIndex == s1.containingPath.Count - 1;
				LinkSegment nextS1 = isFirstS1 ?
					null :
					s1.containingPath[s1.fromIndex + 1];
				LinkSegment prevS1 = isLastS1 ?
					null :
					s1.containingPath[s1.fromIndex - 1];
				bool isFirstS2 = s2.fromIndex == 0;
				bool isLastS2 = s2.fromIndex == s2.containingPath.Count - 1;
				LinkSegment nextS2 = isFirstS2 ?
					null :
					s2.containingPath[s2.fromIndex + 1];
				LinkSegment prevS2 = isLastS2 ?
					null :
					s2.containingPath[s2.fromIndex - 1];
				Point p = new Point();
				if (prevS2 != null && Utilities.SegmentIntersect(s1.from, s1.to, prevS2.from, prevS2.to, ref p))
					result++;
				if (nextS2 != null && Utilities.SegmentIntersect(s1.from, s1.to, nextS2.from, nextS2.to, ref p))
					result++;
				if (prevS1 != null && Utilities.SegmentIntersect(s2.from, s2.to, prevS1.from, prevS1.to, ref p))
					result++;
				if (nextS1 != null && Utilities.SegmentIntersect(s2.from, s2.to, nextS1.from, nextS1.to, ref p))
					result++;
			}

			return result;
		}

	}
}
