using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/ConnectionPoint.cs (Silverlight copy), ported to
	// GDI+; the members and their access are the ones the WinForms kinds override
	// (FixedConnectionPoint, ShapeConnectionPoint, TableConnectionPoint) and the link routers
	// call (GridRouter, CascadeLinkRouter).
	/// <summary>
	/// The end of a link at a node: it keeps where on the node the link is attached, as a
	/// position in percents of the node rectangle or as the index of an anchor point, and
	/// computes the link's end point from it.
	/// </summary>
	public class ConnectionPoint : IPersists
	{
		private DiagramLink link;
		private DiagramNode node;
		private bool incoming;
		private PointF relativePosition;
		private int anchorPointIndex = -1;

		/// <summary>
		/// Initializes a new connection point of a link at a node.
		/// </summary>
		public ConnectionPoint(DiagramNode node, DiagramLink link, bool incoming)
		{
			this.node = node;
			this.link = link;
			this.incoming = incoming;
			relativePosition = new PointF(50, 50);
		}

		/// <summary>
		/// Initializes a new connection point to be loaded from a file.
		/// </summary>
		protected ConnectionPoint()
		{
			relativePosition = new PointF(50, 50);
		}

		#region Properties

		/// <summary>
		/// Gets the node the link is attached to.
		/// </summary>
		protected internal virtual DiagramNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Gets the link.
		/// </summary>
		protected internal DiagramLink Link
		{
			get { return link; }
		}

		/// <summary>
		/// Gets whether the point is the link's destination end.
		/// </summary>
		protected bool Incoming
		{
			get { return incoming; }
		}

		/// <summary>
		/// Gets or sets the position of the end in percents of the node rectangle.
		/// </summary>
		public PointF RelativePosition
		{
			get { return relativePosition; }
			set { relativePosition = value; }
		}

		/// <summary>
		/// Gets or sets the index of the anchor point the link is attached to, or -1.
		/// </summary>
		public int AnchorPointIndex
		{
			get { return anchorPointIndex; }
			set { anchorPointIndex = value; }
		}

		/// <summary>
		/// Gets the table row the link is attached to, or -1.
		/// </summary>
		public virtual int Row
		{
			get { return -1; }
			protected internal set { }
		}

		/// <summary>
		/// Gets the part of the node the link is attached to (a table row), or null.
		/// </summary>
		internal virtual object Element
		{
			get { return null; }
		}

		/// <summary>
		/// Returns true when the end is not attached to a node.
		/// </summary>
		internal bool IsFloating()
		{
			return Node == null;
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Returns a point of the same kind for another link and node, at the same relative
		/// position.
		/// </summary>
		internal virtual ConnectionPoint Clone(DiagramLink newLink, DiagramNode newNode)
		{
			ConnectionPoint clone = newNode.CreateConnectionPoint(newLink, PointF.Empty, incoming);
			clone.relativePosition = relativePosition;
			clone.anchorPointIndex = anchorPointIndex;
			return clone;
		}

		internal virtual ConnectionPoint Clone()
		{
			return Clone(link, node);
		}

		#endregion

		#region Node membership

		/// <summary>
		/// Adds the link to the node's incoming or outgoing links.
		/// </summary>
		public virtual void AddLinkToNode()
		{
			if (incoming) node.AddIncomingLink(link);
			else node.AddOutgoingLink(link);
		}

		/// <summary>
		/// Removes the link from the node's incoming or outgoing links.
		/// </summary>
		public virtual void RemoveLinkFromNode()
		{
			if (incoming) node.RemoveIncomingLink(link);
			else node.RemoveOutgoingLink(link);
		}

		/// <summary>
		/// Returns true when the other point is attached to the same node.
		/// </summary>
		public virtual bool SameNode(ConnectionPoint cp)
		{
			return Node != null && cp.Node == Node;
		}

		/// <summary>
		/// Returns true when dropping the end at the point on another item changes the link.
		/// </summary>
		public virtual bool LinkChanges(DiagramItem oldTarget, PointF dropPoint)
		{
			return Node != oldTarget;
		}

		/// <summary>
		/// Updates the part of the node the end is attached to (a table row) from a point.
		/// </summary>
		protected internal virtual void UpdateFromPoint(PointF point)
		{
		}

		/// <summary>
		/// Returns true when the end may be moved to the specified point.
		/// </summary>
		public virtual bool CanMoveLink(PointF startPoint)
		{
			return Node == null || !Node.Locked;
		}

		#endregion

		#region End point

		/// <summary>
		/// Stores where the link's end lies on the node, in percents of the unrotated node
		/// rectangle, so that it follows the node when it moves, resizes or rotates.
		/// </summary>
		public virtual void SaveEndRelative()
		{
			PointF pt = incoming ? link.EndPoint : link.StartPoint;
			relativePosition = InternalUtils.Relative(Node.GetRelativePos(pt), Node.GetBounds());
		}

		/// <summary>
		/// Returns the link's end point: at the anchor point it is attached to, or at its relative
		/// position on the node.
		/// </summary>
		public virtual PointF GetEndPoint()
		{
			PointF point = PointF.Empty;
			if (anchorPointIndex != -1 && GetAnchorPos(anchorPointIndex, ref point))
				return point;
			return Node.GetAbsolutePos(InternalUtils.InterpolatePoint(relativePosition, Node.GetBounds()));
		}

		/// <summary>
		/// Returns the point the link starts from before it is clipped at the node's outline.
		/// </summary>
		public virtual PointF GetInitialPoint()
		{
			return Node.GetCenter();
		}

		/// <summary>
		/// Returns where the segment from pt1 to pt2 crosses the node's outline.
		/// </summary>
		public virtual PointF GetIntersection(PointF pt1, PointF pt2)
		{
			return Node.GetIntersection(pt1, pt2);
		}

		/// <summary>
		/// Returns true when the link's end must be clipped at the node's outline.
		/// </summary>
		public virtual bool CalculateIntersections()
		{
			return Node.AnchorPattern == null;
		}

		/// <summary>
		/// Returns the rectangle of the node, optionally inflated by its pen.
		/// </summary>
		public virtual RectangleF GetNodeRect(bool inflate)
		{
			RectangleF rect = Node.GetBounds();
			if (inflate)
			{
				float pad = Node.EffectivePenWidth;
				rect.Inflate(pad, pad);
			}
			return rect;
		}

		/// <summary>
		/// Returns true when the nodes of both points overlap.
		/// </summary>
		public bool NodesIntersect(ConnectionPoint connectionPoint)
		{
			return GetNodeRect(false).IntersectsWith(connectionPoint.GetNodeRect(false));
		}

		/// <summary>
		/// Returns the end point the link gets when the specified side of its node is preferred.
		/// </summary>
		internal virtual PointF GetSideEndPoint(Priority which, bool updateOtherEnd)
		{
			return Node.GetPointOnBorder(which);
		}

		/// <summary>
		/// Returns the end point of a link whose route is kept fixed.
		/// </summary>
		internal virtual PointF GetFixedPoint(Priority priority, bool ignoreRules)
		{
			return GetEndPoint();
		}

		/// <summary>
		/// Returns the point on the node's outline a link coming from the specified point ends at.
		/// </summary>
		internal virtual PointF ResolvePoint(PointF pt, bool startFromNodeCenter, bool adjustGradient)
		{
			PointF from = startFromNodeCenter ? GetInitialPoint() : pt;
			return CalculateIntersections() ? GetIntersection(from, pt) : GetNearestBorderPoint(pt);
		}

		/// <summary>
		/// Returns the points a router may attach the link to: the anchor points, or the middles of
		/// the node's sides.
		/// </summary>
		internal virtual IEnumerable<PointF> GetRegularConnectionPoints()
		{
			return GetAnchorBorderPoints();
		}

		#endregion

		#region Anchor points

		/// <summary>
		/// Returns the anchor point with the specified index, or null.
		/// </summary>
		public virtual AnchorPoint AnchorPointFromIndex(int idx)
		{
			AnchorPattern pattern = Node.AnchorPattern;
			if (pattern != null && idx >= 0 && idx < pattern.Points.Count)
				return pattern.Points[idx];
			return null;
		}

		/// <summary>
		/// Returns the position of the anchor point with the specified index.
		/// </summary>
		public virtual PointF GetAnchorPos(int idx)
		{
			PointF point = GetInitialPoint();
			GetAnchorPos(idx, ref point);
			return point;
		}

		/// <summary>
		/// Sets the point to the position of the anchor point with the specified index and
		/// returns true, or leaves it and returns false when there is no such anchor point.
		/// </summary>
		public virtual bool GetAnchorPos(int idx, ref PointF point)
		{
			AnchorPoint anchor = AnchorPointFromIndex(idx);
			if (anchor == null)
				return false;
			point = Node.GetAbsolutePos(anchor.GetPos(Node.GetBounds()));
			return true;
		}

		/// <summary>
		/// Returns the position of the anchor point nearest to the specified point that accepts
		/// this end, and its index; without one, the point itself and -1.
		/// </summary>
		public virtual PointF NearestAnchorPoint(PointF point, ref int idx)
		{
			idx = -1;
			AnchorPattern pattern = Node.AnchorPattern;
			if (pattern == null)
				return point;

			PointF nearest = point;
			float best = float.MaxValue;
			for (int i = 0; i < pattern.Points.Count; i++)
			{
				AnchorPoint anchor = pattern.Points[i];
				if (incoming ? !anchor.AllowIncoming : !anchor.AllowOutgoing)
					continue;
				PointF pos = GetAnchorPos(i);
				float d = Utilities.Distance(pos, point);
				if (d < best)
				{
					best = d;
					nearest = pos;
					idx = i;
				}
			}
			return nearest;
		}

		/// <summary>
		/// Returns the point of the node's outline nearest to the specified point.
		/// </summary>
		protected internal virtual PointF GetNearestBorderPoint(PointF point)
		{
			return Node.GetNearestBorderPoint(point);
		}

		/// <summary>
		/// Returns the positions of the anchor points that accept this end.
		/// </summary>
		internal virtual IEnumerable<PointF> GetAnchorPoints()
		{
			AnchorPattern pattern = Node.AnchorPattern;
			if (pattern == null)
				yield break;
			for (int i = 0; i < pattern.Points.Count; i++)
			{
				AnchorPoint anchor = pattern.Points[i];
				if (incoming ? anchor.AllowIncoming : anchor.AllowOutgoing)
					yield return GetAnchorPos(i);
			}
		}

		/// <summary>
		/// Returns the anchor point positions, or without anchor points the middles of the
		/// node's sides.
		/// </summary>
		internal virtual IEnumerable<PointF> GetAnchorBorderPoints()
		{
			if (Node.AnchorPattern != null)
				return GetAnchorPoints();
			return GetPerimeterPoints();
		}

		/// <summary>
		/// Returns the middles of the node's sides.
		/// </summary>
		internal virtual IEnumerable<PointF> GetPerimeterPoints()
		{
			RectangleF r = Node.GetBounds();
			float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
			yield return Node.GetAbsolutePos(new PointF(cx, r.Top));
			yield return Node.GetAbsolutePos(new PointF(r.Right, cy));
			yield return Node.GetAbsolutePos(new PointF(cx, r.Bottom));
			yield return Node.GetAbsolutePos(new PointF(r.Left, cy));
		}

		#endregion

		#region Persistence

		int IPersists.GetClassId()
		{
			return GetClassId();
		}

		void IPersists.SaveTo(BinaryWriter writer, PersistContext context)
		{
			SaveTo(writer, context);
		}

		void IPersists.LoadFrom(BinaryReader reader, PersistContext context)
		{
			LoadFrom(reader, context);
		}

		void IPersists.SetReference(int id, object target, PersistContext context)
		{
			SetReference(id, target);
		}

		protected internal virtual int GetClassId()
		{
			return 5;
		}

		protected internal virtual void SaveTo(BinaryWriter writer, PersistContext context)
		{
			context.SaveReference(this, node, 0);
			context.SaveReference(this, link, 1);
			writer.Write(incoming);
			writer.Write(relativePosition.X);
			writer.Write(relativePosition.Y);
			writer.Write(anchorPointIndex);
		}

		protected internal virtual void LoadFrom(BinaryReader reader, PersistContext context)
		{
			context.LoadReference(this);
			context.LoadReference(this);
			incoming = reader.ReadBoolean();
			float x = reader.ReadSingle();
			float y = reader.ReadSingle();
			relativePosition = new PointF(x, y);
			anchorPointIndex = reader.ReadInt32();
		}

		protected internal virtual void SetReference(int id, object target)
		{
			if (id == 0)
				node = target as DiagramNode;
			else if (id == 1)
				link = target as DiagramLink;
		}

		#endregion
	}
}
