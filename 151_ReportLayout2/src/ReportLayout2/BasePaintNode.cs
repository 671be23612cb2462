/*
 * Lays out report items as nodes: the base node measures an item's design size, grows its height
 * to the item's picture size, applies the node's transform while keeping the untransformed left
 * and top edges, and then lays out the children with the node's width and unbounded height.
 * Rendering and post-layout go to the item itself. The container node overrides the begin and end
 * layout hooks so its children fill an area the size of its design bounds. Afterwards it restores
 * the parent's space and moves the offset along the current row or onto a new row. CreateInstance
 * makes a fresh node that carries over the measured bounds.
 */
using System.Windows;
using System.Windows.Media;
using IxvoTran.Reporting.Silverlight;

namespace ReportLayout2
{
	class ReportItemLayoutNode : LayoutNode
	{
		public ReportItemLayoutNode(ReportItem item, LayoutNode parentNode)
			: base(item, parentNode)
		{
		}

		public override string ToString()
		{
			return Item.GetType().Name;
		}

		public override void Render(RenderState context)
		{
			ReportItem item = (Item as ReportItem);
			item.RenderItem(UntransformedBounds, context);
		}

		public override void CalculateDesignSize(Size parentSize, LayoutContext context)
		{
			ReportItem item = (Item as ReportItem);

			var designSize = item.DesignSize(parentSize);

			var m = Margin;

			// The left and top margins move the rect's origin, so the design rect starts inside
			// the margin.
			designSize.X += m.Left;
			designSize.Y += m.Top;

			// The size before the picture can grow it is kept; it supplies the transform center
			// and the base box, so ExtraHeight measures growth from the picture and the transform.
			// For example, inner height 20 and picture height 30 give ExtraHeight 10 when the
			// transform leaves the box as it is.
			var innerDesignSize = designSize;
			var picSize = item.PictureSize(designSize);

			if (picSize.HasValue)
			{
				if (designSize.Height < picSize.Value.Height)
					designSize.Height = picSize.Value.Height;
			}

			// Apply transformation to bounds, ensure left and top margins are preserved
			// and store results for use during layout.
			var baseBox = Transform(innerDesignSize, GeometryHelpers.Center(innerDesignSize));
			if (HasTransform)
			{
				var points = GeometryHelpers.RectToPoints(designSize);
				Transform(points, GeometryHelpers.Center(innerDesignSize));
				designSize = GeometryHelpers.PointsToRect(points);
				// If the transformed corners reach left of or above the base box, the points are
				// shifted back so the left and top margins stay where they were.
				if (designSize.X < baseBox.X)
				{
					GeometryHelpers.OffsetPoints(points, baseBox.X - designSize.X, 0);
					designSize.X += (baseBox.X - designSize.X);
				}
				if (designSize.Y < baseBox.Y)
				{
					GeometryHelpers.OffsetPoints(points, 0, baseBox.Y - designSize.Y);
					designSize.Y += (baseBox.Y - designSize.Y);
				}
				// Undoing the transform around the shifted rect's center gives the untransformed
				// rect that matches the new placement.
				Untransform(points, GeometryHelpers.Center(designSize));
				UntransformedDesignBounds = GeometryHelpers.PointsToRect(points);
			}
			ExtraHeight = designSize.Bottom - baseBox.Bottom;
			DesignBounds = designSize;

			Size childrenSize = BoundsCalculator.Size(DesignBounds);
			// Children get the node's width but infinite height, so they can grow downward.
			childrenSize.Height = double.PositiveInfinity;

			base.CalculateDesignSize(childrenSize, context);
		}

		public override LayoutNode CreateInstance(
			PageTracker progress, 
			LayoutNode parentNode)
		{
			ReportItemLayoutNode copy = new ReportItemLayoutNode(Item as ReportItem, parentNode);
			copy.CopyBounds(this);
			return copy;
		}

		public override void PostLayout(PageTracker progress)
		{
			(Item as ReportItem).PostLayout(progress);
		}
	}

