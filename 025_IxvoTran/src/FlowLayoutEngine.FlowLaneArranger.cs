/*
 * Arranges the nodes of flow lanes by sorting them into rows and columns of overlapping bounds,
 * held as NodeCluster lists in a NodeAligner or in layoutGraph's tensors, and then moving whole
 * rows, columns or groups along one axis so they stop overlapping or line up. GroupIntoLanes
 * builds per-lane bounding boxes and pushes overlapping rows apart, while BuildTensorsFromNodes
 * fills layoutGraph.YNodeTensor and XNodeTensor, which CompactRows, CompactColumns and the two
 * AlignGroup methods later read. CenterAttachment, PlaceAttachments and ShiftAttachments center a
 * node over its attached nodes and carry the same offset down through their attachments.
 * laneOrientation picks the axis throughout, and lookupResult is scratch state that every
 * runtime-data lookup overwrites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Layout;

internal partial class FlowLayoutEngine
{
	public partial class FlowLaneArranger
	{
		/// <summary>
		/// Collects, for every lane that has nodes, the subsets of each group's nodes that the lane
		/// contains, keys each subset by its union bounds, then clusters those boxes into rows and
		/// columns and shifts overlapping rows down by spacing.
		/// </summary>
		internal void GroupIntoLanes(ArrayList groups, ArrayList lanes, ArrayList excludedIds, double spacing)
		{
			// Sorting by lane orientation first fixes the order in which boxes enter boundsList,
			// and the row and column scans below depend on that order because they stop at the
			// first box that does not line up.
			groups.Sort(new OrientationComparer(this.laneOrientation));
			ArrayList groupNodes = new ArrayList();
			foreach (NodeGroup group in groups)
			{
				// Each group contributes one candidate list; these lists are edited below as lanes
				// claim their nodes.
				ArrayList nodes = this.NodesExcludingEndGroup(group, excludedIds);
				groupNodes.Add(nodes);
			}
			Dictionary<Rect, ArrayList> boundsToNodes = new Dictionary<Rect, ArrayList>();
			List<Rect> boundsList = new List<Rect>();
			for (int i = 0; i < lanes.Count; i++)
			{
				ArrayList matched = new ArrayList();
				Lane2 lane = (Lane2)lanes[i];
				// Lanes with no nodes are skipped and contribute no boxes.
				if (lane.LaneNodes.Count != 0)
				{
					foreach (ArrayList candidates in groupNodes)
					{
						// Removing the matched nodes from the candidate list means a node claimed
						// by one lane cannot be matched again by a later lane.
						if (CollectionUtilities.ContainsAnyMatch(lane.LaneNodes, candidates, out matched))
						{
							Rect bounds = GroupBoundsHelper.GetUnionBounds(matched);
							// If two matched sets have exactly equal union bounds, the later set
							// replaces the earlier in the dictionary while boundsList keeps both
							// entries.
							boundsToNodes[bounds] = matched;
							boundsList.Add(bounds);
							foreach (LayoutNode node in matched)
							{
								candidates.Remove(node);
							}
						}
					}
				}
			}
			// Only the row clustering is used here, because only ShiftRowsVertically runs
			// afterwards.
			NodeAligner aligner = this.BuildNodeTensor(boundsList);
			this.ShiftRowsVertically(aligner, boundsToNodes, spacing);
		}
		/// <summary>
		/// Returns a copy of the group's node list without the end-group nodes whose LogicID trait
		/// text appears in excludedIds, so group.Nodes itself is never changed.
		/// </summary>
		private ArrayList NodesExcludingEndGroup(NodeGroup group, ArrayList excludedIds)
		{
			// ArrayList.Clone is shallow, so the copy shares node objects with the group but
			// removing from it leaves the group's list intact.
			ArrayList nodes = (ArrayList)group.Nodes.Clone();
			foreach (LayoutNode node in group.EndGroupNodes)
			{
				if (excludedIds.Contains(node.Traits[FlowLayoutTraits.LogicID].ToString()))
				{
					nodes.Remove(node);
				}
			}
			return nodes;
		}
		/// <summary>
		/// Walks adjacent column clusters in order and moves the nodes of column k right whenever
		/// its bounds overlap, or begin to the left of, the bounds of column k - 1. NodeArray
		/// entries in these clusters are Rect keys into boundsToNodes, so the nodes that move are
		/// the ones stored under those keys.
		/// </summary>
		internal void ShiftColumnsHorizontally(NodeAligner aligner, Dictionary<Rect, ArrayList> boundsToNodes, double spacing)
		{
			Rect previous, current, overlap;
			double shift = 0.0;
			ArrayList tensors = aligner.XNodeTensor;
			bool needsShift = false;
			for (int k = 1; k < tensors.Count; k++)
			{
				needsShift = false;
				shift = 0.0;
				previous = (tensors[k - 1] as NodeCluster).Bounds;
				current = (tensors[k] as NodeCluster).Bounds;
				overlap = new Rect(previous.X, previous.Y, previous.Width, previous.Height);
				// Identical neighbouring bounds are left alone, so duplicate boxes never push each
				// other.
				if (previous != current)
				{
					overlap.Intersect(current);
					if (overlap != Rect.Empty)
					{
						// Example: previous (0,0,100,50), current (80,0,100,50), spacing 10 gives
						// an overlap width of 20 and a shift of 30, moving current to X 110, which
						// is 10 past previous.Right.
						shift = overlap.Width + spacing;
						needsShift = true;
					}
					// This case overrides the overlap shift: previous X 50 and width 100 (Right
					// 150), current X 20, spacing 10 gives shift 150 - 20 + 10 = 140, which places
					// current at X 160.
					if (previous.X > current.X)
					{
						shift = previous.Right - current.X + spacing;
						needsShift = true;
					}
					if (needsShift)
					{
						NodeCluster cluster = (NodeCluster)tensors[k];
						for (int l = 0; l < cluster.NodeArray.Count; l++)
						{
							// Keys with no entry in boundsToNodes are skipped, so only boxes made
							// in GroupIntoLanes move any nodes.
							Rect key = (Rect)cluster.NodeArray[l];
							if (boundsToNodes.ContainsKey(key))
							{
								foreach (LayoutNode node in boundsToNodes[key])
								{
									// Only node bounds change; the cluster bounds compared on the
									// next iteration are read from the tensor as it stands.
									Rect bounds = LayoutExtensions.GetLayoutBounds(node);
									LayoutExtensions.SetLayoutBounds(node, new Rect(bounds.X + shift, bounds.Y, bounds.Width, bounds.Height));
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Vertical counterpart of ShiftColumnsHorizontally over YNodeTensor: an overlap pushes row
		/// k down by the overlap height plus spacing, and a row that starts above the previous one
		/// is pushed to previous.Bottom plus spacing, which takes precedence.
		/// </summary>
		internal void ShiftRowsVertically(NodeAligner aligner, Dictionary<Rect, ArrayList> boundsToNodes, double spacing)
		{
			Rect previous, current, overlap;
			double shift = 0.0;
			ArrayList tensors = aligner.YNodeTensor;
			bool needsShift = false;
			for (int k = 1; k < tensors.Count; k++)
			{
				needsShift = false;
				shift = 0.0;
				previous = (tensors[k - 1] as NodeCluster).Bounds;
				current = (tensors[k] as NodeCluster).Bounds;
				overlap = new Rect(previous.X, previous.Y, previous.Width, previous.Height);
				if (previous != current)
				{
					overlap.Intersect(current);
					if (overlap != Rect.Empty)
					{
						shift = overlap.Height + spacing;
						needsShift = true;
					}
					if (previous.Y > current.Top)
					{
						// Example: previous Y 40 with Bottom 90, current Y 30, spacing 10 gives
						// shift 90 - 30 + 10 = 70, placing the row at Y 100.
						shift = previous.Bottom - current.Y + spacing;
						needsShift = true;
					}
					if (needsShift)
					{
						NodeCluster cluster = (NodeCluster)tensors[k];
						for (int l = 0; l < cluster.NodeArray.Count; l++)
						{
							Rect key = (Rect)cluster.NodeArray[l];
							if (boundsToNodes.ContainsKey(key))
							{
								foreach (LayoutNode node in boundsToNodes[key])
								{
									Rect bounds = LayoutExtensions.GetLayoutBounds(node);
									LayoutExtensions.SetLayoutBounds(node, new Rect(bounds.X, bounds.Y + shift, bounds.Width, bounds.Height));
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Splits the ordered boxes into runs: a row run keeps going while each box overlaps the
		/// first box of the run vertically, and a column run while each overlaps it horizontally.
		/// Because a run ends at the first box that fails, boxes of one row that are not adjacent
		/// in boundsList end up in separate rows.
		/// </summary>
		private NodeAligner BuildNodeTensor(List<Rect> boundsList)
		{
			NodeAligner aligner = new NodeAligner();
			int index = 0;
			Rect first, candidate, probe;
			while (index < boundsList.Count)
			{
				first = boundsList[index];
				NodeCluster row = new NodeCluster();
				for (int i = index; i < boundsList.Count; i++)
				{
					candidate = boundsList[i];
					// The probe takes the candidate's X with the first box's Y, height and width,
					// so the test measures only vertical overlap. Example: first (0,0,50,20) with
					// candidate (100,10,40,20) gives probe (100,0,50,20), which meets the
					// candidate, so both share a row; a candidate at Y 30 fails and ends the row.
					probe = new Rect(candidate.X, first.Y, first.Width, first.Height);
					if (!probe.IntersectsWith(candidate))
					{
						// The outer loop always advances, because the first box of each run
						// overlaps its own probe, so index grows by at least one per run.
						break;
					}
					// Duplicate boxes are added to a row once, but index still moves past them.
					if (!row.NodeArray.Contains(candidate))
					{
						row.NodeArray.Add(candidate);
					}
					index++;
				}
				if (row.NodeArray.Count != 0)
				{
					aligner.YNodeTensor.Add(row);
				}
			}
			// The column pass restarts from the first box and does not skip duplicate boxes.
			index = 0;
			while (index < boundsList.Count)
			{
				first = boundsList[index];
				NodeCluster column = new NodeCluster();
				for (int k = index; k < boundsList.Count; k++)
				{
					candidate = boundsList[k];
					// Here the probe keeps the first box's X and width with the candidate's Y, so
					// the test measures only horizontal overlap.
					probe = new Rect(first.X, candidate.Y, first.Width, first.Height);
					if (!probe.IntersectsWith(candidate))
					{
						break;
					}
					column.NodeArray.Add(candidate);
					index++;
				}
				if (column.NodeArray.Count != 0)
				{
					aligner.XNodeTensor.Add(column);
				}
			}
			return aligner;
		}
		/// <summary>
		/// Same run-based clustering as BuildNodeTensor, except that a row is formed from boxes
		/// whose vertical centers lie within twice Tolerance.Epsilon of the first box's center
		/// rather than from vertical overlap; the column pass is identical.
		/// </summary>
		private NodeAligner BuildToleranceTensor(List<Rect> boundsList)
		{
			NodeAligner aligner = new NodeAligner();
			int index = 0;
			double centerY;
			Rect first, candidate, probe;
			while (index < boundsList.Count)
			{
				first = boundsList[index];
				centerY = RectGeometry.GetCenter(first).Y;
				NodeCluster row = new NodeCluster();
				for (int j = index; j < boundsList.Count; j++)
				{
					candidate = boundsList[j];
					// Any box outside that band ends the current row, so the order of boxesList
					// again decides the runs.
					if (!(Math.Abs(RectGeometry.GetCenter(candidate).Y - centerY) <= 2.0 * Tolerance.Epsilon))
					{
						break;
					}
					if (!row.NodeArray.Contains(candidate))
					{
						row.NodeArray.Add(candidate);
					}
					index++;
				}
				if (row.NodeArray.Count != 0)
				{
					aligner.YNodeTensor.Add(row);
				}
			}
			index = 0;
			while (index < boundsList.Count)
			{
				first = boundsList[index];
				NodeCluster column = new NodeCluster();
				for (int l = index; l < boundsList.Count; l++)
				{
					candidate = boundsList[l];
					probe = new Rect(first.X, candidate.Y, first.Width, first.Height);
					if (!probe.IntersectsWith(candidate))
					{
						break;
					}
					column.NodeArray.Add(candidate);
					index++;
				}
				if (column.NodeArray.Count != 0)
				{
					aligner.XNodeTensor.Add(column);
				}
			}
			return aligner;
		}
		/// <summary>
		/// Returns the edge that trails in the lane's flow direction: Right, Bottom or Left for the
		/// three named orientations, and Top for any other value, BottomToTop included.
		/// </summary>
		private double GetOrientedEdge(Rect rect)
		{
			if (this.laneOrientation == SimpleOrientation.LeftToRight)
			{
				return rect.Right;
			}
			if (this.laneOrientation == SimpleOrientation.TopToBottom)
			{
				return rect.Bottom;
			}
			if (this.laneOrientation == SimpleOrientation.RightToLeft)
			{
				return rect.Left;
			}
			return rect.Top;
		}
		/// <summary>
		/// Pushes rows in layoutGraph.YNodeTensor down until neighbouring row bounds no longer
		/// intersect. Each pass finds the first row that intersects the row before it, then moves
		/// that row and every later row so each starts spacing below the bottom of the one above.
		/// </summary>
		internal void CompactRows(double spacing)
		{
			Rect current = new Rect(0.0, 0.0, 0.0, 0.0);
			Rect next;
			int startIndex = 0;
			double nextPosition = 0.0;
			// With no rows, current stays an empty rectangle, the scan loop never runs and the
			// method returns after one pass.
			if (this.layoutGraph.YNodeTensor.Count > 0)
			{
				current = (this.layoutGraph.YNodeTensor[0] as NodeCluster).Bounds;
				nextPosition = current.Bottom + spacing;
			}
			bool overlapFound = true;
			int passes = 0;
			while (overlapFound)
			{
				passes++;
				overlapFound = false;
				for (int h = 1; h < this.layoutGraph.YNodeTensor.Count; h++)
				{
					next = (this.layoutGraph.YNodeTensor[h] as NodeCluster).Bounds;
					// Rows whose bounds equal the current row are passed over without updating
					// current.
					if (!RectGeometry.RectsEqual(current, next))
					{
						if (current.IntersectsWith(next))
						{
							startIndex = h;
							nextPosition = current.Bottom + spacing;
							overlapFound = true;
							break;
						}
						// current only advances to rows that did not intersect, so the comparison
						// is always with the last row that was kept.
						current = next;
					}
				}
				if (overlapFound)
				{
					// Rows before startIndex are not touched; the cascade starts at the first
					// overlapping row. The next pass rescans from index 1 against the current
					// value left by this cascade.
					for (int j = startIndex; j < this.layoutGraph.YNodeTensor.Count; j++)
					{
						current = (this.layoutGraph.YNodeTensor[j] as NodeCluster).Bounds;
						// The offset is never negative, so rows are only ever moved down.
						// Example: previous bottom 100, spacing 20, next row at Y 110 gives
						// nextPosition 120 and an offset of 10.
						double offset = Math.Max(0.0, nextPosition - current.Y);
						Rect moved = current;
						moved.Offset(0.0, offset);
						current = moved;
						// In layoutGraph's tensors NodeArray holds LayoutNode objects, unlike the
						// Rect keys used by the NodeAligner built in GroupIntoLanes.
						foreach (LayoutNode node in (this.layoutGraph.YNodeTensor[j] as NodeCluster).NodeArray)
						{
							moved = LayoutExtensions.GetLayoutBounds(node);
							moved.Offset(0.0, offset);
							LayoutExtensions.SetLayoutBounds(node, moved);
						}
						nextPosition = current.Bottom + spacing;
					}
				}
				// Caps the work at four passes, even if an overlap remains.
				if (passes > 3)
				{
					break;
				}
			}
		}
		/// <summary>
		/// Horizontal counterpart of CompactRows over layoutGraph.XNodeTensor. Example: a column
		/// with Right 200, spacing 15 and an intersecting next column at X 190 gives nextPosition
		/// 215, so that column and every later one are pushed right, the first by 25.
		/// </summary>
		internal void CompactColumns(double spacing)
		{
			Rect current = new Rect(0.0, 0.0, 0.0, 0.0);
			Rect next;
			int startIndex = 0;
			double nextPosition = 0.0;
			if (this.layoutGraph.XNodeTensor.Count > 0)
			{
				current = (this.layoutGraph.XNodeTensor[0] as NodeCluster).Bounds;
				nextPosition = current.Right + spacing;
			}
			bool overlapFound = true;
			int passes = 0;
			while (overlapFound)
			{
				passes++;
				overlapFound = false;
				for (int h = 1; h < this.layoutGraph.XNodeTensor.Count; h++)
				{
					next = (this.layoutGraph.XNodeTensor[h] as NodeCluster).Bounds;
					if (!RectGeometry.RectsEqual(current, next))
					{
						if (current.IntersectsWith(next))
						{
							startIndex = h;
							nextPosition = current.Right + spacing;
							overlapFound = true;
							break;
						}
						current = next;
					}
				}
				if (overlapFound)
				{
					for (int i = startIndex; i < this.layoutGraph.XNodeTensor.Count; i++)
					{
						current = (this.layoutGraph.XNodeTensor[i] as NodeCluster).Bounds;
						double offset = Math.Max(0.0, nextPosition - current.X);
						Rect moved = current;
						moved.Offset(offset, 0.0);
						current = moved;
						foreach (LayoutNode node in (this.layoutGraph.XNodeTensor[i] as NodeCluster).NodeArray)
						{
							moved = LayoutExtensions.GetLayoutBounds(node);
							moved.Offset(offset, 0.0);
							LayoutExtensions.SetLayoutBounds(node, moved);
						}
						nextPosition = current.Right + spacing;
					}
				}
				// Caps the work at 101 passes, far more than CompactRows allows.
				if (passes > 100)
				{
					break;
				}
			}
		}
		/// <summary>
		/// Finds the lane column whose nodes touch the group, then makes room by moving the columns
		/// on one side of it and moves the group's nodes by a matching offset. Nothing moves unless
		/// some node in an intersecting column intersects the group's bounds.
		/// </summary>
		internal void AlignGroupHorizontally(double spacing, NodeCluster group, OrderDirection direction)
		{
			Rect firstBounds = new Rect(0.0, 0.0, 0.0, 0.0);
			Rect bounds;
			int hitIndex = 0;
			double target = 0.0;
			if (this.layoutGraph.XNodeTensor.Count > 0)
			{
				firstBounds = (this.layoutGraph.XNodeTensor[0] as NodeCluster).Bounds;
				// Default target used when the direction is neither Rightward nor Leftward: the
				// first column's bottom plus spacing divided by the group's node count.
				target = firstBounds.Bottom + spacing / group.NodeArray.Count;
			}
			bool found = false;
			bool shiftBefore = false;
			// Working on a clone keeps this.laneNodes in its own order while GroupByCoordinate
			// builds fresh clusters from the copy.
			ArrayList nodes = (ArrayList)this.laneNodes.Clone();
			NodeAligner aligner = new NodeAligner();
			aligner.GroupByCoordinate(nodes);
			double step = spacing;
			for (int n = 0; n < aligner.XNodeTensor.Count; n++)
			{
				found = false;
				NodeCluster column = aligner.XNodeTensor[n] as NodeCluster;
				bounds = column.Bounds;
				Point position = LayoutExtensions.GetAlignedPosition(column.NodeArray[0] as LayoutNode);
				// A column whose cluster bounds intersect the group still sets step, hitIndex and
				// target even when none of its nodes does, and a later column can overwrite them.
				if (bounds.IntersectsWith(group.Bounds))
				{
					if (n > 0)
					{
						Point previous = LayoutExtensions.GetAlignedPosition((aligner.XNodeTensor[n - 1] as NodeCluster).NodeArray[0] as LayoutNode);
						// step is the distance between the first nodes of this and the previous
						// column; for the first column it stays at spacing.
						step = Math.Abs(position.X - previous.X);
					}
					hitIndex = n;
					if (direction == OrderDirection.Rightward)
					{
						shiftBefore = true;
						target = position.X - step;
					}
					else if (direction == OrderDirection.Leftward)
					{
						target = position.X + step;
					}
					int count = column.NodeArray.Count;
					for (int r = 0; r < count; r++)
					{
						bounds = LayoutExtensions.GetLayoutBounds(column.NodeArray[r] as LayoutNode);
						if (bounds.IntersectsWith(group.Bounds))
						{
							found = true;
							break;
						}
					}
				}
				// Stops at the first column in which a single node's bounds meet the group, fixing
				// hitIndex for the moves below.
				if (found)
				{
					break;
				}
			}
			int sign = 1;
			if (found)
			{
				double offset;
				Point nodePosition;
				Rect nodeBounds;
				// Rightward moves every column before hitIndex left. Example: step 80 and a column
				// whose first node sits at X 100 give anchor 20; a node there of width 40 moves by
				// -(80 + 20) = -100.
				if (shiftBefore)
				{
					sign = -1;
					for (int t = 0; t < hitIndex; t++)
					{
						NodeCluster column = aligner.XNodeTensor[t] as NodeCluster;
						Point first = LayoutExtensions.GetAlignedPosition(column.NodeArray[0] as LayoutNode);
						double anchor = first.X - step;
						for (int w = 0; w < column.NodeArray.Count; w++)
						{
							LayoutNode node = column.NodeArray[w] as LayoutNode;
							nodePosition = LayoutExtensions.GetAlignedPosition(node);
							offset = -Math.Abs(nodePosition.X - anchor) - LayoutExtensions.GetLayoutBounds(node).Width / 2.0;
							nodeBounds = LayoutExtensions.GetLayoutBounds(node);
							nodeBounds.Offset(offset, 0.0);
							LayoutExtensions.SetLayoutBounds(node, nodeBounds);
						}
					}
				}
				else
				{
					// Otherwise columns after hitIndex move right, last first. Example: step 80
					// and first node at X 300 give anchor 220; a node at X 300 of width 40 moves
					// by 80 + 20 = 100.
					for (int ab = aligner.XNodeTensor.Count - 1; ab > hitIndex; ab--)
					{
						Point first = LayoutExtensions.GetAlignedPosition((aligner.XNodeTensor[ab] as NodeCluster).NodeArray[0] as LayoutNode);
						double anchor = first.X - step;
						for (int ae = 0; ae < (aligner.XNodeTensor[ab] as NodeCluster).NodeArray.Count; ae++)
						{
							LayoutNode node = (aligner.XNodeTensor[ab] as NodeCluster).NodeArray[ae] as LayoutNode;
							nodePosition = LayoutExtensions.GetAlignedPosition(node);
							offset = Math.Abs(nodePosition.X - anchor) + LayoutExtensions.GetLayoutBounds(node).Width / 2.0;
							nodeBounds = LayoutExtensions.GetLayoutBounds(node);
							nodeBounds.Offset(offset, 0.0);
							LayoutExtensions.SetLayoutBounds(node, nodeBounds);
						}
					}
				}
				// Each group node moves by its distance to target plus half its width, negated
				// when the columns before hitIndex were moved left.
				for (int ah = 0; ah < group.NodeArray.Count; ah++)
				{
					LayoutNode node = group.NodeArray[ah] as LayoutNode;
					nodePosition = LayoutExtensions.GetAlignedPosition(node);
					offset = sign * (Math.Abs(nodePosition.X - target) + LayoutExtensions.GetLayoutBounds(node).Width / 2.0);
					nodeBounds = LayoutExtensions.GetLayoutBounds(node);
					nodeBounds.Offset(offset, 0.0);
					LayoutExtensions.SetLayoutBounds(node, nodeBounds);
				}
			}
		}
		/// <summary>
		/// Vertical counterpart of AlignGroupHorizontally over rows: Downward moves the rows before
		/// the hit row up, any other direction moves the rows after it down, and the group's nodes
		/// follow with heights in place of widths.
		/// </summary>
		internal void AlignGroupVertically(double spacing, NodeCluster group, OrderDirection direction)
		{
			Rect firstBounds = new Rect(0.0, 0.0, 0.0, 0.0);
			Rect bounds;
			int hitIndex = 0;
			double target = 0.0;
			if (this.layoutGraph.YNodeTensor.Count > 0)
			{
				firstBounds = (this.layoutGraph.YNodeTensor[0] as NodeCluster).Bounds;
				target = firstBounds.Bottom + spacing / group.NodeArray.Count;
			}
			bool found = false;
			bool shiftBefore = false;
			ArrayList nodes = (ArrayList)this.laneNodes.Clone();
			NodeAligner aligner = new NodeAligner();
			aligner.GroupByCoordinate(nodes);
			double step = spacing;
			for (int n = 0; n < aligner.YNodeTensor.Count; n++)
			{
				found = false;
				NodeCluster row = aligner.YNodeTensor[n] as NodeCluster;
				bounds = row.Bounds;
				Point position = LayoutExtensions.GetAlignedPosition(row.NodeArray[0] as LayoutNode);
				if (bounds.IntersectsWith(group.Bounds))
				{
					if (n > 0)
					{
						Point previous = LayoutExtensions.GetAlignedPosition((aligner.YNodeTensor[n - 1] as NodeCluster).NodeArray[0] as LayoutNode);
						step = Math.Abs(position.Y - previous.Y);
					}
					hitIndex = n;
					if (direction == OrderDirection.Downward)
					{
						shiftBefore = true;
						target = position.Y - step;
					}
					else if (direction == OrderDirection.Upward)
					{
						target = position.Y + step;
					}
					int count = row.NodeArray.Count;
					// Sorting reorders the intersecting row in place before its nodes are tested,
					// so any later read of that row's first node sees the sorted order.
					row.NodeArray.Sort(new MixedBoundsComparer());
					for (int r = 0; r < count; r++)
					{
						bounds = LayoutExtensions.GetLayoutBounds(row.NodeArray[r] as LayoutNode);
						if (bounds.IntersectsWith(group.Bounds))
						{
							found = true;
							break;
						}
					}
				}
				if (found)
				{
					break;
				}
			}
			int sign = 1;
			if (found)
			{
				double offset;
				Point nodePosition;
				Rect nodeBounds;
				if (shiftBefore)
				{
					sign = -1;
					for (int t = 0; t < hitIndex; t++)
					{
						NodeCluster row = aligner.YNodeTensor[t] as NodeCluster;
						Point first = LayoutExtensions.GetAlignedPosition(row.NodeArray[0] as LayoutNode);
						double anchor = first.Y - step;
						for (int w = 0; w < row.NodeArray.Count; w++)
						{
							LayoutNode node = row.NodeArray[w] as LayoutNode;
							nodePosition = LayoutExtensions.GetAlignedPosition(node);
							offset = -Math.Abs(nodePosition.Y - anchor) - LayoutExtensions.GetLayoutBounds(node).Height / 2.0;
							nodeBounds = LayoutExtensions.GetLayoutBounds(node);
							nodeBounds.Offset(0.0, offset);
							LayoutExtensions.SetLayoutBounds(node, nodeBounds);
						}
					}
				}
				else
				{
					for (int ab = aligner.YNodeTensor.Count - 1; ab > hitIndex; ab--)
					{
						Point first = LayoutExtensions.GetAlignedPosition((aligner.YNodeTensor[ab] as NodeCluster).NodeArray[0] as LayoutNode);
						double anchor = first.Y - step;
						for (int ae = 0; ae < (aligner.YNodeTensor[ab] as NodeCluster).NodeArray.Count; ae++)
						{
							LayoutNode node = (aligner.YNodeTensor[ab] as NodeCluster).NodeArray[ae] as LayoutNode;
							nodePosition = LayoutExtensions.GetAlignedPosition(node);
							offset = Math.Abs(nodePosition.Y - anchor) + LayoutExtensions.GetLayoutBounds(node).Height / 2.0;
							nodeBounds = LayoutExtensions.GetLayoutBounds(node);
							nodeBounds.Offset(0.0, offset);
							LayoutExtensions.SetLayoutBounds(node, nodeBounds);
						}
					}
				}
				for (int ah = 0; ah < group.NodeArray.Count; ah++)
				{
					LayoutNode node = group.NodeArray[ah] as LayoutNode;
					nodePosition = LayoutExtensions.GetAlignedPosition(node);
					offset = sign * (Math.Abs(nodePosition.Y - target) + LayoutExtensions.GetLayoutBounds(node).Height / 2.0);
					nodeBounds = LayoutExtensions.GetLayoutBounds(node);
					nodeBounds.Offset(0.0, offset);
					LayoutExtensions.SetLayoutBounds(node, nodeBounds);
				}
			}
		}
		/// <summary>
		/// Moves node within order to sit at the end of the block that its owner's attached nodes
		/// occupy, returns the same order list, and leaves order unchanged when node is not among
		/// the attached nodes or no match for the first of them is found.
		/// </summary>
		private ArrayList ReorderAttachedNodes(LayoutNode owner, LayoutNode node, int side, ArrayList order)
		{
			ArrayList attached = new ArrayList();
			// An AllNodes entry takes precedence over the side-specific entries; side -1 then
			// reads the leading entries, side 1 the trailing ones, and any other side yields an
			// empty list.
			if (NodeDataHelper.TryGetRuntimeData(owner, DisplayMode.AllNodes, out this.lookupResult))
			{
				// This list is the returned object itself, so the sort below reorders it in place
				// rather than a copy.
				attached = this.lookupResult as ArrayList;
			}
			else if (side == -1)
			{
				if (NodeDataHelper.TryGetRuntimeData(owner, DisplayMode.LeadingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(owner, DisplayMode.LeadingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else if (side == 1)
			{
				if (NodeDataHelper.TryGetRuntimeData(owner, DisplayMode.TrailingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(owner, DisplayMode.TrailingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else
			{
				attached = new ArrayList();
			}
			if (attached.Contains(node))
			{
				attached.Sort(new NodeAxisComparer2());
				LayoutNode first = (LayoutNode)attached[0];
				foreach (LayoutNode candidate in order)
				{
					// The match is by equal layout bounds, not by identity, so the entry in order
					// with the same bounds stands in for the first attached node.
					if (LayoutExtensions.GetLayoutBounds(candidate) == LayoutExtensions.GetLayoutBounds(first))
					{
						first = candidate;
						break;
					}
				}
				int index = order.IndexOf(first);
				if (index >= 0)
				{
					order.Remove(node);
					// Example: order [A,B,C,D,E], three attached nodes whose first matches B at
					// index 1, node C: removing C gives [A,B,D,E] and inserting at 1 + 2 = 3 gives
					// [A,B,D,C,E]; past the end it is appended.
					if (index + attached.Count - 1 < order.Count)
					{
						order.Insert(index + attached.Count - 1, node);
					}
					else
					{
						order.Add(node);
					}
				}
			}
			return order;
		}
		/// <summary>
		/// Centers a LayoutNode along the lane axis over the span of its attached nodes, moves
		/// those attachments by the same offset when the node belongs to this lane, and then places
		/// any linked node. Returns false only when item is not a LayoutNode.
		/// </summary>
		private bool CenterAttachment(string key, object item, int side)
		{
			LayoutNode node;
			if (item is LayoutNode)
			{
				node = (LayoutNode)item;
			}
			else
			{
				return false;
			}
			double span = 0.0;
			double offset = 0.0;
			ArrayList attached = new ArrayList();
			if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.AllNodes, out this.lookupResult))
			{
				attached = this.lookupResult as ArrayList;
			}
			else if (side == -1)
			{
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LeadingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LeadingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else if (side == 1)
			{
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.TrailingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.TrailingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else
			{
				attached = new ArrayList();
			}
			if (attached.Count > 0)
			{
				Rect bounds = LayoutExtensions.GetLayoutBounds(node);
				Rect firstBounds = LayoutExtensions.GetLayoutBounds(attached[0] as LayoutNode);
				Rect lastBounds = LayoutExtensions.GetLayoutBounds(attached[attached.Count - 1] as LayoutNode);
				// The span runs from the first attached node's leading edge to the last one's
				// trailing edge. Example: first X 100, last X 300 with width 50 gives span 250 and
				// center 225, so a node at X 0 of width 40 moves by 205.
				if (this.laneOrientation == SimpleOrientation.LeftToRight)
				{
					double start = firstBounds.X;
					span = lastBounds.Right - firstBounds.X;
					offset = start + span / 2.0 - bounds.Width / 2.0 - bounds.X;
					bounds.Offset(offset, 0.0);
				}
				else if (this.laneOrientation == SimpleOrientation.TopToBottom)
				{
					double start = firstBounds.Y;
					span = lastBounds.Bottom - firstBounds.Y;
					offset = start + span / 2.0 - bounds.Height / 2.0 - bounds.Y;
					bounds.Offset(0.0, offset);
				}
				else if (this.laneOrientation == SimpleOrientation.RightToLeft)
				{
					double start = Math.Min(firstBounds.X, lastBounds.X);
					span = Math.Max(firstBounds.Right, lastBounds.Right) - start;
					// The span runs from the leftmost to the rightmost edge of the first and last attached nodes.
					offset = start + span / 2.0 - bounds.Width / 2.0 - bounds.X;
					bounds.Offset(offset, 0.0);
				}
				else if (this.laneOrientation == SimpleOrientation.BottomToTop)
				{
					double start = firstBounds.Y;
					span = lastBounds.Bottom - firstBounds.Y;
					// For BottomToTop the target center is measured upward from the first attached
					// node's top by half the span.
					offset = start - span / 2.0 - bounds.Height / 2.0 - bounds.Y;
					bounds.Offset(0.0, offset);
				}
				LayoutExtensions.SetLayoutBounds(node, bounds);
			}
			// offset stays 0 when there were no attached nodes, so the attachment shift then moves
			// nothing.
			if (GroupBoundsHelper.BelongsToLane(node, this.laneKey))
			{
				this.ShiftAttachments(node, offset, side);
			}
			// ShiftAttachments has just overwritten lookupResult, so the linked node is looked up
			// afresh before it is used.
			if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LinkedNode, out this.lookupResult))
			{
				this.PlaceAttachments(this.lookupResult as LayoutNode, side);
			}
			return true;
		}
		/// <summary>
		/// Same centering as CenterAttachment, but side 1 reads the leading entries and side -1 the
		/// trailing ones. The lane shift and the recursion into a further linked node happen only
		/// when there are attached nodes, so the chain stops at a node with no attachments or no
		/// LinkedNode entry.
		/// </summary>
		private bool PlaceAttachments(object item, int side)
		{
			LayoutNode node;
			if (item is LayoutNode)
			{
				node = (LayoutNode)item;
			}
			else
			{
				return false;
			}
			double span = 0.0;
			double offset = 0.0;
			ArrayList attached = new ArrayList();
			if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.AllNodes, out this.lookupResult))
			{
				attached = this.lookupResult as ArrayList;
			}
			else if (side == 1)
			{
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LeadingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LeadingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else if (side == -1)
			{
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.TrailingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.TrailingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else
			{
				attached = new ArrayList();
			}
			if (attached.Count > 0)
			{
				Rect bounds = LayoutExtensions.GetLayoutBounds(node);
				Rect firstBounds = LayoutExtensions.GetLayoutBounds(attached[0] as LayoutNode);
				Rect lastBounds = LayoutExtensions.GetLayoutBounds(attached[attached.Count - 1] as LayoutNode);
				if (this.laneOrientation == SimpleOrientation.LeftToRight)
				{
					span = lastBounds.Right - firstBounds.X;
					offset = firstBounds.X + span / 2.0 - bounds.Width / 2.0 - bounds.X;
					bounds.Offset(offset, 0.0);
				}
				else if (this.laneOrientation == SimpleOrientation.TopToBottom)
				{
					span = lastBounds.Bottom - firstBounds.Y;
					offset = firstBounds.Y + span / 2.0 - bounds.Height / 2.0 - bounds.Y;
					bounds.Offset(0.0, offset);
				}
				if (this.laneOrientation == SimpleOrientation.RightToLeft)
				{
					double start = Math.Min(firstBounds.X, lastBounds.X);
					span = Math.Max(firstBounds.Right, lastBounds.Right) - start;
					offset = start + span / 2.0 - bounds.Width / 2.0 - bounds.X;
					bounds.Offset(offset, 0.0);
				}
				else if (this.laneOrientation == SimpleOrientation.BottomToTop)
				{
					span = lastBounds.Bottom - firstBounds.Y;
					offset = firstBounds.Y - span / 2.0 - bounds.Height / 2.0 - bounds.Y;
					bounds.Offset(0.0, offset);
				}
				LayoutExtensions.SetLayoutBounds(node, bounds);
				if (GroupBoundsHelper.BelongsToLane(node, this.laneKey))
				{
					this.ShiftAttachments(node, offset, side);
				}
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LinkedNode, out this.lookupResult))
				{
					this.PlaceAttachments(this.lookupResult as LayoutNode, side);
				}
			}
			return true;
		}
		/// <summary>
		/// Moves every attached node of node by offset along the lane axis, records the offset on
		/// it under a resource-string key, and recurses so the attachments of each attached node
		/// move too, ending at nodes with no attachments.
		/// </summary>
		private void ShiftAttachments(LayoutNode node, double offset, int side)
		{
			ArrayList attached = new ArrayList();
			if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.AllNodes, out this.lookupResult))
			{
				attached = this.lookupResult as ArrayList;
			}
			else if (side == -1)
			{
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LeadingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.LeadingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else if (side == 1)
			{
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.TrailingNodes, out this.lookupResult))
				{
					attached = new ArrayList(this.lookupResult as ArrayList);
				}
				if (NodeDataHelper.TryGetRuntimeData(node, DisplayMode.TrailingBranches, out this.lookupResult))
				{
					attached.AddRange(this.lookupResult as ArrayList);
				}
			}
			else
			{
				attached = new ArrayList();
			}
			foreach (LayoutNode child in attached)
			{
				Rect bounds = LayoutExtensions.GetLayoutBounds(child);
				// Horizontal orientations shift X; TopToBottom, BottomToTop and any other value
				// shift Y.
				if (this.laneOrientation == SimpleOrientation.LeftToRight || this.laneOrientation == SimpleOrientation.RightToLeft)
				{
					bounds.Offset(offset, 0.0);
				}
				else
				{
					bounds.Offset(0.0, offset);
				}
				LayoutExtensions.SetLayoutBounds(child, bounds);
				NodeDataHelper.SetRuntimeData(child, ResourceStrings.GetString(17714), offset);
				// The child's attachments are read with the same side, so a whole subtree on one
				// side moves by a single offset.
				this.ShiftAttachments(child, offset, side);
			}
		}
		/// <summary>
		/// Fills layoutGraph.YNodeTensor with rows and XNodeTensor with columns of overlapping
		/// nodes, and a row or column only takes nodes from the lane of its first node. Both sorts
		/// reorder the caller's list.
		/// </summary>
		private void BuildTensorsFromNodes(ArrayList nodes)
		{
			nodes.Sort(new NodePositionComparer());
			int index = 0;
			LayoutNode first, candidate;
			Rect probe;
			while (index < nodes.Count)
			{
				first = (LayoutNode)nodes[index];
				NodeCluster row = new NodeCluster();
				for (int h = index; h < nodes.Count; h++)
				{
					candidate = (LayoutNode)nodes[h];
					// The probe combines the candidate's X with the first node's Y, width and
					// height, so only vertical overlap with the first node is tested; the first
					// non-overlapping node ends the row.
					probe = new Rect(LayoutExtensions.GetLayoutBounds(candidate).X, LayoutExtensions.GetLayoutBounds(first).Y, LayoutExtensions.GetLayoutBounds(first).Width, LayoutExtensions.GetLayoutBounds(first).Height);
					if (!probe.IntersectsWith(LayoutExtensions.GetLayoutBounds(candidate)))
					{
						break;
					}
					Lane2 lane = (Lane2)candidate.Traits[FlowLayoutTraits.Lane];
					// The first accepted node fixes the row's lane; nodes from other lanes are
					// skipped but do not end the row.
					if (row.Parent == null)
					{
						row.Parent = lane;
					}
					if ((object)row.Parent == (object)lane)
					{
						row.NodeArray.Add(candidate);
						LayoutExtensions.SetOwnerGroup(candidate, row);
						// Moving each accepted node to position index gathers the row's members in
						// a block at the front of the unprocessed part, so the next row starts
						// right after them and index always advances at least once per row.
						nodes.RemoveAt(h);
						nodes.Insert(index, candidate);
						index++;
					}
				}
				if (row.NodeArray.Count != 0)
				{
					this.layoutGraph.YNodeTensor.Add(row);
				}
			}
			// The column pass re-sorts the full list and groups by horizontal overlap with the
			// same lane rule; SetOwnerGroup is called again for each node, now with its column.
			nodes.Sort(new NodeAxisComparer());
			index = 0;
			while (index < nodes.Count)
			{
				first = (LayoutNode)nodes[index];
				NodeCluster column = new NodeCluster();
				for (int k = index; k < nodes.Count; k++)
				{
					candidate = (LayoutNode)nodes[k];
					probe = new Rect(LayoutExtensions.GetLayoutBounds(first).X, LayoutExtensions.GetLayoutBounds(candidate).Y, LayoutExtensions.GetLayoutBounds(first).Width, LayoutExtensions.GetLayoutBounds(first).Height);
					if (!probe.IntersectsWith(LayoutExtensions.GetLayoutBounds(candidate)))
					{
						break;
					}
					Lane2 lane = (Lane2)candidate.Traits[FlowLayoutTraits.Lane];
					if (column.Parent == null)
					{
						column.Parent = lane;
					}
					if ((object)column.Parent == (object)lane)
					{
						column.NodeArray.Add(candidate);
						LayoutExtensions.SetOwnerGroup(candidate, column);
						nodes.RemoveAt(k);
						nodes.Insert(index, candidate);
						index++;
					}
				}
				if (column.NodeArray.Count != 0)
				{
					this.layoutGraph.XNodeTensor.Add(column);
				}
			}
		}
		private void ArrangeNodes(ArrayList nodes)
		{
			this.BuildNodeTensors(nodes, false);
		}
	}
}
