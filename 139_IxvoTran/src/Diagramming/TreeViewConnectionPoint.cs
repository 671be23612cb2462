using System;

#if WINFX
using System.Windows;
using System.Windows.Controls;
#else
using System.Windows;
using System.Windows.Controls;
#endif

namespace IxvoTran.Diagramming
{
	public class TreeViewConnectionPoint : ConnectionPoint
	{
		private TreeViewItem item;
		/// <summary>
		/// Gets the item associated with this tree view connection point.
		/// </summary>
		/// <remarks>
		/// Item may be null if the link should terminate at the node itself.
		/// </remarks>
		internal TreeViewItem Item
		{
			get { return item; }
		}

		/// <summary>Constructor. For internal use.</summary>
		public TreeViewConnectionPoint(TreeViewNode node, DiagramLink link, bool incoming, TreeViewItem item)
			: base(node, link, incoming)
		{
			this.item = item;
		}

		internal override ConnectionPoint Clone(DiagramLink newLink, DiagramNode newNode)
		{
			this.TreeView.SetRowIndices();
			TreeViewNode otherTreeView = newNode as TreeViewNode;
			if (otherTreeView == null)
				throw new ArgumentException("A TreeViewNode instance expected.", "newNode");
			
			otherTreeView.SetRowIndices();
			TreeViewConnectionPoint newPoint = base.Clone(newLink, otherTreeView) as TreeViewConnectionPoint;
			if (newPoint != null)
				newPoint.item = item != null ? otherTreeView.ItemFromIndex(item.Index) : null;
			return newPoint;
		}

		public override Point GetInitialPoint()
		{
			if (item != null)
			{
				Rect itemRect = TreeView.GetItemRect(item);
				Point ip = new Point(
					itemRect.X + itemRect.Width / 2,
					itemRect.Y + itemRect.Height / 2);
				Rect parentRect = Node.Bounds;
				if (ip.Y < parentRect.Top) ip.Y = parentRect.Top;
				if (ip.Y > parentRect.Bottom) ip.Y = parentRect.Bottom;
				return ip;
			}
			else
				return base.GetInitialPoint();
		}

		public override Point GetIntersection(Point pt1, Point pt2)
		{
			if (item != null)
			{
				Rect itemRect = TreeView.GetItemRect(item);
				Rect parentRect = Node.Bounds;

				double x = Utilities.Closer((pt1.X + pt2.X) / 2, parentRect.Left, parentRect.Right);
				double y = itemRect.Y + itemRect.Height / 2;
				Point ip = new Point(x, y);

				if (ip.Y < parentRect.Top) ip.Y = parentRect.Top;
				if (ip.Y > parentRect.Bottom) ip.Y = parentRect.Bottom;
				return ip;
			}
			else
				return base.GetIntersection(pt1, pt2);
		}

		internal override Point NearestBorderCenter(Point point)
		{
			if (item == null)
				return base.NearestBorderCenter(point);
			else
			{
				Rect iteRect = TreeView.GetItemRect(item);
				Point iteCenter = Utilities.Center(iteRect);
				Point iteLeft = new Point(iteCenter.X - 2 * iteRect.Width, iteCenter.Y);
				Point iteRight = new Point(iteCenter.X + 2 * iteRect.Width, iteCenter.Y);
				Point[] borderCenters = { GetIntersection(iteCenter, iteLeft), GetIntersection(iteCenter, iteRight) };
				return Utilities.NearestPoint(point, borderCenters);
			}
		}

		public override void SaveEndRelative()
		{
			Point ep;

			if (Incoming)
				ep = Link.ControlPoints[Link.ControlPoints.Count - 1];
			else
				ep = Link.ControlPoints[0];

			if (item != null)
			{
				Rect itemRect = TreeView.GetItemRect(item);
				RelativePosition = Utilities.GetRectPtPercent(ep, itemRect);
				RelativePosition = new Point(RelativePosition.X, 50.0);
			}
			else
				base.SaveEndRelative();			
		}

		public override Point GetEndPoint()
		{
			if (item == null)
				return base.GetEndPoint();
			else
			{
				Rect itemRect = TreeView.GetItemRect(item);
				Point ep = Utilities.RectPtFromPercent(RelativePosition, itemRect);
				Rect parentRect = Node.GetBounds();
				if (ep.Y < parentRect.Top) ep.Y = parentRect.Top;
				if (ep.Y > parentRect.Bottom) ep.Y = parentRect.Bottom;
				return ep;
			}
		}

		public override void AddLinkToNode()
		{
			if (item == null)
			{
				base.AddLinkToNode();
				return;
			}
			else
			{
				if (Incoming)
					item.AddIncomingLink(Link);
				else
					item.AddOutgoingLink(Link);
			}
		}

		public override void RemoveLinkFromNode()
		{
			if (item == null)
			{
				base.RemoveLinkFromNode();
				return;
			}
			else
			{
				if (Incoming)
					item.RemoveIncomingLink(Link);
				else
					item.RemoveOutgoingLink(Link);
			}
		}

		public override int Row
		{
			get {
				if (item != null)
					return item.Index;
				else
					return AnchorPointDetails.RowIndex;
			}
			internal set
			{
				AnchorPointDetails.RowIndex = value;
				item = TreeView.IndexToItem(value);
			}
		}

		TreeViewNode TreeView
		{
			get { return Node as TreeViewNode; }
		}

		public override bool LinkChanges(DiagramItem item, Point point, bool isDiagramCoordinate)
		{
			if (item == Node)
				return TreeView.ItemFromPoint(point, isDiagramCoordinate) != this.item;
			else
				return base.LinkChanges(item, point, isDiagramCoordinate);
		}

		public override void UpdateRow(int rowIndex)
		{
			AnchorPointDetails.RowIndex = rowIndex;
			if (rowIndex == -1)
				AnchorPointDetails.Row = null;
			else
			{
				AnchorPointDetails.SetRow(TreeView, rowIndex);
				AnchorPointDetails.SetAnchor(
					AnchorPointDetails.Row.AnchorPattern, AnchorPointDetails.Index);
			}
		}

		protected internal override AnchorPointDetails GetNearestAnchorPoint(Point point)
		{
			if (item == null)
				return base.GetNearestAnchorPoint(point);
			else
				return null;
		}

		protected internal override AnchorPointDetails GetNearestBorderPoint(Point point)
		{
			if (item == null)
				return base.GetNearestBorderPoint(point);
			else
			{
				Rect itemRect = TreeView.GetItemRect(item);
				double centerX = itemRect.X + itemRect.Width / 2;
				double centerY = itemRect.Y + itemRect.Height / 2;

				AnchorPointDetails details = AnchorPointDetails.Clone();
				details.DiagramLocation = point.X > centerX ? new Point(itemRect.Right, centerY) : new Point(itemRect.Left, centerY);
				return details;
			}
		}

	}
}
