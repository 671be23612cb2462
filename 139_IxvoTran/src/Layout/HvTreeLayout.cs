/*
 * Arranges a binary tree of diagram nodes so that a node's first child sits one level distance
 * below it and its second child one level distance to the side. Arrange builds a Tree and checks
 * its shape. ArrangeNode then sets each center recursively and returns subtree extents. Finally
 * every node is shifted by one offset and the bounds are copied onto the diagram nodes.
 */
using IxvoTran.Diagramming;
using System;
using System.Windows;


namespace IxvoTran.Layout
{
	[Access (AccessType.Public)]
	internal class HvTreeLayout : ITreeLayout
	{
		/// <summary>
		/// Keys under which Arrange stores the x and y shift in the visitor so Offset can read them
		/// back.
		/// </summary>
		private const int _XOffsetData = 0;
		private const int _YOffsetData = 1;

		private Tree _tree;
		private TreeLayoutInfo _info;

		public bool Arrange (INode rootNode, TreeLayoutInfo info)
		{
			return Arrange (rootNode, info, null);
		}

		public bool Arrange (INode rootNode, TreeLayoutInfo info, LayoutProgress progress)
		{
			Rect NodeBounds = rootNode.Bounds;

			_tree = new Tree (info.Balance);

			if (!_tree.Build (rootNode))
				return false;

			_info = info;
			TreeNode root = _tree.Root;

			// Each node must have zero or two children, or one child that is a leaf; otherwise
			// nothing is moved and false is returned.
			if (!CheckBinary (root))
				return false;

			bool leftFirst = false;
			bool alternating = true;

			// Other balance values keep leftFirst false but flip it on each level down.
			switch (info.Balance)
			{
				case TreeLayoutBalance.LeftHeavy:	leftFirst = false; alternating = false; break;
				case TreeLayoutBalance.RightHeavy:	leftFirst = true; alternating = false; break;
			}

			ArrangeNode (root, new Point (0, 0), leftFirst, alternating);

			double dx = 0;
			double dy = 0;

			if (info.KeepRootPosition)
			{
				dx = NodeBounds.Left - root.Bounds.Left;
				dy = NodeBounds.Top - root.Bounds.Top;
			}
			else
			{
				double left = root.Bounds.Left;
				double top = root.Bounds.Top;
				// Finds the smallest left and top in the laid-out tree so those land exactly on
				// the margins.
				MinCorner (root, ref left, ref top);
				dx = info.Margins.Width - left;
				dy = info.Margins.Height - top;
			}

			// offset all nodes by specified value
			MethodCallVisitor offsetVisitor = new MethodCallVisitor (Offset);
			offsetVisitor.SetData (_XOffsetData, dx);
			offsetVisitor.SetData (_YOffsetData, dy);
			_tree.WalkTree (root, offsetVisitor);

			_tree.WalkTree (_tree.Root, new MethodCallVisitor (Apply));

			return true;
		}

		/// <summary>
		/// Sets the node's center at position and returns its subtree extent relative to that
		/// center. For example, with LevelDistance 50 and leftFirst, two leaf children go to (0,50)
		/// and (50,0), and the result is (50,50).
		/// </summary>
		private Point ArrangeNode (TreeNode node, Point position, bool leftFirst, bool alternating)
		{
			double xoffset = _info.LevelDistance;
			// Direction flags flip the sign, so extents can come back negative.
			if ((_info.Direction & TreeLayoutDirections.RightToLeft) == TreeLayoutDirections.RightToLeft)
				xoffset = -xoffset;

			double yoffset = _info.LevelDistance;
			if ((_info.Direction & TreeLayoutDirections.BottomToTop) == TreeLayoutDirections.BottomToTop)
				yoffset = -yoffset;

			node.Center = position;

			if (node.Children.Count == 0)	// no children, return zero extent
				return new Point (0, 0);

			if (leftFirst)
			{
				Point childPos = position;
				childPos.Y += yoffset;
				Point l = ArrangeNode (node.Children[0], childPos, alternating? !leftFirst : leftFirst, alternating);

				childPos = position;
				// The side child is pushed past the horizontal extent of the lower child's
				// subtree.
				childPos.X += l.X + xoffset;
				Point r = (node.Children.Count>1) ? ArrangeNode (node.Children[1], childPos, alternating? !leftFirst : leftFirst, alternating) : new Point(0, 0);

				return new Point (l.X + r.X + ((node.Children.Count > 1)? xoffset : 0), MaxAbs (l.Y + yoffset, r.Y));
			}
			else
			{
				Point childPos = position;
				childPos.X += xoffset;
				Point r = (node.Children.Count>1) ? ArrangeNode (node.Children[1], childPos, alternating? !leftFirst : leftFirst, alternating) : new Point(0, 0);

				childPos = position;
				// Here the side child is placed first, and the lower child is pushed below its
				// vertical extent.
				childPos.Y += r.Y + yoffset;
				Point l = ArrangeNode (node.Children[0], childPos, alternating? !leftFirst : leftFirst, alternating);

				return new Point (MaxAbs (l.X, r.X + ((node.Children.Count>1)? xoffset : 0)), l.Y + r.Y + yoffset);
			}
		}

		/// <summary>
		/// Keeps the sign of whichever value has the larger magnitude, because extents run negative
		/// when directions are reversed; ties return b.
		/// </summary>
		private double MaxAbs (double a, double b)
		{
			if (Math.Abs (a) > Math.Abs (b))
				return a;

			return b;
		}

		private bool CheckBinary (TreeNode node)
		{
			if (node.Children.Count == 0)
				return true;

			if (node.Children.Count == 1)
			{
				if (node.Children[0].Children.Count != 0)
					return false;

				return true;
			}

			if (node.Children.Count != 2)
				return false;

			if (!CheckBinary (node.Children[0]))
				return false;

			if (!CheckBinary (node.Children[1]))
				return false;

			return true;
		}

		private void Apply (TreeNode node, MethodCallVisitor visitor)
		{
			// Only step that writes to the diagram nodes, so it runs after the offset walk.
			node.Node.Bounds = node.Bounds;
		}

		private void MinCorner (TreeNode node, ref double left, ref double top)
		{
			left = Math.Min (left, node.Bounds.Left);
			top = Math.Min (top, node.Bounds.Top);
			for (int i = 0; i < node.Children.Count; i++)
				MinCorner (node.Children[i], ref left, ref top);
		}

		private void Offset (TreeNode node, MethodCallVisitor visitor)
		{
			double dx = (double)visitor.GetData (_XOffsetData);
			double dy = (double)visitor.GetData (_YOffsetData);

			Rect bounds = node.Bounds;
			bounds = Interop.OffsetRect (bounds, dx, dy);

			node.Bounds = bounds;
		}
	}
}
