/*
 * Lays out a diagram whose nodes form a binary tree. Arrange hands the diagram to a tree object
 * and checks its shape with IsBinaryTree. ArrangeSubtree then sets each node's Center recursively,
 * starting from (0, 0). Last, OffsetNode and ApplyBounds are passed to tree.K in that order, so
 * the shift lands in node.Bounds before ApplyBounds copies those bounds to node.Node.Bounds.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using IxvoTran.Diagramming.Wpf;
using IxvoTran.Scripting;


namespace A
{
	[BU(RU.O)]
	internal class BalancedTreeLayoutInternal : ITreeLayoutEngine
	{
		/// <summary>
		/// Key of the horizontal offset value.
		/// </summary>
		private const int OffsetXKey = 0;

		/// <summary>
		/// Key of the vertical offset value.
		/// </summary>
		private const int OffsetYKey = 1;

		/// <summary>
		/// Both fields are overwritten by each Arrange call, and ArrangeSubtree reads settings from
		/// the field, not from a parameter.
		/// </summary>
		private RC tree;
		private TreeLayoutRequest settings;


		/// <summary>
		/// Initializes a new instance of the BalancedTreeLayoutInternal class.
		/// </summary>
		public BalancedTreeLayoutInternal()
		{
		}

		/// <summary>
		/// Rearranges nodes in a diagram in specified manner.
		/// </summary>
		/// <param name="diagram">The diagram on whose nodes to apply the layout.</param>
		/// <param name="settings">Determines the style and parameters of the layout.</param>
		/// <returns>true on success, false otherwise.</returns>
		public bool Arrange(
			EE diagram,
			TreeLayoutRequest settings)
		{
			return Arrange(diagram, settings, null);
		}

		/// <summary>
		/// Rearranges nodes in a diagram in specified manner.
		/// </summary>
		/// <param name="diagram">The diagram on whose nodes to apply the layout.</param>
		/// <param name="settings">Determines the style and parameters of the layout.</param>
		/// <param name="progress">Receives progress notifications.</param>
		/// <returns>true on success, false otherwise.</returns>
		public bool Arrange(
			EE diagram,
			TreeLayoutRequest settings,
			WL progress)
		{
			// Captured before layout so that KeepRootPosition can line the root up with the
			// diagram's former top-left corner.
			Rect firstNodeBounds = diagram.Bounds;

			this.tree =
				new RC(
					settings.Balance,
					settings.BalanceFunction);

			// Returns false here, before any node is moved, when QA rejects the diagram.
			if (!this.tree.QA(diagram))
				return false;

			this.settings = settings;

			XC node = this.tree.Root;
			// A node with more than two children, or with one child that has children, fails here
			// and leaves positions unchanged.
			if (!IsBinaryTree(node))
				return false;

			// The defaults apply to every Balance value other than J and I; with joinFirstChildren
			// true, each level flips reverse relative to its parent.
			bool reverseBallancing = false;
			bool joinFirstChildren = true;
			switch (settings.Balance)
			{
				case TreeLayoutBalance.J:
					reverseBallancing = false;
					joinFirstChildren = false;
					break;

				case TreeLayoutBalance.I:
					reverseBallancing = true;
					joinFirstChildren = false;
					break;
			}
	
			ArrangeSubtree(
				node,
				new Point(0, 0),
				reverseBallancing,
				joinFirstChildren);
		
			double dx = 0;
			double dy = 0;

			// For example, diagram left 50 and root left 20 give dx = 30.
			if (settings.KeepRootPosition)
			{
				dx = firstNodeBounds.Left - node.Bounds.Left;
				dy = firstNodeBounds.Top - node.Bounds.Top;
			}
			else
			{
				Size size = settings.Margins;

				dx = size.Width;
				dy = settings.Margins.Height;
			}

			// The offsets reach OffsetNode inside the data object, stored under OffsetXKey and
			// OffsetYKey.
			ZC offset = new ZC(new QC(OffsetNode));
			offset.W(OffsetXKey, dx);
			offset.W(OffsetYKey, dy);
			this.tree.K(node, offset);

			this.tree.K(
				this.tree.Root,
				new ZC(new QC(ApplyBounds)));
			
			return true;
		}

		/// <summary>
		/// Places node at position and lays out its children relative to it, then returns the
		/// signed X and Y extent of its subtree; a leaf returns (0, 0).
		/// </summary>
		private Vector ArrangeSubtree(
			XC node,
			Point position,
			bool reverse,
			bool joinFirstChildren)
		{
			// Negated distances make children grow in the opposite direction, and the returned
			// extents carry the same sign.
			double levelDistance = settings.LevelDistance;
			if ((settings.Direction & TreeLayoutDirections.RightToLeft) == TreeLayoutDirections.RightToLeft)
				levelDistance = -levelDistance;

			double siblingDistance = settings.LevelDistance;
			if ((settings.Direction & TreeLayoutDirections.BottomToTop) == TreeLayoutDirections.BottomToTop)
				siblingDistance = -siblingDistance;

			node.Center = position;
			if (node.Children.Count == 0)
				return new Vector(0, 0);

			// Children[0] moves along Y, and Children[1] is placed along X past Children[0]'s X
			// extent.
			if (reverse)
			{
				Point rootPoint = position;
				rootPoint.Y += siblingDistance;
				Vector v1 = ArrangeSubtree(
					node.Children[0],
					rootPoint,
					joinFirstChildren ? !reverse : reverse,
					joinFirstChildren);

				Point leftChildPoint = position;
				leftChildPoint.X += v1.X + levelDistance;

				Vector v2 = new Vector();
				if (node.Children.Count > 1)
				{
					v2 = ArrangeSubtree(
						node.Children[1],
						leftChildPoint,
						joinFirstChildren ? !reverse : reverse,
						joinFirstChildren);
				}

				return new Vector(
					v1.X + v2.X + (node.Children.Count > 1 ? levelDistance : 0),
					MaxAbs(v1.Y + siblingDistance, v2.Y));
			}

			// With LevelDistance 10, two leaf children and the node at (0, 0), Children[1] lands
			// at (10, 0) and Children[0] at (0, 10), and the result is (10, 10).
			Point rightChildPoint = position;
			rightChildPoint.X += levelDistance;
			Vector vrc = new Vector();
			if (node.Children.Count > 1)
			{
				vrc = ArrangeSubtree(
					node.Children[1],
					rightChildPoint,
					joinFirstChildren ? !reverse : reverse,
					joinFirstChildren);
			}

			Point leftChildToCombinePoint = position;
			leftChildToCombinePoint.Y += vrc.Y + siblingDistance;
			Vector v1c = ArrangeSubtree(
				node.Children[0],
				leftChildToCombinePoint,
				joinFirstChildren ? !reverse : reverse,
				joinFirstChildren);

			return new Vector(
				MaxAbs(v1c.X, vrc.X + (node.Children.Count > 1 ? levelDistance : 0)),
				v1c.Y + vrc.Y + siblingDistance);
		}

		/// <summary>
		/// Keeps the sign of the larger magnitude and returns second on a tie, e.g. MaxAbs(-12, 5)
		/// is -12, so negative extents compare correctly.
		/// </summary>
		private double MaxAbs(double first, double second)
		{
			if (Math.Abs(first) > Math.Abs(second))
				return first;
			return second;
		}

		private bool IsBinaryTree(
			XC node)
		{
			if (node.Children.Count == 0)
				return true;

			// A single child passes only if it is a leaf; three or more children fail.
			if (node.Children.Count == 1)
			{
				if (node.Children[0].Children.Count != 0)
					return false;
				return true;
			}
			
			if (node.Children.Count != 2)
				return false;

			if (!IsBinaryTree(node.Children[0]))
				return false;
			if (!IsBinaryTree(node.Children[1]))
				return false;
			return true;
		}

		private void ApplyBounds(
			XC node,
			ZC data)
		{
			node.Node.Bounds = node.Bounds;
		}

		private void OffsetNode(
			XC node,
			ZC data)
		{
			double dx = (double)data.V(OffsetXKey);
			double dy = (double)data.V(OffsetYKey);

			Rect bounds = node.Bounds;
			bounds.Offset(dx, dy);
			node.Bounds = bounds;
		}
	}
}
