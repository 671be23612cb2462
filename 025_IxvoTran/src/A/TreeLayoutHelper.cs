using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Layout;

namespace A
{
	/// <summary>
	/// This class is used for tree layout parameterization.
	/// </summary>
	[BU(RU.O)]
    class TreeLayoutRequest
	{
		public TreeLayoutRequest()
		{
		}

		/// <summary>
		/// Initializes a new instance of the IxvoTran.Diagramming.Wpf.Layout.TreeLayoutRequest class.
		/// </summary>
		/// <param name="direction">Sets the growth direction of the tree.</param>
		/// <param name="levelDistance">Sets the distance between any two levels.</param>
		/// <param name="nodeDistance">Sets the distance between sibling nodes.</param>
		/// <param name="keepRootPosition">Indicates whether root node should remain at the same position.</param>
		/// <param name="margins">Sets the size of the area left empty at the top and left of the layout.</param>
		public TreeLayoutRequest(TreeLayoutDirections direction, double levelDistance, double nodeDistance, bool keepRootPosition, Size margins)
		{
			direction_ = direction;
			levelDistance_ = levelDistance;
			nodeDistance_ = nodeDistance;
			keepRootPosition_ = keepRootPosition;
			margins_ = margins;
			// Only this constructor sets the balance to TreeLayoutBalance.Original. The parameterless one leaves the
			// field at its default value.
			balance_ = TreeLayoutBalance.Original;
		}

		/// <summary>
		/// Sets or gets the growth direction of the tree.
		/// </summary>
		public TreeLayoutDirections Direction 
        { 
            get { return direction_; }
            set { direction_ = value; } 
        }

		/// <summary>
		/// Gets a value indicating whether the direction is horizontal.
		/// </summary>
		public bool IsHorizontal { get { return direction_ == TreeLayoutDirections.LeftToRight || direction_ == TreeLayoutDirections.RightToLeft; } }

		/// <summary>
		/// Gets a value indicating whether the direction is vertical.
		/// </summary>
		public bool IsVertical { get { return direction_ == TreeLayoutDirections.TopToBottom || direction_ == TreeLayoutDirections.BottomToTop; } }
		
		/// <summary>
		/// Sets or gets the distance between any two levels in the tree.
		/// Between any two nodes in linear form group or forest roots.
		/// </summary>
		public double LevelDistance 
        { 
            get { return levelDistance_; }
            set { levelDistance_ = value; } 
        }

		/// <summary>
		/// Sets or gets the distance between sibling nodes.
		/// Between the node and a link in mixed form group or level distance on level distance groups.
		/// </summary>
		public double NodeDistance 
        { 
            get { return nodeDistance_; }
            set { nodeDistance_ = value; } 
        }

		/// <summary>
		/// Indicates whether root node should remain at the same position
		/// or the margins should be preserved.
		/// </summary>
		public bool KeepRootPosition 
		{ 
			get { return keepRootPosition_; } 
			set { keepRootPosition_ = value; } 
		}


		/// <summary>
		/// Sets or gets the size of the area left empty at the top and left of the layout.
		/// </summary>
		public Size Margins 
		{ 
			get { return margins_; }
			set { margins_ = value; }
		}

		public double StretchFactor 
		{ 
			get { return stretchFactor_; } 
			set { stretchFactor_ = value; } 
		}

		/// <summary>
		/// Sets or gets the child balancing mode.
		/// </summary>
		public TreeLayoutBalance Balance 
		{ 
			get { return balance_; } 
			set { balance_ = value; } 
		}

		/// <summary>
		/// Sets or gets the balancing function.
		/// </summary>
		public System.Comparison<INode> BalanceFunction { get; set; }

		/// <summary>
		/// Sets or gets a value indicating whether to display
		/// assistant nodes along with their primary nodes.
		/// </summary>
		public bool EnableAssistants { get; set; }

		/// <summary>
		/// Sets or gets a value indicating whether to display
		/// only assistant nodes during layout, hiding the rest.
		/// </summary>
		public bool CompactAssistants { get; set; }

