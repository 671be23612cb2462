/*
 * Drives a fill-handle gesture from a source range. For each point, HV picks a direction relative
 * to the source rectangle and a target cell, then previews the source stretched to that cell
 * through View.UX. XV computes the cells outside the source to fill and hands them to BVV.FF. It
 * copies when Control alone is held or AutoFillCopyOnly is set, and on success passes the bounding
 * box of source and fill to View.OI. Both XV and GV finish with View.MX.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Windows;
using System.Windows.Input;

namespace A
{
    internal class FillHandleInteraction : QLV
    {
        private bool copyOnly;
        private CellRef sourceRange;
        private Cell targetCell;
        private OOV targetPane;
        /// <summary>
        /// DVV.P means no direction. HV replaces it with one of the four sides except when the
        /// point is over the source.
        /// </summary>
        private DVV direction;
        /// <summary>
        /// Set when HGV.OF holds for the last point. Both range methods then fall back: no fill
        /// range, and the source itself as the preview.
        /// </summary>
        private bool overSource;

        protected internal FillHandleInteraction(IxvoTran.Spreadsheet.Wpf.WorkbookView view, OOV pane, CellRef range)
          : base(view, pane)
        {
            this.sourceRange = range;
        }

        protected internal override void HV(Point point)
        {
            base.HV(point);
            // Screen rectangle of the source range. It decides which side of the source the point
            // lies on.
            Rect rect = this.View.KH(this.sourceRange.Left, this.sourceRange.Top, this.sourceRange.Right, this.sourceRange.Bottom);
            Point center = HGV.GF(rect);
            this.targetCell = this.View.YE(point);
            this.targetPane = this.View.HG(point);
            this.overSource = false;
            this.direction = DVV.P;
            // When HGV.OF holds, the target is cleared. GetFillRange then returns null, and the
            // preview is the source range unchanged.
            if (HGV.OF(rect, point))
            {
                this.targetCell = (Cell)null;
                this.overSource = true;
            }
            else if (rect.Left <= point.X && point.X <= rect.Right)
            {
                // The point is within the source's column span. Below the center gives DVV.I,
                // which extends the bottom in GetFillRange; otherwise DVV.O, which extends the
                // top.
                if (point.Y > center.Y)
                    this.direction = DVV.I;
                else
                    this.direction = DVV.O;
            }
            else if (rect.Top <= point.Y && point.Y <= rect.Bottom)
            {
                // The point is within the source's row span. Right of center gives K, which fills
                // to the right; otherwise V, which fills to the left.
                if (point.X > center.X)
                    this.direction = DVV.K;
                else
                    this.direction = DVV.V;
            }
            else if (point.X < rect.Left)
            {
                // Diagonal case, left of the source: a smaller horizontal than vertical distance
                // picks the vertical direction. Example: 5 px left of and 30 px below the
                // bottom-left corner gives 5 < 30, so DVV.I.
                if (point.Y > center.Y)
                {
                    if (Math.Abs(point.X - rect.Left) < Math.Abs(point.Y - rect.Bottom))
                        this.direction = DVV.I;
                    else
                        this.direction = DVV.V;
                }
                else if (Math.Abs(point.X - rect.Left) < Math.Abs(point.Y - rect.Top))
                    this.direction = DVV.O;
                else
                    this.direction = DVV.V;
            }
            else if (point.Y > center.Y)
            {
                if (Math.Abs(point.X - rect.Right) < Math.Abs(point.Y - rect.Bottom))
                    this.direction = DVV.I;
                else
                    this.direction = DVV.K;
            }
            else if (Math.Abs(point.X - rect.Right) < Math.Abs(point.Y - rect.Top))
                this.direction = DVV.O;
            else
                this.direction = DVV.K;
            // Sometimes the point lies on the source side of the target cell's center: right of it
            // for V, below for O, left for K, above for I. In that case the target is replaced
            // through the matching Columns or Rows EF/HF lookup; otherwise it is kept.
            if (this.direction != DVV.P && this.targetCell != null)
            {
                Point cellCenter = HGV.GF(this.View.GH(this.targetCell.Column, this.targetCell.Row, this.targetPane));
                switch (this.direction)
                {
                    case DVV.V:
                        if (point.X <= cellCenter.X)
                            break;
                        this.targetCell = this.Worksheet.Cells[this.Worksheet.Columns.EF(this.targetCell.Column), this.targetCell.Row];
                        break;
                    case DVV.O:
                        if (point.Y <= cellCenter.Y)
                            break;
                        this.targetCell = this.Worksheet.Cells[this.targetCell.Column, this.Worksheet.Rows.EF(this.targetCell.Row)];
                        break;
                    case DVV.K:
                        if (point.X >= cellCenter.X)
                            break;
                        this.targetCell = this.Worksheet.Cells[this.Worksheet.Columns.HF(this.targetCell.Column), this.targetCell.Row];
                        break;
                    case DVV.I:
                        if (point.Y >= cellCenter.Y)
                            break;
                        this.targetCell = this.Worksheet.Cells[this.targetCell.Column, this.Worksheet.Rows.HF(this.targetCell.Row)];
                        break;
                }
            }
            // The preview is refreshed on every call, even when no fill range exists.
            this.View.UX(this.GetPreviewRange());
        }

        protected internal override void XV(Point point, MouseButton button)
        {
            base.XV(point, button);
            // GetFillRange gives null when there is no target, when the point is over the source,
            // or when the span is empty. Filling goes ahead only if CellRef.U(cellRef, null)
            // holds.
            CellRef cellRef = this.GetFillRange();
            if (CellRef.U(cellRef, (CellRef)null))
            {
                BVV filler = new BVV();
                // Equality means Control must be the only modifier, so Control+Shift does not
                // force a copy.
                bool copy = Keyboard.Modifiers == ModifierKeys.Control || this.AutoFillCopyOnly;
                // Example of the range passed to View.OI: source columns 2–3 with fill 4–6 gives
                // columns 2–6.
                if (filler.FF(this.Worksheet, this.sourceRange, cellRef, this.direction, copy, true))
                    this.View.OI(Math.Min(this.sourceRange.Left, cellRef.Left), Math.Min(this.sourceRange.Top, cellRef.Top), Math.Max(this.sourceRange.Right, cellRef.Right), Math.Max(this.sourceRange.Bottom, cellRef.Bottom));
            }
            this.View.MX();
        }

        /// <summary>
        /// Returns only the cells beyond the source. Example: source rows 5–7, direction I, target
        /// row 10 gives rows 8–10 in the source's columns. A target row of 7 or less makes top &gt;
        /// bottom, and the result is null.
        /// </summary>
        private CellRef GetFillRange()
        {
            if (this.targetCell == null)
                return (CellRef)null;
            if (this.overSource)
                return (CellRef)null;
            int left = this.sourceRange.Left;
            int top = this.sourceRange.Top;
            int right = this.sourceRange.Right;
            int bottom = this.sourceRange.Bottom;
            switch (this.direction)
            {
                case DVV.V:
                    left = this.targetCell.Column;
                    right = this.sourceRange.Left - 1;
                    break;
                case DVV.O:
                    top = this.targetCell.Row;
                    bottom = this.sourceRange.Top - 1;
                    break;
                case DVV.K:
                    left = this.sourceRange.Right + 1;
                    right = this.targetCell.Column;
                    break;
                case DVV.I:
                    top = this.sourceRange.Bottom + 1;
                    bottom = this.targetCell.Row;
                    break;
            }

            if (left > right)
                return (CellRef)null;
            if (top > bottom)
                return (CellRef)null;
            return new CellRef(left, top, right, bottom, this.sourceRange.SheetRef);
        }

        private CellRef GetPreviewRange()
        {
            if (this.targetCell == null)
                return this.sourceRange;
            if (this.overSource)
                return this.sourceRange;
            int left = this.sourceRange.Left;
            int top = this.sourceRange.Top;
            int right = this.sourceRange.Right;
            int bottom = this.sourceRange.Bottom;
            switch (this.direction)
            {
                case DVV.V:
                    left = this.targetCell.Column;
                    break;
                case DVV.O:
                    top = this.targetCell.Row;
                    break;
                case DVV.K:
                    right = this.targetCell.Column;
                    break;
                case DVV.I:
                    bottom = this.targetCell.Row;
                    break;
            }

            return new CellRef(left, top, right, bottom, this.sourceRange.SheetRef);
        }

        /// <summary>
        /// Calls MX as XV does, but without trying a fill.
        /// </summary>
        protected internal override void GV()
        {
            base.GV();
            this.View.MX();
        }

        /// <summary>
        /// The cursor hint is AutoFill for every point.
        /// </summary>
        protected internal override CursorHint OV(Point point)
        {
            return CursorHint.AutoFill;
        }

        public bool AutoFillCopyOnly
        {
            get
            {
                return this.copyOnly;
            }
            set
            {
                this.copyOnly = value;
            }
        }
    }
}
