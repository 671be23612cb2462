using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	// Stands in no WPF file (OrthogonalRouter's cascading base layout and the public TreeLayout's
	// Cascading type call it); ported from 099's UWP BorderTreeLayout onto this part's Tree,
	// TreeNode and TreeLayoutInfo.
	/// <summary>
	/// Arranges a tree as a cascade: the nodes follow one another in preorder along the axis
	/// across the growth direction, and each level is moved into its own band.
	/// </summary>
	[Access(AccessType.Internal)]
	internal class BorderTreeLayout : ITreeLayout
	{
		public bool Arrange(INode rootNode, TreeLayoutInfo info)
		{
			return Arrange(rootNode, info, null);
		}

		/// <summary>
		/// Returns false when the tree cannot be built from the root.
		/// </summary>
		public bool Arrange(INode rootNode, TreeLayoutInfo info, LayoutProgress progress)
		{
			// Read before any node moves, so KeepRootPosition can keep the root's corner.
			Rect rootBounds = rootNode.Bounds;

			tree = new Tree(info.Balance, info.BalanceFunction);
			if (!tree.Build(rootNode))
				return false;

			if (info.KeepRootPosition)
			{
				x = rootBounds.Left;
				y = rootBounds.Top;
			}
			else
			{
				x = info.Margins.Width;
				y = info.Margins.Height;
			}

			// Progress is reported every 'step' nodes: 200 nodes or more are counted in steps.
			steps = 0;
			current = 0;
			step = 1;
			this.progress = progress;
			tree.WalkTree(tree.Root, new MethodCallVisitor(CountNode));
			double stepsS = steps / 100;
			if (stepsS > 1)
			{
				step = (int)Math.Floor(stepsS);
				steps = (steps / step) + 1;
			}

			if (progress != null)
				progress(current++, steps);

			PlaceNode(tree.Root, info);

			// the thickness of each level across the growth direction
			List<double> sizes = new List<double>();
			foreach (List<TreeNode> level in tree.TreeLevels)
			{
				double size = 0;
				foreach (TreeNode node in level)
					size = Math.Max(size, info.IsHorizontal ? node.Bounds.Width : node.Bounds.Height);
				sizes.Add(size);
			}

			bool backward = info.Direction == TreeLayoutDirections.BottomToTop ||
				info.Direction == TreeLayoutDirections.RightToLeft;
			double border = 0;
			if (info.KeepRootPosition)
			{
				if (info.Direction == TreeLayoutDirections.BottomToTop)
					border = rootBounds.Top;
				else if (info.Direction == TreeLayoutDirections.RightToLeft)
					border = rootBounds.Left;
			}
			else
			{
				// Growing up or left, the first band starts at the far end, past the others.
				double thickness = 0;
				for (int i = 1; i < sizes.Count; i++)
					thickness += sizes[i] + info.LevelDistance;
				thickness += info.IsHorizontal ? info.Margins.Width : info.Margins.Height;

				if (backward)
					border = thickness;
			}

			for (int i = 0; i < tree.TreeLevels.Count; i++)
			{
				foreach (TreeNode node in tree.TreeLevels[i])
				{
					Rect bounds = node.Bounds;
					if (info.IsHorizontal)
						bounds.Offset(border, 0);
					else
						bounds.Offset(0, border);
					node.Bounds = bounds;
				}
				border += backward ? -(info.LevelDistance + sizes[i]) : info.LevelDistance + sizes[i];
			}

			// The bounds reach the graph's nodes only after every level has been moved.
			tree.WalkTree(tree.Root, new MethodCallVisitor(ApplyBounds));

			if (progress != null)
				progress(steps, steps);
			return true;
		}

		private void CountNode(TreeNode node, MethodCallVisitor visitor)
		{
			steps++;
		}

		/// <summary>
		/// Preorder: each node takes the running position and moves it on by its size plus
		/// NodeDistance, so no two nodes share a place along the axis.
		/// </summary>
		private void PlaceNode(TreeNode node, TreeLayoutInfo info)
		{
			if (progress != null)
			{
				if ((current % step) == 0)
					progress(current / step, steps);
				current++;
			}

			Rect bounds = new Rect(x, y, node.Bounds.Width, node.Bounds.Height);

			// Growing left or up, the nodes line up with the root's far side.
			Rect root = tree.Root.Bounds;
			if (info.Direction == TreeLayoutDirections.RightToLeft)
				bounds.X = root.Right - bounds.Width;
			if (info.Direction == TreeLayoutDirections.BottomToTop)
				bounds.Y = root.Bottom - bounds.Height;

			node.Bounds = bounds;

			if (info.IsHorizontal)
				y += bounds.Height + info.NodeDistance;
			else
				x += bounds.Width + info.NodeDistance;

			foreach (TreeNode child in node.Children)
				PlaceNode(child, info);
		}

		private void ApplyBounds(TreeNode node, MethodCallVisitor visitor)
		{
			node.Node.Bounds = node.Bounds;
		}

		private Tree tree;
		private LayoutProgress progress;
		private double x;
		private double y;
		private int steps;
		private int current;
		private int step = 1;
	}
}
