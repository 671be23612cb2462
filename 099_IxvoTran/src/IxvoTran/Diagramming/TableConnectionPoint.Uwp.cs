using System;
using System.Linq;
using System.Xml.Linq;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Input;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.ApplicationModel.DataTransfer;
using Windows.UI;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Represents a connection point on a <see cref="TableNode"/> row.
    /// </summary>
    class TableConnectionPoint : ConnectionPoint
    {
        public TableConnectionPoint(
            DiagramNode node, DiagramLink link, bool incoming)
            : base(node, link, incoming)
        {
        }

        /// <summary>
        /// A row index of -1 means the point is attached to the whole table rather than to a row,
        /// so no row object is resolved.
        /// </summary>
        public TableConnectionPoint(
            TableNode table, DiagramLink link, bool incoming, int row)
            : base (table, link, incoming)
        {
            Row = row;

            // Row must be a valid index into table.Rows when it is not -1, or this lookup throws.
            if (row > -1)
                mARowAnchorPointDetails.mARow = table.Rows[row];
        }

        internal override ConnectionPoint CreateCopyAndOverride(
            DiagramLink link, DiagramNode anotherNode)
        {
            TableConnectionPoint point = base.CreateCopyAndOverride(link, anotherNode) as TableConnectionPoint;

            // The copy is re-resolved against the other node so its row object belongs to that
            // table and not to this one.
            if (point != null)
                point.mARowAnchorPointDetails.Update(anotherNode, Row);

            return point;
        }

        internal override ConnectionPoint CreateCopyAndOverride()
        {
            var point = base.CreateCopyAndOverride();

            // Only the row index is copied here; the resolved row object is left as the base copy
            // produced it.
            if (point is TableConnectionPoint)
                (point as TableConnectionPoint).Row = Row;

            return point;
        }

        /// <summary>
        /// Gets the intersection of specified line with the table node,
        /// or the row on which the connection point is located.
        /// </summary>
        public override Point GetIntersection(
            Point pt1, Point pt2)
        {
            TableNode table = TableNode;
            // For a row-bound point the line is hit-tested against that row only, not against the
            // whole table outline.
            if (Row != -1)
            {
                // transform to node coordinates for better precision
                Point pt10 = table.TransformDiagramToItem(pt1);
                Point pt20 = table.TransformDiagramToItem(pt2);

                // transform back to diagram coordinates
                return table.TransformItemToDiagram(
                    table.HitTestRow(Row, pt10, pt20));
            }
            else
                return table.GetIntersection(pt1, pt2);
        }

        internal override Point DoGetAnchorPoint(Point pt)
        {
            if (Row != -1)
            {
                Rect rowBounds = TableNode.GetRowAnchorBounds(DeterminedRow);
                var rowCenter = TableNode.TransformItemToDiagram(
                    IxvoTran.Diagramming.Utilities.Center(rowBounds));

                // The probe segments reach two row widths to each side of the row center, so each
                // one always crosses the row edge, for example a row 100 wide centered at x 300
                // gives probes to x 100 and x 500.
                Point pt1 = new Point(rowCenter.X - 2 * rowBounds.Width, rowCenter.Y);
                Point pt2 = new Point(rowCenter.X + 2 * rowBounds.Width, rowCenter.Y);
                Point[] intersections = new Point[2];

                intersections[0] = this.GetIntersection(rowCenter, pt1);
                intersections[1] = this.GetIntersection(rowCenter, pt2);

                // The left or right row edge, whichever is nearer to the requested point, becomes
                // the anchor.
                return IxvoTran.Diagramming.Utilities.NearestPoint(pt, intersections);
            }
            else
                return base.DoGetAnchorPoint(pt);
        }

        public override Point GetInitialPoint()
        {
            // Row-bound points start at the row's own connection point instead of the node's
            // default start.
            if (DeterminedRow != null)
            {
                Point res = TableNode.GetRowConnectionPoint(Row);
                return Node.TransformItemToDiagram(res);
            }

            return base.GetInitialPoint();
        }

        /// <summary>
        /// Associates a link with the node represented by this connection point.
        /// </summary>
        public override void AddLinkToNode()
        {
            // Row-bound links are registered in the row's link lists and not in the table's own
            // incoming or outgoing lists.
            if (this.DeterminedRow != null)
            {
                if (this.Incoming)
                    TableNode.AddIncomingRowLink(this.Row, this.Link);
                else
                    TableNode.AddOutgoingRowLink(this.Row, this.Link);
                return;
            }

            if (this.Incoming)
                TableNode.AddIncomingLink(this.Link);
            else
                TableNode.AddOutgoingLink(this.Link);
        }

        /// <summary>
        /// Removes a link from the node represented by this connection point.
        /// </summary>
        public override void RemoveLinkFromNode()
        {
            if (this.DeterminedRow != null)
            {
                if (this.Incoming)
                    TableNode.RemoveIncomingRowLink(this.Row, this.Link);
                else
                    TableNode.RemoveOutgoingRowLink(this.Row, this.Link);
                return;
            }

            if (this.Incoming)
            {
                // The Contains check keeps removal from acting on a link that is not in the
                // table's list.
                if (TableNode.IncomingLinks.Contains(this.Link))
                    TableNode.RemoveIncomingLink(this.Link);
            }
            else
            {
                if (TableNode.OutgoingLinks.Contains(this.Link))
                    TableNode.RemoveOutgoingLink(this.Link);
            }
        }

        /// <summary>
        /// Saves an endpoint of a link in a coordinate system relative to
        /// the node it is connected to. This is used when connected items are moved.
        /// </summary>
        public override void SaveEndRelative()
        {
            Point pt;

            if (this.Incoming)
                pt = this.Link.EndPoint;
            else
                pt = this.Link.StartPoint;

            Point pointInNodeSpace = Node.TransformDiagramToItem(pt);

            // The relative position is stored against the row bounds when a row is bound, so the
            // end follows the row when rows move or resize.
            Rect bounds = DeterminedRow != null ?
                TableNode.GetRowBounds(this.DeterminedRow) :
                IxvoTran.Diagramming.Utilities.SizeToRect(Node.Size);

            this.RelativePosition =
                IxvoTran.Diagramming.Utilities.ToRelativePoint(pointInNodeSpace, bounds);
        }

        /// <summary>
        /// Gets the current position of the end point.
        /// </summary>
        public override Point GetEndPoint()
        {
            AnchorPoint ap = mARowAnchorPointDetails.mAnchorPoint;

            Rect bounds = IxvoTran.Diagramming.Utilities.SizeToRect(Node.Size);

            if (DeterminedRow != null)
            {
                // An anchor with a column index pins the end to that cell; without one the whole
                // row's bounds are used.
                if (ap != null && ap.Column != -1)
                    bounds = TableNode.GetCellBounds(TableNode[ap.Column, this.Row]);
                else
                    bounds = TableNode.GetRowBoundsByIndex(mARowAnchorPointDetails.mRow);
            }

            Point result = ap != null ?
                ap.GetPoint(bounds) :
                IxvoTran.Diagramming.Utilities.FromRelativePoint(this.RelativePosition, bounds);

            // The point is clamped so it never passes the node's right or bottom edge, for example
            // a row point at x 250 on a table 200 wide becomes x 200.
            result.X = Math.Min(result.X, ((FrameworkElement)this.Node).Width);
            result.Y = Math.Min(result.Y, ((FrameworkElement)this.Node).Height);
            return TableNode.TransformItemToDiagram(result);
        }

        /// <summary>
        /// Attempts to associate this connection point with the specified row.
        /// </summary>
        public override void UpdateRow(int rowIndex)
        {
            mARowAnchorPointDetails.mRow = rowIndex;

            // Passing -1 detaches the point from any row and skips pattern lookup.
            if (rowIndex == -1)
            {
                mARowAnchorPointDetails.mARow = null;
                return;
            }

            mARowAnchorPointDetails.Update(TableNode, rowIndex);

            // A row's own anchor pattern overrides the table-wide row pattern, while the previous
            // anchor index is kept.
            mARowAnchorPointDetails.SetAnchorPoint(
                mARowAnchorPointDetails.mARow.AnchorPattern ?? TableNode.RowAnchorPattern,
                mARowAnchorPointDetails.mAnchorPointIndex);
        }

        /// <summary>
        /// Table that contains this connection point.
        /// </summary>
        public TableNode TableNode
        {
            get { return Node as TableNode; }
        }

        /// <summary>
        /// Index of the row that contains this connection point.
        /// </summary>
        public override int Row
        {
            get { return mARowAnchorPointDetails.mRow; }
            internal set { mARowAnchorPointDetails.mRow = value; }
        }

        internal Row DeterminedRow
        {
            get { return mARowAnchorPointDetails.mARow; }
        }

        /// <summary>
        /// Determines if the connection point can stick to an item
        /// under point of existing link.
        /// </summary>
        /// <param name="item">Table that the connection point is on,
        /// or a diagram item under the point.</param>
        /// <param name="point">Current point in diagram coordinates.
        /// Forms one of the end points of an existing link that connects
        /// the table to item.</param>
        /// <param name="isDiagramCoordinate">Pass true if the point is in diagram coordinates,
        /// false if it is in item's coordinates.</param>
        /// <returns>True if the connection point can change, false otherwise.</returns>
        public override bool LinkChanges(
            DiagramItem item, Point point, bool isDiagramCoordinate)
        {
            if (item == Node)
            {
                if (isDiagramCoordinate)
                    point = TableNode.TransformDiagramToItem(point);

                // The link changes only when the point is now over a different row than the one
                // this point is bound to.
                return TableNode.ReadOnlyRowIndexUnder(point) != this.Row;
            }
            else
                return base.LinkChanges(item, point, isDiagramCoordinate);
        }

        /// <summary>
        /// Gets the nearest anchor point on connected table node that is considered "equal" to this one.
        /// </summary>
        protected internal override AnchorPointDetails GetNearestAnchorPoint(
            Point point)
        {
            if (DeterminedRow == null)
                return base.GetNearestAnchorPoint(point);

            return TableNode.GetNearestPointOnNodeAnchors(point, Incoming, this.Row, Link);
        }

        protected internal override AnchorPointDetails GetNearestBorderPoint(
            Point point)
        {
            if (DeterminedRow == null)
                return base.GetNearestBorderPoint(point);

            Rect bounds = TableNode.GetRowBounds(this.DeterminedRow);
            double centerX = bounds.X + bounds.Width / 2;
            double centerY = bounds.Y + bounds.Height / 2;
            AnchorPointDetails result = mARowAnchorPointDetails.Clone();

            // now point is in table space
            point = TableNode.TransformDiagramToItem(point);

            // The end snaps to the left or right row edge, picked by which half of the row the
            // point falls in, at the row's vertical center.
            result.mPoint = point.X > centerX
                ? new Point(bounds.Right, centerY)
                : new Point(bounds.Left, centerY);
            result.mPoint = TableNode.TransformItemToDiagram(result.mPoint);

            return result;
        }

    }
}
