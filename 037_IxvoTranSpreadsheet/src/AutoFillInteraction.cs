/*
 * Lets the user drag out from a cell range to extend it in one direction and fill the new cells
 * from it. Each mouse move classifies the pointer's position against the starting range. From that
 * it picks a single direction (left, up, right or down) and the last cell to reach, and stores
 * both in fields. DrawExtraGraphics reads those fields to outline the prospective area in every
 * visible pane. On mouse up the same fields define the strip next to the range that DataFiller
 * fills, and on success the selection grows to cover both.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
    internal class AutoFillInteraction : Interaction
    {
        /// <summary>
        /// When true, fills copy the source cells just as holding Ctrl alone does.
        /// </summary>
        private bool autoFillCopyOnly;
        /// <summary>
        /// Range being extended; initialElement is the pane (quadrant) in which its rectangle is
        /// measured during the drag.
        /// </summary>
        private CellRef initialRange;
        private int initialElement;
        /// <summary>
        /// Farthest cell the fill reaches; null while the pointer is inside the initial range or no
        /// cell lies under it, which suppresses the fill.
        /// </summary>
        private Cell fillUntil;
        /// <summary>
        /// Pane under the pointer, used to measure fillUntil's rectangle when snapping it.
        /// </summary>
        private int fillQuadrant;
        private Direction fillDirection;
        /// <summary>
        /// True while the pointer is inside the initial range: only that range is outlined and
        /// mouse up fills nothing.
        /// </summary>
        private bool inInitialRange;

        protected internal AutoFillInteraction(GridView gridView, CellRef cellRange, int quadrant) : base(gridView)
        {
            this.initialRange = cellRange;
            this.initialElement = quadrant;
        }

        protected internal override void OnMouseDown(Point gridLocation, MouseButtons button)
        {
            base.OnMouseDown(gridLocation, button);
        }

        protected internal override void OnMouseMove(Point gridLocation)
        {
            base.OnMouseMove(gridLocation);

            Rectangle dragArea = this.View.GetRangeRect(this.initialRange.Left, this.initialRange.Top, this.initialRange.Right,
                this.initialRange.Bottom, this.initialElement);

            Point center = Utilities.GetCenter(dragArea);

            this.fillUntil = this.View.GetCellAt(gridLocation);
            this.fillQuadrant = this.View.GetQuadrant(gridLocation);

            // Reset on every move so a direction from an earlier pointer position never carries
            // over.
            this.inInitialRange = false;
            this.fillDirection = Direction.None;

            // Inclusive test, so a pointer on the range border still counts as inside.
            if (Utilities.ContainsInclusive(dragArea, gridLocation))
            {
                this.fillUntil = null;
                this.inInitialRange = true;
            }
            else if (dragArea.Left <= gridLocation.X && gridLocation.X <= dragArea.Right)
            {
                // Pointer directly above or below the range: the fill is vertical, and the side is
                // chosen against the range's center.
                if (gridLocation.Y > center.Y)
                    this.fillDirection = Direction.Down;
                else
                    this.fillDirection = Direction.Up;
            }
            else if (dragArea.Top <= gridLocation.Y && gridLocation.Y <= dragArea.Bottom)
            {
                // Pointer directly beside the range: the fill is horizontal.
                if (gridLocation.X > center.X)
                    this.fillDirection = Direction.Right;
                else
                    this.fillDirection = Direction.Left;
            }
            else if (gridLocation.X < dragArea.Left)
            {
                // Pointer diagonally left of the range: the axis with the larger distance from the
                // near corner wins. Example: Left 100, Bottom 200, pointer (90, 260) gives
                // horizontal 10 < vertical 60, so Down.
                if (gridLocation.Y > center.Y)
                {
                    if (Math.Abs(gridLocation.X - dragArea.Left) < Math.Abs(gridLocation.Y - dragArea.Bottom))
                        this.fillDirection = Direction.Down;
                    else
                        this.fillDirection = Direction.Left;
                }
                else
                {
                    if (Math.Abs(gridLocation.X - dragArea.Left) < Math.Abs(gridLocation.Y - dragArea.Top))
                        this.fillDirection = Direction.Up;
                    else
                        this.fillDirection = Direction.Left;
                }
            }
            else
            {
                // Only reached when X is past Right, since both span tests and the left test
                // failed; the same corner rule applies against Right.
                if (gridLocation.Y > center.Y)
                {
                    if (Math.Abs(gridLocation.X - dragArea.Right) < Math.Abs(gridLocation.Y - dragArea.Bottom))
                        this.fillDirection = Direction.Down;
                    else
                        this.fillDirection = Direction.Right;
                }
                else
                {
                    if (Math.Abs(gridLocation.X - dragArea.Right) < Math.Abs(gridLocation.Y - dragArea.Top))
                        this.fillDirection = Direction.Up;
                    else
                        this.fillDirection = Direction.Right;
                }
            }


            // Snapping: a cell joins the fill only once the pointer crosses its center in the fill
            // direction, otherwise fillUntil steps back one column or row toward the range.
            // Example: range in columns 5 to 7 filling right, pointer in the left half of column
            // 9, so fillUntil becomes column 8.
            if (this.fillDirection != Direction.None && this.fillUntil != null)
            {
                Rectangle rect = this.View.GetCellRect(this.fillUntil, this.fillQuadrant);
                Point center2 = Utilities.GetCenter(rect);

                switch (this.fillDirection)
                {
                    case Direction.Left:
                        if (gridLocation.X > center2.X)
                            this.fillUntil = this.Worksheet.Cells[this.Worksheet.Columns.GetNext(this.fillUntil.Column), this.fillUntil.Row];
                        break;
                    case Direction.Up:
                        if (gridLocation.Y > center2.Y)
                            this.fillUntil = this.Worksheet.Cells[this.fillUntil.Column, this.Worksheet.Rows.GetNext(this.fillUntil.Row)];
                        break;
                    case Direction.Right:
                        if (gridLocation.X < center2.X)
                            this.fillUntil = this.Worksheet.Cells[this.Worksheet.Columns.GetPrevious(this.fillUntil.Column), this.fillUntil.Row];
                        break;
                    case Direction.Down:
                        if (gridLocation.Y < center2.Y)
                            this.fillUntil = this.Worksheet.Cells[this.fillUntil.Column, this.Worksheet.Rows.GetPrevious(this.fillUntil.Row)];
                        break;
                }
            }

            this.View.Invalidate();
        }

        protected internal override void OnMouseUp(Point gridLocation, MouseButtons button)
        {
            base.OnMouseUp(gridLocation, button);

            if (this.fillUntil != null)
            {
                if (!this.inInitialRange)
                {
                    int left = this.initialRange.Left;
                    int top = this.initialRange.Top;
                    int right = this.initialRange.Right;
                    int bottom = this.initialRange.Bottom;

                    // Only the axis of the fill direction changes; the other keeps the initial
                    // range's bounds, so the extension is a strip beside the range. Example:
                    // columns 5 to 7, rows 2 to 4, Right to column 9 gives columns 8 to 9, rows 2
                    // to 4.
                    switch (this.fillDirection)
                    {
                        case Direction.Left:
                            left = this.fillUntil.Column;
                            right = this.initialRange.Left - 1;
                            break;
                        case Direction.Up:
                            top = this.fillUntil.Row;
                            bottom = this.initialRange.Top - 1;
                            break;
                        case Direction.Right:
                            left = this.initialRange.Right + 1;
                            right = this.fillUntil.Column;
                            break;
                        case Direction.Down:
                            top = this.initialRange.Bottom + 1;
                            bottom = this.fillUntil.Row;
                            break;
                    }

                    // The fill targets the sheet the range names, if any, otherwise the current
                    // worksheet.
                    Worksheet worksheet = this.Worksheet;
                    if (!string.IsNullOrEmpty(this.initialRange.SheetRef))
                        worksheet = this.Worksheet.Workbook.Worksheets[this.initialRange.SheetRef];

                    // Empty when snapping pulled fillUntil back onto the range edge, e.g. Right
                    // with fillUntil in column 7 gives left 8 > right 7; nothing is filled then.
                    if (left <= right && top <= bottom)
                    {
                        CellRef extendArea = new CellRef(left, top, right, bottom, this.initialRange.SheetRef);
                        DataFiller filler = new DataFiller();
                        // Copy mode applies when Ctrl is the only modifier held (an exact
                        // comparison, so Ctrl+Shift doesn't count) or AutoFillCopyOnly is set. The
                        // selection widens to the bounding box of both areas only when AutoFill
                        // returns true.
                        if (filler.AutoFill(worksheet, this.initialRange, extendArea, this.fillDirection,
                            (Control.ModifierKeys == Keys.Control) || this.AutoFillCopyOnly, true))
                            this.View.SetCellSelection(Math.Min(this.initialRange.Left, extendArea.Left),
                                Math.Min(this.initialRange.Top, extendArea.Top),
                                Math.Max(this.initialRange.Right, extendArea.Right),
                                Math.Max(this.initialRange.Bottom, extendArea.Bottom));
                    }
                }
            }

            this.View.Invalidate();
        }

        protected internal override void CancelInteraction()
        {
            base.CancelInteraction();

            // Repaint so the outline drawn during the drag is refreshed after the base cancel
            // logic runs.
            this.View.Invalidate();
        }

        protected internal override void DrawExtraGraphics(Graphics gx, Rectangle clipRect)
        {
            // The outer container restores clip and graphics state at the end, so nothing set here
            // leaks into later painting.
            GraphicsContainer containerState = gx.BeginContainer();

            gx.SetClip(clipRect, System.Drawing.Drawing2D.CombineMode.Intersect);

            // && binds tighter than ||: draw when both a direction and a target cell exist, or
            // when the pointer sits inside the range.
            if (this.fillDirection != Direction.None && this.fillUntil != null || this.inInitialRange)
            {
                // The range may appear in up to four panes; each gets its own outline, and
                // zero-sized panes are skipped.
                for (int i = 0; i < 4; i++)
                {
                    Rectangle gridClipRect = this.View.GetClientRect(i);

                    if (gridClipRect.Width == 0 || gridClipRect.Height == 0)
                        continue;

                    Rectangle initialArea = this.View.GetRangeRect(
                        this.initialRange.Left,
                        this.initialRange.Top,
                        this.initialRange.Right,
                        this.initialRange.Bottom,
                        i);

                    Rectangle extendArea = Rectangle.Empty;

                    if (this.inInitialRange)
                        extendArea = initialArea;
                    else
                    {
                        Rectangle fillArea = this.View.GetCellRect(this.fillUntil, i);

                        // The outline is the initial range stretched to fillUntil's outer edge on
                        // the fill side, measured in the same pane.
                        switch (this.fillDirection)
                        {
                            case Direction.Left:
                                extendArea = Rectangle.FromLTRB(fillArea.Left, initialArea.Top, initialArea.Right, initialArea.Bottom);
                                break;
                            case Direction.Up:
                                extendArea = Rectangle.FromLTRB(initialArea.Left, fillArea.Top, initialArea.Right, initialArea.Bottom);
                                break;
                            case Direction.Right:
                                extendArea = Rectangle.FromLTRB(initialArea.Left, initialArea.Top, fillArea.Right, initialArea.Bottom);
                                break;
                            case Direction.Down:
                                extendArea = Rectangle.FromLTRB(initialArea.Left, initialArea.Top, initialArea.Right, fillArea.Bottom);
                                break;
                        }
                    }

                    // The inner container undoes this pane's clip before the next pane is drawn.
                    GraphicsContainer state = gx.BeginContainer();
                    gx.SetClip(gridClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
                    // A 3-pixel pen painted with a 50% black hatch over transparent gaps, so the
                    // cells stay visible beneath it.
                    using (Brush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50,
                        Color.Black, Color.Transparent))
                    using (Pen pen = new Pen(brush, 3))
                        gx.DrawRectangle(pen, extendArea);
                    gx.EndContainer(state);
                }
            }

            gx.EndContainer(containerState);
        }

        protected internal override CursorHint DecideCursor(Point gridLocation)
        {
            // The same cursor is shown wherever the pointer is during the drag.
            return CursorHint.AutoFill;
        }

        /// <summary>
        /// Read by OnMouseUp to force copy mode without the Ctrl key.
        /// </summary>
        public bool AutoFillCopyOnly
        {
            get { return this.autoFillCopyOnly; }
            set { this.autoFillCopyOnly = value; }
        }
    }
}
