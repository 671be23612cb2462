/*
 * Positions a tree's nodes in two passes and writes the results back to the source nodes. First,
 * Node walks the tree depth-first from the root and places each node after the previous one along
 * the main axis. Then each row of tree.Graph receives a cross-axis value, border, which grows by
 * the row's thickest node plus VerticalSpace. Layout, Node and the progress callback share the x,
 * y, step, steps and current fields, so Layout resets them on each call.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	[Access(AccessType.Internal)]
	internal class BorderTreeLayout : ITreeLayout
	{
		public bool Layout(INode root, TreeLayoutInfo info)
		{
			return Layout(root, info, null);
		}

		public bool Layout(INode root, TreeLayoutInfo info, LayoutProgress progress)
		{
			// Root bounds are read before the tree is built, for KeepRootPosition and for the Up
			// and Left border start.
			Rect bordBounds = root.Bounds;

			tree = new Tree(info.ChildrenOrder, info.ParentsOrder);

			if (!tree.Create(root))
				return false;

			if (info.KeepRootPosition)
			{
				x = bordBounds.Left;
				y = bordBounds.Top;
			}
			else
			{
				x = info.Margins.Width;
				y = info.Margins.Height;
			}

			// These fields persist between calls, so they are reset here.
			steps = 0;
			step = 1;
			current = 0;

			this.progress = progress;

			// for performance: report progress every 'step' node
			MethodCallVisitor counter = new MethodCallVisitor(Visit);
			tree.Visit(tree.Root, counter);
			// steps / 100 is integer division. With 450 nodes it gives 4, so step is 4 and steps
			// becomes 450 / 4 + 1 = 113. With 199 nodes or fewer, step stays 1.
			double stepsS = steps / 100;
			if (stepsS > 1)
			{
				step = (int)Math.Floor(stepsS);
				steps = (steps / step) + 1;
			}

			if (progress != null)
				progress(current++, steps);

			Node(tree.Root, info);

			// patch: move rows and borders
			List<double[]> sizes = new List<double[]>();
			for (int bi = 0; bi < tree.Graph.Count; bi++)
			{
				List<TreeNode> nodes = tree.Graph[bi];
				// calculate and store border metrics
				double[] size = new double[3];
				for (int rowIndex = 0; rowIndex < nodes.Count; rowIndex++)
				{
					// size[0] holds the row's thickness across the layout direction: the widest
					// node when horizontal, the tallest otherwise.
					if (info.Horizontal)
						size[0] = Math.Max(size[0], nodes[rowIndex].bounds.Width);
					else
						size[0] = Math.Max(size[0], nodes[rowIndex].bounds.Height);
				}
				sizes.Add(size);
			}

			double border = 0;	// border shift across layout direction
			if (info.KeepRootPosition)
			{
				if (info.Direction == TreeLayoutDirections.Up)
					border = bordBounds.Top;
				else if (info.Direction == TreeLayoutDirections.Left)
					border = bordBounds.Left;
			}
			else
			{
				double thickness = 0;
				// The loop starts at 1, so the first row's thickness is left out of the total.
				for (int i = 1; i < sizes.Count; i++)
				{
					thickness += sizes[i][0];
					thickness += info.VerticalSpace;
				}
				// add margins
				if (info.Horizontal)
					thickness += info.Margins.Width;
				else
					thickness += info.Margins.Height;

				// modify margin
				if (info.Direction == TreeLayoutDirections.Up ||
					info.Direction == TreeLayoutDirections.Left)
					border = thickness;
			}

			// position border nodes
			for (int bi = 0; bi < tree.Graph.Count; bi++)
			{
				List<TreeNode> row = tree.Graph[bi];
				for (int ni = 0; ni < row.Count; ni++)
				{
					Rect bounds = row[ni].bounds;
					if (info.Vertical)
						bounds = Interop.Inflate(bounds, 0, border);
					else
						bounds = Interop.Inflate(bounds, border, 0);	// move border horizontally
					row[ni].bounds = bounds;
				}
				// Example for Down, with rows 40 and 30 thick and VerticalSpace 10: row 0 gets
				// border 0, row 1 gets 50 and row 2 gets 90.
				switch (info.Direction)
				{
					case TreeLayoutDirections.Down:
					case TreeLayoutDirections.Right:
						{
							border += info.VerticalSpace + sizes[bi][0];
							break;
						}
					case TreeLayoutDirections.Up:
					case TreeLayoutDirections.Left:
						{
							border += -(info.VerticalSpace + sizes[bi][0]);
							break;
						}
				}
			}

			// Copying to middle runs only after both passes, so the source nodes receive finished
			// bounds.
			tree.Visit(tree.Root, new MethodCallVisitor(UpdateFinalNodes));

			if (progress != null)
				progress(steps, steps);
			return true;
		}

		int steps;
		int step = 1;

		private double x;
		private double y;
		private Tree tree;
		LayoutProgress progress;
		int current;

		/// <summary>
		/// Counting pass, called once per visited node to size the progress range.
		/// </summary>
		private void Visit(TreeNode n, MethodCallVisitor visitor)
		{
			steps++;
		}

		private void Node(TreeNode node, TreeLayoutInfo info)
		{
			if (progress != null)
			{
				// Reports only on every step-th node, divided by step so the value stays within
				// the reduced steps total.
				if ((current % step) == 0)
					progress(current / step, steps);
				current++;
			}

			double x = this.x;
			double y = this.y;
			Rect bounds = new Rect(x, y, node.bounds.Width, node.bounds.Height);

			// adjust bounds
			if (info.Direction == TreeLayoutDirections.Left)
			{
				Rect root = tree.Root.bounds;
				// shift bounds so that to mirror the layout to abscissa
				bounds = new Rect(
					root.Right - bounds.Width,
					bounds.Top,
					bounds.Width, bounds.Height);
			}
			if (info.Direction == TreeLayoutDirections.Up)
			{
				Rect root = tree.Root.bounds;
				// shift bounds so that to mirror the layout to ordinate
				bounds = new Rect(
					bounds.Left,
					root.Bottom - bounds.Height,
					bounds.Width, bounds.Height);
			}
			
			// assign calculated bounds
			node.bounds = bounds;

			// HorizontalSpace separates consecutive nodes in visit order, not only siblings.
			switch (info.Direction)
			{
				case TreeLayoutDirections.Down:
				case TreeLayoutDirections.Up:
					this.x = x + bounds.Width + info.HorizontalSpace;
					break;
				case TreeLayoutDirections.Right:
				case TreeLayoutDirections.Left:
					this.y = y + bounds.Height + info.HorizontalSpace;
					break;
			}

			// Children are placed right after their parent, so each subtree takes a contiguous run
			// along the main axis.
			for (int i = 0; i < node.childNodes.Count; i++)
				Node(node.childNodes[i], info);
		}

		private void UpdateFinalNodes(TreeNode n, MethodCallVisitor visitor)
		{
			// save calculated bounds
			n.middle.bounds = n.bounds;
		}
	}
}