		/// <summary>
		/// Gets or sets the distance between linear form
		/// group assistant nodes and the group.
		/// </summary>
		public double LinkOffset { get; set; }

		/// <summary>
		/// Gets or sets whether the layouter should start
		/// with the disposition of the nodes before the layout.
		/// </summary>
		public bool HonorInitialNodeDisposition { get; set; }

		/// <summary>
		/// Gets or sets whether to create bending points in regular links.
		/// </summary>
		public bool BendLinks 
		{ 
			get { return bendals_; } 
			set { bendals_ = value; } 
		}

		private TreeLayoutDirections					direction_ = TreeLayoutDirections.TopToBottom;
		private double				levelDistance_ = 10;
		private double				nodeDistance_ = 10;
		private bool				keepRootPosition_;
		private Size				margins_ = new Size(5, 5);
		private double				stretchFactor_ = 1;
		private TreeLayoutBalance					balance_;
		private bool				bendals_ = true;
	}

	/// <summary>
	/// Arranges the nodes of a tree level by level.
	/// </summary>
	[BU(RU.O)]
    class CascadingTreeLayout : ITreeLayoutEngine
	{
		private double left = 0;
		private double top = 0;
		private Tree tree;
		private LayoutProgress progressCallback;
		private int layoutNodeCount = 0;
		private int layoutNodeIterator = 0;
		private int layoutPeriod = 1;
		
		public CascadingTreeLayout()
		{
		}
		
		public bool Arrange(INode node, TreeLayoutRequest arguments)
		{
			return Arrange(node, arguments, null);
		}

        public bool Arrange(INode node, TreeLayoutRequest arguments, LayoutProgress progress)
		{
			Rect nb = node.Bounds;

			// When the tree cannot be built from the node, false is returned and no node is moved.
			tree = new Tree(arguments.Balance, arguments.BalanceFunction);
			if (!tree.Build(node))
				return false;

			// The start point is either the root's current corner or the margins.
			if (arguments.KeepRootPosition)
			{
				left = nb.Left;
				top = nb.Top;
			}
			else
			{
				left = arguments.Margins.Width;
				top = arguments.Margins.Height;
			}
			layoutNodeCount = 0;
			layoutNodeIterator = 0;
			layoutPeriod = 1;

			progressCallback = progress;

			tree.WalkTree(tree.Root, new MethodCallVisitor(CountLayoutNodes));
			// Integer division happens before the conversion to double. For 250 nodes this gives
			// 2, so progress is reported every 2 nodes against a total of 250 / 2 + 1 = 126. Trees
			// of up to 199 nodes keep a period of 1.
			double reminder = (layoutNodeCount / 100);
			
			if (reminder > 1)
			{
				layoutPeriod = (int)Math.Floor(reminder);
				layoutNodeCount = (layoutNodeCount / layoutPeriod) + 1;
			}
			// The first report is step 0, made before any node is placed.
			if (progressCallback != null)
                progressCallback(layoutNodeIterator++, layoutNodeCount);

			// traverse tree from the root and set a point for each node
			SetNodePosition(tree.Root, arguments);

			List<double> levelWidths = new List<double>();

			// calculate width of each level
			for (int t = 0; t < tree.TreeLevels.Count; t++)
			{
				List<TreeNode> level = tree.TreeLevels[t];

				double width = 0;
				for (int n = 0; n < level.Count; n++)
				{
					if (arguments.IsHorizontal)
						width = Math.Max(width, level[n].Bounds.Width);
					else
						width = Math.Max(width, level[n].Bounds.Height);
                }
				levelWidths.Add(width);
            }

            double levelOffset = 0;
            if (arguments.KeepRootPosition)
            {
                // grow direction is up
                if (arguments.Direction == TreeLayoutDirections.BottomToTop)
					levelOffset = nb.Top;

                // grow direction is left
                if (arguments.Direction == TreeLayoutDirections.RightToLeft)
					levelOffset = nb.Left;
            }
            else
            {
                // move second and next levels according to the growth direction
                double growth = 0;
                // Without KeepRootPosition, levels that grow up or left start at the far end and
                // step back toward the margin. For example, level sizes 30, 40, 50 with distance
                // 10 and margin 5 give 40+10+50+10+5 = 115.
                for (int i = 1; i < levelWidths.Count; i++)
                {
                    growth += levelWidths[i];
                    growth += arguments.LevelDistance;
                }
                if (arguments.IsHorizontal)
                    growth += arguments.Margins.Width;
                else
                    growth += arguments.Margins.Height;

                if (arguments.Direction == TreeLayoutDirections.RightToLeft || arguments.Direction == TreeLayoutDirections.BottomToTop)
					levelOffset = growth;
            }

			// offset nodes by level
			for (int t = 0; t < tree.TreeLevels.Count; t++)
			{
				List<TreeNode> level = tree.TreeLevels[t];
 				for (int n = 0; n < level.Count; n++)
				{
					Rect rc = level[n].Bounds;
                    if (arguments.IsVertical)
						rc.Offset(0, levelOffset);
					else
						rc.Offset(levelOffset, 0);
					level[n].Bounds = rc;
                }

                // set offset for next level;
                switch (arguments.Direction)
                {
                    // Down and right growth advance the offset forward; up and left growth move it
                    // backward.
                    case TreeLayoutDirections.TopToBottom:
                    case TreeLayoutDirections.LeftToRight:
						levelOffset += arguments.LevelDistance + levelWidths[t];
						break;
                    case TreeLayoutDirections.BottomToTop:
                    case TreeLayoutDirections.RightToLeft:
						levelOffset += -(arguments.LevelDistance + levelWidths[t]);
						break;
                }
            }
			
			// The computed bounds are copied to the real nodes only after all levels have been
			// offset.
			tree.WalkTree(tree.Root, new MethodCallVisitor(ApplyNodePosition));


            
			if (progressCallback != null)
                progressCallback(layoutNodeCount, layoutNodeCount);
				
			return true;
        }

