/*
 * Places the nodes of a binary tree on a horizontal and vertical grid, where each parent's two
 * children sit one step across and one step down from it. Arrange wraps the root INode in a Tree
 * of TreeNodes and rejects shapes that CheckBinary refuses. ArrangeNode then computes centers
 * recursively from the origin. Arrange shifts the whole tree by one offset and copies each
 * TreeNode's bounds back to its INode. Apply, in that last walk, is the only code in this class
 * that writes to INode bounds.
 */
using System;

using System.Windows;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;

using IxvoTran.Layout;

namespace IxvoTran.Layout
{
	[Access(AccessType.Public)]
	internal class HvTreeLayout : ITreeLayout
	{
        /// <summary>
        /// Keys of the two visitor data slots that carry the X and Y offset from Arrange into
        /// Offset.
        /// </summary>
        const int _XOffsetData      = 0;
        const int _YOffsetData      = 1;

        /// <summary>
        /// Per-call state, replaced by Arrange before ArrangeNode reads _info.
        /// </summary>
        Tree _tree;
        TreeLayoutInfo _info;

        #region ITreeLayout Members

        /// <summary>
        /// Implements the Arrange method from the ITreeLayout interface.
        /// </summary>
        public bool Arrange(INode rootNode, TreeLayoutInfo info)
        {
            return Arrange(rootNode, info, (IxvoTran.Layout.LayoutProgress)null);
        }

        /// <summary>
        /// Implements the Arrange method from the ITreeLayout interface.
        /// </summary>
		public bool Arrange(
            INode rootNode, 
            TreeLayoutInfo info, 
            LayoutProgress progress)
		{
            // Captured before layout so that KeepRootPosition can move the laid-out root back to
            // where the root node was.
            Rect rcDoc = rootNode.Bounds;

            _tree = new Tree(info.Balance, info.BalanceFunction);
            if (!_tree.Build(rootNode))
                return false;

			_info = info;

            TreeNode root = _tree.Root;

            // ArrangeNode only ever reads Children[0] and Children[1], so shapes with any other
            // child count are refused here.
            if (!CheckBinary(root))
                return false;

            bool leftFirst = false;
            bool alternating = true;

            // The default balance alternates which child is placed first at each level, starting
            // with leftFirst false. The heavy settings fix that order for every level; for
            // example, LeftHeavy always places the second child across first and drops the first
            // child below that subtree.
            switch (info.Balance)
            {
                case TreeLayoutBalance.LeftHeavy:
                    leftFirst = false;
                    alternating = false;
                    break;

                case TreeLayoutBalance.RightHeavy:
                    leftFirst = true;
                    alternating = false;
                    break;
            }

            // Layout starts at the origin; the real position comes from the offset computed below.
            ArrangeNode(root, new Point(0d, 0d), leftFirst, alternating);

            double offsetX = 0d;
            double offsetY = 0d;

            // save offset in user data, apply it while walking the tree
            if (info.KeepRootPosition)
            {
                offsetX = rcDoc.Left - root.Bounds.Left;
                offsetY = rcDoc.Top - root.Bounds.Top;
            }
            else
            {
                double left = root.Bounds.Left;
                double top = root.Bounds.Top;
                // Scans every node for the smallest left and top, so the top-left of the whole
                // tree lands at the margins. Example: a smallest left of -120 with a margin width
                // of 10 gives offsetX 130.
                MinCorner(root, ref left, ref top);
                offsetX = info.Margins.Width - left;
                offsetY = info.Margins.Height - top;
            }

            MethodCallVisitor offset = new MethodCallVisitor(
                new VisitOperation(Offset));

            offset.SetData(_XOffsetData, offsetX);
            offset.SetData(_YOffsetData, offsetY);
            // Offset must walk the tree before Apply, because Apply copies TreeNode bounds to the
            // diagram as they are at that moment.
            _tree.WalkTree(root, offset);

            _tree.WalkTree(_tree.Root,
                new MethodCallVisitor(new VisitOperation(Apply)));

			return true;
		}

        #endregion

