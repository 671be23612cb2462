/*
 * Lays out trees whose nodes have at most two children. At each node one child is set one level
 * away along Y and the other along X, recursively from the origin. TryPlaceWithProgress builds a
 * TreeLayout2 and rejects trees that CheckLayoutability refuses. It then lays out from (0,0),
 * shifts every node's bounds by one offset in a first traversal, and copies each tree node's
 * bounds to its diagram node in a second.
 */
using IxvoTran.Diagramming;
using System;
using System.Drawing;

internal class TreeLayoutEngine : ILayoutPlacer
{
	const int OFFSET_X = 0;
	const int OFFSET_Y = 1;

	TreeLayout2 balanced = null;
	TreeLayoutSettings layout = null;

	public bool TryPlace(ILayoutNode layoutGraph,
		TreeLayoutSettings layout)
	{
		return TryPlaceWithProgress(layoutGraph, layout, null);
	}

	public bool TryPlaceWithProgress(ILayoutNode layoutGraph,
		TreeLayoutSettings layout, ProgressCallback progressProc)
	{
		RectangleF area = layoutGraph.Bounds;

		balanced = new TreeLayout2(
			layout.Balance, layout.BalanceFunction);

		if (!balanced.Layout(layoutGraph))
			return false;

		this.layout = layout;
		TreeNode root = balanced.Root;

		// check if it can be layouted
		if (!CheckLayoutability(root))
			return false;

		// assign moods
		bool mood = false;
		bool childMood = true;
		// Balanced keeps both flags false and RightLeaning sets only mood; any other value keeps
		// childMood true, so the mood flips at every level.
		switch (layout.Balance)
		{
			case Anchor.Balanced:
				mood = false;
				childMood = false;
				break;
			case Anchor.RightLeaning:
				mood = true;
				childMood = false;
				break;
		}

		// layout the tree
		LayoutTree(root, new PointF(0, 0), mood, childMood);

		// shift tree to have correct position
		float dx = 0, dy = 0;
		// Either the root's top-left goes back to where the graph started, or the whole tree is
		// offset by the margins.
		if (layout.KeepRootPosition)
		{
			dx = area.Left - root.Bounds.Left;
			dy = area.Top - root.Bounds.Top;
		}
		else
		{
			dx = layout.Margins.Width;
			dy = layout.Margins.Height;
		}

		NodeVisitAction tp = 
			new NodeVisitAction(TranslateVertex);

		TreeVisitor transformation = 
			new TreeVisitor(tp);

		transformation.SetValue(OFFSET_X, dx);
		transformation.SetValue(OFFSET_Y, dy);

		balanced.Traverse(root, transformation);

		// now update node coordinates from vertex coordinates
		tp = new NodeVisitAction(UpdateNode);
		balanced.Traverse(balanced.Root, new TreeVisitor(tp));

		return true;
	}

	SizeF LayoutTree(TreeNode tree, PointF position, 
		bool mood, bool childMood)
	{
		// Distances turn negative when Direction contains the matching flag, so children go toward
		// negative X or Y.
		float hDist = layout.LevelDistance;
		// use horizontal or vertical moves
		if ((layout.Direction & LinkOptions.LeftToRight) ==
			LinkOptions.LeftToRight)
			hDist = -hDist;
		
		float vDist = layout.LevelDistance;
		if ((layout.Direction & LinkOptions.TopToBottom) ==
			LinkOptions.TopToBottom)
			vDist = -vDist;

		tree.Center = position;

		if (tree.Children.Count == 0)
			return new SizeF(0, 0);
		
		// First child goes one level along Y; the second goes to its right past the first
		// subtree's width plus one level. The returned size can be negative along a negated axis.
		if (mood)
		{
			PointF start1 = position;
			start1.Y += vDist;

			// first move down
			SizeF bounds1 = LayoutTree(tree.Children[0], start1, 
				childMood ? !mood : mood, childMood);
			
			// second move right
			PointF start2 = position;
			start2.X += bounds1.Width + hDist;

			// second child is optional
			SizeF bounds2 = new SizeF(0, 0);
			if (tree.Children.Count > 1)
				bounds2 = LayoutTree(tree.Children[1], start2, 
				childMood ? !mood : mood, childMood);

			return new SizeF(
				bounds1.Width + bounds2.Width +
				(tree.Children.Count > 1 ? hDist : 0),
				maxDim(bounds1.Height + vDist, bounds2.Height));
		}
		else
		{	// root is lying
			// Second child goes one level along X first; the first goes below it, past the second
			// subtree's height plus one level.
			PointF start2 = position;
			start2.X += hDist;

			SizeF bounds2 = new SizeF(0, 0);
			if (tree.Children.Count > 1)
				bounds2 = LayoutTree(tree.Children[1], start2, 
				childMood ? !mood : mood, childMood);

			PointF start1 = position;
			start1.Y += bounds2.Height + vDist;

			SizeF bounds1 = LayoutTree(tree.Children[0], start1, 
				childMood ? !mood : mood, childMood);

			return new SizeF(
				maxDim(bounds1.Width, bounds2.Width + 
				(tree.Children.Count > 1 ? hDist : 0)),
				bounds1.Height + bounds2.Height + vDist);
		}
	}

	/// <summary>
	/// Returns whichever value has the larger magnitude and keeps its sign, so negative extents
	/// compare correctly: maxDim(-30, 20) is -30.
	/// </summary>
	float maxDim(float a, float b)
	{
		if (Math.Abs(a) > Math.Abs(b))
			return a;
		return b;
	}

	/// <summary>
	/// Accepts a leaf, a node whose single child is a leaf, or two children that both pass; a chain
	/// of three nodes fails.
	/// </summary>
	bool CheckLayoutability(TreeNode tree)
	{
		if (tree.Children.Count == 0)
			return true;
		if (tree.Children.Count == 1)
		{
			if (tree.Children[0].Children.Count > 0)
				return false;
			return true;
		}
		if (tree.Children.Count != 2)
			return false;

		if (!CheckLayoutability(tree.Children[0]))
			return false;
		if (!CheckLayoutability(tree.Children[1]))
			return false;

		return true;
	}

	void UpdateNode(TreeNode tree, TreeVisitor args)
	{
		tree.Node.Bounds = tree.Bounds;
	}

	void TranslateVertex(TreeNode tree, TreeVisitor args)
	{
		// The offsets were stored as floats, so they unbox back to float.
		float dx = (float)args.GetValue(OFFSET_X);
		float dy = (float)args.GetValue(OFFSET_Y);
		RectangleF bounds = tree.Bounds;
		bounds.Offset(dx, dy);
		tree.Bounds = bounds;
	}
}
