using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// Group stands in no WPF copy (099 holds a GDI+ port); written from its WPF callers: the
	// diagram's copying and grouping code (copy constructor, SetMainItem, Attachments,
	// UpdateAttachments, RemoveFromDiagram), DiagramNode.AttachTo, the JSON reader (Attachment
	// with Type, Data and Percents, InternalAttach) and the z-order visitors (AttachedItems). The
	// attaching and following follow 099's port.
	/// <summary>
	/// Binds nodes to a main item, so that they move with it.
	/// </summary>
	public class Group
	{
		/// <summary>
		/// Describes how a node is attached to the group's main item.
		/// </summary>
		public class Attachment
		{
			/// <summary>Gets or sets the attached node.</summary>
			public DiagramNode Node { get; set; }

			/// <summary>Gets or sets the kind of attachment.</summary>
			public AttachTo Type { get; set; }

			/// <summary>Gets or sets the corner, side, point or segment index the node is
			/// attached to.</summary>
			public int Data { get; set; }

			/// <summary>Gets or sets, for a proportional attachment, the node's edges in percents of
			/// the main item's bounds; for the others, the node's offset (Left, Top) from the point
			/// it is attached to.</summary>
			public Thickness Percents { get; set; }

			internal Attachment Clone()
			{
				return (Attachment)MemberwiseClone();
			}
		}

		/// <summary>
		/// Initializes a new instance of the Group class in the specified diagram.
		/// </summary>
		public Group(Diagram parent)
		{
			this.parent = parent;
			autoDeleteItems = false;
		}

		/// <summary>
		/// Initializes a new instance of the Group class that copies the attachments of the
		/// specified group; the attached nodes are the same until the caller replaces them.
		/// </summary>
		public Group(Group prototype)
		{
			parent = prototype.parent;
			autoDeleteItems = prototype.autoDeleteItems;
			followMasterRotation = prototype.followMasterRotation;
			foreach (Attachment attachment in prototype.attachments)
				attachments.Add(attachment.Clone());
		}

		#region Properties

		/// <summary>Gets or sets the diagram the group belongs to.</summary>
		public Diagram Parent
		{
			get { return parent; }
			internal set { parent = value; }
		}

		/// <summary>Gets the item the group's nodes follow.</summary>
		public DiagramItem MainItem
		{
			get { return mainItem; }
		}

		internal void SetMainItem(DiagramItem item)
		{
			if (mainItem != null && mainItem.SubordinateGroup == this)
				mainItem.SubordinateGroup = null;
			mainItem = item;
			if (item != null)
				item.SubordinateGroup = this;
		}

		/// <summary>Gets the attachments of the group.</summary>
		public List<Attachment> Attachments
		{
			get { return attachments; }
		}

		/// <summary>Gets the attached nodes.</summary>
		public DiagramNodeCollection AttachedNodes
		{
			get
			{
				DiagramNodeCollection nodes = new DiagramNodeCollection();
				foreach (Attachment attachment in attachments)
					nodes.Add(attachment.Node, false);
				return nodes;
			}
		}

		/// <summary>Gets the attached nodes as items.</summary>
		internal IEnumerable<DiagramItem> AttachedItems
		{
			get
			{
				foreach (Attachment attachment in attachments)
					yield return attachment.Node;
			}
		}

		/// <summary>Gets or sets whether the attached nodes are deleted with the main item.</summary>
		public bool AutoDeleteItems
		{
			get { return autoDeleteItems; }
			set { autoDeleteItems = value; }
		}

		/// <summary>Gets or sets whether the attached nodes rotate with the main item.</summary>
		public GroupRotation FollowMasterRotation
		{
			get { return followMasterRotation; }
			set { followMasterRotation = value; }
		}

		#endregion

		#region Attaching

		/// <summary>
		/// Attaches a node to a corner, a side middle or proportionally to the main node.
		/// </summary>
		internal bool InternalAttach(DiagramNode node, AttachToNode attachType, int data)
		{
			if (node == null || node == mainItem || node.MasterGroup != null)
				return false;

			Attachment attachment = new Attachment { Node = node };
			switch (attachType)
			{
				case AttachToNode.Proportional:
					attachment.Type = AttachTo.Proportional;
					Rect master = mainItem.GetBounds();
					Rect b = node.Bounds;
					attachment.Percents = new Thickness(
						IxvoTran.Utilities.XPercentage(b.Left, master), IxvoTran.Utilities.YPercentage(b.Top, master),
						IxvoTran.Utilities.XPercentage(b.Right, master), IxvoTran.Utilities.YPercentage(b.Bottom, master));
					break;
				case AttachToNode.TopLeft:
				case AttachToNode.TopRight:
				case AttachToNode.BottomLeft:
				case AttachToNode.BottomRight:
					attachment.Type = AttachTo.FixedCorner;
					attachment.Data = (int)attachType;
					break;
				default:
					attachment.Type = AttachTo.SideMiddle;
					attachment.Data = (int)attachType - (int)AttachToNode.TopCenter;
					break;
			}
			if (attachment.Type != AttachTo.Proportional)
			{
				Point anchor = GetAnchorPoint(attachment);
				attachment.Percents = new Thickness(node.Bounds.X - anchor.X, node.Bounds.Y - anchor.Y, 0, 0);
			}
			return InternalAttach(attachment, false);
		}

		/// <summary>
		/// Adds an attachment; a loaded one keeps the position stored with it.
		/// </summary>
		internal bool InternalAttach(Attachment attachment, bool loaded)
		{
			if (attachment.Node == null)
				return false;
			anchored = true;
			attachments.Add(attachment);
			attachment.Node.AttachToGroup(this);
			return true;
		}

		/// <summary>
		/// Detaches a node from the group.
		/// </summary>
		public void Detach(DiagramNode node)
		{
			attachments.RemoveAll(a => a.Node == node);
			if (node.MasterGroup == this)
				node.MasterGroup = null;
		}

		/// <summary>
		/// Removes the group from its diagram: the attached nodes are detached, or deleted with
		/// the main item when AutoDeleteItems is set.
		/// </summary>
		internal void RemoveFromDiagram()
		{
			RemoveFromDiagram(null);
		}

		/// <summary>
		/// Detaches the attached nodes (deleting them with AutoDeleteItems; the dispatcher takes
		/// the deleted ones) and takes the group out of its diagram.
		/// </summary>
		internal void RemoveFromDiagram(ItemAction dispatcher)
		{
			List<Attachment> list = new List<Attachment>(attachments);
			foreach (Attachment attachment in list)
			{
				DiagramNode node = attachment.Node;
				Detach(node);
				if (autoDeleteItems && parent != null && node.Parent == parent)
				{
					if (dispatcher != null)
						dispatcher.Apply(node);
					parent.TryDeleteItem(node);
				}
			}
			if (mainItem != null && mainItem.SubordinateGroup == this)
				mainItem.SubordinateGroup = null;
			if (parent != null && parent.Groups.Contains(this))
				parent.Groups.Remove(this);
		}

		#endregion

		/// <summary>
		/// Moves the attachments to points and segments of the main link after the link's
		/// points were split (count points inserted at index) or merged (count points removed).
		/// </summary>
		internal void OnSplitLink(bool split, int index, int count)
		{
			foreach (Attachment attachment in attachments)
			{
				if (attachment.Type != AttachTo.LinkPoint && attachment.Type != AttachTo.LinkSegment)
					continue;
				if (attachment.Data < index)
					continue;
				attachment.Data = split ? attachment.Data + count : System.Math.Max(index, attachment.Data - count);
			}
			UpdateAttachments();
		}

		#region Following the main item

		private Point GetAnchorPoint(Attachment attachment)
		{
			DiagramNode node = mainItem as DiagramNode;
			DiagramLink link = mainItem as DiagramLink;

			if (node != null)
			{
				Rect r = node.GetLocalBounds();
				Point local;
				if (attachment.Type == AttachTo.FixedCorner)
				{
					Point[] corners = { r.TopLeft, r.TopRight, r.BottomLeft, r.BottomRight };
					local = corners[Math.Max(0, Math.Min(3, attachment.Data))];
				}
				else if (attachment.Type == AttachTo.SideMiddle)
				{
					Point[] sides =
					{
						new Point(r.Left + r.Width / 2, r.Top), new Point(r.Right, r.Top + r.Height / 2),
						new Point(r.Left + r.Width / 2, r.Bottom), new Point(r.Left, r.Top + r.Height / 2)
					};
					local = sides[Math.Max(0, Math.Min(3, attachment.Data))];
				}
				else
					local = r.TopLeft;
				return node.TransformItemToDiagram(local);
			}

			if (link != null && link.Points.Count > 0)
			{
				switch (attachment.Type)
				{
					case AttachTo.LinkPoint:
						return link.Points[Math.Max(0, Math.Min(link.Points.Count - 1, attachment.Data))];
					case AttachTo.LinkSegment:
						int s = Math.Max(0, Math.Min(link.Points.Count - 2, attachment.Data));
						return InternalUtils.MidPoint(link.Points[s], link.Points[Math.Min(s + 1, link.Points.Count - 1)]);
					case AttachTo.LongestHSegment:
						return LongestHorizontalSegmentMiddle(link);
				}
			}

			return mainItem.GetBounds().TopLeft;
		}

		private static Point LongestHorizontalSegmentMiddle(DiagramLink link)
		{
			PointCollection points = link.Points;
			int best = -1;
			double bestLength = -1;
			for (int i = 0; i < points.Count - 1; i++)
			{
				if (Math.Abs(points[i].Y - points[i + 1].Y) > 0.001)
					continue;
				double length = Math.Abs(points[i + 1].X - points[i].X);
				if (length > bestLength)
				{
					bestLength = length;
					best = i;
				}
			}
			if (best == -1)
				best = Math.Max(0, (points.Count - 1) / 2 - (points.Count > 1 ? 0 : 0));
			int next = Math.Min(best + 1, points.Count - 1);
			return InternalUtils.MidPoint(points[best], points[next]);
		}

		/// <summary>
		/// Moves the attached nodes to follow the main item.
		/// </summary>
		internal void UpdateAttachments()
		{
			if (mainItem == null || !anchored)
				return;
			foreach (Attachment attachment in new List<Attachment>(attachments))
			{
				DiagramNode node = attachment.Node;
				Rect bounds = node.Bounds;
				if (attachment.Type == AttachTo.Proportional)
				{
					Rect master = mainItem.GetBounds();
					Thickness p = attachment.Percents;
					bounds = IxvoTran.Utilities.FromLTRB(
						master.X + master.Width * p.Left / 100, master.Y + master.Height * p.Top / 100,
						master.X + master.Width * p.Right / 100, master.Y + master.Height * p.Bottom / 100);
				}
				else
				{
					Point anchor = GetAnchorPoint(attachment);
					bounds.Location = new Point(anchor.X + attachment.Percents.Left, anchor.Y + attachment.Percents.Top);
				}
				node.SetBounds(bounds, true, true);
			}
		}

		/// <summary>
		/// Sets whether the attached nodes follow the main item. A DataBoundDiagram turns it off
		/// for the group of a node whose visual it recycles; attaching a node turns it on again.
		/// </summary>
		internal void internalSetAnchor(bool value)
		{
			anchored = value;
		}

		private bool anchored = true;

		/// <summary>
		/// Moves the attached nodes after the main node's bounds changed.
		/// </summary>
		internal void UpdateAttachments(Rect oldBounds, Rect newBounds)
		{
			UpdateAttachments();
		}

		/// <summary>
		/// Recomputes the attachments' stored positions from the nodes' current positions.
		/// </summary>
		internal void RefreshBounds()
		{
			if (mainItem == null)
				return;
			foreach (Attachment attachment in attachments)
			{
				Rect b = attachment.Node.Bounds;
				if (attachment.Type == AttachTo.Proportional)
				{
					Rect master = mainItem.GetBounds();
					attachment.Percents = new Thickness(
						IxvoTran.Utilities.XPercentage(b.Left, master), IxvoTran.Utilities.YPercentage(b.Top, master),
						IxvoTran.Utilities.XPercentage(b.Right, master), IxvoTran.Utilities.YPercentage(b.Bottom, master));
				}
				else
				{
					Point anchor = GetAnchorPoint(attachment);
					attachment.Percents = new Thickness(b.X - anchor.X, b.Y - anchor.Y, 0, 0);
				}
			}
		}

		#endregion

		private Diagram parent;
		private DiagramItem mainItem;
		private readonly List<Attachment> attachments = new List<Attachment>();
		private bool autoDeleteItems;
		private GroupRotation followMasterRotation = GroupRotation.RotateChildren;
	}
}
