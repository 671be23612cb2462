/*
 * Turns mouse input on a worksheet view into selection changes, leaving the actual selection calls
 * to subclasses through the abstract SetSelection, SelectAll and GetSelected members. A left press
 * decides the mode from where it lands. The header corner selects everything, a row or column
 * header selects whole rows or columns, and a cell selects that cell or, with Shift held, extends
 * from OriginCell. Later moves grow the selection from OriginCell to the cell under the pointer.
 * The row and column flags set on press also switch off auto-scroll in the direction that whole
 * rows or columns already span.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    using IxvoTran.Spreadsheet.Wpf;
    using System;
    using System.Windows;
    using System.Windows.Input;

    internal abstract class SelectionBaseInteraction : Interaction
    {
        private IxvoTran.Spreadsheet.Wpf.Cell pressedCell;
        private IxvoTran.Spreadsheet.Wpf.Cell lastCell;
        private System.Windows.Point mouseDownPosition;
        private bool isSelecting;
        private bool selectingRows;
        private bool selectingColumns;

        protected SelectionBaseInteraction(WorkbookView grid, WorksheetView gridView, IxvoTran.Spreadsheet.Wpf.Cell where) : base(grid, gridView)
        {
            this.pressedCell = where;
        }

        protected internal override void OnMouseDown(System.Windows.Point point, MouseButton button)
        {
            // Presses without a pressed cell, or with a button other than left, are ignored, and
            // the flags from the previous press stay as they were.
            if ((this.pressedCell != null) && (button == MouseButton.Left))
            {
                IxvoTran.Spreadsheet.Wpf.Cell originCell;
                bool extend;
                base.OnMouseDown(point, button);
                this.isSelecting = false;
                this.mouseDownPosition = point;
                originCell = this.OriginCell;
                // Extends only when Shift is the sole modifier; Shift+Ctrl counts as a plain
                // click.
                extend = System.Windows.Input.Keyboard.Modifiers == ModifierKeys.Shift;
                this.selectingRows = false;
                this.selectingColumns = false;
                double rowHeaderWidth = base.View.EffectiveRowHeaderWidth;
                // The corner where the row header and column header overlap selects all cells and
                // sets both flags, which later disables header dragging and all auto-scroll.
                if ((point.X <= rowHeaderWidth) && (point.Y <= base.View.EffectiveColumnHeaderHeight))
                {
                    this.SelectAll(Constants.MaxColumn, Constants.MaxRow);
                    this.selectingRows = true;
                    this.selectingColumns = true;
                }
                else if (point.X <= rowHeaderWidth)
                {
                    int[] rows = this.GetSelectedRows();
                    // Extends only if a row selection exists and covers the origin row, with
                    // rows[0] and rows[1] as its bounds. Otherwise a fresh single row is chosen
                    // with the pressed cell made active. A whole row spans columns 0 through
                    // MaxColumn-1.
                    if ((!extend || (rows == null)) || ((originCell.Row < rows[0]) || (originCell.Row > rows[1])))
                    {
                        this.SetSelection(0, this.pressedCell.Row, Constants.MaxColumn - 1, this.pressedCell.Row, this.pressedCell);
                    }
                    else
                    {
                        // Rows are passed origin first and pressed second, so the range may run
                        // bottom to top.
                        this.SetSelection(0, originCell.Row, Constants.MaxColumn - 1, this.pressedCell.Row);
                    }
                    this.selectingRows = true;
                }
                else if (point.Y <= base.View.EffectiveColumnHeaderHeight)
                {
                    int[] columns = this.GetSelectedColumns();
                    if ((!extend || (columns == null)) || ((originCell.Column < columns[0]) || (originCell.Column > columns[1])))
                    {
                        this.SetSelection(this.pressedCell.Column, 0, this.pressedCell.Column, Constants.MaxRow - 1, this.pressedCell);
                    }
                    else
                    {
                        this.SetSelection(originCell.Column, 0, this.pressedCell.Column, Constants.MaxRow - 1);
                    }
                    this.selectingColumns = true;
                }
                else if (extend)
                {
                    // The extended range comes from the worksheet's UnionMergedCells on the origin
                    // and pressed corners rather than from the raw corners.
                    CellRef sr = base.WorksheetView.Worksheet.UnionMergedCells(originCell.Column, originCell.Row, this.pressedCell.Column, this.pressedCell.Row);
                    this.SetSelection(sr);
                }
                else
                {
                    this.SetSelection(this.pressedCell);
                }
            }
        }

        protected internal override void OnMouseMove(System.Windows.Point point)
        {
            base.OnMouseMove(point);
            // Any movement at all from the press point, however small, counts as a drag and sets
            // isSelecting.
            if ((Math.Abs(this.mouseDownPosition.X - point.X) != 0.0) || (Math.Abs(this.mouseDownPosition.Y - point.Y) != 0.0))
            {
                IxvoTran.Spreadsheet.Wpf.Cell cell = base.View.GetNearestCellAt(point);
                IxvoTran.Spreadsheet.Wpf.Cell originCell = this.OriginCell;
                this.isSelecting = true;
                if (!this.IsHeaderSelection)
                {
                    // Recomputed only when the nearest cell changes; lastCell is compared by
                    // reference.
                    if ((cell != null) && !object.ReferenceEquals(cell, this.lastCell))
                    {
                        // Bounding box of both cells, widened by the merged range at either end.
                        // An origin at column 2, row 3 and a pointer cell at column 5, row 1 give
                        // columns 2..5 and rows 1..3. If the origin is merged over columns 1..2,
                        // the left edge becomes 1.
                        int left = Math.Min(originCell.Column, cell.Column);
                        int top = Math.Min(originCell.Row, cell.Row);
                        int right = Math.Max(originCell.Column, cell.Column);
                        int bottom = Math.Max(originCell.Row, cell.Row);
                        IxvoTran.Spreadsheet.Wpf.CellRange originMerged = base.Worksheet.GetMergedCell(originCell);
                        if (originMerged != null)
                        {
                            left = Math.Min(left, originMerged.Left);
                            top = Math.Min(top, originMerged.Top);
                            right = Math.Max(right, originMerged.Right);
                            bottom = Math.Max(bottom, originMerged.Bottom);
                        }
                        IxvoTran.Spreadsheet.Wpf.CellRange cellMerged = base.Worksheet.GetMergedCell(cell);
                        if (cellMerged != null)
                        {
                            left = Math.Min(left, cellMerged.Left);
                            top = Math.Min(top, cellMerged.Top);
                            right = Math.Max(right, cellMerged.Right);
                            bottom = Math.Max(bottom, cellMerged.Bottom);
                        }
                        this.SetSelection(left, top, right, bottom);
                    }
                }
                else if (!this.selectingColumns || !this.selectingRows)
                {
                    CellRef range = this.Selection;
                    if (this.selectingColumns)
                    {
                        // Column under the pointer, clamped so it is never below 0.
                        int column = Math.Max(0, base.View.ColumnFromPoint(point.X));
                        if ((this.lastCell != null) && (column != this.lastCell.Column))
                        {
                            int originColumn = originCell.Column;
                            // Dragging left of the origin swaps the columns and also passes the
                            // rows in reverse order, last row first; the row branch below mirrors
                            // this.
                            if (originColumn <= column)
                            {
                                this.SetSelection(originColumn, 0, column, Constants.MaxRow - 1);
                            }
                            else
                            {
                                this.SetSelection(column, Constants.MaxRow - 1, originColumn, 0);
                            }
                        }
                    }
                    else
                    {
                        int row = Math.Max(0, base.View.RowFromPoint(point.Y));
                        if ((this.lastCell != null) && (row != this.lastCell.Row))
                        {
                            int originRow = originCell.Row;
                            if (originRow <= row)
                            {
                                this.SetSelection(0, originRow, Constants.MaxColumn - 1, row);
                            }
                            else
                            {
                                this.SetSelection(Constants.MaxColumn - 1, row, 0, originRow);
                            }
                        }
                    }
                }
                // Updated on every move past the threshold, even to null, so a return to a cell
                // triggers a recompute.
                this.lastCell = cell;
            }
        }

        /// <summary>
        /// Full rows already span all columns, so horizontal auto-scroll is off while rows are
        /// selected; vertical auto-scroll is off likewise for columns.
        /// </summary>
        internal override bool SupportsHorizontalAutoScroll()
        {
            return !this.selectingRows;
        }

        internal override bool SupportsVerticalAutoScroll()
        {
            return !this.selectingColumns;
        }

        /// <summary>
        /// The default forwards the range's corners to the four-argument overload.
        /// </summary>
        protected virtual void SetSelection(CellRef sr)
        {
            this.SetSelection(sr.Left, sr.Top, sr.Right, sr.Bottom);
        }

        protected abstract void SelectAll(int ColCount, int RowCount);
        protected abstract void SetSelection(int FirstCol, int FirstRow, int LastCol, int LastRow);
        protected abstract void SetSelection(int FirstCol, int FirstRow, int LastCol, int LastRow, IxvoTran.Spreadsheet.Wpf.Cell ActiveCell);
        protected abstract void SetSelection(IxvoTran.Spreadsheet.Wpf.Cell ActiveCell);
        protected abstract int[] GetSelectedRows();
        protected abstract int[] GetSelectedColumns();

        private bool IsHeaderSelection
        {
            get
            {
                return (this.selectingColumns || this.selectingRows);
            }
        }

        protected bool IsSelecting
        {
            get
            {
                return this.isSelecting;
            }
            set
            {
                this.isSelecting = value;
            }
        }

        protected System.Windows.Point MouseDownPosition
        {
            get
            {
                return this.mouseDownPosition;
            }
        }

        /// <summary>
        /// Anchor for Shift-extension and dragging; it is read fresh on each press and move.
        /// </summary>
        protected abstract IxvoTran.Spreadsheet.Wpf.Cell OriginCell { get; }

        protected abstract CellRef Selection { get; }
    }
}
