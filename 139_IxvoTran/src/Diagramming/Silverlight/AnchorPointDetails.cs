/*
 * Records where a link end attaches to a node: an anchor point within its anchor pattern, a table
 * row, and a location kept both as a percentage of the node and in diagram coordinates. The Set
 * methods keep paired values consistent. SetAnchor resolves an index into the pattern's points,
 * and SetRow resolves a row index into a TableNode row. SetRelativeLocation and SetDiagramLocation
 * each store one location and derive the other through the node's transforms. An Index of -1 means
 * no anchor.
 */
namespace IxvoTran.Diagramming.Silverlight
{
    using System;
    using System.Windows;

    /// <summary>
    /// Allows specification of anchor point details.
    /// </summary>
    public class AnchorPointDetails
    {
        private int index;
        private AnchorPoint anchorPoint;
        private AnchorPattern anchorPattern;
        private Row row;
        private int rowIndex;
        private Point relativeLocation;
        private Point diagramLocation;

        /// <summary>
        /// Clones the AnchorPointDetails object
        /// </summary>
        /// <returns>A copy of this AnchorPointDetails object.</returns>
        public AnchorPointDetails Clone()
        {
            // The copy is shallow: the anchor point, pattern and row are shared with the original.
            // index is assigned to the field directly, so the Index setter's clearing logic does
            // not run.
            return new AnchorPointDetails()
            {
                AnchorPoint = this.AnchorPoint,
                AnchorPattern = this.AnchorPattern,
                index = index,
                Row = this.Row,
                RowIndex = RowIndex,
                RelativeLocation = RelativeLocation,
                DiagramLocation = DiagramLocation
            };
        }

        internal AnchorPointDetails()
        {
            // -1 marks no anchor and no row, and going through Index also clears the pattern and
            // point.
            RowIndex = Index = -1;
        }

        internal AnchorPoint AnchorPoint
        {
            get { return this.anchorPoint; }
            set { this.anchorPoint = value; }
        }

        internal AnchorPattern AnchorPattern
        {
            get { return this.anchorPattern; }
            set { this.anchorPattern = value; }
        }

        internal int Index
        {
            get { return index; }
            set
            {
                this.index = value;

                if (value == -1)
                {
                    this.AnchorPattern = null;
                    this.AnchorPoint = null;
                }
            }
        }

        internal Row Row
        {
            get { return this.row; }
            set { row = value; }
        }

        internal int RowIndex
        {
            get { return this.rowIndex; }
            set { this.rowIndex = value; }
        }

        internal Point RelativeLocation
        {
            get { return this.relativeLocation; }
            set { this.relativeLocation = value; }
        }

        internal Point DiagramLocation
        {
            get { return this.diagramLocation; }
            set { this.diagramLocation = value; }
        }

        internal void SetRow(DiagramNode node, int row)
        {
            TableNode t = node as TableNode;

            // For a node that is not a table, Row keeps its old value, while RowIndex below still
            // changes.
            if (t != null)
                Row = row == -1 ? null : t.Rows[row];

            this.RowIndex = row;
        }

        internal void SetRelativeLocation(DiagramNode n, Point p)
        {
            this.RelativeLocation = p;

            // Without a node, only the relative location is stored, and DiagramLocation keeps its
            // old value.
            if (n != null)
                DiagramLocation = n.TransformPercentToDiagram(p);
        }

        internal void SetDiagramLocation(DiagramNode n, Point p)
        {
            DiagramLocation = p;

            if (n != null)
                RelativeLocation = n.TransformDiagramToPercent(p);
        }

        internal void SetAnchor(AnchorPattern parentPattern, int index)
        {
            Index = index;

            if (parentPattern == null) return;

            anchorPoint = parentPattern.Points[index];
            anchorPattern = parentPattern;
        }
    }
}
