/*
 * Arranges a tree of layout nodes and writes the final rectangles back to them. A TreeLayout2
 * helper first groups the nodes into levels. The deepest level is then packed side by side along
 * the sibling axis. Next the levels are walked from the deepest upward: parents are centered over
 * their children or between their assistants, assistants are placed beside their regular siblings,
 * and neighbouring subtrees are spaced apart. Finally each level is given its position along the
 * level axis. The subGraph field holds this level structure for the whole run, and MoveBounds
 * shifts entire subtrees through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using AssistantParentType = IxvoTran.Layout.AssistantType;

/// <summary>
/// Performs a layout of hierarchical tree structure.
/// </summary>
[Access(LayoutMode.Default)]
internal class AssistantTreeLayout : ILayoutPlacer
{
	#region Layout Procedure

	private const int STATE_SELECT = 0;
	private const int STATE_EXPAND = 1;

	/// <summary>
	/// Replaced at the start of every TryPlaceWithProgress call; MoveBounds traverses through it,
	/// so it must be set before any subtree is moved.
	/// </summary>
	private TreeLayout2 subGraph;

	/// <summary>
	/// Performs layout calculations.
	/// </summary>
	/// <param name="node">The root of the tree to arrange.</param>
	/// <param name="layout">Contains values that affect the layout.</param>
	/// <returns>
	/// <b>true</b> if the layout is successful, <b>false</b> otherwise.
	/// </returns>
	public bool TryPlace(ILayoutNode node, TreeLayoutSettings layout)
	{
		// A null callback means no progress notifications are made.
		return TryPlaceWithProgress(node, layout, null);
	}

	/// <summary>
	/// Performs layout calculation, with progress notification.
	/// </summary>
	/// <param name="node">The root of the tree to arrange.</param>
	/// <param name="layout">Contains a set of values that affect the layout of a tree structure.</param>
	/// <param name="progressCallback">A method called during layout progress.</param>
	/// <returns>
	/// <b>true</b> if the layout is successful, <b>false</b> otherwise.
	/// </returns>
	public bool TryPlaceWithProgress(ILayoutNode node, TreeLayoutSettings layout, ProgressCallback progressCallback)
	{
		// Captured before anything moves so that KeepRootPosition can later shift the finished
		// tree back to the root's starting corner.
		RectangleF oldBounds = node.Bounds;

		subGraph = new TreeLayout2(layout.Balance, layout.BalanceFunction);
		// On failure the method returns before this code has moved or written back any bounds.
		if (!subGraph.LayoutTree(node, layout.EnableAssistants, layout.CompactAssistants, true))
			return false;

		float distance = 0, pos = 0;
		// Holds each level's largest extent along the level axis: width when horizontal, height
		// otherwise. For example, a level with widths 40 and 60 stores 60; it is used later to
		// align the Top and Left directions.
		List<float> levelDistances = new List<float>();
		for (int i = 0; i < subGraph.TreeLevels.Count; i++)
		{
			List<TreeNode> level = subGraph.TreeLevels[i];
			distance = 0;
			for (int j = 0; j < level.Count; j++)
			{
				if (layout.IsHorizontal)
					distance = Math.Max(distance, level[j].Bounds.Width);
				else
					distance = Math.Max(distance, level[j].Bounds.Height);
			}
			levelDistances.Add(distance);
		}

		// re-layout siblings
		List<TreeNode> leafs = subGraph.TreeLevels[subGraph.TreeLevels.Count - 1];
		// Only nodes in the last level are packed here, and Offset adds pos to each node's
		// existing coordinate. With widths 30 and 50 and NodeDistance 10 (vertical), the shifts
		// are 0 and 40, and pos ends at 100.
		for (int i = 0; i < leafs.Count; i++)
		{
			TreeNode child = leafs[i];
			RectangleF childBounds = child.Bounds;
			if (layout.IsHorizontal)
			{
				childBounds.Offset(0, pos);
				pos += childBounds.Height + layout.NodeDistance;
			}
			else
			{
				childBounds.Offset(pos, 0);
				pos += childBounds.Width + layout.NodeDistance;
			}
			child.Bounds = childBounds;
		}

		// The callback receives 0 before the level loop, one increasing count per level, and then
		// total again at the end.
		int total = subGraph.TreeLevels.Count;
		int count = 0;

		if (progressCallback != null)
			progressCallback(count++, total);

		// Keyed by parent, these record the latest left or right assistant placed under that
		// parent. They persist across levels, so later assistants of the same parent can be
		// stacked beside it.
		Hashtable leftassistants = new Hashtable();
		Hashtable rightassistants = new Hashtable();
		// Deepest level first, so children are in their final places before their parent is
		// centered on them.
		for (int i = subGraph.TreeLevels.Count - 1; i >= 0; i--)
		{
			if (progressCallback != null)
				progressCallback(count++, total);

			List<TreeNode> level = subGraph.TreeLevels[i];
			for (int d = 0; d < level.Count; d++)
			{
				TreeNode deco = level[d];

				if (deco.Children.Count > 0)
				{
					if (deco.HasAssistants && layout.EnableAssistants)
					{
						TreeNode left = null;
						TreeNode right = null;
						foreach (TreeNode child in deco.Children)
						{
							if (child.AssistantPosition == ZOrder.Left)
								left = child;
							else if (child.AssistantPosition == ZOrder.Right)
								right = child;
						}

						if (left != null && right != null)
						{
							RectangleF leftbounds = this.GetDecorationBounds(left);
							RectangleF rightbounds = this.GetDecorationBounds(right);
							RectangleF bounds = deco.Bounds;
							if (layout.IsHorizontal)
							{
								// The node is shifted by the midpoint of the gap between the two
								// assistant subtrees, minus half its own size and LinkOffset. With
								// a left bottom of 100, a right top of 140, height 20 and
								// LinkOffset 0, the shift is 110.
								bounds.Offset(0, leftbounds.Bottom + (rightbounds.Top - leftbounds.Bottom) / 2 - bounds.Height / 2 - layout.LinkOffset);
							}
							else
							{
								bounds.Offset(leftbounds.Right + (rightbounds.Left - leftbounds.Right) / 2 - bounds.Width / 2 - layout.LinkOffset, 0);
							}

							deco.Bounds = bounds;
						}
						else if (left != null)
						{
							RectangleF leftbounds = this.GetDecorationBounds(left);
							RectangleF bounds = deco.Bounds;
							if (layout.IsHorizontal)
							{
								// Sets the coordinate directly to half a NodeDistance past the
								// left subtree. With a bottom of 100, NodeDistance 20 and height
								// 10, Y becomes 105.
								bounds.Y = leftbounds.Bottom + layout.NodeDistance / 2 - bounds.Height / 2 - layout.LinkOffset;
							}
							else
							{
								bounds.X = leftbounds.Right + layout.NodeDistance / 2 - bounds.Width / 2 - layout.LinkOffset;
							}

							deco.Bounds = bounds;
						}
						else
						{
							RectangleF rightbounds = this.GetDecorationBounds(right);
							RectangleF bounds = deco.Bounds;

							if (layout.IsHorizontal)
							{
								bounds.Y = rightbounds.Top - layout.NodeDistance / 2 - bounds.Height / 2 - layout.LinkOffset;
							}
							else
							{
								bounds.X = rightbounds.Left - layout.NodeDistance / 2 - bounds.Width / 2 - layout.LinkOffset;
							}

							deco.Bounds = bounds;
						}
					}
					else
					{
						List<TreeNode> children = deco.Children;
						// children[0] exists because Children.Count > 0 was checked above; the
						// union covers direct children only.
						RectangleF childrenBounds = children[0].Bounds;
						for (int c = 1; c < children.Count; c++)
							childrenBounds = RectangleF.Union(childrenBounds, children[c].Bounds);

						// move node to center of children
						RectangleF bounds = deco.Bounds;
						if (layout.IsHorizontal)
						{
							bounds.Offset(0, (childrenBounds.Top + childrenBounds.Bottom) / 2 - bounds.Height / 2);
						}
						else
						{
							bounds.Offset((childrenBounds.Left + childrenBounds.Right) / 2 - bounds.Width / 2, 0);
						}
						deco.Bounds = bounds;
					}
				}

				// An assistant subtree is placed against the midline of its parent's regular
				// children. A left assistant ends half a NodeDistance before that midline, and a
				// right assistant starts half a NodeDistance after it.
				if (deco.AssistantType != AssistantParentType.None && layout.EnableAssistants)
				{
					// find siblings (excluding assistants)
					List<TreeNode> siblings = new List<TreeNode>();
					if (deco.Parent != null)
					{
						foreach (TreeNode sibling in deco.Parent.Children)
						{
							if (sibling.AssistantType == AssistantParentType.None)
								siblings.Add(sibling);
						}
					}

					if (siblings.Count > 0)
					{
						RectangleF siblingsBounds = siblings[0].Bounds;
						for (int c = 1; c < siblings.Count; c++)
							siblingsBounds = RectangleF.Union(siblingsBounds, siblings[c].Bounds);

						RectangleF assistantBounds = this.GetDecorationBounds(deco);

						if (layout.IsHorizontal)
						{
							float dy = 0;
							if (deco.AssistantPosition == ZOrder.Left)
							{
								dy = (siblingsBounds.Y + siblingsBounds.Height / 2) - assistantBounds.Bottom - layout.NodeDistance / 2;
							}
							else
							{
								dy = (siblingsBounds.Y + siblingsBounds.Height / 2) - assistantBounds.Top + layout.NodeDistance / 2;
							}
							MoveBounds(deco, 0, dy);
						}
						else
						{
							float dx = 0;
							if (deco.AssistantPosition == ZOrder.Left)
							{
								// With siblings spanning X 0 to 200 (midline 100), an assistant
								// subtree right edge of 50 and NodeDistance 20, dx is 40 and the
								// subtree then ends at 90.
								dx = (siblingsBounds.X + siblingsBounds.Width / 2) - assistantBounds.Right - layout.NodeDistance / 2;
							}
							else
							{
								dx = (siblingsBounds.X + siblingsBounds.Width / 2) - assistantBounds.Left + layout.NodeDistance / 2;
							}
							MoveBounds(deco, dx, 0);
						}
					}
					else if (deco.Parent != null)
					{
						// move next to left or right neighbors
						TreeNode leftNeighbor = leftassistants[deco.Parent] as TreeNode;
						TreeNode rightNeighbor = rightassistants[deco.Parent] as TreeNode;
						if (leftNeighbor != null || rightNeighbor != null)
						{
							RectangleF decoBounds = this.GetDecorationBounds(deco);

							if (deco.AssistantPosition == ZOrder.Right)
							{
								if (rightNeighbor != null)
								{
									RectangleF rightBounds = GetDecorationBounds(rightNeighbor);
									if (layout.IsHorizontal)
									{
										float dy = rightBounds.Top - decoBounds.Top;
										MoveBounds(deco, 0, dy);
									}
									else
									{
										float dx = rightBounds.Left - decoBounds.Left;
										MoveBounds(deco, dx, 0);
									}
								}
								else if (leftNeighbor != null)
								{
									RectangleF leftBounds = GetDecorationBounds(leftNeighbor);
									if (layout.IsHorizontal)
									{
										float dy = leftBounds.Bottom + layout.NodeDistance - decoBounds.Top;
										MoveBounds(deco, 0, dy);
									}
									else
									{
										float dx = leftBounds.Right + layout.NodeDistance - decoBounds.Left;
										MoveBounds(deco, dx, 0);
									}
								}
							}
							else
							{
								if (leftNeighbor != null)
								{
									RectangleF leftBounds = GetDecorationBounds(leftNeighbor);
									if (layout.IsHorizontal)
									{
										float dy = leftBounds.Bottom - decoBounds.Bottom;
										MoveBounds(deco, 0, dy);
									}
									else
									{
										float dx = leftBounds.Right - decoBounds.Right;
										MoveBounds(deco, dx, 0);
									}
								}
								else if (rightNeighbor != null)
								{
									RectangleF rightBounds = GetDecorationBounds(rightNeighbor);
									if (layout.IsHorizontal)
									{
										float dy = rightBounds.Top - layout.NodeDistance - decoBounds.Bottom;
										MoveBounds(deco, 0, dy);
									}
									else
									{
										float dx = rightBounds.Left - layout.NodeDistance - decoBounds.Right;
										MoveBounds(deco, dx, 0);
									}
								}
							}
						}
					}
				}

				// Recorded after positioning so that later assistants of this parent see it; a
				// later assistant on the same side replaces the entry.
				if (deco.AssistantType != AssistantParentType.None &&
					layout.EnableAssistants)
				{
					if (deco.AssistantPosition == ZOrder.Left)
						leftassistants[deco.Parent] = deco;
					else if (deco.AssistantPosition == ZOrder.Right)
						rightassistants[deco.Parent] = deco;
				}
			}
			// Node d+1 is checked against every earlier node, nearest first. Against its direct
			// neighbour it is shifted by NodeDistance minus the gap, which can be negative and
			// pull it closer. Against farther nodes it is only pushed when it is too close. For
			// example, a gap of 4 with NodeDistance 10 moves it 6. Assistants are left out of this
			// pass.
			for (int d = 0; d < level.Count - 1; d++)
			{
				for (int l = d; l >= 0; l--)
				{
					TreeNode left = level[l];
					TreeNode right = level[d + 1];

					if (left.AssistantType == AssistantParentType.None &&
						right.AssistantType == AssistantParentType.None)
					{
						// Measured across whole subtrees, so a shift keeps deeper descendants
						// apart as well.
						float dist = GetDistance(layout, left, right);
						if ((l != d && dist < layout.NodeDistance) || l == d)
						{
							if (layout.IsHorizontal)
								MoveBounds(level[d + 1], 0, layout.NodeDistance - dist);
							else
								MoveBounds(level[d + 1], layout.NodeDistance - dist, 0);
						}
					}
				}
			}
		}

		int startLevel, endLevel, increment;
		// Bottom and Right start from level 0 and move outward; the other directions start from
		// the deepest level, which places the root last along the axis.
		if (layout.Direction == LinkOptions.Bottom || layout.Direction == LinkOptions.Right)
		{
			startLevel = 0;
			endLevel = subGraph.TreeLevels.Count;
			increment = 1;
		}
		else
		{
			startLevel = subGraph.TreeLevels.Count - 1;
			endLevel = -1;
			increment = -1;
		}

		// move nodes to their levels
		float levelOffset = 0;
		// The direction test is repeated here to choose the matching loop bound.
		for (int i = startLevel; layout.Direction == LinkOptions.Bottom || layout.Direction == LinkOptions.Right ? i < endLevel : i > endLevel; i += increment)
		{
			float maxHeight = 0;
			List<TreeNode> level = subGraph.TreeLevels[i];

			for (int d = 0; d < level.Count; d++)
			{
				TreeNode deco = level[d];
				float levelBound = 0;

				if (layout.IsHorizontal)
				{
					levelBound = deco.Bounds.Width;

					float delta = 0;
					// Aligns each node's far edge with the widest node in its level. A node of
					// width 40 in a level whose widest is 60 gets a delta of 20.
					if (layout.Direction == LinkOptions.Top)
						delta = levelDistances[i] - levelBound;

					// The level-axis coordinate is set outright from levelOffset, while the
					// sibling-axis coordinate keeps its value and only gains the margin.
					deco.Bounds = new RectangleF(
						levelOffset + delta + layout.Margins.Width,
						deco.Bounds.Y + layout.Margins.Height,
						deco.Bounds.Width,
						deco.Bounds.Height);
				}
				else
				{
					levelBound = deco.Bounds.Height;

					float delta = 0;
					if (layout.Direction == LinkOptions.Left)
						delta = levelDistances[i] - levelBound;

					deco.Bounds = new RectangleF(
						deco.Bounds.Left + layout.Margins.Width,
						levelOffset + delta + layout.Margins.Height,
						deco.Bounds.Width,
						deco.Bounds.Height);
				}

				maxHeight = Math.Max(maxHeight, levelBound);
			}

			// A level whose largest extent is 40, with LevelDistance 20, starts the next level 60
			// further on.
			levelOffset += maxHeight + layout.LevelDistance;
		}

		// Shifts the whole tree rigidly so the root's top-left matches its position before layout,
		// which also cancels the added margins for the root.
		if (layout.KeepRootPosition)
		{
			RectangleF bounds = subGraph.Root.Bounds;
			float dx = oldBounds.Left - bounds.Left;
			float dy = oldBounds.Top - bounds.Top;
			MoveBounds(subGraph.Root, dx, dy);
		}

		// Only here are the computed rectangles copied to each TreeNode's Node; every step above
		// works on TreeNode.Bounds.
		subGraph.Traverse(subGraph.Root, new TreeVisitor(new NodeVisitAction(LayoutMethod)));

		if (progressCallback != null)
			progressCallback(total, total);

		return true;
	}

	/// <summary>
	/// Gets the bounds of the decoration or its children.
	/// </summary>
	/// <param name="deco">The decoration.</param>
	private RectangleF GetDecorationBounds(TreeNode deco)
	{
		// A depth-first walk with an explicit stack collects the bounds of the node and all its
		// descendants.
		Stack<TreeNode> stack = new Stack<TreeNode>();
		stack.Push(deco);

		RectangleF result = RectangleF.Empty;
		while (stack.Count > 0)
		{
			TreeNode d = stack.Pop();
			// RectangleF.IsEmpty is true for a zero width or height, so such a rectangle is
			// replaced rather than united.
			if (result.IsEmpty)
				result = d.Bounds;
			else
				result = RectangleF.Union(result, d.Bounds);

			foreach (TreeNode child in d.Children)
				stack.Push(child);
		}

		return result;
	}

	/// <summary>
	/// Gets the vertical or horizontal distance between two decorations.
	/// </summary>
	/// <param name="layout">The layout.</param>
	/// <param name="a">The first decoration.</param>
	/// <param name="b">The second decoration.</param>
	private float GetDistance(TreeLayoutSettings layout, TreeNode a, TreeNode b)
	{
		// Starts with the gap between a and b themselves along the sibling axis.
		float distance = 0;

		if (layout.IsHorizontal)
			distance = b.Bounds.Top - a.Bounds.Bottom;
		else
			distance = b.Bounds.Left - a.Bounds.Right;

		// check distances between children
		Dictionary<int, List<TreeNode>> asubtree = new Dictionary<int, List<TreeNode>>();
		Dictionary<int, List<TreeNode>> bsubtree = new Dictionary<int, List<TreeNode>>();

		CreateSubTree(a, asubtree);
		CreateSubTree(b, bsubtree);

		// For every level that both subtrees reach, the gap is measured from a's farthest edge to
		// b's nearest edge, and the smallest gap wins. A negative result means overlap: with
		// a.Right 50 and b.Left 60 the gap is 10, but if a deeper level of a reaches 80 while b's
		// starts at 70, the result is -10.
		foreach (int key in asubtree.Keys)
		{
			if (bsubtree.ContainsKey(key))
			{
				List<TreeNode> llevel = asubtree[key];
				List<TreeNode> rlevel = bsubtree[key];

				// get max of left
				float lmax = float.MinValue;
				for (int i = 0; i < llevel.Count; i++)
				{
					if (layout.IsHorizontal)
						lmax = Math.Max(lmax, llevel[i].Bounds.Bottom);
					else
						lmax = Math.Max(lmax, llevel[i].Bounds.Right);
				}

				// get min of right
				float rmin = float.MaxValue;
				for (int i = 0; i < rlevel.Count; i++)
				{
					if (layout.IsHorizontal)
						rmin = Math.Min(rmin, rlevel[i].Bounds.Top);
					else
						rmin = Math.Min(rmin, rlevel[i].Bounds.Left);
				}

				if (rmin - lmax < distance)
				{
					if (llevel.Count > 0 && rlevel.Count > 0)
						distance = rmin - lmax;
				}
			}
		}

		return distance;
	}

	/// <summary>
	/// Groups the nodes of a subtree by level.
	/// </summary>
	/// <param name="d">The root of the subtree.</param>
	/// <param name="subtree">The nodes of the subtree by level.</param>
	private void CreateSubTree(TreeNode d, Dictionary<int, List<TreeNode>> subtree)
	{
		// Buckets are keyed by each node's Level value, so levels from two subtrees line up when
		// that value is the same across the tree.
		int level = d.Level;
		List<TreeNode> l = null;

		if (subtree.ContainsKey(level))
			l = subtree[level];
		else
		{
			l = new List<TreeNode>();
			subtree[level] = l;
		}

		l.Add(d);

		foreach (TreeNode child in d.Children)
			CreateSubTree(child, subtree);
	}

	/// <summary>
	/// Moves the bounds of the decoration by the specified offset.
	/// </summary>
	/// <param name="deco">The decoration.</param>
	/// <param name="dx">The x offset.</param>
	/// <param name="dy">The y offset.</param>
	private void MoveBounds(TreeNode deco, float dx, float dy)
	{
		// Slots 0 and 1 carry dx and dy to LayoutMethodMove, which applies them to every node that
		// Traverse visits from deco, so the whole subtree moves together.
		TreeVisitor layoutAction = new TreeVisitor(new NodeVisitAction(LayoutMethodMove));
		layoutAction.SetValue(0, dx);
		layoutAction.SetValue(1, dy);
		subGraph.Traverse(deco, layoutAction);
	}

	private void LayoutMethod(TreeNode deco, TreeVisitor parameters)
	{
		// Publishes the computed rectangle to the layout node.
		deco.Node.Bounds = deco.Bounds;
	}

	private void LayoutMethodMove(TreeNode deco, TreeVisitor parameters)
	{
		// The unboxing casts require the stored values to be floats, which MoveBounds' parameters
		// guarantee.
		float dx = (float)parameters.GetValue(0);
		float dy = (float)parameters.GetValue(1);

		// The struct is offset in a local copy and then assigned back to the node.
		RectangleF bounds = deco.Bounds;
		bounds.Offset(dx, dy);
		deco.Bounds = bounds;
	}
	#endregion
}
