/*
 * Resizes a lane-grid header by mouse drag. The constructor keeps the header and, for
 * PreserveTotalSize grids, a neighbor from grid.QBV whose size changes opposite to it. OnMouseDown
 * records the start point and the starting sizes, and each move then sets absolute sizes along the
 * header's axis: height for row headers, width otherwise.
 */
namespace A {
    using IxvoTran.Diagramming.Wpf;
    using IxvoTran.Diagramming.Wpf.Lanes;

    internal class HeaderResizeInteraction : Interaction
    {

        /// <summary>
        /// hdNeighbor stays null for other resize types, which sends OnMouseMove down the
        /// single-header branch.
        /// </summary>
        Header hdOriginal, hdNeighbor;
        System.Windows.Point mouseDownPos;
        double origMySize, origNeighborSize;

        internal HeaderResizeInteraction(DiagramView diagramView, Header header) : base(diagramView)
        {
            this.hdOriginal = header;
            
            this.mouseDownPos = NZ.K;
            
            Grid grid = Diagram.LaneGrid;
            if (grid.ResizeType == LaneResizeType.PreserveTotalSize)
                this.hdNeighbor = grid.QBV(this.hdOriginal);
        }

        protected internal override void OnMouseDown(System.Windows.Point mousePosition, MouseButton mouseButton)
        {
            mouseDownPos = mousePosition;

            // With Ctrl held and header adding allowed, a new header is inserted after the clicked
            // one and becomes the one resized; hdNeighbor is not recomputed.
            if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) != 0)
            {
                if (Diagram.LaneGrid.AllowAddHeaders)
                {
                    hdOriginal = Diagram.LaneGrid.InsertAfter(hdOriginal);
                    Diagram.LaneGrid.RaiseHeaderAdded(hdOriginal);
                }
            }

            // Sizes are this baseline plus the total offset, so moves do not accumulate: with
            // origMySize 100, dy 30 gives 130 and a later dy 10 gives 110.
            origMySize = hdOriginal.IsRowHeader ? hdOriginal.Height : hdOriginal.Width;
            if (hdNeighbor != null)
                origNeighborSize = hdNeighbor.IsRowHeader ? hdNeighbor.Height : hdNeighbor.Width;
        }

        protected internal override void OnMouseMove(System.Windows.Point mousePosition)
        {
            double dx = mousePosition.X - mouseDownPos.X;
            double dy = mousePosition.Y - mouseDownPos.Y;

            if (hdNeighbor != null)
            {
                var g = Diagram.LaneGrid;
                if (this.hdOriginal.IsRowHeader)
                {
                    // Both sizes must stay at or above MinHeaderSize or the move is ignored, which
                    // keeps the pair's sum; with minimum 20 and sizes 100 and 50, dy 40 would
                    // leave 10 and is rejected.
                    if ((origMySize + dy >= g.MinHeaderSize) &&
                        (origNeighborSize - dy >= g.MinHeaderSize))
                    {
                        this.hdOriginal.Height = origMySize + dy;
                        this.hdNeighbor.Height = origNeighborSize - dy;
                    }
                }
                else
                {
                    if ((origMySize + dx >= g.MinHeaderSize) &&
                        (origNeighborSize - dx >= g.MinHeaderSize))
                    {
                        this.hdOriginal.Width = origMySize + dx;
                        this.hdNeighbor.Width = origNeighborSize - dx;
                    }
                }
            }
            else
            {
                // Without a neighbor, no minimum size is checked.
                if (this.hdOriginal.IsRowHeader)
                    this.hdOriginal.Height = origMySize + dy;
                else
                    this.hdOriginal.Width = origMySize + dx;
            }

            Diagram.QPQ();
        }

        protected internal override void OnMouseUp(System.Windows.Point mousePosition, MouseButton mouseButton)
        {
            this.hdOriginal = null;
        }
    }
}