	class ItemContainerLayoutNode : ReportItemLayoutNode
	{
		Thickness margin;
		Thickness? padding;
		/// <summary>
		/// Holds the parent's ParentAvailableSpace between BeginLayout and EndLayout, so the two
		/// calls must come in pairs.
		/// </summary>
		Rect oldAvailableSpace;
		bool isSplittable;

		public ItemContainerLayoutNode(ItemContainer container, LayoutNode parent, bool allowSplit)
			: base(container, parent)
		{
			this.margin = parent.Margin;
			this.padding = null;
			this.isSplittable = allowSplit;
		}

		public override string ToString()
		{
			return "Container";
		}

		public override void Render(RenderState context)
		{
			base.Render(context);
		}

		#region LayoutProgress - related logic and behaviour

		protected override void BeginLayout(LayoutProgress progress)
		{
			// Prepare area for children layout w/o any margin calculations
			oldAvailableSpace = progress.ParentAvailableSpace;
			// Each level of space moves down one step: the node's available space becomes the
			// parent space, and the children get the design-bounds area at the current offset.
			progress.ParentAvailableSpace = progress.AvailableSpace;
			progress.AvailableSpace = new Rect(
				progress.Offset.X, progress.Offset.Y,
				DesignBounds.Width, DesignBounds.Height);

			base.BeginLayout(progress);
		}

		protected override void EndLayout(LayoutProgress progress)
		{
			// Apply vertical margins
			Point p = progress.Offset;
			p.Y += Margin.Top + Margin.Bottom;
			progress.Offset = p;

			base.EndLayout(progress);

			// Resize height to fit children
			ResizeToFitChildren(false);

			// Apply full DesignHeight. This is needed to adjust the used row height,
			// because a container may be the tallest item on a row and its children
			// layout may not have anything.
			p = progress.Offset;
			// The offset grows by the design height without vertical padding, while the row height
			// is set from the actual bounds plus margins.
			p.Y += DesignBounds.Height - (Padding.Top + Padding.Bottom);
			progress.EnsureRowHeight(Bounds.Height + (Margin.Top + Margin.Bottom));

			// Set new progress' offset.
			bool needNewRow = true;
			if (ParentNode != null)
			{
				if (ParentNode.IsHorizontal)
				{
					Point rowP = p;
					rowP.X += Bounds.Width + (Margin.Left + Margin.Right);
					rowP.Y = progress.TopRowOffset.Y;
					// The node stays on the row only if one more item of this width still fits.
					// For example, with right edge 200, X 0, width 80 and margins totalling 10:
					// rowP.X is 90, and 90+80=170 fits.
					if (rowP.X + Bounds.Width <= progress.ParentAvailableSpace.Right)
					{
						p = rowP;
						needNewRow = false;
					}
				}
			}
			if (needNewRow)
			{
				// The row is closed and a new one starts from the offset that CompleteRow leaves,
				// so p is dropped.
				progress.CompleteRow();
				p = progress.Offset;
				progress.NewRow(p);
			}
			progress.Offset = p;
			progress.AvailableSpace = progress.ParentAvailableSpace;
			progress.ParentAvailableSpace = oldAvailableSpace;
		}

		#endregion 

		#region LayoutNode overrides

		public override LayoutNode CreateInstance(
			PageTracker progress,
			LayoutNode parentNode)
		{
			ItemContainerLayoutNode copy = new ItemContainerLayoutNode(Item as ItemContainer, parentNode, isSplittable);
			copy.CopyBounds(this);
			copy.padding = Padding;
			return copy;
		}

		public override bool CanSplit
		{
			get { return isSplittable; }
		}

		public override bool WrapChildren
		{
			get { return true; }
		}

		public override Thickness Margin
		{
			// Always return parent's margin. Container has no margin.
			get { return margin; }
		}

		public override Thickness Padding
		{
			get { return padding ?? base.Padding; }
		}

		#endregion
	}
}
