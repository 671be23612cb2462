/*
 * Handles dragging the auto-fill handle of a source range. Each mouse move works out which side of
 * the source the pointer is on, picks a direction and a target cell, and shows an indicator
 * covering the source plus its extension. On mouse up, only the new cells beyond the source are
 * passed to DataFiller with the direction and a copy-only flag; if that succeeds, the union of
 * source and fill is selected. The fields autoFillHintCell, direction and overFillRange carry the
 * result of the last mouse move into mouse up. Cancelling, like mouse up, hides the indicator.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class AutoFillInteraction : Interaction
    {
        #region Constructor

        protected internal AutoFillInteraction(WorkbookView view, WorksheetView sheetView, CellRef fill)
            : base(view, sheetView)
        {
            // The source range being extended, which stays unchanged for the whole drag.
            autoFillRange = fill;
        }

        #endregion

        #region OnMouseMove

        protected internal override void OnMouseMove(Point p)
        {
            base.OnMouseMove(p);

            Rect rect = View.GetRangeRect(autoFillRange.Left, autoFillRange.Top, autoFillRange.Right, autoFillRange.Bottom);
            Point center = Utilities.GetCenter(rect);
            autoFillHintCell = View.GetCellAt(p);
            autoFillViewUnderMouse = View.GetViewAt(p);

            // Reset on every move so that a direction left over from an earlier move cannot carry
            // over.
            direction = Direction.None;
            overFillRange = false;

            // A pointer on or inside the source rectangle clears the hint cell. The indicator then
            // shows only the source, and mouse up fills nothing.
            if (Utilities.ContainsInclusive(rect, p))
            {
                autoFillHintCell = null;
                overFillRange = true;
            }
            else if (rect.Left <= p.X && p.X <= rect.Right)
            {
                if (p.Y > center.Y)
                {
                    direction = Direction.Down;
                }
                else
                {
                    direction = Direction.Up;
                }
            }
            else if (rect.Top <= p.Y && p.Y <= rect.Bottom)
            {
                if (p.X > center.X)
                {
                    direction = Direction.Right;
                }
                else
                {
                    direction = Direction.Left;
                }
            }
            else if (p.X < rect.Left)
            {
                if (p.Y > center.Y)
                {
                    if (Math.Abs(p.X - rect.Left) < Math.Abs(p.Y - rect.Bottom))
                    {
                        direction = Direction.Down;
                    }
                    else
                    {
                        direction = Direction.Left;
                    }
                }
                else
                {
                    if (Math.Abs(p.X - rect.Left) < Math.Abs(p.Y - rect.Top))
                    {
                        direction = Direction.Up;
                    }
                    else
                    {
                        direction = Direction.Left;
                    }
                }
            }
            else
            {
                if (p.Y > center.Y)
                {
                    if (Math.Abs(p.X - rect.Right) < Math.Abs(p.Y - rect.Bottom))
                    {
                        direction = Direction.Down;
                    }
                    else
                    {
                        direction = Direction.Right;
                    }
                }
                else
                {
                    if (Math.Abs(p.X - rect.Right) < Math.Abs(p.Y - rect.Top))
                    {
                        direction = Direction.Up;
                    }
                    else
                    {
                        direction = Direction.Right;
                    }
                }
            }

            // The cell under the pointer counts only once the pointer passes its middle; otherwise
            // the hint steps back one cell toward the source. For example, going Down with the
            // pointer in the upper half of row 12 makes the hint GetPrevious(12).
            if (direction != Direction.None && autoFillHintCell != null)
            {
                Point cellCenter = Utilities.GetCenter(View.GetCellRect(autoFillHintCell.Column, autoFillHintCell.Row, autoFillViewUnderMouse));
                switch (direction)
                {
                    case Direction.Left:
                        if (p.X > cellCenter.X)
                        {
                            autoFillHintCell = this.Worksheet.Cells[this.Worksheet.Columns.GetNext(autoFillHintCell.Column), autoFillHintCell.Row];
                        }
                        break;
                    case Direction.Up:
                        if (p.Y > cellCenter.Y)
                        {
                            autoFillHintCell = this.Worksheet.Cells[autoFillHintCell.Column, this.Worksheet.Rows.GetNext(autoFillHintCell.Row)];
                        }
                        break;
                    case Direction.Right:
                        if (p.X < cellCenter.X)
                        {
                            autoFillHintCell = this.Worksheet.Cells[this.Worksheet.Columns.GetPrevious(autoFillHintCell.Column), autoFillHintCell.Row];
                        }
                        break;
                    case Direction.Down:
                        if (p.Y < cellCenter.Y)
                        {
                            autoFillHintCell = this.Worksheet.Cells[autoFillHintCell.Column, this.Worksheet.Rows.GetPrevious(autoFillHintCell.Row)];
                        }
                        break;
                }
            }

            View.ShowAutoFillIndicator(CalculateAutoFillIndicatorRange());
        }

        #endregion

        #region OnMouseUp

        protected internal override void OnMouseUp(Point p, MouseButton mouseButton)
        {
            base.OnMouseUp(p, mouseButton);

            CellRef fill = CalculateAutoFillRange();
            if (fill != null)
            {
                DataFiller filler = new DataFiller();
                // Keyboard.Modifiers must equal Control exactly, so Ctrl combined with another
                // modifier does not force a copy.
                bool copyOnly = (Keyboard.Modifiers == ModifierKeys.Control || this.AutoFillCopyOnly);

                // The selection changes only when AutoFill reports success, and then covers source
                // and fill together.
                if (filler.AutoFill(this.Worksheet, autoFillRange, fill, direction, copyOnly, true))
                {
                    View.SetCellSelection(
                        Math.Min(autoFillRange.Left, fill.Left),
                        Math.Min(autoFillRange.Top, fill.Top),
                        Math.Max(autoFillRange.Right, fill.Right),
                        Math.Max(autoFillRange.Bottom, fill.Bottom));
                }
            }

            // The indicator is hidden whether or not a fill took place.
            View.HideAutoFillIndicator();
        }

        /// <summary>
        /// Returns only the cells beyond the source. For example, source rows 5..7 going Down with
        /// hint row 10 gives rows 8..10. A hint at row 6 gives top 8 &gt; bottom 6, which returns
        /// null.
        /// </summary>
        private CellRef CalculateAutoFillRange()
        {
            if (autoFillHintCell == null || overFillRange)
            {
                return null;
            }

            int left = autoFillRange.Left;
            int top = autoFillRange.Top;
            int right = autoFillRange.Right;
            int bottom = autoFillRange.Bottom;

            switch (direction)
            {
                case Direction.Left:
                    left = autoFillHintCell.Column;
                    right = autoFillRange.Left - 1;
                    break;
                case Direction.Up:
                    top = autoFillHintCell.Row;
                    bottom = autoFillRange.Top - 1;
                    break;
                case Direction.Right:
                    left = autoFillRange.Right + 1;
                    right = autoFillHintCell.Column;
                    break;
                case Direction.Down:
                    top = autoFillRange.Bottom + 1;
                    bottom = autoFillHintCell.Row;
                    break;
            }

            if (left > right || top > bottom)
            {
                return null;
            }

            return new CellRef(left, top, right, bottom, autoFillRange.SheetRef);
        }

        /// <summary>
        /// Unlike CalculateAutoFillRange, this includes the source: rows 5..7 with hint row 10 show
        /// rows 5..10. A hint inside the source, such as row 6, shows rows 5..6.
        /// </summary>
        private CellRef CalculateAutoFillIndicatorRange()
        {
            if (autoFillHintCell == null || overFillRange)
            {
                return autoFillRange;
            }

            int left = autoFillRange.Left;
            int top = autoFillRange.Top;
            int right = autoFillRange.Right;
            int bottom = autoFillRange.Bottom;

            switch (direction)
            {
                case Direction.Left:
                    left = autoFillHintCell.Column;
                    break;
                case Direction.Up:
                    top = autoFillHintCell.Row;
                    break;
                case Direction.Right:
                    right = autoFillHintCell.Column;
                    break;
                case Direction.Down:
                    bottom = autoFillHintCell.Row;
                    break;
            }

            return new CellRef(left, top, right, bottom, autoFillRange.SheetRef);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Ends the drag without filling and removes the indicator.
        /// </summary>
        protected internal override void OnCancel()
        {
            base.OnCancel();
            View.HideAutoFillIndicator();
        }

        /// <summary>
        /// Shows the auto-fill cursor for every point while the drag lasts.
        /// </summary>
        protected internal override CursorHint GetCursorHint(Point p)
        {
            return CursorHint.AutoFill;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Forces a copy on mouse up even without Ctrl.
        /// </summary>
        public bool AutoFillCopyOnly
        {
            get { return this.autoFillCopyOnly; }
            set { this.autoFillCopyOnly = value; }
        }

        #endregion

        #region Fields

        private bool autoFillCopyOnly;
        private CellRef autoFillRange;
        /// <summary>
        /// The last cell the pointer selected as the fill target, or null when the pointer is over
        /// the source.
        /// </summary>
        private Cell autoFillHintCell;
        /// <summary>
        /// The view under the pointer, used to measure the hint cell's rectangle.
        /// </summary>
        private WorksheetView autoFillViewUnderMouse;
        /// <summary>
        /// Set on every move, and passed to DataFiller on mouse up.
        /// </summary>
        private Direction direction;
        private bool overFillRange;

        #endregion
    }
}
