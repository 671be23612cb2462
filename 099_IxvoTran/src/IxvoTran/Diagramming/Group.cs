using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Binds nodes to a master item, so that they follow it when it moves, resizes or changes
	/// its points: each node is attached to a corner or a side of a master node, to a rectangle
	/// given in percents of the master node, or to a point or a segment of a master link.
	/// </summary>
	/// <remarks>
	/// Group stands in no version of this product's sources; it is written from its callers
	/// (DiagramLoader's group records, DiagramNode and DiagramLink, the link behaviors that report
	/// removed points, PredicateExpression, RoutingGrid).
	/// </remarks>
	public class Group
	{
		/// <summary>
		/// How one node is attached to the master.
		/// </summary>
		private sealed class Attachment
		{
			public DiagramNode Node;
			public AttachTo Type;
			public int Index;
			// Percent rectangle for Proportional attachments, or the node's offset from the point
			// it is attached to (Left, Top) for the others.
			public RectangleF Data;
		}

		private DiagramItem mainItem;
		private Diagram parent;
		private DiagramNodeCollection attachedNodes = new DiagramNodeCollection();
		private List<Attachment> attachments = new List<Attachment>();
		private bool autoDeleteItems;
		private bool expandable;
		private bool visible = true;
		private GroupRotation followMasterRotation = GroupRotation.WhenMasterMoves;
		private object tag;

		/// <summary>
		/// Initializes a new group with the specified master; the diagram's factory creates groups.
		/// </summary>
		internal Group(Diagram parent, DiagramItem mainItem)
		{
			this.parent = parent;
			this.mainItem = mainItem;
			mainItem.subordinateGroup = this;
			if (parent != null)
				parent.Groups.Add(this, false);
		}

		#region Properties

		/// <summary>
		/// Gets the master of the group.
		/// </summary>
		public DiagramItem MainItem
		{
			get { return mainItem; }
		}

		/// <summary>
		/// Gets the nodes attached to the master.
		/// </summary>
		public DiagramNodeCollection AttachedNodes
		{
			get { return attachedNodes; }
		}

		/// <summary>
		/// Gets or sets whether the attached nodes are deleted together with the master.
		/// </summary>
		public bool AutoDeleteItems
		{
			get { return autoDeleteItems; }
			set { autoDeleteItems = value; }
		}

		/// <summary>
		/// Gets or sets whether folding the master hides the attached nodes.
		/// </summary>
		public bool Expandable
		{
			get { return expandable; }
			set { expandable = value; }
		}

		/// <summary>
		/// Gets or sets whether the group is shown.
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// Gets or sets whether the attached nodes turn with the master.
		/// </summary>
		public GroupRotation FollowMasterRotation
		{
			get { return followMasterRotation; }
			set { followMasterRotation = value; }
		}

		/// <summary>
		/// Gets or sets any object the application keeps with the group.
		/// </summary>
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		#endregion

		#region Attaching

		private bool Attach(DiagramNode node, AttachTo type, int index, RectangleF data)
		{
			if (node == null || node == mainItem || node.MasterGroup != null)
				return false;

			Attachment attachment = new Attachment { Node = node, Type = type, Index = index, Data = data };
			if (type != AttachTo.Proportional)
			{
				// The node keeps its offset from the point it is attached to.
				PointF anchor = GetAnchorPoint(attachment);
				attachment.Data = new RectangleF(node.Bounds.X - anchor.X, node.Bounds.Y - anchor.Y, 0, 0);
			}
			attachments.Add(attachment);
			attachedNodes.Add(node);
			node.masterGroup = this;
			return true;
		}

		/// <summary>
		/// Attaches a node to a corner of the master node: 0 top-left, 1 top-right, 2 bottom-right,
		/// 3 bottom-left.
		/// </summary>
		public bool AttachToCorner(DiagramNode node, int corner)
		{
			return mainItem is DiagramNode && Attach(node, AttachTo.FixedCorner, corner, RectangleF.Empty);
		}

		/// <summary>
		/// Attaches a node to the middle of a side of the master node: 0 top, 1 right, 2 bottom,
		/// 3 left.
		/// </summary>
		public bool AttachToSideMiddle(DiagramNode node, int side)
		{
			return mainItem is DiagramNode && Attach(node, AttachTo.SideMiddle, side, RectangleF.Empty);
		}

		/// <summary>
		/// Attaches a node to a rectangle given in percents of the master node, so that it resizes
		/// with the master.
		/// </summary>
		public bool AttachProportional(DiagramNode node, float percentX, float percentY,
			float percentWidth, float percentHeight)
		{
			return mainItem is DiagramNode && Attach(node, AttachTo.Proportional, -1,
				new RectangleF(percentX, percentY, percentWidth, percentHeight));
		}

		/// <summary>
		/// Attaches a node to a point of the master link.
		/// </summary>
		public bool AttachToLinkPoint(DiagramNode node, int point)
		{
			return mainItem is DiagramLink && Attach(node, AttachTo.LinkPoint, point, RectangleF.Empty);
		}

		/// <summary>
		/// Attaches a node to the middle of a segment of the master link.
		/// </summary>
		public bool AttachToLinkSegment(DiagramNode node, int segment)
		{
			return mainItem is DiagramLink && Attach(node, AttachTo.LinkSegment, segment, RectangleF.Empty);
		}

		/// <summary>
		/// Attaches a node to the middle of the longest horizontal segment of the master link.
		/// </summary>
		public bool AttachToLongestHSegment(DiagramNode node)
		{
			return mainItem is DiagramLink && Attach(node, AttachTo.LongestHSegment, -1, RectangleF.Empty);
		}

		/// <summary>
		/// Detaches a node from the master.
		/// </summary>
		public void Detach(DiagramNode node)
		{
			attachments.RemoveAll(a => a.Node == node);
			attachedNodes.Remove(node);
			if (node.masterGroup == this)
				node.masterGroup = null;
		}

		/// <summary>
		/// Detaches every node and releases the master.
		/// </summary>
		internal void Destroy()
		{
			foreach (Attachment attachment in attachments)
				attachment.Node.masterGroup = null;
			attachments.Clear();
			attachedNodes.Clear();
			if (mainItem.subordinateGroup == this)
				mainItem.subordinateGroup = null;
			if (parent != null)
				parent.Groups.Remove(this, false);
		}

		#endregion

		#region Following the master

		/// <summary>
		/// Returns the point of the master an attachment is placed from.
		/// </summary>
		private PointF GetAnchorPoint(Attachment attachment)
		{
			DiagramNode node = mainItem as DiagramNode;
			DiagramLink link = mainItem as DiagramLink;

			switch (attachment.Type)
			{
				case AttachTo.FixedCorner:
				{
					PointF[] corners = InternalUtils.RectangleToPoints(node.Bounds);
					return node.GetAbsolutePos(corners[Math.Max(0, Math.Min(3, attachment.Index))]);
				}
				case AttachTo.SideMiddle:
				{
					PointF[] sides = InternalUtils.GetRectPoints(node.Bounds, 0);
					return node.GetAbsolutePos(sides[4 + Math.Max(0, Math.Min(3, attachment.Index))]);
				}
				case AttachTo.LinkPoint:
				{
					int i = Math.Max(0, Math.Min(link.Points.Count - 1, attachment.Index));
					return link.Points[i];
				}
				case AttachTo.LinkSegment:
				{
					int s = Math.Max(0, Math.Min(link.SegmentCount - 1, attachment.Index));
					return link.Behavior.GetSegmentMidpoint(link, s);
				}
				case AttachTo.LongestHSegment:
					return LongestHorizontalSegmentMiddle(link);
				default:
					return mainItem.GetBounds().Location;
			}
		}

		private static PointF LongestHorizontalSegmentMiddle(DiagramLink link)
		{
			PointCollection points = link.Points;
			int best = -1;
			float bestLength = -1;
			for (int i = 0; i < points.Count - 1; i++)
			{
				if (Math.Abs(points[i].Y - points[i + 1].Y) > 0.001f)
					continue;
				float length = Math.Abs(points[i + 1].X - points[i].X);
				if (length > bestLength)
				{
					bestLength = length;
					best = i;
				}
			}
			if (best == -1)
				return link.Behavior.GetSegmentMidpoint(link, link.SegmentCount / 2);
			return InternalUtils.MidPoint(points[best], points[best + 1]);
		}

		/// <summary>
		/// Moves the attached nodes after the master moved, resized or changed its points.
		/// </summary>
		internal void UpdateAttachedItems()
		{
#if MAUI
			// A layout places the attached nodes itself.
			if (parent != null && parent.DisabledGroups)
				return;
#endif
			foreach (Attachment attachment in attachments)
			{
				DiagramNode node = attachment.Node;
				RectangleF bounds = node.Bounds;
				if (attachment.Type == AttachTo.Proportional)
				{
					RectangleF master = ((DiagramNode)mainItem).Bounds;
					bounds = new RectangleF(
						master.X + master.Width * attachment.Data.X / 100,
						master.Y + master.Height * attachment.Data.Y / 100,
						master.Width * attachment.Data.Width / 100,
						master.Height * attachment.Data.Height / 100);
				}
				else
				{
					PointF anchor = GetAnchorPoint(attachment);
					bounds.Location = new PointF(anchor.X + attachment.Data.X, anchor.Y + attachment.Data.Y);
				}
				node.SetBounds(bounds, true, true);
			}
		}

		/// <summary>
		/// Turns the attached nodes about the master's center after the master rotated.
		/// </summary>
		internal void OnMasterRotated(float angle)
		{
			DiagramNode master = mainItem as DiagramNode;
			if (master == null || followMasterRotation == GroupRotation.Never)
			{
				UpdateAttachedItems();
				return;
			}

			PointF center = master.GetCenter();
			foreach (Attachment attachment in attachments)
			{
				DiagramNode node = attachment.Node;
				PointF c = InternalUtils.RotatePoint(node.GetCenter(), center, angle);
				node.SetBounds(InternalUtils.SetCenter(node.Bounds, c), true, true);
				node.RotationAngle += angle;
			}
		}

		/// <summary>
		/// Keeps the point indices of link attachments in step after <paramref name="count"/>
		/// points were removed (or, with <paramref name="inserted"/> set, inserted) at
		/// <paramref name="index"/>.
		/// </summary>
		internal void UpdatePointIndices(bool inserted, int index, int count)
		{
			foreach (Attachment attachment in attachments)
			{
				if (attachment.Type != AttachTo.LinkPoint || attachment.Index < index)
					continue;
				attachment.Index = inserted ? attachment.Index + count :
					Math.Max(index, attachment.Index - count);
			}
			UpdateAttachedItems();
		}

		/// <summary>
		/// Keeps the segment indices of link attachments in step after <paramref name="count"/>
		/// points were removed (or inserted) at <paramref name="index"/>.
		/// </summary>
		internal void UpdateAttachedLabel(bool inserted, int index, int count)
		{
			foreach (Attachment attachment in attachments)
			{
				if (attachment.Type != AttachTo.LinkSegment || attachment.Index < index)
					continue;
				attachment.Index = inserted ? attachment.Index + count :
					Math.Max(index - 1, attachment.Index - count);
			}
			UpdatePointIndices(inserted, index, count);
		}

		/// <summary>
		/// Brings the attachments in step with the master link after points were removed or
		/// inserted at <paramref name="index"/>.
		/// </summary>
		internal void RecognizeAfterChange(bool inserted, int index, int count)
		{
			UpdateAttachedLabel(inserted, index, count);
		}

		#endregion
	}
}