		// returns the size of the laid out rect
		private Vector ArrangeNode(
			TreeNode node, 
			Point position,
			bool leftFirst,
            bool alternating)
		{
			// Direction flags only flip signs: RightToLeft makes horizontal steps negative and
			// BottomToTop makes vertical steps negative, so the returned extents carry the same
			// signs.
			double levelDistance = _info.LevelDistance;
			if((_info.Direction & TreeLayoutDirections.RightToLeft) == TreeLayoutDirections.RightToLeft)
				levelDistance = -levelDistance;

			double siblingDistance = _info.LevelDistance;
			if((_info.Direction & TreeLayoutDirections.BottomToTop) == TreeLayoutDirections.BottomToTop)
				siblingDistance = -siblingDistance;

			node.Center = position;

			// A leaf adds no extent; extents count only center-to-center steps, not node sizes.
			if(node.Children.Count == 0)
				return new Vector(0, 0);

			// The first child goes one step down. The second child goes across, past the first
			// subtree's horizontal extent, so the two subtrees cannot overlap horizontally.
			if(leftFirst)
			{
				Point pos1 = position;
				pos1.Y += siblingDistance;
				Vector ret1 = ArrangeNode(node.Children[0], pos1,
					alternating? !leftFirst: leftFirst, alternating);

				Point pos2 = position;
				pos2.X += ret1.X + levelDistance;
				Vector ret2 = new Vector();
				if(node.Children.Count > 1)
					ret2 = ArrangeNode(node.Children[1], pos2, 
						alternating ? !leftFirst: leftFirst, alternating);

				return new Vector(
					ret1.X + ret2.X + (node.Children.Count > 1 ? levelDistance : 0),
					MaxAbs(ret1.Y + siblingDistance, ret2.Y));
			}
			else
			{
				// Mirror case: the second child goes one step across first, and the first child
				// drops below the second subtree's vertical extent. A lone child still lands
				// directly below, since ret2 stays zero.
				Point pos2 = position;
				pos2.X += levelDistance;
				Vector ret2 = new Vector();
				if(node.Children.Count > 1)
                    ret2 = ArrangeNode(node.Children[1], pos2, 
						alternating ? !leftFirst: leftFirst, alternating);

				Point pos1 = position;
				pos1.Y += ret2.Y + siblingDistance;
				Vector ret1 = ArrangeNode(node.Children[0], pos1, 
					alternating ? !leftFirst: leftFirst, alternating);

				return new Vector(
					MaxAbs(ret1.X, ret2.X + (node.Children.Count > 1 ? levelDistance : 0)),
					ret1.Y + ret2.Y + siblingDistance);
			}
		}

		/// <summary>
		/// Returns whichever argument has the larger magnitude, with its sign intact, and prefers b
		/// on ties, so extents compare correctly when the distances are negative.
		/// </summary>
		private double MaxAbs(double a, double b)
		{
			if(Math.Abs(a) > Math.Abs(b))
				return a;
			else
				return b;
		}

        /// <summary>
        /// Accepts a node only if it has zero or two children, or a single child that is a leaf,
        /// and applies the same test below each pair of children.
        /// </summary>
        private bool CheckBinary(TreeNode node)
        {
            if(node.Children.Count == 0)
                return true;

            if(node.Children.Count == 1)
            {
                // single children are special case 
                if(node.Children[0].Children.Count != 0)
                    return false; // grandchildren are not supported

                return true;
            }

            if(node.Children.Count != 2)
                return false;

            if(!CheckBinary(node.Children[0]))
                return false;

            if(!CheckBinary(node.Children[1]))
                return false;

            return true;
        }

        /// <summary>
        /// Visitor callback for the final walk, which publishes the layout result to the diagram
        /// node.
        /// </summary>
        private void Apply(TreeNode node, MethodCallVisitor visitor)
        {
            node.Node.Bounds = node.Bounds;
        }

        private void MinCorner(TreeNode node, ref double left, ref double top)
        {
            left = Math.Min(left, node.Bounds.Left);
            top = Math.Min(top, node.Bounds.Top);
            for (int i = 0; i < node.Children.Count; i++)
                MinCorner(node.Children[i], ref left, ref top);
        }

        /// <summary>
        /// Reads the offset that Arrange stored in the visitor's slots and moves the node's bounds
        /// by it.
        /// </summary>
        private void Offset(TreeNode node, MethodCallVisitor visitor)
        {
            double offsetX = (double)visitor.GetData(_XOffsetData);
            double offsetY = (double)visitor.GetData(_YOffsetData);

            Rect rect = node.Bounds;
            rect.Offset(offsetX, offsetY);
            node.Bounds = rect;
        }
    }
}
