using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Connection point that belongs to a row of a TableNode.
	/// </summary>
	internal class TableConnectionPoint : ConnectionPoint
	{
		int row = -1;

		/// <summary>
		/// Initializes a new TableConnectionPoint instance.
		/// </summary>
		public TableConnectionPoint(TableNode node, DiagramLink link, bool incoming, int row) :
			base(node, link, incoming)
		{
			this.Row = row;
		}

		public TableConnectionPoint()
		{
		}
		internal override ConnectionPoint Clone(DiagramLink link, DiagramNode node)
		{
			ConnectionPoint clone = base.Clone(link, node);

			// The row is copied only when the base clone is a TableConnectionPoint. Any other
			// clone type keeps its own state.
			if (clone is TableConnectionPoint tableConnectionPoint)
				tableConnectionPoint.row = row;

			return clone;
		}

		/// <summary>
		/// This method supports the IxvoTran infrastructure and is not intended to be used directly from your code.
		/// </summary>
		protected internal override int GetClassId()
		{
			// This id is written with the saved data to tell the point type apart on load, so it
			// has to stay stable.
			return 7;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			// The row is written after the base data, and LoadFrom reads it back in the same
			// order.
			writer.Write(row);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			row = reader.ReadInt32();

			// pre-SnapEmbeddedRels
			if (context.FileVersion < 6)
			{
				// Files older than version 6 hold a side marker in X instead of a percentage. The
				// conversion below puts the point at the middle of that side of the row.
				PointF rel = RelativePosition;

				// old attach points stored the side of the row
				// instead of a relative position
				if (rel.X == -1) rel.X = 0;
				if (rel.X == 1) rel.X = 100;
				rel.Y = 50;

				RelativePosition = rel;
			}
		}

		/// <summary>
		/// Moving the end within the same row is not a change. Only a different node, or a
		/// different row under the drop point, counts.
		/// </summary>
		public override bool LinkChanges(DiagramItem oldTarget, PointF dropPoint)
		{
			return
				this.Node != oldTarget ||
				row != ((TableNode)Node).RowIndexFrom(dropPoint);
		}

		protected internal override void UpdateFromPoint(PointF point)
		{
			// Re-picks the row under the point. A point outside every row may yield -1, which then
			// attaches the link to the whole table.
			row = ((TableNode)Node).RowIndexFrom(point);
		}

		/// <summary>
		/// Determines whether this ConnectionPoint instance belongs to the same
		/// node and row as another ConnectionPoint instance.
		/// </summary>
		public override bool SameNode(ConnectionPoint pt)
		{
			// Only the node is compared here, not the row, so two points on different rows of one
			// table still match.
			DiagramItem node = pt.Node;
			return node == null ? false : node == TableNode;
		}

		/// <summary>
		/// Calculates the intersection of a specified point and the selected border of
		/// the node.
		/// </summary>
		/// <param name="from">First point of the line.</param>
		/// <param name="to">Second point of the line.</param>
		/// <returns>Border intersection of the node.</returns>
		public override PointF GetIntersection(PointF from, PointF to)
		{
			// Row -1 means the point is attached to the whole table rather than to one row.
			if (row == -1)
				return TableNode.GetIntersection(from, to);
			else
				return TableNode.GetRowIntersection(row, from, to);
		}

		/// <summary>
		/// Retrieves an initial point of the working area
		/// that can be used to draw a connection.
		/// </summary>
		/// <returns>Initial point of the working area for drawing.</returns>
		public override PointF GetInitialPoint()
		{
			if (row != -1)
				return TableNode.GetRowInitialPoint(row);
			else
				return TableNode.GetCenter();
		}

		/// <summary>
		/// Adds the link to node method.
		/// </summary>
		public override void AddLinkToNode()
		{
			if (row != -1)
			{
				if (Incoming) TableNode.AddRowIncomingLink(row, Link);
				else TableNode.AddRowOutgoingLink(row, Link);
			}
			else
			{
				if (Incoming) TableNode.AddIncomingLink(Link);
				else TableNode.AddOutgoingLink(Link);
			}
		}

		/// <summary>
		/// Removes the link from node.
		/// </summary>
		public override void RemoveLinkFromNode()
		{
			if (row != -1)
			{
				if (Incoming) TableNode.RemoveRowIncomingLink(row, Link);
				else TableNode.RemoveRowOutgoingLink(row, Link);
			}
			else
			{
				if (Incoming)
				{
					// check if this point has any incoming links, if so remove them
					if (TableNode.IncomingLinks.Contains(Link))
						TableNode.RemoveIncomingLink(Link);
				}
				else if (TableNode.OutgoingLinks.Contains(Link))
				{// check if this point has any outgoing links, if so remove them
					TableNode.RemoveOutgoingLink(Link);
				}
			}
		}

		public override void SaveEndRelative()
		{
			PointF point;
			if (Incoming) point = Link.DropPoint;
			else point = Link.OriginPoint;

			// The link end is first made relative to the node and then to the row or table
			// rectangle. This matches what GetEndPoint undoes through InterpolatePoint.
			point = Node.GetRelativePos(point);
			if (row != -1)
				RelativePosition =
					InternalUtils.Relative(point, TableNode.GetRowBounds(row));
			else
				RelativePosition =
					InternalUtils.Relative(point, TableNode.GetBounds());
		}

		public override PointF GetEndPoint()
		{
			PointF point = RelativePosition;
			RectangleF bounds = row != -1 ? TableNode.GetRowBounds(row) : TableNode.GetBounds();

			// An anchor with Column -1 is placed within the whole row, and any other column within
			// that cell's spanned rectangle. Incoming ends read DestinationAnchor and outgoing
			// ends read OriginAnchor.
			if (row != -1)
			{
				AnchorPattern pattern = TableNode.GetRowAnchorPattern(row);
				if (pattern != null)
				{
					if (Incoming && Link.DestinationAnchor != -1)
					{
						AnchorPoint anchor = pattern.Points[Link.DestinationAnchor];
						point = new PointF(anchor.X, anchor.Y);
						if (anchor.Column != -1)
							bounds = TableNode.GetSpannedCellRect(row, anchor.Column);
					}

					if (!Incoming && Link.OriginAnchor != -1)
					{
						AnchorPoint anchor = pattern.Points[Link.OriginAnchor];
						point = new PointF(anchor.X, anchor.Y);
						if (anchor.Column != -1)
							bounds = TableNode.GetSpannedCellRect(row, anchor.Column);
					}
				}
			}

			// The clamp keeps the end point from passing the table's bottom or right edge when the
			// row or cell rectangle reaches past it.
			PointF p = InternalUtils.InterpolatePoint(point, bounds);
			RectangleF nodeBounds = TableNode.GetBounds();
			if (p.Y > nodeBounds.Bottom) p.Y = nodeBounds.Bottom;
			if (p.X > nodeBounds.Right) p.X = nodeBounds.Right;

			return Node.GetAbsolutePos(p);
		}

		/// <summary>
		/// This method supports the IxvoTran infrastructure and is not intended to be used directly from your code.
		/// </summary>
		internal override PointF GetSideEndPoint(Priority which, bool updateOtherEnd)
		{
			if (row == -1)
				return Node.GetPointOnBorder(which);
			else
			{
				// return row border point
				PointF relPos = RelativePosition;
				// This overwrites RelativePosition, so the stored position changes as well. X is a
				// percentage of the row width: Origin or Left puts it on the left edge (0),
				// anything else on the right edge (100). Y 50 is the vertical middle of the row.
				if (which == Priority.Origin || which == Priority.Left)
					relPos.X = 0;
				else
					relPos.X = 100;
				relPos.Y = 50;
				RelativePosition = relPos;

				return GetEndPoint();
			}
		}

		// for row connections, calculate intersections only if the
		// node does not have custom anchor pattern
		public override bool CalculateIntersections()
		{
			if (row == -1)
				return base.CalculateIntersections();
			else
			{
				// check if the table itself provides custom anchor points
				if (TableNode.RowAnchorPattern != null)
					return false;

				// also check if a row that may be a target
				// for this link connection
				foreach (TableNode.Row row in TableNode.Rows)
					if (row.AnchorPattern != null)
						return false;

				return true;
			}
		}

		/// <summary>
		/// Returns an anchor point with specified index.
		/// </summary>
		/// <param name="idx">Index of the anchor point in the anchor pattern.</param>
		public override AnchorPoint AnchorPointFromIndex(int idx)
		{
			if (row == -1)
				return base.AnchorPointFromIndex(idx);

			TableNode table = (TableNode)Node;
			AnchorPattern pattern = table.GetRowAnchorPattern(row);
			// This returns null when the row has no pattern or when idx is outside 0 to Count-1.
			if (pattern != null)
				if (idx >= 0 && idx < pattern.Points.Count)
					return pattern.Points[idx];

			return null;
		}


		public override PointF NearestAnchorPoint(PointF point, ref int idx)
		{
			return ((TableNode)Node).GetNearestAnchorPoint
				(row, point, Link, Incoming, ref idx);
		}


		/// <summary>
		/// Retrieves a point on the node border that is closest to specified point.
		/// </summary>
		/// <param name="point">Client coordinates of the point.</param>
		protected internal override PointF GetNearestBorderPoint(PointF point)
		{
			if (row == -1)
				return base.GetNearestBorderPoint(point);

			RectangleF rect = ((TableNode)Node).GetRowBounds(row);
			float mx = rect.X + rect.Width / 2;
			float my = rect.Y + rect.Height / 2;
			// Points on the exact middle go to the left edge. For example, with X 10 and Width 80,
			// mx is 50, so a point at X 50 snaps to the left edge and X 51 snaps to the right
			// edge.
			if (point.X <= mx)
				return new PointF(rect.Left, my);
			else
				return new PointF(rect.Right, my);
		}

		public override PointF GetAnchorPos(int idx)
		{
			if (row == -1)
			{
				RectangleF rect = GetNodeRect(false);
				if (Node.AnchorPattern != null)
					return Node.AnchorPattern.Points[idx].GetPos(rect);
				else
					return GetInitialPoint();
			}

			TableNode table = (TableNode)Node;
			AnchorPattern pattern = table.GetRowAnchorPattern(row);
			RectangleF rowBounds = table.GetRowBounds(row);
			if (pattern != null)
			{
				AnchorPoint point = pattern.Points[idx];

				// being a row connection point, the column property must be valid index,
				if (point.Column >= 0 && point.Column <= table.ColumnCount - 1)
				{
					RectangleF nodeRect = table.GetCellBounds(row, point.Column);
					return point.GetPos(nodeRect);
				}
				else
					return point.GetPos(rowBounds);
			}

			return GetInitialPoint();
		}

		public override bool GetAnchorPos(int idx, ref PointF point)
		{
			if (row == -1)
				return base.GetAnchorPos(idx, ref point);

			TableNode table = (TableNode)Node;
			AnchorPattern pattern = table.GetRowAnchorPattern(row);
			if (pattern != null)
			{
				// The point is left unchanged when this returns false.
				if (idx >= 0 && idx < pattern.Points.Count)
				{
					AnchorPoint p = pattern.Points[idx];
					RectangleF bounds = p.Column == -1 ? table.GetRowBounds(row) : table.GetSpannedCellRect(row, p.Column);

					point = p.GetPos(bounds);
					return true;
				}
			}

			return false;
		}

		internal override IEnumerable<PointF> GetAnchorPoints()
		{
			if (row == -1)
				return base.GetAnchorPoints();

			return EnumerateBorderPoints();
		}

		IEnumerable<PointF> EnumerateFromPattern(AnchorPattern pattern)
		{
			foreach (AnchorPoint point in pattern.Points)
			{
				// Only anchors that allow this end's direction are yielded.
				if ((Incoming && point.AllowIncoming) ||
					(!Incoming && point.AllowOutgoing))
				{
					RectangleF bounds;
					if (point.Column != -1)
						bounds = TableNode.GetSpannedCellRect(row, point.Column);
					else
						bounds = TableNode.GetRowBounds(row);

					yield return point.GetPos(bounds);
				}
			}
		}

		internal override IEnumerable<PointF> GetAnchorBorderPoints()
		{
			if (row == -1)
				return base.GetAnchorBorderPoints();

			AnchorPattern pattern = TableNode.GetRowAnchorPattern(row);
			if (pattern != null)
				return EnumerateFromPattern(pattern);
			else
				return EnumerateBorderPoints();
		}

		IEnumerable<PointF> EnumerateBorderPoints()
		{
			RectangleF bounds = TableNode.GetRowBounds(row);
			float my = bounds.Y + bounds.Height / 2;

			yield return new PointF(bounds.Left, my);
			yield return new PointF(bounds.Right, my);
		}

		public TableNode TableNode
		{
			get { return Node as TableNode; }
		}

		/// <summary>
		/// Gets or sets the index of the attached row.
		/// </summary>
		public override int Row
		{
			get { return row; }
			protected internal set { row = value; }
		}

		internal override object Element
		{
			get
			{
				// With no row attached, no row element is reported.
				if (row > -1)
					return TableNode.Rows[row];
				else
					return null;
			}
		}
	}
}
