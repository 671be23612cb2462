using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/TreeViewConnectionPoint.cs (Silverlight copy: a
	// link end attached to an item of a tree view node), ported to GDI+ after the WinForms
	// TableConnectionPoint, which does the same for table rows: the end lies on the left or right
	// side of the item's line, and items out of view give the edge of the items area.
	/// <summary>
	/// The end of a link that connects to an item of a TreeViewNode.
	/// </summary>
	internal class TreeViewConnectionPoint : ConnectionPoint
	{
		private TreeViewItem item;

		public TreeViewConnectionPoint(TreeViewNode node, DiagramLink link, bool incoming, TreeViewItem item)
			: base(node, link, incoming)
		{
			this.item = item;
		}

		public TreeViewConnectionPoint()
		{
		}

		internal override ConnectionPoint Clone(DiagramLink link, DiagramNode node)
		{
			ConnectionPoint clone = base.Clone(link, node);
			TreeViewConnectionPoint treePoint = clone as TreeViewConnectionPoint;
			if (treePoint != null)
				treePoint.item = item;
			return clone;
		}

		/// <summary>
		/// Gets the tree view node of the link end.
		/// </summary>
		public TreeViewNode TreeView
		{
			get { return Node as TreeViewNode; }
		}

		/// <summary>
		/// Gets the item the link connects to.
		/// </summary>
		public TreeViewItem Item
		{
			get { return item; }
		}

		internal override object Element
		{
			get { return item; }
		}

		protected internal override int GetClassId()
		{
			return 8;
		}

		public override bool LinkChanges(DiagramItem oldTarget, PointF dropPoint)
		{
			return Node != oldTarget || item != TreeView.ItemFromPoint(dropPoint);
		}

		protected internal override void UpdateFromPoint(PointF point)
		{
			TreeViewItem pointed = TreeView.ItemFromPoint(point);
			if (pointed != null)
				item = pointed;
		}

		public override void AddLinkToNode()
		{
			ResolveItem();
			if (item == null)
			{
				base.AddLinkToNode();
				return;
			}
			DiagramLinkCollection links = Incoming ? item.IncomingLinks : item.OutgoingLinks;
			if (!links.Contains(Link))
				links.Add(Link);
		}

		public override void RemoveLinkFromNode()
		{
			ResolveItem();
			if (item == null)
			{
				base.RemoveLinkFromNode();
				return;
			}
			if (Incoming)
				item.IncomingLinks.Remove(Link);
			else
				item.OutgoingLinks.Remove(Link);
		}

		private RectangleF GetItemRect()
		{
			ResolveItem();
			return item != null ? TreeView.GetItemAnchorBounds(item) : TreeView.Bounds;
		}

		public override PointF GetInitialPoint()
		{
			RectangleF rect = GetItemRect();
			return Node.GetAbsolutePos(new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
		}

		public override PointF GetIntersection(PointF from, PointF to)
		{
			if (item == null)
				return base.GetIntersection(from, to);
			RectangleF rect = GetItemRect();
			PointF local = Node.GetRelativePos(from);
			float y = rect.Y + rect.Height / 2;
			float x = local.X <= rect.X + rect.Width / 2 ? rect.Left : rect.Right;
			return Node.GetAbsolutePos(new PointF(x, y));
		}

		public override void SaveEndRelative()
		{
			PointF point = Incoming ? Link.DropPoint : Link.OriginPoint;
			point = Node.GetRelativePos(point);
			RelativePosition = InternalUtils.Relative(point, item != null ? GetItemRect() : TreeView.Bounds);
		}

		public override PointF GetEndPoint()
		{
			RectangleF rect = GetItemRect();
			PointF p = InternalUtils.InterpolatePoint(RelativePosition, rect);
			return Node.GetAbsolutePos(p);
		}

		internal override PointF GetSideEndPoint(Priority which, bool updateOtherEnd)
		{
			if (item == null)
				return Node.GetPointOnBorder(which);
			PointF relPos = RelativePosition;
			relPos.X = which == Priority.Origin || which == Priority.Left ? 0 : 100;
			relPos.Y = 50;
			RelativePosition = relPos;
			return GetEndPoint();
		}

		public override bool CalculateIntersections()
		{
			return item == null ? base.CalculateIntersections() : true;
		}

		protected internal override PointF GetNearestBorderPoint(PointF point)
		{
			if (item == null)
				return base.GetNearestBorderPoint(point);
			RectangleF rect = GetItemRect();
			float my = rect.Y + rect.Height / 2;
			return point.X <= rect.X + rect.Width / 2 ? new PointF(rect.Left, my) : new PointF(rect.Right, my);
		}

		internal override IEnumerable<PointF> GetAnchorBorderPoints()
		{
			if (item == null)
				return base.GetAnchorBorderPoints();
			RectangleF rect = GetItemRect();
			float my = rect.Y + rect.Height / 2;
			return new PointF[] { new PointF(rect.Left, my), new PointF(rect.Right, my) };
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			int index = item != null && TreeView != null ? TreeView.GetAllItems().IndexOf(item) : -1;
			writer.Write(index);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			itemIndex = reader.ReadInt32();
		}

		/// <summary>
		/// Resolves the item index read by LoadFrom once the node's items have been loaded.
		/// </summary>
		internal void ResolveItem()
		{
			if (itemIndex >= 0 && TreeView != null)
			{
				List<TreeViewItem> items = TreeView.GetAllItems();
				if (itemIndex < items.Count)
					item = items[itemIndex];
				itemIndex = -1;
			}
		}

		private int itemIndex = -1;
	}
}
