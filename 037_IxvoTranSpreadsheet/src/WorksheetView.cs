using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;

#pragma warning disable CS1591
#pragma warning disable IDE1006
namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Represents a control that can display <see cref="Worksheet"/> objects.
    /// </summary>
    [
        DefaultEvent(nameof(PropertyChanged)),
        Description("Represents a control that can display individual Worksheet objects."),
        ToolboxBitmap(typeof(WorksheetView), "WorksheetView")
    ]
    public class WorksheetView : UserControl, INotifyPropertyChanged
    {
        #region Construction

        public WorksheetView()
        {
            InitializeComponent();

            _toolTip = new ToolTip();
            // The tip is shown again with new text at each thumb-track step, so fading is turned
            // off and each update appears at once.
            _toolTip.UseFading = false;

            // These values match the DefaultValue attributes of their properties, so the designer
            // leaves them out of generated code. Both scroll bar flags start true, matching the
            // layout in InitializeComponent where space is reserved for both bars.
            _showScrollToolTips = true;
            _hScrollToolTipFormat = "Column: {0}";
            _vScrollToolTipFormat = "Row: {0}";
            _showHorizontalScrollBar = true;
            _showVerticalScrollBar = true;

            // Only the stored measures are set here. ShouldSerializeRowHeaderWidth,
            // ShouldSerializeColumnHeaderHeight and the Reset methods compare against the same
            // Constants values.
            _rowHeaderWidth = Measure.Pixel(Constants.DefaultRowHeaderWidth);
            _columnHeaderHeight = Measure.Pixel(Constants.DefaultColumnHeaderHeight);
        }

        /// <summary>
        /// components is only disposed when it was created. The scroll bars and grid view sit in
        /// Controls, and base.Dispose disposes child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Worksheet = null;
                _toolTip.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The scroll ranges depend on the grid view's Width and Height. The grid is anchored to
        /// all four sides so it follows the control, and the ranges are recomputed on every resize.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            AdjustScrollBars();
        }

        /// <summary>
        /// DefaultColumnWidth and DefaultRowHeight feed the visible-count estimate in AdjustHScroll
        /// and AdjustVScroll, so a change must recompute that range. Other worksheet properties are
        /// ignored here.
        /// </summary>
        private void WorksheetPropertyChanged(object sender, PropertyEventArgs e)
        {
            if (e.PropertyName == nameof(Worksheet.Locale))
            {
                _gridView.Locale = m_worksheet.Locale;
            }
            else if (e.PropertyName == nameof(Worksheet.DefaultColumnWidth))
            {
                AdjustHScroll();
            }
            else if (e.PropertyName == nameof(Worksheet.DefaultRowHeight))
            {
                AdjustVScroll();
            }
        }

        /// <summary>
        /// Column and row changes only repaint; the scroll ranges are not recomputed for them.
        /// </summary>
        private void WorksheetColumnChanged(object sender, ColumnChangedEventArgs e)
        {
            _gridView.Invalidate();
        }

        private void WorksheetRowChanged(object sender, RowChangedEventArgs e)
        {
            _gridView.Invalidate();
        }

        private void WorksheetCellChanged(object sender, CellChangedEventArgs e)
        {
            // During bulk initialization every cell change would recompute both ranges.
            // WorksheetInitializationCompleted does it once when loading ends.
            if (!m_worksheet.IsInitializing)
                AdjustScrollBars();
        }

        /// <summary>
        /// The range depends on the worksheet's content, so it is recomputed after cells are
        /// cleared.
        /// </summary>
        private void WorksheetCellsCleared(object sender, EventArgs e)
        {
            AdjustScrollBars();
        }

        private void WorksheetInitializationCompleted(object sender, EventArgs e)
        {
            AdjustScrollBars();
        }

        void _hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // An open in-place edit is ended with its changes accepted before the view moves.
            EndEdit(true);

            switch (e.Type)
            {
                // Paging is left to the grid view, which picks the new offset itself. Writing that
                // offset back into e.NewValue makes the scroll bar take the grid's position
                // instead of its own Value ± LargeChange.
                case ScrollEventType.LargeDecrement:
                    _gridView.PageLeft(false, true);
                    e.NewValue = _gridView.ScrollX;
                    break;
                case ScrollEventType.LargeIncrement:
                    _gridView.PageRight(false, true);
                    e.NewValue = _gridView.ScrollX;
                    break;
                // These types carry the bar's proposed value, and the grid view takes it as is.
                // ThumbPosition and EndScroll match no case, so they don't move the grid here.
                case ScrollEventType.SmallDecrement:
                case ScrollEventType.SmallIncrement:
                case ScrollEventType.ThumbTrack:
                case ScrollEventType.First:
                case ScrollEventType.Last:
                    _gridView.ScrollX = e.NewValue;
                    break;
            }

            // The range depends on the bar's current Value, so it is recomputed after each step;
            // this lets the range grow as the user pages or steps further. During a thumb drag the
            // range is left as it is, so the thumb size and track don't change under the pointer.
            // EndScroll is skipped as well.
            if (e.Type != ScrollEventType.EndScroll &&
                 e.Type != ScrollEventType.ThumbTrack)
                AdjustScrollBars();

            // The tooltip follows the thumb only while it is being dragged. Every other scroll
            // type, EndScroll included, hides it.
            if (e.Type == ScrollEventType.ThumbTrack)
                HScrollToolTip(e.NewValue);
            else
                HideScrollToolTip();

            // Raised for every scroll type, EndScroll included, so one user gesture can produce
            // several notifications.
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(ScrollX)));
        }

        void _vScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Same steps as _hScrollBar_Scroll, using rows, PageUp and PageDown.
            EndEdit(true);

            switch (e.Type)
            {
                case ScrollEventType.LargeDecrement:
                    _gridView.PageUp(false, true);
                    e.NewValue = _gridView.ScrollY;
                    break;
                case ScrollEventType.LargeIncrement:
                    _gridView.PageDown(false, true);
                    e.NewValue = _gridView.ScrollY;
                    break;
                case ScrollEventType.SmallDecrement:
                case ScrollEventType.SmallIncrement:
                case ScrollEventType.ThumbTrack:
                case ScrollEventType.First:
                case ScrollEventType.Last:
                    _gridView.ScrollY = e.NewValue;
                    break;
            }

            if (e.Type != ScrollEventType.EndScroll &&
                 e.Type != ScrollEventType.ThumbTrack)
                AdjustScrollBars();

            if (e.Type == ScrollEventType.ThumbTrack)
                VScrollToolTip(e.NewValue);
            else
                HideScrollToolTip();

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(ScrollY)));
        }

        private void _gridView_ActiveCellChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(ActiveCell)));
        }

        private void _gridView_CellSelectionChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Selection)));
        }

        /// <summary>
        /// The grid view's generic arguments are repackaged into the public CellMouseEventArgs. The
        /// view, not the grid, becomes the sender.
        /// </summary>
        private void _gridView_CellClicked(object sender, GenericMouseEventArgs<Cell> e)
        {
            OnCellClicked(new CellMouseEventArgs(e.Target, e.Button, e.X, e.Y, e.Clicks));
        }

        private void _gridView_ObjectClicked(object sender, GenericMouseEventArgs<InteractiveObject> e)
        {
            OnObjectClicked(new ObjectMouseEventArgs(e.Target, e.Button, e.X, e.Y, e.Clicks));
        }

        /// <summary>
        /// The index is resolved through m_worksheet.Columns, so a worksheet must be attached
        /// whenever the grid raises this.
        /// </summary>
        private void _gridView_ColumnClicked(object sender, IndexMouseEventArgs e)
        {
            OnColumnClicked(new ColumnMouseEventArgs(m_worksheet.Columns[e.Index], e.Button, e.X, e.Y, e.Clicks));
        }

        /// <summary>
        /// Same rule as _gridView_ColumnClicked, through m_worksheet.Rows.
        /// </summary>
        private void _gridView_RowClicked(object sender, IndexMouseEventArgs e)
        {
            OnRowClicked(new RowMouseEventArgs(m_worksheet.Rows[e.Index], e.Button, e.X, e.Y, e.Clicks));
        }

        /// <summary>
        /// The grid view raises this when its own horizontal offset changes. The bar is moved to
        /// match and its range recomputed, then listeners see ScrollX change.
        /// </summary>
        private void _gridView_ScrollXChanged(object sender, EventArgs e)
        {
            SetHScroll(_gridView.ScrollX);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(ScrollX)));
        }

        private void _gridView_ScrollYChanged(object sender, EventArgs e)
        {
            SetVScroll(_gridView.ScrollY);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(ScrollY)));
        }

        private void _gridView_InplaceEditStarting(object sender, InplaceEditValidationEventArgs e)
        {
            OnInplaceEditStarting(e);
        }

        private void _gridView_InplaceEditStarted(object sender, InplaceEditEventArgs e)
        {
            OnInplaceEditStarted(e);
        }

        private void _gridView_InplaceEditEnding(object sender, InplaceEditValidationEventArgs e)
        {
            OnInplaceEditEnding(e);
        }

        private void _gridView_InplaceEditEnded(object sender, InplaceEditEventArgs e)
        {
            OnInplaceEditEnded(e);
        }

        private void _gridView_RequestWorksheet(object sender, RequestWorksheetEventArgs e)
        {
            OnRequestWorksheet(e);
        }

        private void _gridView_ObjectStartModifying(object sender, ObjectInteractionValidationEventArgs e)
        {
            OnObjectStartModifying(e);
        }

        private void _gridView_ObjectModifying(object sender, ObjectInteractionValidationEventArgs e)
        {
            OnObjectModifying(e);
        }

        private void _gridView_ObjectModified(object sender, ObjectInteractionEventArgs e)
        {
            OnObjectModified(e);
        }

        private void _gridView_ObjectModifyCancelled(object sender, ObjectInteractionEventArgs e)
        {
            OnObjectModifyCancelled(e);
        }

        private void _gridView_ObjectSelecting(object sender, ObjectInteractionValidationEventArgs e)
        {
            OnObjectSelecting(e);
        }

        private void _gridView_ObjectSelected(object sender, ObjectEventArgs e)
        {
            OnObjectSelected(e);
        }

        private void _gridView_ObjectDeselected(object sender, ObjectEventArgs e)
        {
            OnObjectDeselected(e);
        }

        private void _gridView_ObjectDeleting(object sender, ObjectValidationEventArgs e)
        {
            OnObjectDeleting(e);
        }

        private void _gridView_ObjectDeleted(object sender, ObjectEventArgs e)
        {
            OnObjectDeleted(e);
        }

        private void _gridView_HyperlinkClicked(object sender, CellEventArgs e)
        {
            OnHyperlinkClicked(e);
        }

        private void _gridView_ColumnOutlineLevelToggled(object sender, OutlineEventArgs e)
        {
            OnColumnOutlineLevelToggled(e);
        }

        private void _gridView_RowOutlineLevelToggled(object sender, OutlineEventArgs e)
        {
            OnRowOutlineLevelToggled(e);
        }

        private void _gridView_ColumnGroupCollapsed(object sender, ColumnEventArgs e)
        {
            OnColumnGroupCollapsed(e);
        }

        private void _gridView_ColumnGroupExpanded(object sender, ColumnEventArgs e)
        {
            OnColumnGroupExpanded(e);
        }

        private void _gridView_RowGroupCollapsed(object sender, RowEventArgs e)
        {
            OnRowGroupCollapsed(e);
        }

        private void _gridView_RowGroupExpanded(object sender, RowEventArgs e)
        {
            OnRowGroupExpanded(e);
        }

        private void _gridView_DrawColumn(object sender, DrawColumnEventArgs e)
        {
            OnDrawColumn(e);
        }

        private void _gridView_DrawRow(object sender, DrawRowEventArgs e)
        {
            OnDrawRow(e);
        }

        private void _gridView_ColumnsResized(object sender, ColumnRangeEventArgs e)
        {
            OnColumnsResized(e);
        }

        private void _gridView_RowsResized(object sender, RowRangeEventArgs e)
        {
            OnRowsResized(e);
        }

        private void _gridView_ColumnsMoved(object sender, ColumnRangeEventArgs e)
        {
            OnColumnsMoved(e);
        }

        private void _gridView_RowsMoved(object sender, RowRangeEventArgs e)
        {
            OnRowsMoved(e);
        }

        private void _gridView_ColumnsMoving(object sender, ColumnRangeMovingEventArgs e)
        {
            OnColumnsMoving(e);
        }

        private void _gridView_RowsMoving(object sender, RowRangeMovingEventArgs e)
        {
            OnRowsMoving(e);
        }

        private void _gridView_ColumnsResizing(object sender, ColumnRangeResizingEventArgs e)
        {
            OnColumnsResizing(e);
        }

        private void _gridView_RowsResizing(object sender, RowRangeResizingEventArgs e)
        {
            OnRowsResizing(e);
        }

        /// <summary>
        /// ScrollBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, so Maximum
        /// is first stretched to take the value. AdjustHScroll then recomputes the range from the
        /// new position.
        /// </summary>
        private void SetHScroll(int value)
        {
            if (_hScrollBar.Maximum < value)
                _hScrollBar.Maximum = value;

            _hScrollBar.Value = value;
            
            AdjustHScroll();
        }

        /// <summary>
        /// Same rule as SetHScroll: Maximum is grown before Value is set, so setting Value cannot
        /// throw.
        /// </summary>
        private void SetVScroll(int value)
        {
            if (_vScrollBar.Maximum < value)
                _vScrollBar.Maximum = value;

            _vScrollBar.Value = value;

            AdjustVScroll();
        }

        internal void AdjustScrollBars()
        {
            AdjustHScroll();
            AdjustVScroll();
        }

        private void AdjustHScroll()
        {
            int cols = HScrollCount();
            // A count of zero or less covers the case with no worksheet attached, so the code
            // inside can read m_worksheet without a null check.
            if (cols > 0)
            {
                _hScrollBar.Enabled = true;

                int cw = _gridView.GetPixels(m_worksheet.DefaultColumnWidth);
                int frozen = _gridView.GetFrozenColumnCount();

                // With a single scrollable column there is nothing to page through. LargeChange 1
                // and Maximum 0 leave only value 0, while the bar stays enabled.
                if (cols == 1)
                {
                    _hScrollBar.LargeChange = 1;
                    _hScrollBar.Maximum = 0;
                }
                else
                {
                    // The value of the scroll bar amounts to the index of the left-most visible column.
                    // In other words, the number of columns to the left of the currently visible columns.
                    // The total number of columns is the amount of non-frozen columns.
                    // The full scroll bar range is cols - frozen - 1, i.e. all columns except for the first one.
                    // When the value is 0, the first column is visible.
                    // If it is cols - frozen - 1, the last column is visible (should be the last one),
                    // and if visible(3) is the amount of also fully visible columns,
                    // visible(2) is a truncated column, and visible(1) is the last one,
                    // the value would be cols - frozen - visible(3) - visible(2).
                    // This way we get the amount of columns that would be outside the scroller (if the value
                    // represents any).
                    // This, in turn, is our maximum scroller value,
                    // so we calculate the large change value by adding visisible(2).

                    // Visible columns
                    var visible = Math.Max(2, (int)Math.Ceiling(_gridView.Width / (float)cw) - frozen);
                    // Example: a 500 px wide grid view, a default width of 64 px and one frozen
                    // column. ceil(500 / 64) = 8 columns touch the view, and 8 - 1 frozen leaves
                    // 7. Only the default width is used, so columns with their own widths make
                    // this an estimate. With cols = 5 the check below lowers 7 to 4.
                    if (visible >= cols) // There is room to show at least two columns
                        visible = cols - 1; // At most show all but one

                    // Maximum value should be the number of columns that cannot get visible
                    // in the current configuration.
                    // This is: the count of columns, minus already visible ones, minus frozen ones.
                    // But there needs to be room for calculating the visible columns, so simply make it as
                    // low as visible - 1, and the offset by the size of the large change to make the drag
                    // ball positioning to look nice.
                    // The maximum value needs to be at least one more than the offset to the count of visible
                    // columns.
                    var max = Math.Min(cols - frozen - 1,
                        Math.Max(_hScrollBar.Value + Math.Max(1, _gridView.VisibleColumns - frozen - 1),
                        _gridView.GetScrollFromColumn(m_worksheet.CellStorage.Columns - 1))) + visible - 1;
                    // Before the offset, the limit is the larger of two values: the current value
                    // plus max(1, VisibleColumns - frozen - 1), and the scroll position of column
                    // CellStorage.Columns - 1. That result is capped at cols - frozen - 1.
                    // Example: cols = 100, frozen = 1, Value = 0, VisibleColumns = 8,
                    // GetScrollFromColumn gives 20. Then max(0 + 6, 20) = 20, min(98, 20) = 20,
                    // and 20 + 7 - 1 = 26. The floor below keeps values 0 to visible reachable:
                    // with visible = 7 it raises Maximum to at least 13, so 13 - 7 + 1 = 7.
                    if (max < visible * 2 - 1)
                        max = visible * 2 - 1;

                    // A WinForms scroll bar only lets the user reach Maximum - LargeChange + 1, so
                    // the "+ visible - 1" added to the limit above cancels out here. With visible
                    // = 7 and a limit of 20, Maximum becomes 26 and the highest value the user can
                    // reach is 26 - 7 + 1 = 20. LargeChange also sets how long the thumb is
                    // compared to the track.
                    _hScrollBar.LargeChange = visible;
                    _hScrollBar.Maximum = max;
                }
            }
            else
            {
                // Nothing to scroll: the bar is disabled and its range shrunk to 0.
                _hScrollBar.Enabled = false;
                _hScrollBar.LargeChange = 10;
                _hScrollBar.Maximum = 0;
            }
        }

        private void AdjustVScroll()
        {
            int rows = VScrollCount();
            if (rows > 0)
            {
                _vScrollBar.Enabled = true;

                int rh = _gridView.GetPixels(m_worksheet.DefaultRowHeight);
                int frozen = _gridView.GetFrozenRowCount();

                if (rows == 1)
                {
                    _vScrollBar.LargeChange = 1;
                    _vScrollBar.Maximum = 0;
                }
                else
                {
                    // See AdjustHScroll for a structure explanation
                    var visible = Math.Max(2, (int)Math.Ceiling(_gridView.Height / (float)rh) - frozen);
                    if (visible >= rows) // There is room to show at least two columns
                        visible = Math.Max(1, rows - 1); // At most show all but one

                    // Same formula as the horizontal range, built from the grid view's visible
                    // rows and row scroll positions.
                    var max = Math.Min(rows - frozen - 1, 
                        Math.Max(_vScrollBar.Value + Math.Max(1, _gridView.VisibleRows - frozen - 1), 
                        _gridView.GetScrollFromRow(m_worksheet.CellStorage.Rows - 1))) + visible - 1;
                    if (max < visible * 2 - 1)
                        max = visible * 2 - 1;

                    _vScrollBar.LargeChange = visible;
                    _vScrollBar.Maximum = max;
                }
            }
            else
            {
                _vScrollBar.Enabled = false;
                _vScrollBar.LargeChange = 10;
                _vScrollBar.Maximum = 0;
            }
        }

        /// <summary>
        /// The number of columns the bar can scroll through is Constants.MaxColumn less the result
        /// of Columns.GetSegmentLength(). It is 0 when no worksheet is attached; AdjustHScroll
        /// treats zero or less as nothing to scroll.
        /// </summary>
        private int HScrollCount()
        {
            if (m_worksheet == null)
                return 0;

            int cols = m_worksheet.Columns.GetSegmentLength();
            return Constants.MaxColumn - cols;
        }

        /// <summary>
        /// Same rule as HScrollCount, using Constants.MaxRow and the row segment length.
        /// </summary>
        private int VScrollCount()
        {
            if (m_worksheet == null)
                return 0;

            int rows = m_worksheet.Rows.GetSegmentLength();
            return Constants.MaxRow - rows;
        }

        internal Control BeginEdit(IInplaceEditable item)
        {
            return _gridView.BeginEdit(item);
        }

        internal void UpdateEdit(string text)
        {
            _gridView.UpdateEdit(text);
        }

        internal void EndEdit(bool acceptChanges)
        {
            _gridView.EndEdit(acceptChanges);
        }

        /// <summary>
        /// Cuts the content of the selected cells to the clipboard.
        /// </summary>
        public void Cut()
        {
            _gridView.Cut();
        }

        /// <summary>
        /// Copies the content of the selected cells to the clipboard.
        /// </summary>
        public void Copy()
        {
            _gridView.Copy();
        }

        /// <summary>
        /// Inserts the content of the clipboard in the active cell.
        /// </summary>
        public void Paste()
        {
            _gridView.Paste();
        }

        /// <summary>
        /// Resizes the column at the specified index so it fits its content.
        /// </summary>
        /// <param name="index">The index of the column.</param>
        public void ResizeColumnToFit(int index)
        {
            _gridView.ResizeColumnsToFit(index, index);
        }

        /// <summary>
        /// Resizes the columns in the specified range so they all fit their contents.
        /// </summary>
        /// <param name="startIndex">The index of the first column to resize.</param>
        /// <param name="endIndex">The index after to the last column to resize.</param>
        public void ResizeColumnsToFit(int startIndex, int endIndex)
        {
            _gridView.ResizeColumnsToFit(startIndex, endIndex);
        }

        /// <summary>
        /// Resizes the row at the specified index so it fits its content.
        /// </summary>
        /// <param name="index">The index of the row.</param>
        public void ResizeRowToFit(int index)
        {
            _gridView.ResizeRowsToFit(index, index);
        }

        /// <summary>
        /// Resizes the rows in the specified range so they all fit their contents.
        /// </summary>
        /// <param name="startIndex">The index of the first row to resize.</param>
        /// <param name="endIndex">The index after to the last row to resize.</param>
        public void ResizeRowsToFit(int startIndex, int endIndex)
        {
            _gridView.ResizeRowsToFit(startIndex, endIndex);
        }

        /// <summary>
        /// The text is the format filled with the column letter of the column at the scroll
        /// position. The tip's x follows the pointer. Its y puts the bottom of the text 10 px above
        /// a bar of system height: with Height 300, a 17 px bar and 13 px of text, y = 300 - 17 -
        /// 13 - 10 = 260.
        /// </summary>
        private void HScrollToolTip(int value)
        {
            var text = string.Format(_hScrollToolTipFormat, CellIndex.GetColumnLetter(_gridView.GetColumnFromScroll(value)));
            var pt = PointToClient(Cursor.Position);

            if (_toolTip.GetToolTip(this) != text)
            {
                var size = TextRenderer.MeasureText(text, Font);
                _toolTip.Show(text, this,
                    pt.X,
                    Height - SystemInformation.HorizontalScrollBarHeight - size.Height - 10);
            }
        }

        private void VScrollToolTip(int value)
        {
            // The + 1 turns the zero-based row from GetRowFromScroll into the number users see:
            // row index 0 gives "Row: 1". The tip sits 10 px left of a bar of system width: with
            // Width 300, a 17 px bar and 48 px of text, x = 300 - 17 - 48 - 10 = 225.
            var text = string.Format(_vScrollToolTipFormat, _gridView.GetRowFromScroll(value) + 1);
            var pt = PointToClient(Cursor.Position);

            if (_toolTip.GetToolTip(this) != text)
            {
                var size = TextRenderer.MeasureText(text, Font);
                _toolTip.Show(text, this,
                    Width - SystemInformation.VerticalScrollBarWidth - size.Width - 10,
                    pt.Y);
            }
        }

        private void HideScrollToolTip()
        {
            _toolTip.Hide(this);
        }

        /// <summary>
        /// Brings the specified cell to view.
        /// </summary>
        /// <param name="cell">The cell to be displayed.</param>
        /// <returns>Returns true if the view was scrolled to show the cell.</returns>
        public bool BringIntoView(Cell cell)
        {
            return _gridView.EnsureVisible(cell);
        }

        /// <summary>
        /// Converts cell coordinates to view coordinates.
        /// </summary>
        /// <param name="x">The horizontal cell offset.</param>
        /// <param name="column">The index of a column.</param>
        /// <param name="row">The index of a row.</param>
        /// <returns>The global client coordinates of the cell.</returns>
        public Measure ToGlobalX(Measure x, int column, int row)
        {
            return _gridView.ToGlobalX(x, column, row);
        }

        /// <summary>
        /// Converts cell coordinates to view coordinates.
        /// </summary>
        /// <param name="y">The vertical cell offset.</param>
        /// <param name="column">The index of a column.</param>
        /// <param name="row">The index of a row.</param>
        /// <returns>The global client coordinates of the cell.</returns>
        public Measure ToGlobalY(Measure y, int column, int row)
        {
            return _gridView.ToGlobalY(y, column, row);
        }

        /// <summary>
        /// Converts from view to local cell coordinates.
        /// </summary>
        /// <param name="x">The horizontal position of the point.</param>
        /// <param name="column">The index of the column.</param>
        /// <param name="row">The index of the row.</param>
        public Measure ToLocalX(Measure x, int column, int row)
        {
            return _gridView.ToLocalX(x, column, row);
        }

        /// <summary>
        /// Converts from view to local cell coordinates.
        /// </summary>
        /// <param name="y">The vertical position of the point.</param>
        /// <param name="column">The index of the column.</param>
        /// <param name="row">The index of the row.</param>
        public Measure ToLocalY(Measure y, int column, int row)
        {
            return _gridView.ToLocalY(y, column, row);
        }

        /// <summary>
        /// Returns the cell located at the specified position.
        /// </summary>
        /// <param name="x">The horizontal position of the point.</param>
        /// <param name="y">The vertical position of the point.</param>
        public Cell GetCellAt(Measure x, Measure y)
        {
            return _gridView.GetCellAt(x, y);
        }

        /// <summary>
        /// Returns the cell located at the specified device location.
        /// </summary>
        /// <param name="x">The horizontal position of the point.</param>
        /// <param name="y">The vertical position of the point.</param>
        public Cell GetCellAt(int x, int y)
        {
            return _gridView.GetCellAt(x, y);
        }

        #endregion
        
        #region Event triggers and notification forwarders

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        [Category("Property Changed"), Description("Raised when a property value changes.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the view as sender. The grid view's changes to ActiveCell, Selection,
        /// ScrollX and ScrollY reach listeners through here.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        /// <summary>
        /// Raised when a cell is clicked.
        /// </summary>
        [Category("Action"), Description("Raised when a cell is clicked.")]
        public event EventHandler<CellMouseEventArgs> CellClicked;

        protected virtual void OnCellClicked(CellMouseEventArgs e)
        {
            if (CellClicked != null)
                CellClicked(this, e);
        }

        /// <summary>
        /// Raised when a object is clicked.
        /// </summary>
        [Category("Action"), Description("Raised when a object is clicked.")]
        public event EventHandler<ObjectMouseEventArgs> ObjectClicked;

        protected virtual void OnObjectClicked(ObjectMouseEventArgs e)
        {
            if (ObjectClicked != null)
                ObjectClicked(this, e);
        }

        /// <summary>
        /// Raised when a column header is clicked.
        /// </summary>
        [Category("Action"), Description("Raised when a column header is clicked.")]
        public event EventHandler<ColumnMouseEventArgs> ColumnClicked;

        protected virtual void OnColumnClicked(ColumnMouseEventArgs e)
        {
            if (ColumnClicked != null)
                ColumnClicked(this, e);
        }

        /// <summary>
        /// Raised when a row header is clicked.
        /// </summary>
        [Category("Action"), Description("Raised when a row header is clicked.")]
        public event EventHandler<RowMouseEventArgs> RowClicked;

        protected virtual void OnRowClicked(RowMouseEventArgs e)
        {
            if (RowClicked != null)
                RowClicked(this, e);
        }

        /// <summary>
        /// Raised when an in-place edit operation is about to start, before the in-place editor is displayed.
        /// </summary>
        [Category("In-place Edit"), Description("Raised when an in-place edit operation is about to start, before the in-place editor is displayed.")]
        public event EventHandler<InplaceEditValidationEventArgs> InplaceEditStarting;

        protected virtual void OnInplaceEditStarting(InplaceEditValidationEventArgs e)
        {
            if (InplaceEditStarting != null)
                InplaceEditStarting(this, e);
        }

        /// <summary>
        /// Raised when an in-place edit operation has started, after the in-place editor is displayed.
        /// </summary>
        [Category("In-place Edit"), Description("Raised when an in-place edit operation has started, after the in-place editor is displayed.")]
        public event EventHandler<InplaceEditEventArgs> InplaceEditStarted;

        protected virtual void OnInplaceEditStarted(InplaceEditEventArgs e)
        {
            if (InplaceEditStarted != null)
                InplaceEditStarted(this, e);
        }

        /// <summary>
        /// Raised when an in-place edit operation is about to finish, before the in-place editor is closed.
        /// </summary>
        [Category("In-place Edit"), Description("Raised when an in-place edit operation is about to finish, before the in-place editor is closed.")]
        public event EventHandler<InplaceEditValidationEventArgs> InplaceEditEnding;

        protected virtual void OnInplaceEditEnding(InplaceEditValidationEventArgs e)
        {
            if (InplaceEditEnding != null)
                InplaceEditEnding(this, e);
        }

        /// <summary>
        /// Raised when an inplace-edit operation has finished.
        /// </summary>
        [Category("In-place Edit"), Description("Raised when an inplace-edit operation has finished.")]
        public event EventHandler<InplaceEditEventArgs> InplaceEditEnded;

        protected virtual void OnInplaceEditEnded(InplaceEditEventArgs e)
        {
            if (InplaceEditEnded != null)
                InplaceEditEnded(this, e);
        }

        /// <summary>
        /// Raised when the view needs to display another worksheet.
        /// </summary>
        [Description("Raised when the view needs to display another worksheet.")]
        internal event EventHandler<RequestWorksheetEventArgs> RequestWorksheet;

        internal virtual void OnRequestWorksheet(RequestWorksheetEventArgs e)
        {
            if (RequestWorksheet != null)
                RequestWorksheet(this, e);
        }

        /// <summary>
        /// Raised while the user is moving or resizing an interactive object.
        /// </summary>
        [Category("Objects"), Description("Raised while the user is moving or resizing an interactive object.")]
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectStartModifying;

        protected virtual void OnObjectStartModifying(ObjectInteractionValidationEventArgs e)
        {
            if (ObjectStartModifying != null)
                ObjectStartModifying(this, e);
        }

        /// <summary>
        /// Raised when the user starts modifying an interactive object.
        /// </summary>
        [Category("Objects"), Description("Raised when the user starts modifying an interactive object.")]
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectModifying;

        protected virtual void OnObjectModifying(ObjectInteractionValidationEventArgs e)
        {
            if (ObjectModifying != null)
                ObjectModifying(this, e);
        }

        /// <summary>
        /// Raised when the user completes the modification of an object.
        /// </summary>
        [Category("Objects"), Description("Raised when the user completes the modification of an object.")]
        public event EventHandler<ObjectInteractionEventArgs> ObjectModified;

        protected virtual void OnObjectModified(ObjectInteractionEventArgs e)
        {
            if (ObjectModified != null)
                ObjectModified(this, e);
        }

        /// <summary>
        /// Raised when the user cancels the modification of an object.
        /// </summary>
        [Category("Objects"), Description("Raised when the user cancels the modification of an object.")]
        public event EventHandler<ObjectInteractionEventArgs> ObjectModifyCancelled;

        protected virtual void OnObjectModifyCancelled(ObjectInteractionEventArgs e)
        {
            if (ObjectModifyCancelled != null)
                ObjectModifyCancelled(this, e);
        }

        /// <summary>
        /// Raised when the user is about to select an object.
        /// </summary>
        [Category("Objects"), Description("Raised when the user is about to select an object.")]
        public event EventHandler<ObjectInteractionValidationEventArgs> ObjectSelecting;

        protected virtual void OnObjectSelecting(ObjectInteractionValidationEventArgs e)
        {
            if (ObjectSelecting != null)
                ObjectSelecting(this, e);
        }

        /// <summary>
        /// Raised when an object is selected, either programmatically or interactively.
        /// </summary>
        [Category("Objects"), Description("Raised when an object is selected, either programmatically or interactively.")]
        public event EventHandler<ObjectEventArgs> ObjectSelected;

        protected virtual void OnObjectSelected(ObjectEventArgs e)
        {
            if (ObjectSelected != null)
                ObjectSelected(this, e);
        }

        /// <summary>
        /// Raised when an object is deselected, either programmatically or interactively.
        /// </summary>
        [Category("Objects"), Description("Raised when an object is deselected, either programmatically or interactively.")]
        public event EventHandler<ObjectEventArgs> ObjectDeselected;

        protected virtual void OnObjectDeselected(ObjectEventArgs e)
        {
            if (ObjectDeselected != null)
                ObjectDeselected(this, e);
        }

        /// <summary>
        /// Raised when an object is about to be deleted interactively.
        /// </summary>
        [Category("Objects"), Description("Raised when an object is about to be deleted interactively.")]
        public event EventHandler<ObjectValidationEventArgs> ObjectDeleting;

        protected virtual void OnObjectDeleting(ObjectValidationEventArgs e)
        {
            if (ObjectDeleting != null)
                ObjectDeleting(this, e);
        }

        /// <summary>
        /// Raised when an object is deleted interactively.
        /// </summary>
        [Category("Objects"), Description("Raised when an object is deleted interactively.")]
        public event EventHandler<ObjectEventArgs> ObjectDeleted;

        protected virtual void OnObjectDeleted(ObjectEventArgs e)
        {
            if (ObjectDeleted != null)
                ObjectDeleted(this, e);
        }

        /// <summary>
        /// Raised when a cell containing a hyperlink is clicked.
        /// </summary>
        [Category("Action"), Description("Raised when a cell containing a hyperlink is clicked.")]
        public event EventHandler<CellEventArgs> HyperlinkClicked;

        protected virtual void OnHyperlinkClicked(CellEventArgs e)
        {
            if (HyperlinkClicked != null)
                HyperlinkClicked(this, e);
        }

        /// <summary>
        /// Raised when a column outline level has been activated interactively.
        /// </summary>
        [Category("Outlines"), Description("Raised when a column outline level has been activated interactively.")]
        public event EventHandler<OutlineEventArgs> ColumnOutlineLevelToggled;

        protected virtual void OnColumnOutlineLevelToggled(OutlineEventArgs e)
        {
            if (ColumnOutlineLevelToggled != null)
                ColumnOutlineLevelToggled(this, e);
        }

        /// <summary>
        /// Raised when a row outline level has been activated interactively.
        /// </summary>
        [Category("Outlines"), Description("Raised when a row outline level has been activated interactively.")]
        public event EventHandler<OutlineEventArgs> RowOutlineLevelToggled;

        protected virtual void OnRowOutlineLevelToggled(OutlineEventArgs e)
        {
            if (RowOutlineLevelToggled != null)
                RowOutlineLevelToggled(this, e);
        }

        /// <summary>
        /// Raised when a column group has been expanded interactively.
        /// </summary>
        [Category("Outlines"), Description("Raised when a column group has been expanded interactively.")]
        public event EventHandler<ColumnEventArgs> ColumnGroupExpanded;

        protected virtual void OnColumnGroupExpanded(ColumnEventArgs e)
        {
            if (ColumnGroupExpanded != null)
                ColumnGroupExpanded(this, e);
        }

        /// <summary>
        /// Raised when a column group has been collapsed interactively.
        /// </summary>
        [Category("Outlines"), Description("Raised when a column group has been collapsed interactively.")]
        public event EventHandler<ColumnEventArgs> ColumnGroupCollapsed;

        protected virtual void OnColumnGroupCollapsed(ColumnEventArgs e)
        {
            if (ColumnGroupCollapsed != null)
                ColumnGroupCollapsed(this, e);
        }

        /// <summary>
        /// Raised when a row group has been expanded interactively.
        /// </summary>
        [Category("Outlines"), Description("Raised when a row group has been expanded interactively.")]
        public event EventHandler<RowEventArgs> RowGroupExpanded;

        protected virtual void OnRowGroupCollapsed(RowEventArgs e)
        {
            if (RowGroupCollapsed != null)
                RowGroupCollapsed(this, e);
        }

        /// <summary>
        /// Raised when a row group has been collapsed interactively.
        /// </summary>
        [Category("Outlines"), Description("Raised when a row group has been collapsed interactively.")]
        public event EventHandler<RowEventArgs> RowGroupCollapsed;

        protected virtual void OnRowGroupExpanded(RowEventArgs e)
        {
            if (RowGroupExpanded != null)
                RowGroupExpanded(this, e);
        }

        /// <summary>
        /// Raised to allow custom drawing of view columns.
        /// </summary>
        [Category("Custom drawing"), Description("Raised to allow custom drawing of view columns.")]
        public event EventHandler<DrawColumnEventArgs> DrawColumn;

        protected virtual void OnDrawColumn(DrawColumnEventArgs e)
        {
            if (DrawColumn != null)
                DrawColumn(this, e);
        }

        /// <summary>
        /// Raised to allow custom drawing of view rows.
        /// </summary>
        [Category("Custom drawing"), Description("Raised to allow custom drawing of view rows.")]
        public event EventHandler<DrawRowEventArgs> DrawRow;

        protected virtual void OnDrawRow(DrawRowEventArgs e)
        {
            if (DrawRow != null)
                DrawRow(this, e);
        }

        /// <summary>
        /// Raised when one or more columns are resized interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more columns are resized interactively.")]
        public event EventHandler<ColumnRangeEventArgs> ColumnsResized;

        protected virtual void OnColumnsResized(ColumnRangeEventArgs e)
        {
            if (ColumnsResized != null)
                ColumnsResized(this, e);
        }

        /// <summary>
        /// Raised when one or more rows are resized interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more rows are resized interactively.")]
        public event EventHandler<RowRangeEventArgs> RowsResized;

        protected virtual void OnRowsResized(RowRangeEventArgs e)
        {
            if (RowsResized != null)
                RowsResized(this, e);
        }

        /// <summary>
        /// Raised when one or more columns are moved interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more columns are moved interactively.")]
        public event EventHandler<ColumnRangeEventArgs> ColumnsMoved;

        protected virtual void OnColumnsMoved(ColumnRangeEventArgs e)
        {
            if (ColumnsMoved != null)
                ColumnsMoved(this, e);
        }

        /// <summary>
        /// Raised when one or more rows are moved interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more rows are moved interactively.")]
        public event EventHandler<RowRangeEventArgs> RowsMoved;

        protected virtual void OnRowsMoved(RowRangeEventArgs e)
        {
            if (RowsMoved != null)
                RowsMoved(this, e);
        }

        /// <summary>
        /// Raised when one or more columns are being moved interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more columns are being moved interactively.")]
        public event EventHandler<ColumnRangeMovingEventArgs> ColumnsMoving;

        protected virtual void OnColumnsMoving(ColumnRangeMovingEventArgs e)
        {
            if (ColumnsMoving != null)
                ColumnsMoving(this, e);
        }

        /// <summary>
        /// Raised when one or more rows are being moved interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more rows are being moved interactively.")]
        public event EventHandler<RowRangeMovingEventArgs> RowsMoving;

        protected virtual void OnRowsMoving(RowRangeMovingEventArgs e)
        {
            if (RowsMoving != null)
                RowsMoving(this, e);
        }

        /// <summary>
        /// Raised when one or more columns are being resized interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more columns are being resized interactively.")]
        public event EventHandler<ColumnRangeResizingEventArgs> ColumnsResizing;

        protected virtual void OnColumnsResizing(ColumnRangeResizingEventArgs e)
        {
            if (ColumnsResizing != null)
                ColumnsResizing(this, e);
        }

        /// <summary>
        /// Raised when one or more rows are being resized interactively.
        /// </summary>
        [Category("Action"), Description("Raised when one or more rows are being resized interactively.")]
        public event EventHandler<RowRangeResizingEventArgs> RowsResizing;

        protected virtual void OnRowsResizing(RowRangeResizingEventArgs e)
        {
            if (RowsResizing != null)
                RowsResizing(this, e);
        }

        #endregion
        
        #region Other code
        
        /// <summary>
        /// The background color of the view.
        /// </summary>
        [
            Category("Appearance"),
            Description("The background color of the view.")
        ]
        public new Color BackColor
        {
            // The new property hides UserControl.BackColor. Only the grid view's color is read and
            // written; the control's own background stays as it is.
            get
            {
                return _gridView.BackColor;
            }
            set
            {
                _gridView.BackColor = value;
            }
        }

        /// <summary>
        /// The designer's ShouldSerialize/Reset pair for BackColor is also forwarded to the grid
        /// view.
        /// </summary>
        internal bool ShouldSerializeBackColor()
        {
            return _gridView.ShouldSerializeBackColor();
        }

        internal void ResetBackColor()
        {
            _gridView.ResetBackColor();
        }
        
        /// <summary>
        /// The worksheet to display.
        /// </summary>
        [
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public Worksheet Worksheet
        {
            get
            {
                return m_worksheet;
            }
            set
            {
                // The reference check keeps handlers from being added twice when the same
                // worksheet is assigned again.
                if (m_worksheet != value)
                {
                    if (m_worksheet != null)
                    {
                        // The old worksheet's handlers are removed first. Otherwise it would keep
                        // calling into this view, and its events would keep the view reachable.
                        m_worksheet.PropertyValueChanged -= new EventHandler<PropertyEventArgs>(WorksheetPropertyChanged);
                        m_worksheet.ColumnChanged -= new EventHandler<ColumnChangedEventArgs>(WorksheetColumnChanged);
                        m_worksheet.RowChanged -= new EventHandler<RowChangedEventArgs>(WorksheetRowChanged);
                        m_worksheet.CellChanged -= new EventHandler<CellChangedEventArgs>(WorksheetCellChanged);
                        m_worksheet.CellsCleared -= new EventHandler(WorksheetCellsCleared);
                        m_worksheet.InitializationCompleted -= new EventHandler(WorksheetInitializationCompleted);
                    }

                    // m_worksheet must be assigned before AdjustScrollBars runs, because
                    // HScrollCount and VScrollCount read it.
                    m_worksheet = value;
                    _gridView.Worksheet = m_worksheet;

                    if (m_worksheet != null)
                    {
                        _gridView.Locale = m_worksheet.Locale;
                        m_worksheet.PropertyValueChanged += new EventHandler<PropertyEventArgs>(WorksheetPropertyChanged);
                        m_worksheet.ColumnChanged += new EventHandler<ColumnChangedEventArgs>(WorksheetColumnChanged);
                        m_worksheet.RowChanged += new EventHandler<RowChangedEventArgs>(WorksheetRowChanged);
                        m_worksheet.CellChanged += new EventHandler<CellChangedEventArgs>(WorksheetCellChanged);
                        m_worksheet.CellsCleared += new EventHandler(WorksheetCellsCleared);
                        m_worksheet.InitializationCompleted += new EventHandler(WorksheetInitializationCompleted);
                    }
                    else
                    {
                        // With no worksheet the locale is cleared, and both bars end up disabled
                        // because the scroll counts are 0.
                        _gridView.Locale = null;
                    }

                    AdjustScrollBars();
                    _gridView.Invalidate();
                }
            }
        }

        /// <summary>
        /// The value of the horizontal scrollbar.
        /// </summary>
        [
            Category("Layout"),
            Description("The value of the horizontal scrollbar."),
            DefaultValue(0)
        ]
        public int ScrollX
        {
            get
            {
                return _hScrollBar.Value;
            }
            set
            {
                // Equal values return early. Otherwise the bar is moved first and the grid second.
                // If the grid view then raises ScrollXChanged, SetHScroll runs again with the
                // value already in place.
                if (_hScrollBar.Value == value)
                    return;

                SetHScroll(value);
                _gridView.ScrollX = value;
            }
        }

        /// <summary>
        /// The value of the vertical scrollbar.
        /// </summary>
        [
            Category("Layout"),
            Description("The value of the vertical scrollbar."),
            DefaultValue(0)
        ]
        public int ScrollY
        {
            get
            {
                return _vScrollBar.Value;
            }
            set
            {
                // Same order as ScrollX: bar first, then the grid view.
                if (_vScrollBar.Value == value)
                    return;

                SetVScroll(value);
                _gridView.ScrollY = value;
            }
        }

        /// <summary>
        /// The current active cell of the view.
        /// There can be only one active cell.
        /// </summary>
        [
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public Cell ActiveCell
        {
            get
            {
                // The getter reads EffectiveActiveCell, whereas the setter and its equality test
                // use ActiveCell.
                return _gridView.EffectiveActiveCell;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                // Only cells whose Worksheet is the attached worksheet, by reference, are
                // accepted.
                if (value.Worksheet != m_worksheet)
                    throw new InvalidOperationException(Strings.CellDoesNotBelongToTheWorksheet);

                if (_gridView.ActiveCell == value)
                    return;

                _gridView.ActiveCell = value;
            }
        }

        /// <summary>
        /// ActiveCell is never written to designer code.
        /// </summary>
        private bool ShouldSerializeActiveCell()
        {
            return false;
        }

        /// <summary>
        /// Determines whether to display the active cell.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(true),
            Description("Specifies whether to display the active cell.")
        ]
        public bool ShowActiveCell
        {
            get
            {
                return _gridView.ShowActiveCell;
            }
            set
            {
                _gridView.ShowActiveCell = value;
            }
        }

        /// <summary>
        /// Determines whether to display the range affected by the autofilter.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(true),
            Description("Specifies whether to display the range affected by the autofilter.")
        ]
        public bool ShowAutoFilterRange
        {
            get
            {
                return _gridView.ShowAutoFilterRange;
            }
            set
            {
                _gridView.ShowAutoFilterRange = value;
            }
        }

        /// <summary>
        /// The current cell selection of the view.
        /// </summary>
        [
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public Selection Selection
        {
            get
            {
                return _gridView.Selection;
            }
        }

        /// <summary>
        /// Determines whether to display the cell selection.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(true),
            Description("Specifies whether to display the cell selection.")
        ]
        public bool ShowSelection
        {
            get
            {
                return _gridView.ShowSelection;
            }
            set
            {
                _gridView.ShowSelection = value;
            }
        }

        /// <summary>
        /// Determines whether to display the grid lines.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(true),
            Description("Specifies whether to display the grid lines.")
        ]
        public bool ShowGridLines
        {
            get
            {
                return _gridView.DrawGridLines;
            }
            set
            {
                _gridView.DrawGridLines = value;
            }
        }

        /// <summary>
        /// Determines whether to draw the default grid lines for cells with set background.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(false),
            Description("Specifies whether to draw the default grid lines for cells with set background.")
        ]
        public bool DrawFilledCellBorders
        {
            get
            {
                return _gridView.DrawFilledCellBorders;
            }
            set
            {
                _gridView.DrawFilledCellBorders = value;
            }
        }

        /// <summary>
        /// Determines whether to display the auto-fill handle at the bottom-right side
        /// of the selection.
        /// </summary>
        [
            Category("Behavior"),
            DefaultValue(true),
            Description("Specifies whether to display the auto-fill handle at the bottom-right side of the selection.")
        ]
        public bool AllowAutoFill
        {
            get
            {
                return _gridView.AllowAutoFill;
            }
            set
            {
                _gridView.AllowAutoFill = value;
            }
        }

        /// <summary>
        /// Determines whether the auto-fill tool should only copy values,
        /// or extrapolate new values from the previous selection.
        /// </summary>
        [
            Category("Behavior"),
            DefaultValue(false),
            Description("Specifies whether the auto-fill tool should only copy values, instead of extrapolating new values from the selection.")
        ]
        public bool AutoFillCopyOnly
        {
            get
            {
                return _gridView.AutoFillCopyOnly;
            }
            set
            {
                _gridView.AutoFillCopyOnly = value;
            }
        }

        /// <summary>
        /// Determines whether the user can interactively move the worksheet headers,
        /// si by selecting the entire olumn or row and dragging.
        /// </summary>
        [
            Category("Behavior"),
            DefaultValue(true),
            Description("Specifies whether the user can interactively move the worksheet headers, by selecting the entire olumn or row and dragging.")
        ]
        public bool AllowMoveHeaders
        {
            get
            {
                return _gridView.AllowMoveHeaders;
            }
            set
            {
                _gridView.AllowMoveHeaders = value;
            }
        }

        /// <summary>
        /// Determines whether the user can interactively move cells around the worksheet, by
        /// pressing the left mouse button near the edge of the currently selected cells and dragging.
        /// </summary>
        [
            Category("Behavior"),
            DefaultValue(true),
            Description("Specifies whether the user can interactively move cells around the worksheet, by pressing the left mouse button near the edge of the currently selected cells and dragging.")
        ]
        public bool AllowMoveCells
        {
            get
            {
                return _gridView.AllowMoveCells;
            }
            set
            {
                _gridView.AllowMoveCells = value;
            }
        }

        /// <summary>
        /// Determines whether to display tooltips when scrolling with the thumb.
        /// </summary>
        [
            Category("Behavior"),
            DefaultValue(true),
            Description("Specifies whether to display tooltips when scrolling with the thumb.")
        ]
        public bool ShowScrollToolTips
        {
            get
            {
                return _showScrollToolTips;
            }
            set
            {
                if (_showScrollToolTips == value)
                    return;

                _showScrollToolTips = value;
                // The scroll handlers call Show and Hide without checking this flag. Suppressing
                // the tips rests on ToolTip.Active.
                _toolTip.Active = _showScrollToolTips;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowScrollToolTips)));
            }
        }

        /// <summary>
        /// Specifies the format of the tooltip that is shown when
        /// the view is scrolled horizontally.
        /// </summary>
        [
            Category("Behavior"),
            DefaultValue("Column: {0}"),
            Description("The format of the tooltip that is displayed when the view is scrolled horizontally.")
        ]
        public string HScrollToolTipFormat
        {
            get
            {
                return _hScrollToolTipFormat;
            }
            set
            {
                // The format goes to string.Format with one argument on every thumb-track step. A
                // placeholder other than {0} therefore throws FormatException at that point, not
                // here.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                if (_hScrollToolTipFormat == value)
                    return;

                // Takes effect on the next thumb drag; no PropertyChanged is raised for it.
                _hScrollToolTipFormat = value;
            }
        }

        /// <summary>
        /// Specifies the format of the tooltip that is shown when
        /// the view is scrolled vertically.
        /// </summary>
        [
            Category("Behavior"),
            DefaultValue("Row: {0}"),
            Description("The format of the tooltip that is displayed when the view is scrolled vertically.")
        ]
        public string VScrollToolTipFormat
        {
            get
            {
                return _vScrollToolTipFormat;
            }
            set
            {
                // Same rules as HScrollToolTipFormat; the argument is the one-based row number.
                if (value == null)
                    throw new ArgumentNullException(nameof(value));

                if (_vScrollToolTipFormat == value)
                    return;

                _vScrollToolTipFormat = value;
            }
        }

        /// <summary>
        /// Determines whether to display tooltips when the user resizes
        /// row or column headers.
        /// </summary>
        [
            Category("Behavior"),
            Description("Specifies whether to display tooltips when the user resizes row or column headers."),
            DefaultValue(true)
        ]
        public bool ShowResizeHeaderToolTips
        {
            get
            {
                return _gridView.ShowResizeHeaderToolTips;
            }
            set
            {
                _gridView.ShowResizeHeaderToolTips = value;
            }
        }

        /// <summary>
        /// Specifies the format of the tooltip that is shown when
        /// a column is resized interactively.
        /// </summary>
        [
            Category("Behavior"),
            Description("The format of the tooltip that is displayed when a column is resized interactively."),
            DefaultValue("Width: {0}")
        ]
        public string ResizeColumnToolTipFormat
        {
            get
            {
                return _gridView.ResizeColumnToolTipFormat;
            }
            set
            {
                _gridView.ResizeColumnToolTipFormat = value;
            }
        }

        /// <summary>
        /// Specifies the format of the tooltip that is shown when
        /// a row is resized interactively.
        /// </summary>
        [
            Category("Behavior"),
            Description("The format of the tooltip that is displayed when a row is resized interactively."),
            DefaultValue("Height: {0}")
        ]
        public string ResizeRowToolTipFormat
        {
            get
            {
                return _gridView.ResizeRowToolTipFormat;
            }
            set
            {
                _gridView.ResizeRowToolTipFormat = value;
            }
        }

        /// <summary>
        /// Determines whether to display the row and column headers.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(true),
            Description("Specifies whether to display the row and column headers.")
        ]
        public bool ShowHeaders
        {
            get
            {
                return _gridView.ShowHeaders;
            }
            set
            {
                _gridView.ShowHeaders = value;
            }
        }

        /// <summary>
        /// Determines whether to display indicators for hidden row and column headers.
        /// </summary>
        [
            Category("Appearance"),
            DefaultValue(true),
            Description("Specifies whether to display indicators for hidden row and column headers.")
        ]
        public bool ShowHiddenHeaderIndicators
        {
            get
            {
                return _gridView.ShowHiddenHeaderIndicators;
            }
            set
            {
                _gridView.ShowHiddenHeaderIndicators = value;
            }
        }

        /// <summary>
        /// Gets whether the user can resize rows and columns by dragging cell borders.
        /// </summary>
        [
            Category("Behavior"),
            Description("Specifies whether users can resize rows and columns by dragging cell borders."),
            DefaultValue(false)
        ]
        public bool AllowResizeCells
        {
            get
            {
                return _gridView.AllowResizeCells;
            }
            set
            {
                _gridView.AllowResizeCells = value;
            }
        }

        /// <summary>
        /// The width of the row header.
        /// </summary>
        [
            Category("Appearance"),
            Description("Specifies the width of the row header."),
            TypeConverter(typeof(MeasureConverter))
        ]
        public Measure RowHeaderWidth
        {
            get
            {
                return _rowHeaderWidth;
            }
            set
            {
                _rowHeaderWidth = value;
                // A null width becomes 0 px in the grid view, while the getter still returns null.
                // The Measure is kept as given, so its unit is preserved. The pixel value is
                // computed once, here.
                _gridView.RowHeaderWidth = _rowHeaderWidth != null ?
                    _gridView.GetPixels(_rowHeaderWidth) : 0;
            }
        }

        private bool ShouldSerializeRowHeaderWidth()
        {
            // The designer writes RowHeaderWidth only when it differs from the default pixel
            // measure, which is the value ResetRowHeaderWidth restores.
            return !object.Equals(RowHeaderWidth, Measure.Pixel(Constants.DefaultRowHeaderWidth));
        }

        private void ResetRowHeaderWidth()
        {
            RowHeaderWidth = Measure.Pixel(Constants.DefaultRowHeaderWidth);
        }

        /// <summary>
        /// The height of the column header.
        /// </summary>
        [
            Category("Appearance"),
            Description("Specifies the height of the column header.")
        ]
        public Measure ColumnHeaderHeight
        {
            get
            {
                return _columnHeaderHeight;
            }
            set
            {
                _columnHeaderHeight = value;
                // Unlike RowHeaderWidth, the measure goes to GetPixels without a null test.
                _gridView.ColumnHeaderHeight = _gridView.GetPixels(_columnHeaderHeight);
            }
        }

        private bool ShouldSerializeColumnHeaderHeight()
        {
            // Same pairing as RowHeaderWidth, using the default column header height.
            return !object.Equals(ColumnHeaderHeight, Measure.Pixel(Constants.DefaultColumnHeaderHeight));
        }

        private void ResetColumnHeaderHeight()
        {
            ColumnHeaderHeight = Measure.Pixel(Constants.DefaultColumnHeaderHeight);
        }

        /// <summary>
        /// Gets or sets whether to display the horizontal scroll bar.
        /// </summary>
        [
            Category("Layout"),
            Description("Specifies whether to display the horizontal scroll bar."),
            DefaultValue(true)
        ]
        public bool ShowHorizontalScrollBar
        {
            get
            {
                return _showHorizontalScrollBar;
            }
            set
            {
                if (_showHorizontalScrollBar == value)
                    return;

                _showHorizontalScrollBar = value;
                // The bars are laid out by hand. Showing or hiding the horizontal bar takes its
                // height from, or gives it to, both the grid view and the vertical bar. Example:
                // in the 300 × 300 layout, hiding it makes the grid 283 + 17 = 300 px high. The
                // equality guard above keeps repeated sets from shifting sizes twice.
                _hScrollBar.Visible = value;
                
                // Adjust layout when the value changes
                if (_showHorizontalScrollBar)
                {
                    _gridView.Height -= _hScrollBar.Height;
                    _vScrollBar.Height -= _hScrollBar.Height;
                }
                else
                {
                    _gridView.Height +=  _hScrollBar.Height;
                    _vScrollBar.Height += _hScrollBar.Height;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to display the vertical scroll bar.
        /// </summary>
        [
            Category("Layout"),
            Description("Specifies whether to display the vertical scroll bar."),
            DefaultValue(true)
        ]
        public bool ShowVerticalScrollBar
        {
            get
            {
                return _showVerticalScrollBar;
            }
            set
            {
                if (_showVerticalScrollBar == value)
                    return;

                _showVerticalScrollBar = value;
                // Same rule as ShowHorizontalScrollBar, using the vertical bar's width: hiding it
                // widens the grid view and the horizontal bar by that width.
                _vScrollBar.Visible = value;

                // Adjust layout when the value changes
                if (_showVerticalScrollBar)
                {
                    _gridView.Width -= _vScrollBar.Width;
                    _hScrollBar.Width -= _vScrollBar.Width;
                }
                else
                {
                    _gridView.Width += _vScrollBar.Width;
                    _hScrollBar.Width += _vScrollBar.Width;
                }
            }
        }

        /// <summary>
        /// Indicates whether an inplace edit operation is currently in progress.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEditing
        {
            get
            {
                return _gridView.IsEditing;
            }
        }

        /// <summary>
        /// The cursor that is displayed when the mouse pointer is over empty document area.
        /// </summary>
        [Category("Mouse cursors"), Description("Cursor displayed when the mouse pointer is over empty document area.")]
        public Cursor PointerCursor
        {
            get
            {
                return _gridView.PointerCursor;
            }
            set
            {
                _gridView.PointerCursor = value;
            }
        }

        private bool ShouldSerializePointerCursor()
        {
            // The designer writes PointerCursor only when it differs from Cursors.Arrow, the value
            // ResetPointerCursor restores. Each cursor property below follows the same pairing
            // with its own default.
            return PointerCursor != Cursors.Arrow;
        }

        private void ResetPointerCursor()
        {
            PointerCursor = Cursors.Arrow;
        }

        /// <summary>
        /// The cursor that indicates that an insertion is disallowed.
        /// </summary>
        [Category("Mouse cursors"), Description("Cursor displayed when an object cannot be created.")]
        public Cursor DisallowCursor
        {
            get
            {
                return _gridView.DisallowCursor;
            }
            set
            {
                _gridView.DisallowCursor = value;
            }
        }

        private bool ShouldSerializeDisallowCursor()
        {
            return DisallowCursor != Cursors.No;
        }

        private void ResetDisallowCursor()
        {
            DisallowCursor = Cursors.No;
        }

        /// <summary>
        /// The cursor displayed when an object can be modified.
        /// </summary>
        [Category("Mouse cursors"), Description("Cursor displayed when an object can be modified.")]
        public Cursor MoveCursor
        {
            get
            {
                return _gridView.MoveCursor;
            }
            set
            {
                _gridView.MoveCursor = value;
            }
        }

        private bool ShouldSerializeMoveCursor()
        {
            return MoveCursor != Cursors.SizeAll;
        }

        private void ResetMoveCursor()
        {
            MoveCursor = Cursors.SizeAll;
        }

        /// <summary>
        /// The cursor that indicates that an object would be resized horizontally.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that an object would be resized horizontally.")]
        public Cursor HorizontalResizeCursor
        {
            get
            {
                return _gridView.HorizontalResizeCursor;
            }
            set
            {
                _gridView.HorizontalResizeCursor = value;
            }
        }

        private bool ShouldSerializeHorizontalResizeCursor()
        {
            return HorizontalResizeCursor != Cursors.SizeWE;
        }

        private void ResetHorizontalResizeCursor()
        {
            HorizontalResizeCursor = Cursors.SizeWE;
        }

        /// <summary>
        /// The cursor that indicates that an object would be resized vertically.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that an object would be resized vertically.")]
        public Cursor VerticalResizeCursor
        {
            get
            {
                return _gridView.VerticalResizeCursor;
            }
            set
            {
                _gridView.VerticalResizeCursor = value;
            }
        }

        private bool ShouldSerializeVerticalResizeCursor()
        {
            return VerticalResizeCursor != Cursors.SizeNS;
        }

        private void ResetVerticalResizeCursor()
        {
            VerticalResizeCursor = Cursors.SizeNS;
        }

        /// <summary>
        /// The cursor that indicates that a row would be resized.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that a row would be resized.")]
        public Cursor HorizontalSplitCursor
        {
            get
            {
                return _gridView.HorizontalSplitCursor;
            }
            set
            {
                _gridView.HorizontalSplitCursor = value;
            }
        }

        private bool ShouldSerializeHorizontalSplitCursor()
        {
            return HorizontalSplitCursor != Cursors.HSplit;
        }

        private void ResetHorizontalSplitCursor()
        {
            HorizontalSplitCursor = Cursors.HSplit;
        }

        /// <summary>
        /// The cursor that indicates that a column would be resized.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that a column would be resized.")]
        public Cursor VerticalSplitCursor
        {
            get
            {
                return _gridView.VerticalSplitCursor;
            }
            set
            {
                _gridView.VerticalSplitCursor = value;
            }
        }

        private bool ShouldSerializeVerticalSplitCursor()
        {
            return VerticalSplitCursor != Cursors.VSplit;
        }

        private void ResetVerticalSplitCursor()
        {
            VerticalSplitCursor = Cursors.VSplit;
        }

        /// <summary>
        /// The cursor that indicates that an object would be resized in both directions.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that an object would be resized in both directions.")]
        public Cursor DiagonalResizeCursor
        {
            get
            {
                return _gridView.DiagonalResizeCursor;
            }
            set
            {
                _gridView.DiagonalResizeCursor = value;
            }
        }

        private bool ShouldSerializeDiagonalResizeCursor()
        {
            return DiagonalResizeCursor != Cursors.SizeNWSE;
        }

        private void ResetDiagonalResizeCursor()
        {
            DiagonalResizeCursor = Cursors.SizeNWSE;
        }

        /// <summary>
        /// The cursor that indicates that an object would be resized in both directions.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that an object would be resized in both directions.")]
        public Cursor CounterDiagonalResizeCursor
        {
            get
            {
                return _gridView.CounterDiagonalResizeCursor;
            }
            set
            {
                _gridView.CounterDiagonalResizeCursor = value;
            }
        }

        private bool ShouldSerializeCounterDiagonalResizeCursor()
        {
            return CounterDiagonalResizeCursor != Cursors.SizeNESW;
        }

        private void ResetCounterDiagonalResizeCursor()
        {
            CounterDiagonalResizeCursor = Cursors.SizeNESW;
        }

        /// <summary>
        /// Indicates that the mouse is over the auto fill handle.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that the mouse is over the auto fill handle.")]
        public Cursor AutoFillCursor
        {
            get
            {
                return _gridView.AutoFillCursor;
            }
            set
            {
                _gridView.AutoFillCursor = value;
            }
        }

        private bool ShouldSerializeAutoFillCursor()
        {
            return AutoFillCursor != Cursors.Cross;
        }

        private void ResetAutoFillCursor()
        {
            AutoFillCursor = Cursors.Cross;
        }

        /// <summary>
        /// Indicates that the mouse is over a hyperlink.
        /// </summary>
        [Category("Mouse cursors"), Description("Indicates that the mouse is over a hyperlink.")]
        public Cursor HyperlinkCursor
        {
            get
            {
                return _gridView.HyperlinkCursor;
            }
            set
            {
                _gridView.HyperlinkCursor = value;
            }
        }

        private bool ShouldSerializeHyperlinkCursor()
        {
            return HyperlinkCursor != Cursors.Hand;
        }

        private void ResetHyperlinkCursor()
        {
            HyperlinkCursor = Cursors.Hand;
        }

        /// <summary>
        /// The license key of the control.
        /// </summary>
        [Description("The license key of the control."), DefaultValue("")]
        public string LicenseKey
        {
            get
            {
                return m_licenseKey;
            }
            set
            {
                if (m_licenseKey == value)
                    return;
                
                m_licenseKey = value;
                // Each new key is passed to LicenseManager.AddLicense; assigning the same value
                // again is ignored by the guard above.
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Null while nothing is shown. HScrollCount and VScrollCount test for null, and the range
        /// code reads the worksheet only after they return a positive count.
        /// </summary>
        private Worksheet m_worksheet;
        private ToolTip _toolTip;
        private bool _showScrollToolTips;
        private string _hScrollToolTipFormat;
        private string _vScrollToolTipFormat;
        private bool _showHorizontalScrollBar;
        private bool _showVerticalScrollBar;
        private Measure _rowHeaderWidth;
        private Measure _columnHeaderHeight;
        private string m_licenseKey;

        private IContainer components;
        private VScrollBar _vScrollBar;
        private HScrollBar _hScrollBar;
        private GridView _gridView;

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Fixed pixel layout for a 300 × 300 control: a 283 × 283 grid view at the origin, a 17 px
        /// wide vertical bar at x 283 and a 17 px high horizontal bar at y 283. The anchors keep
        /// the bars on the right and bottom edges while the grid stretches. With AutoScaleMode.None
        /// these sizes are not rescaled for font or DPI. ShowHorizontalScrollBar and
        /// ShowVerticalScrollBar assume this layout with both bars visible.
        /// </summary>
        private void InitializeComponent()
        {
            _vScrollBar = new VScrollBar();
            _hScrollBar = new HScrollBar();
            _gridView = new GridView();
            SuspendLayout();
            // 
            // _vScrollBar
            // 
            _vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            _vScrollBar.Location = new Point(283, 0);
            _vScrollBar.Name = "_vScrollBar";
            _vScrollBar.Size = new Size(17, 283);
            _vScrollBar.TabIndex = 0;
            _vScrollBar.Scroll += new ScrollEventHandler(_vScrollBar_Scroll);
            // 
            // _hScrollBar
            // 
            _hScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _hScrollBar.Location = new Point(0, 283);
            _hScrollBar.Name = "_hScrollBar";
            _hScrollBar.Size = new Size(283, 17);
            _hScrollBar.TabIndex = 1;
            _hScrollBar.Scroll += new ScrollEventHandler(_hScrollBar_Scroll);
            // 
            // _gridView
            // 
            _gridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _gridView.HorizontalSplitCursor = Cursors.HSplit;
            _gridView.Location = new Point(0, 0);
            _gridView.Name = "_gridView";
            _gridView.Size = new Size(283, 283);
            _gridView.TabIndex = 2;
            _gridView.VerticalSplitCursor = Cursors.VSplit;
            _gridView.ScrollXChanged += new EventHandler(_gridView_ScrollXChanged);
            _gridView.RowClicked += new EventHandler<IndexMouseEventArgs>(_gridView_RowClicked);
            _gridView.ObjectClicked += new EventHandler<GenericMouseEventArgs<InteractiveObject>>(_gridView_ObjectClicked);
            _gridView.CellClicked += new EventHandler<GenericMouseEventArgs<Cell>>(_gridView_CellClicked);
            _gridView.ColumnClicked += new EventHandler<IndexMouseEventArgs>(_gridView_ColumnClicked);
            _gridView.ActiveCellChanged += new EventHandler(_gridView_ActiveCellChanged);
            _gridView.ScrollYChanged += new EventHandler(_gridView_ScrollYChanged);
            _gridView.CellSelectionChanged += new EventHandler(_gridView_CellSelectionChanged);
            _gridView.InplaceEditStarting += new EventHandler<InplaceEditValidationEventArgs>(_gridView_InplaceEditStarting);
            _gridView.InplaceEditStarted += new EventHandler<InplaceEditEventArgs>(_gridView_InplaceEditStarted);
            _gridView.InplaceEditEnding += new EventHandler<InplaceEditValidationEventArgs>(_gridView_InplaceEditEnding);
            _gridView.InplaceEditEnded += new EventHandler<InplaceEditEventArgs>(_gridView_InplaceEditEnded);
            _gridView.RequestWorksheet += new EventHandler<RequestWorksheetEventArgs>(_gridView_RequestWorksheet);
            _gridView.ObjectStartModifying += new EventHandler<ObjectInteractionValidationEventArgs>(_gridView_ObjectStartModifying);
            _gridView.ObjectModifying += new EventHandler<ObjectInteractionValidationEventArgs>(_gridView_ObjectModifying);
            _gridView.ObjectModified += new EventHandler<ObjectInteractionEventArgs>(_gridView_ObjectModified);
            _gridView.ObjectModifyCancelled += new EventHandler<ObjectInteractionEventArgs>(_gridView_ObjectModifyCancelled);
            _gridView.ObjectSelecting += new EventHandler<ObjectInteractionValidationEventArgs>(_gridView_ObjectSelecting);
            _gridView.ObjectSelected += new EventHandler<ObjectEventArgs>(_gridView_ObjectSelected);
            _gridView.ObjectDeselected += new EventHandler<ObjectEventArgs>(_gridView_ObjectDeselected);
            _gridView.ObjectDeleting += new EventHandler<ObjectValidationEventArgs>(_gridView_ObjectDeleting);
            _gridView.ObjectDeleted += new EventHandler<ObjectEventArgs>(_gridView_ObjectDeleted);
            _gridView.HyperlinkClicked += new EventHandler<CellEventArgs>(_gridView_HyperlinkClicked);
            _gridView.ColumnOutlineLevelToggled += new EventHandler<OutlineEventArgs>(_gridView_ColumnOutlineLevelToggled);
            _gridView.RowOutlineLevelToggled += new EventHandler<OutlineEventArgs>(_gridView_RowOutlineLevelToggled);
            _gridView.ColumnGroupCollapsed += new EventHandler<ColumnEventArgs>(_gridView_ColumnGroupCollapsed);
            _gridView.ColumnGroupExpanded += new EventHandler<ColumnEventArgs>(_gridView_ColumnGroupExpanded);
            _gridView.RowGroupCollapsed += new EventHandler<RowEventArgs>(_gridView_RowGroupCollapsed);
            _gridView.RowGroupExpanded += new EventHandler<RowEventArgs>(_gridView_RowGroupExpanded);
            _gridView.DrawColumn += new EventHandler<DrawColumnEventArgs>(_gridView_DrawColumn);
            _gridView.DrawRow += new EventHandler<DrawRowEventArgs>(_gridView_DrawRow);
            _gridView.ColumnsResized += new EventHandler<ColumnRangeEventArgs>(_gridView_ColumnsResized);
            _gridView.RowsResized += new EventHandler<RowRangeEventArgs>(_gridView_RowsResized);
            _gridView.ColumnsMoved += new EventHandler<ColumnRangeEventArgs>(_gridView_ColumnsMoved);
            _gridView.RowsMoved += new EventHandler<RowRangeEventArgs>(_gridView_RowsMoved);
            _gridView.ColumnsMoving += new EventHandler<ColumnRangeMovingEventArgs>(_gridView_ColumnsMoving);
            _gridView.RowsMoving += new EventHandler<RowRangeMovingEventArgs>(_gridView_RowsMoving);
            _gridView.ColumnsResizing += new EventHandler<ColumnRangeResizingEventArgs>(_gridView_ColumnsResizing);
            _gridView.RowsResizing += new EventHandler<RowRangeResizingEventArgs>(_gridView_RowsResizing);
            // 
            // WorksheetView
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(_hScrollBar);
            Controls.Add(_gridView);
            Controls.Add(_vScrollBar);
            Name = "WorksheetView";
            Size = new Size(300, 300);
            ResumeLayout(false);
        }

        #endregion
    }
}