		/// <summary>
		/// Counts the nodes of the tree.
		/// </summary>
		private void CountLayoutNodes(TreeNode treeNode, MethodCallVisitor parent)
		{
			++layoutNodeCount;
        }

		/// <summary>
		/// Traverses the subtree and sets the node positions.
		/// </summary>
		private void SetNodePosition(TreeNode sourceNode, TreeLayoutRequest args)
		{
			// Progress is reported on every layoutPeriod-th node, scaled down to match the reduced
			// total.
			if (progressCallback != null)
			{
				if (layoutNodeIterator % layoutPeriod == 0)
					progressCallback(layoutNodeIterator / layoutPeriod, layoutNodeCount);
				++layoutNodeIterator;
			}
			Rect rc = new Rect(left, top, sourceNode.Bounds.Width, sourceNode.Bounds.Height);
			// Left and up growth align each node to the right or bottom edge of the root's bounds.
			if (args.Direction == TreeLayoutDirections.RightToLeft)
			{
				Rect r = tree.Root.Bounds;
				double w = rc.Width;
				rc = new Rect(r.Right - w, rc.Top, rc.Width, rc.Height);
			}
			if (args.Direction == TreeLayoutDirections.BottomToTop)
			{
				Rect r = tree.Root.Bounds;
				double h = rc.Height;
				rc = new Rect(rc.Left, r.Bottom - h, rc.Width, rc.Height);
			}
			sourceNode.Bounds = rc;
			// Siblings spread along the axis across the growth direction. The running position
			// advances with every node visited depth-first, so no two nodes share a slot.
			switch (args.Direction)
			{
				case TreeLayoutDirections.TopToBottom:
				case TreeLayoutDirections.BottomToTop:					
                    left += rc.Width + args.NodeDistance;
					break;
				case TreeLayoutDirections.LeftToRight:
				case TreeLayoutDirections.RightToLeft:
					top += rc.Height + args.NodeDistance;
					break;
			}
			foreach (TreeNode childNode in sourceNode.Children)
				SetNodePosition(childNode, args);
		}

		private void ApplyNodePosition(TreeNode sourceNode, MethodCallVisitor parent)
		{
			sourceNode.Node.Bounds = sourceNode.Bounds;
		}
    }
}
