using System;
using System.Windows;
using System.Xml.Linq;

using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines connection points of table nodes.
	/// </summary>
	/// <remarks>
	/// TableConnectionPoint is used when connections between <b>TableNode</b> and 
	/// other <b>DiagramNode</b> exist.<br />
	/// TableConnectionPoint exposes a property Row which specifies the row where a connection 
	/// point outside the node is attached.<br />
	/// Each time when such ConnectionPoint is attached to a row, a call is made to 
	/// TableNode.AddOutgoingLink which provides a little better functionality than 
	/// TableNode.OutgoingLinks.Add. The old method could be used as well.
	/// </remarks>
	internal class TableConnectionPoint : ConnectionPoint
	{
		/// <summary>
		/// A constructor of <b>TableConnectionPoint</b> class.
		/// </summary>
		/// <param name="node">A reference to the DiagramNode.</param>
		/// <param name="link">A reference to the DiagramLink.</param>
		/// <param name="incoming">Specifies whether the diagram link points towards the table node or vice versa.</param>
		public TableConnectionPoint(DiagramNode node, DiagramLink link, bool incoming)
			: base(node, link, incoming)
		{
		}

		/// <summary>
		/// A constructor of <b>TableConnectionPoint</b> class.
		/// </summary>
		/// <param name="tableNode">A reference to the TableNode.</param>
		/// <param name="link">A reference to the DiagramLink.</param>
		/// <param name="incoming">Specifies connection point direction - towards the node or away from the node.</param>
		/// <param name="row">Index of the row relevant to the connection point.</param>
		public TableConnectionPoint(TableNode tableNode, DiagramLink link, bool incoming, int row)
			: base(tableNode, link, incoming)
		{
			// -1 means the point belongs to the node itself, so the row object is looked up only
			// for a real index and Rows[-1] is never read.
			Row = row;
			if (row > -1)
				this.AnchorPointDetails.Row = tableNode.Rows[row];
		}

		/// <summary>
		/// Returns a deep copy of this instance.
		/// </summary>
		internal override ConnectionPoint Clone(DiagramLink newLink, DiagramNode newNode)
		{
			// The row is resolved again against newNode, so the copy refers to a row of the new
			// table rather than one of the original.
			TableConnectionPoint cp = base.Clone(newLink, newNode) as TableConnectionPoint;
			if (cp != null)
				cp.AnchorPointDetails.SetRow(newNode, Row);
			return cp;
		}

		/// <summary>
		/// Returns a clone of this instance preserving node and link links.
		/// </summary>
		internal override ConnectionPoint Clone()
		{
			// This overload keeps the same node and link, so only the row index is carried over.
			ConnectionPoint cp = base.Clone();
			TableConnectionPoint tcp = cp as TableConnectionPoint;
			if (tcp != null)
				tcp.Row = Row;
			return cp;
		}

		/// <summary>
		/// Determines a point of intersection between the border of <b>DiagramNode</b>
		/// and the segment specified by the two points (pt1 and pt2).
		/// </summary>
		/// <param name="pt1">One of the points defining the segment.</param>
		/// <param name="pt2">The second point defining the segment.</param>
		public override Point GetIntersection(Point pt1, Point pt2)
		{
			TableNode tableNode = TableNode;
			// Row intersections are computed in item coordinates, so both segment ends are
			// converted in and the result is converted back.
			if (Row != -1)
			{
				Point p1 = tableNode.TransformDiagramToItem(pt1);
				Point p2 = tableNode.TransformDiagramToItem(pt2);

				Point intPt = tableNode.GetRowIntersection(Row, p1, p2);
				return tableNode.TransformItemToDiagram(intPt);
			}
			else
				return tableNode.GetIntersection(pt1, pt2);
		}

		/// <summary>
		/// Receives pointer to the nearest border center.
		/// </summary>
		/// <param name="point">Specifies a point in the diagram plane.</param>
		/// <remarks>
		/// Each shape/symbol has special points for drawing of links - the so called border centers.
		/// There are usually four of them, one for each border of the node.
		/// </remarks>
		internal override Point NearestBorderCenter(Point point)
		{
			if (Row == -1)
				return base.NearestBorderCenter(point);
			else
			{
				// get relevant row bounds
				Rect rRow = TableNode.GetRowRect(this.RowObject);

				// find end points of the segment defining node border
				Point rowCenterDiagram = TableNode.TransformItemToDiagram(rRow.Center());
				// The segment runs two row widths to either side of the row center, so each half
				// reaches past a side border. For example, center X 300 and width 100 give ends at
				// X 100 and X 500.
				Point start = new Point(rowCenterDiagram.X - 2 * rRow.Width, rowCenterDiagram.Y);
				Point end = new Point(rowCenterDiagram.X + 2 * rRow.Width, rowCenterDiagram.Y);

				// find intersection points and take the nearest one
				return Utilities.NearestPoint(point, new Point[]{
					GetIntersection(rowCenterDiagram, start),
					GetIntersection(rowCenterDiagram, end)
				});
			}
		}

		/// <summary>
		/// Gets a reasonable initial location for this connection point.
		/// </summary>
		public override Point GetInitialPoint()
		{
			// A null row object means the point is attached to the node as a whole.
			return this.RowObject == null ?
				base.GetInitialPoint() :
				Node.TransformItemToDiagram(this.TableNode.GetRowCenter(Row));
		}

		/// <summary>
		/// Adds the link to hosting node.
		/// </summary>
		/// <remarks>
		/// Internal method used by framework to add a link
		/// to the hosting diagram node in <b>DiagramNode.InLinks</b>
		/// or <b>DiagramNode.OutLinks</b> collection.
		/// </remarks>
		public override void AddLinkToNode()
		{
			// Row-level overloads register the link against its row; without a row object it is
			// registered with the node.
			if (this.RowObject == null)
			{
				if (Incoming)
					this.TableNode.AddIncomingLink(this.Link);
				else
					this.TableNode.AddOutgoingLink(this.Link);
			}
			else
			{
				if (Incoming)
					this.TableNode.AddIncomingLink(Row, this.Link);
				else
					this.TableNode.AddOutgoingLink(Row, this.Link);
			}
		}

		/// <summary>
		/// Removes the link from hosting node.
		/// </summary>
		/// <remarks>
		/// Internal method used by framework to remove a link
		/// from the hosting diagram node - from <b>DiagramNode.InLinks</b>
		/// or <b>DiagramNode.OutLinks</b> collection.
		/// </remarks>
		public override void RemoveLinkFromNode()
		{
			if (this.RowObject == null)
			{
				// Node-level removal is skipped when the link is not in the collection; row-level
				// removal is always forwarded.
				if (Incoming)
				{
					if (this.TableNode.IncomingLinks.Contains(this.Link))
						this.TableNode.RemoveIncomingLink(this.Link);
				}
				else
				{
					if (this.TableNode.OutgoingLinks.Contains(this.Link))
						this.TableNode.RemoveOutgoingLink(this.Link);
				}
			}
			else if (Incoming)
				this.TableNode.RemoveIncomingLink(Row, this.Link);
			else
				this.TableNode.RemoveOutgoingLink(Row, this.Link);
		}

		/// <summary>
		/// Saves the current relative position.
		/// </summary>
		public override void SaveEndRelative()
		{
			// This is the link end attached here: the end point for incoming links, the start
			// point for outgoing ones.
			Point endPos = Incoming ? Link.EndPoint : Link.StartPoint;
			Point endNodeItem = Node.TransformDiagramToItem(endPos);

			// The position is stored as percentages of the row rectangle, so the end follows the
			// row when the row moves or resizes.
			Rect rcEnd = this.RowObject == null ?
				Node.Size.ToRect() :
				this.TableNode.GetRowRectStrict(this.RowObject);

			RelativePosition = Utilities.GetRectPtPercent(endNodeItem, rcEnd);
		}

		/// <summary>
		/// Returns the position of the connection point in diagram coordinates.
		/// </summary>
		public override Point GetEndPoint()
		{
			// RelativePosition applies unless the row has an anchor point, whose Location then
			// takes its place.
			Point relativePos = RelativePosition;
			Rect rc;
			if (this.AnchorPointDetails.Row == null)
				rc = Node.Size.ToRect();
			else
			{
				AnchorPoint anchorPoint = this.AnchorPointDetails.AnchorPoint;
				if (anchorPoint != null)
					relativePos = anchorPoint.Location;
				// Column -1 means the anchor belongs to the whole row. Otherwise the spanned cell
				// rectangle at that column of this row is used.
				if (anchorPoint != null && anchorPoint.Column != -1)
					rc = TableNode.GetSpannedCellRect(TableNode[anchorPoint.Column, Row]);
				else
					rc = TableNode.GetRowRectStrict(this.AnchorPointDetails.RowIndex);
			}

			Point pt = Utilities.RectPtFromPercent(relativePos, rc);

			// do not allow the point to go beyond the node's width and height
			pt.X = System.Math.Min(pt.X, Node.Width);
			pt.Y = System.Math.Min(pt.Y, Node.Height);

			Point res = TableNode.TransformItemToDiagram(pt);

			return res;
		}

		/// <summary>
		/// Recalculates the attachment point relative position.
		/// </summary>
		public override void UpdateRow(int rowIndex)
		{
			// -1 detaches the point from any row. Otherwise the row object is resolved and its
			// anchor pattern is reapplied at the current anchor index, falling back to the table's
			// RowAnchorPattern when the row has none.
			this.AnchorPointDetails.RowIndex = rowIndex;
			if (rowIndex == -1)
				this.AnchorPointDetails.Row = null;
			else
			{
				this.AnchorPointDetails.SetRow(this.TableNode, rowIndex);
				this.AnchorPointDetails.SetAnchor(this.AnchorPointDetails.Row.AnchorPattern ?? this.TableNode.RowAnchorPattern, this.AnchorPointDetails.Index);
			}
		}

		/// <summary>
		/// Gets the table node containing this connection point.
		/// </summary>
		public TableNode TableNode
		{
			// Null when the owning node is not a TableNode.
			get { return Node as TableNode; }
		}

		/// <summary>
		/// Gets the zero based index of the row containing this connection point.
		/// </summary>
		/// <value>This property could have either a value greater then zero or -1 if
		/// the connection point is related to the node itself and not to any of its rows.</value>
		/// <remarks>
		/// A change of the connection point row requires a call to <see cref="UpdateRow(int)"/>.
		/// </remarks>
		public override int Row
		{
			// The index is kept in AnchorPointDetails, so Row, RowObject and UpdateRow share one
			// source.
			get{ return this.AnchorPointDetails.RowIndex; }
			internal set{ this.AnchorPointDetails.RowIndex = value; }
		}

		/// <summary>
		/// Gets a row object associated with this connection point.
		/// </summary>
		/// <value>A value of <languageKeyword>null</languageKeyword> (<languageKeyword>Nothing</languageKeyword> in Visual Basic) indicates that
		/// this connection point is associated with the node itself.</value>
		internal Row RowObject
		{
			get{ return this.AnchorPointDetails.Row; }
		}

		/// <overloads>
		/// Determines whether the link should be refreshed after table node update.
		/// </overloads>
		/// <summary>
		/// Determines whether the link should be refreshed after table node update.
		/// </summary>
		/// <returns>True when the row object related to the connection point has changed.</returns>
		public override bool LinkChanges(DiagramItem item, Point point, bool isDiagramCoordinate)
		{
			// For the owning node, the link changes when the point falls in a different row.
			// RowFromPointStrict works in item coordinates, which is why the point is converted
			// first.
			if (item == Node)
			{
				if (isDiagramCoordinate)
					point = this.TableNode.TransformDiagramToItem(point);
				return this.TableNode.RowFromPointStrict(point) != this.Row;
			}
			else
				return base.LinkChanges(item, point, isDiagramCoordinate);
		}

		/// <summary>
		/// Gets the nearest allowed point for connection attachment
		/// </summary>
		protected internal override AnchorPointDetails GetNearestAnchorPoint(Point point)
		{
			if (this.RowObject == null)
				return base.GetNearestAnchorPoint(point);

			// Row anchors are picked using the row, the link direction and the link itself.
			return this.TableNode.GetRowAnchor(point, this.Incoming, Row, this.Link);
		}

		/// <summary>
		/// Gets the nearest border point for link attachment.
		/// </summary>
		protected internal override AnchorPointDetails GetNearestBorderPoint(Point point)
		{
			if (this.RowObject == null)
				return base.GetNearestBorderPoint(point);

			// get relevant row bounds
			Rect rRow = TableNode.GetRowRectStrict(this.RowObject);
			// The attachment goes to the left or right edge at the row's vertical center, on the
			// side of the center where the point lies. For example, a row spanning X 0..120 and a
			// point at X 70 give the right edge at X 120.
			double xRowCenter = rRow.X + rRow.Width / 2;
			double yRowCenter = rRow.Y + rRow.Height / 2;

			var adnchor = this.AnchorPointDetails.Clone();
			// The comparison happens in item coordinates; the chosen location is converted back to
			// diagram coordinates below.
			point = TableNode.TransformDiagramToItem(point);
			adnchor.DiagramLocation = point.X > xRowCenter ?
				new Point(rRow.Right, yRowCenter) :
				new Point(rRow.Left, yRowCenter);
			adnchor.DiagramLocation = TableNode.TransformItemToDiagram(adnchor.DiagramLocation);
			return adnchor;
		}
	}
}
