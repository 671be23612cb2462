/*
 * Arranges a tree of layout nodes as a single line. A depth-first, parent-first walk places each
 * vertex after the previous one along one axis, then each tree level is shifted along the other
 * axis by the combined thickness of the levels before it. Positions are computed on the
 * BalancingOptimizer's vertices and copied to the real nodes only at the end. The x, y, progress
 * and counter fields carry state across the recursive ArrangeVertex calls within one Arrange.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

using IxvoTran.Layout;
using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming.Wpf
{
	[AutoLayoutCoreType(LayoutType.Linear)]
	internal class LinearLayout : AutoLayoutCore
	{
		private double x;
		private double y;
		private BalancingOptimizer bo;
		private LayoutAlgorithmProgressCallback progress;
		private int nodeIndex;
		private int totalNodes;
		private int progressStep = 1;

		public LinearLayout()
		{
		}

		public bool Arrange(LayoutNode node, LinearLayoutData Data)
		{
			return Arrange(node, Data, null);
		}

		public bool Arrange(LayoutNode node, LinearLayoutData Data, LayoutAlgorithmProgressCallback Progress)
		{
			Rect contBounds = node.Bounds;

			// If the optimizer cannot prepare the tree, Arrange returns false without changing any
			// node.
			bo = new BalancingOptimizer(Data.Balance, Data.BalanceFunction);
			if (!bo.Prepare(node))
				return false;

			if (Data.KeepRootPosition)
			{
				x = contBounds.Left;
				y = contBounds.Top;
			}
			else
			{
				x = Data.Margins.Width;
				y = Data.Margins.Height;
			}

			totalNodes = 0;
			nodeIndex = 0;
			progressStep = 1;
			progress = Progress;

			// calc total number of nodes
			NodeInfo CountNodes = new NodeInfo(new NodeCallback(CalcTotalNodesCallback));
			bo.Traverse(bo.Root, CountNodes);
			// progress will be notified on every progressStep nodes
			double step = totalNodes / 100;
			if (step > 1)
			{
				progressStep = (int)Math.Floor(step);
				totalNodes = totalNodes / progressStep + 1;
			}

			if (Progress != null)
				Progress(nodeIndex++, totalNodes);

			ArrangeVertex(bo.Root, Data);

			// sizes of the levels
			List<double> levelsWidth = new List<double>();
			// A level's thickness is its largest width in horizontal layouts and its largest
			// height otherwise.
			for (int i = 0; i < bo.TreeLevels.Count; i++)
			{
				List<Vertex> level = bo.TreeLevels[i];
				double width = 0;
				for (int j = 0; j < level.Count; j++)
				{
					if (Data.IsHorizontal)
						width = Math.Max(width, level[j].Bounds.Width);
					else
						width = Math.Max(width, level[j].Bounds.Height);
				}
				levelsWidth.Add(width);
			}

			double offset = 0;
			if (Data.KeepRootPosition)
			{
				if (Data.Direction == LayoutDirection.BottomToTop)
					offset = contBounds.Top;
				if (Data.Direction == LayoutDirection.RightToLeft)
					offset = contBounds.Left;
			}
			else
			{
				// calculate full size
				double fullWidth = 0;
				// Starts at level 1, so the root level's thickness is left out; thicknesses 40, 30
				// and 20 with LevelDistance 10 and margin 5 give 75. Reversed directions start the
				// offset there and subtract each level's thickness plus LevelDistance as they go.
				for (int i = 1; i < levelsWidth.Count; i++)
				{
					fullWidth += levelsWidth[i];
					fullWidth += Data.LevelDistance;
				}

				if (Data.IsHorizontal)
					fullWidth += Data.Margins.Width;
				else
					fullWidth += Data.Margins.Height;

				if (Data.Direction == LayoutDirection.RightToLeft || Data.Direction == LayoutDirection.BottomToTop)
					offset = fullWidth;
			}

			for (int i = 0; i < bo.TreeLevels.Count; i++)
			{
				List<Vertex> level = bo.TreeLevels[i];
				for (int j = 0; j < level.Count; j++)
				{
					Rect bounds = level[j].Bounds;
					if (Data.IsVertical)
						bounds.Offset(0, offset);
					else
						bounds.Offset(offset, 0);
					level[j].Bounds = bounds;
				}

				switch (Data.Direction)
				{
					case LayoutDirection.TopToBottom:
					case LayoutDirection.LeftToRight:
						offset += Data.LevelDistance + levelsWidth[i];
						break;
					case LayoutDirection.BottomToTop:
					case LayoutDirection.RightToLeft:
						offset -= Data.LevelDistance + levelsWidth[i];
						break;
				}
			}

			// synchronize the actual nodes with the arranged layout
			bo.Traverse(bo.Root, new NodeInfo(new NodeCallback(ArrangeCallback)));

			if (Progress != null)
				Progress(totalNodes, totalNodes);

			return true;
		}

		private void CalcTotalNodesCallback(Vertex vertex, NodeInfo info)
		{
			totalNodes++;
		}

		/// <summary>
		/// Places the vertex at the cursor, moves the cursor by its size plus NodeDistance along
		/// the line, then recurses into its children, so whole subtrees follow each other in
		/// preorder.
		/// </summary>
		private void ArrangeVertex(Vertex vertex, LinearLayoutData Data)
		{
			// progressStep is reset on every Arrange and raised only
			// when step is greater than 1.
			if (progress != null)
			{
				if (nodeIndex % progressStep == 0)
					progress(nodeIndex / progressStep, totalNodes);
				nodeIndex++;
			}

			Rect nodeBounds = new Rect(x, y, vertex.Bounds.Width, vertex.Bounds.Height);

			// Reversed directions align nodes to the root's right or bottom edge. On the root's
			// own call these are its bounds from before this pass; later calls see the bounds just
			// assigned to it.
			if (Data.Direction == LayoutDirection.RightToLeft)
			{
				Rect contBounds = bo.Root.Bounds;
				double width = nodeBounds.Width;
				nodeBounds = new Rect(contBounds.Right - width, nodeBounds.Top, nodeBounds.Width, nodeBounds.Height);
			}

			if (Data.Direction == LayoutDirection.BottomToTop)
			{
				Rect contBounds = bo.Root.Bounds;
				double height = nodeBounds.Height;
				nodeBounds = new Rect(nodeBounds.Left, contBounds.Bottom - height, nodeBounds.Width, nodeBounds.Height);
			}

			vertex.Bounds = nodeBounds;

			switch (Data.Direction)
			{
				case LayoutDirection.TopToBottom:
				case LayoutDirection.BottomToTop:
					x += nodeBounds.Width + Data.NodeDistance;
					break;
				case LayoutDirection.LeftToRight:
				case LayoutDirection.RightToLeft:
					y += nodeBounds.Height + Data.NodeDistance;
					break;
			}

			foreach (Vertex child in vertex.Children)
				ArrangeVertex(child, Data);
		}

		private void ArrangeCallback(Vertex vertex, NodeInfo info)
		{
			// synchronize user node's position with just-arranged layout
			vertex.Node.Bounds = vertex.Bounds;
		}
	}
}
