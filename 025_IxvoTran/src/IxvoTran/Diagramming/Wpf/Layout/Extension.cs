/*
 * Supports layout in two ways. Extension methods on FCNode swap a node's bounds for a layout-sized
 * rectangle before layout and map the layout result back onto the node afterwards.
 * SwimlaneGridAdapter wraps a swimlane grid and can queue its setter calls until ApplySize runs
 * them. SetLayoutBounds stores the layout rectangle under the "RunTimeBounds" runtime entry, and
 * GetLayoutBounds then returns that entry instead of computing new bounds.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

using Brush = System.Windows.Media.Brush;
using System.Xml.Serialization;
using IxvoTran.Layout;
using System.Linq;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal static class Extension
	{
		/// <summary>
		/// Checks if node supports the KeepGroups runtime override.
		/// </summary>
		/// <param name="node">The node to check the runtime data in.</param>
		/// <returns><c>true</c> if groups are kept; otherwise, <c>false</c>.</returns>
		internal static bool KeepGroups(this FCNode node)
		{
			// A missing "KeepGroups" entry counts as false; the entry must exist and hold true.
			return node.RuntimeData.Contains("KeepGroups") && (bool)node.RuntimeData["KeepGroups"];
		}

		/// <summary>
		/// Gets the bounds that can be applied to a node before layout.
		/// </summary>
		/// <param name="node">The node to change the bounds of.</param>
		/// <returns>New bounds.</returns>
		internal static Rect GetLayoutBounds(this FCNode node)
		{
			// A rectangle stored by an earlier SetLayoutBounds call takes precedence over the size
			// traits.
			if (node.RuntimeData.Contains("RunTimeBounds"))
				return (Rect)node.RuntimeData["RunTimeBounds"];

			var layoutSize = Size.Empty;
			// The group layout size is used only when groups are kept and that trait exists;
			// otherwise the plain LayoutSize trait is used, if present.
			if (node.KeepGroups() && node.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
				layoutSize = (Size)node.Traits[FlowLayoutTraits.GroupLayoutSize];
			else if (node.Traits.Contains(FlowLayoutTraits.LayoutSize))
				layoutSize = (Size)node.Traits[FlowLayoutTraits.LayoutSize];

			// Each dimension is the larger of the layout size and the current size, and the
			// position is kept: bounds (10,10,40,20) with layout size 60x15 give (10,10,60,20).
			if (layoutSize != Size.Empty)
				return new Rect(node.Bounds.X, node.Bounds.Y,
					Math.Max(layoutSize.Width, node.Bounds.Width),
					Math.Max(layoutSize.Height, node.Bounds.Height));

			return node.Bounds;
		}

		/// <summary>
		/// Sets node's bounds after layout and restores original bounds.
		/// </summary>
		/// <param name="node">The node to set the bounds of.</param>
		/// <param name="bounds">The new bounds of the node.</param>
		internal static void SetLayoutBounds(this FCNode node, Rect bounds)
		{
			var layoutSize = Size.Empty;
			if (node.KeepGroups() && node.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
				layoutSize = (Size)node.Traits[FlowLayoutTraits.GroupLayoutSize];
			else if (node.Traits.Contains(FlowLayoutTraits.LayoutSize))
				layoutSize = (Size)node.Traits[FlowLayoutTraits.LayoutSize];

			if (layoutSize != Size.Empty)
			{
				// When the layout size equals the node size, the layout rectangle already has the
				// node's shape, so it is assigned as is.
				if (layoutSize.Width == node.Bounds.Width && layoutSize.Height == node.Bounds.Height)
				{
					node.Bounds = bounds;
					return;
				}

				var orig = new Size(node.Bounds.Width, node.Bounds.Height);
				layoutSize = new Size(Math.Max(layoutSize.Width, orig.Width),
					Math.Max(layoutSize.Height, orig.Height));
				// Keeps the full layout rectangle so a later GetLayoutBounds returns it instead of
				// recomputing.
				node.RuntimeData["RunTimeBounds"] = bounds;

				var margin = Size.Empty;
				// Margin lookup follows the same rule as the size lookup: group margins only when
				// groups are kept.
				if (node.KeepGroups() && node.Traits.Contains(FlowLayoutTraits.GroupMargins))
					margin = (Size)node.Traits[FlowLayoutTraits.GroupMargins];
				else if (node.Traits.Contains(FlowLayoutTraits.NodeMargins))
					margin = (Size)node.Traits[FlowLayoutTraits.NodeMargins];

				double xOffset = 0;
				double yOffset = 0;
				// By default use the nodes center for comparison.
				if (margin == Size.Empty)
				{
					// Without margins the node is centred in the layout rectangle: a rectangle
					// centred at (30,10) and a node centre of (25,15) give offsets (5,-5).
					var center = RectangleOperations.Center(bounds);
					xOffset = center.X - node.Center.X;
					yOffset = center.Y - node.Center.Y;
				}
				else
				{
					// With margins the node's top-left corner goes margin-distance inside the
					// rectangle's corner: bounds.X 100, margin.Width 8 and node X 50 give xOffset
					// 58.
					xOffset = bounds.X + margin.Width - node.Bounds.X;
					yOffset = bounds.Y + margin.Height - node.Bounds.Y;
				}

				// The node keeps its own width and height and is only moved.
				var newBounds = node.Bounds;
				newBounds.Offset(xOffset, yOffset);
				node.Bounds = newBounds;
			}
			else
				node.Bounds = bounds;
		}
	}

	/// <summary>
	/// Getters always read the wrapped grid directly, so while calls are queued they report values
	/// from before the queued changes.
	/// </summary>
	internal class SwimlaneGridAdapter : IxvoTran.Layout.ISwimlaneGrid
	{
		public void SetRowCount(int value)
		{
			if (delayResize)
			{
				// The closure captures value, so the later call uses the count passed now.
				delayedAssignments.Add(() => fcgrid.SetRowCount(value));
				return;
			}

			fcgrid.SetRowCount(value);
		}

		public void SetColumnCount(int value)
		{
			if (delayResize)
			{
				delayedAssignments.Add(() => fcgrid.SetColumnCount(value));
				return;
			}

			fcgrid.SetColumnCount(value);
		}

		public int GetRowCount()
		{
			return fcgrid.GetRowCount();
		}

		public int GetColumnCount()
		{
			return fcgrid.GetColumnCount();
		}

		public void SetRowHeight(int index, double value)
		{
			if (delayResize)
			{
				delayedAssignments.Add(() => fcgrid.SetRowHeight(index, value));
				return;
			}

			fcgrid.SetRowHeight(index, value);
		}

		public void SetColumnWidth(int index, double value)
		{
			if (delayResize)
			{
				delayedAssignments.Add(() => fcgrid.SetColumnWidth(index, value));
				return;
			}

			fcgrid.SetColumnWidth(index, value);
		}

		public double GetRowHeight(int index)
		{
			return fcgrid.GetRowHeight(index);
		}

		public double GetColumnWidth(int index)
		{
			return fcgrid.GetColumnWidth(index);
		}

		public void SetLeftMargin(double value)
		{
			if (delayResize)
			{
				delayedAssignments.Add(() => fcgrid.SetLeftMargin(value));
				return;
			}

			fcgrid.SetLeftMargin(value);
		}

		public void SetTopMargin(double value)
		{
			if (delayResize)
			{
				delayedAssignments.Add(() => fcgrid.SetTopMargin(value));
				return;
			}

			fcgrid.SetTopMargin(value);
		}

		/// <summary>
		/// Queued calls run in the order they were added. The list is not cleared, so a second call
		/// replays all of them.
		/// </summary>
		internal void ApplySize()
		{
			foreach (var assignment in delayedAssignments)
				assignment();
		}

		public SwimlaneGridAdapter(ISwimlaneGrid grid, bool delayResize)
		{
			this.fcgrid = grid;
			this.delayResize = delayResize;
			this.delayedAssignments = new List<Action>();
		}

		private ISwimlaneGrid fcgrid;
		private bool delayResize;
		private List<Action> delayedAssignments;
	}
}
