using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a selection within a spreadsheet. Allows for selecting cells
	/// as well as interactive objects such as comments.
	/// </summary>
	public class Selection
	{
		/// <summary>
		/// Occurs when the selection is changed.
		/// </summary>
		internal event EventHandler<SelectionChangedEventArgs> Changed;

		/// <summary>
		/// Occurs when selection is being updated, for example when the user moves the mouse while dragging the selection.
		/// </summary>
		internal event EventHandler<SelectionUpdatingEventArgs> Updating;

		/// <summary>
		/// _ranges holds committed ranges and _active is an index into it. _updated is the
		/// tentative range during a drag and is null otherwise. It joins _ranges only in
		/// EndSelection.
		/// </summary>
		private GridView _view;
		private List<CellRef> _ranges;
		private int _active;
		private List<InteractiveObject> _objects;
		private CellRef _updated;

		internal Selection(GridView view)
		{
			_view = view;
			_ranges = new List<CellRef>();
			_objects = new List<InteractiveObject>();
		}

		#region Helper methods

		private void OnChanged(SelectionChangedEventArgs args)
		{
			if (Changed != null)
				Changed(this, args);
		}

		private void OnChanged()
		{
			OnChanged(new SelectionChangedEventArgs());
		}

		private void OnChanged(bool resetContent, bool notifyUser)
		{
			OnChanged(new SelectionChangedEventArgs(resetContent, notifyUser));
		}

		private void OnUpdating(SelectionUpdatingEventArgs args)
		{
			if (Updating != null)
				Updating(this, args);
		}

		/// <summary>
		/// Handlers may replace args.Range. The returned range is the one kept as the tentative
		/// selection.
		/// </summary>
		private CellRef OnUpdating(CellRef rangeUnderCursor)
		{
			var args = new SelectionUpdatingEventArgs
				{
					Range = rangeUnderCursor
				};

			OnUpdating(args);

			return args.Range;
		}
		#endregion

		#region Selection

		/// <summary>
		/// Sets the selection to a single cell.
		/// </summary>
		/// <param name="column">The 0-based column containing the cell to select.</param>
		/// <param name="row">The 0-based row containing the cell to select.</param>
		public void Set(int column, int row)
		{
			Set(column, row, column, row);
		}

		/// <summary>
		/// Sets the selection to the specified range of cells.
		/// </summary>
		/// <param name="cellRange">A CellRange object identifying the range.</param>
		public void Set(CellRange cellRange)
		{
			CellRef r = cellRange.CellRef;
			Set(r.Left, r.Top, r.Right, r.Bottom);
		}

		/// <summary>
		/// Sets the selection to a range of cells.
		/// </summary>
		/// <param name="column1">The 0-based index of the first column in the range.</param>
		/// <param name="row1">The 0-based index of the first row in the range.</param>
		/// <param name="column2">The 0-based index of the second column in the range.</param>
		/// <param name="row2">The 0-based index of the second row in the range.</param>
		public void Set(int column1, int row1, int column2, int row2)
		{
			SetInternal(column1, row1, column2, row2);
		}

        private void SetInternal(int column1, int row1, int column2, int row2)
        {
            // Without a worksheet the call does nothing and raises no event.
            if (Ws == null)
                return;

            // Replaces the whole selection. An invalid range falls back to the active cell. If
            // there is none, the list stays empty, but Changed is still raised.
            _ranges.Clear();
            CellRef newRange = CellRef.MakeAbsolute(column1, row1, column2, row2, Ws.Name);
            if (newRange.IsValid)
                _ranges.Add(newRange);
            else if (_view.ActiveCell != null)
                _ranges.Add(_view.ActiveCell.CellRef);
            _active = 0;
            OnChanged();
        }

        /// <summary>
        /// Adds a cell to the selection.
        /// </summary>
        /// <param name="column">The 0-based column of the cell.</param>
        /// <param name="row">The 0-based row of the cell.</param>
        public void Add(int column, int row)
		{
			Add(column, row, column, row);
		}

		/// <summary>
		/// Selects a range of cells to add to the selection.
		/// </summary>
		/// <param name="column1">The 0-based index of the first column in the range.</param>
		/// <param name="row1">The 0-based index of the first row in the range.</param>
		/// <param name="column2">The 0-based index of the second column in the range.</param>
		/// <param name="row2">The 0-based index of the second row in the range.</param>
		public void Add(int column1, int row1, int column2, int row2)
		{
			AddInternal(column1, row1, column2, row2);
		}

        /// <summary>
        /// An invalid range is ignored without an event. A valid one is appended and _active is
        /// left as it was.
        /// </summary>
        private void AddInternal(int column1, int row1, int column2, int row2)
        {
            if (Ws == null)
                return;

            CellRef newRange = CellRef.MakeAbsolute(column1, row1, column2, row2, Ws.Name);
            if (newRange.IsValid)
            {
                _ranges.Add(newRange);
                OnChanged();
            }
        }

        /// <summary>
        /// Adds index rows to the selection.
        /// </summary>
        /// <param name="index">The 0-based row to include in the selection.</param>
        /// <remarks>This method allows you to create a disjoint selection that consists of multiple ranges.</remarks>
        public void AddRows(int index)
		{
			AddRows(index, 1);
		}

		/// <summary>
		/// Adds multiple rows to the selection.
		/// </summary>
		/// <param name="index">The 0-based index of the first row to be added.</param>
		/// <param name="count">The number of rows to add.</param>
		public void AddRows(int index, int count)
		{
			if (Ws == null)
				return;

			// A full-width band: index 5 with count 3 gives rows 5 to 7 across all columns. It is
			// appended without the IsValid check that Add makes.
			_ranges.Add(CellRef.MakeAbsolute(0, index, Constants.MaxColumn - 1, index + count - 1, Ws.Name));
			OnChanged();
		}

		/// <summary>
		/// Selects multiple columns.
		/// </summary>
		/// <param name="index">The 0-based index of the first column to be selected.</param>
		public void AddColumns(int index)
		{
			AddColumns(index, 1);
		}

		/// <summary>
		/// Selects multiple columns.
		/// </summary>
		/// <param name="index">The 0-based index of the first column to be selected.</param>
		/// <param name="count">The number of columns to select.</param>
		public void AddColumns(int index, int count)
		{
			if (Ws == null)
				return;

			// The column counterpart: index 2 with count 2 gives columns 2 and 3 over every row.
			_ranges.Add(CellRef.MakeAbsolute(index, 0, index + count - 1, Constants.MaxRow - 1, Ws.Name));
			OnChanged();
		}

		/// <summary>
		/// Updates a tentative selection as it is being currently added via mouse dragging.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		internal void UpdateSelection(int left, int top, int right, int bottom)
		{
			if (Ws == null)
				return;

			// Only the tentative range changes. Nothing is committed and Changed is not raised.
			_updated = CellRef.MakeAbsolute(left, top, right, bottom, Ws.Name);
			_updated = OnUpdating(_updated);
		}

		/// <summary>
		/// Finalizes tentative selection as part of computed selection.
		/// </summary>
        internal void EndSelection()
		{
			if (Ws == null)
				return;

			// With no pending drag this does nothing. Otherwise the range is appended and becomes
			// the active range.
			if (_updated != null)
			{
				_ranges.Add(_updated);
				_active = _ranges.Count - 1;
				_updated = null;

				OnChanged();
			}
		}

		/// <summary>
		/// Selects all cells in the worksheet.
		/// </summary>
		public void SelectAll()
		{
			if (Ws == null)
				return;

			_ranges.Clear();
			_ranges.Add(CellRef.MakeAbsolute(0, 0, Constants.MaxColumn - 1, Constants.MaxRow - 1, Ws.Name));
			_active = 0;
			OnChanged();
		}

		/// <summary>
		/// Selects all cells in the worksheet.
		/// </summary>
		/// <param name="columns">The maximum column index to include in the selection.</param>
		/// <param name="rows">The maximum row index to include in the selection.</param>
		public void SelectAll(int columns, int rows)
		{
			if (Ws == null)
				return;

			_ranges.Clear();
			// The arguments are counts, so 10 and 20 select columns 0 to 9 and rows 0 to 19.
			_ranges.Add(CellRef.MakeAbsolute(0, 0, columns - 1, rows - 1, Ws.Name));
			_active = 0;
			OnChanged();
		}

		/// <summary>
		/// Selects the specified columns.
		/// </summary>
		/// <param name="index">The 0-based index of the first column to select from the spreadsheet.</param>
		public void SelectColumns(int index)
		{
			SelectColumns(index, 1);
		}

		/// <summary>
		/// Selects the specified columns.
		/// </summary>
		/// <param name="index">The 0-based index of the first column to select from the spreadsheet.</param>
		/// <param name="count">The total number of columns to select.</param>
		public void SelectColumns(int index, int count)
		{
			if (Ws == null)
				return;

			_ranges.Clear();
			_ranges.Add(CellRef.MakeAbsolute(index, 0, index + count - 1, Constants.MaxRow - 1, Ws.Name));
			_active = 0;
			OnChanged();
		}

		/// <summary>
		/// Selects the specified rows.
		/// </summary>
		/// <param name="index">The 0-based index of the first row to select from the spreadsheet.</param>
		public void SelectRows(int index)
		{
			SelectRows(index, 1);
		}

		/// <summary>
		/// Selects the specified rows.
		/// </summary>
		/// <param name="index">The 0-based index of the first row to select from the spreadsheet.</param>
		/// <param name="count">The total number of rows to select.</param>
		public void SelectRows(int index, int count)
		{
			if (Ws == null)
				return;

			_ranges.Clear();
			_ranges.Add(CellRef.MakeAbsolute(0, index, Constants.MaxColumn - 1, index + count - 1, Ws.Name));
			_active = 0;
			OnChanged();
		}

		/// <summary>
		/// Clears the selection.
		/// </summary>
		public void Clear()
		{
			// The active cell stays selected, so after Clear the selection is empty only when
			// there is no active cell.
			_ranges.Clear();

			if (_view.ActiveCell != null)
				_ranges.Add(_view.ActiveCell.CellRef);

			_active = 0;
            OnChanged();
		}

        /// <summary>
        /// Clears the selection.
        /// </summary>
        /// <remarks>Does not change the active cell of the grid.</remarks>
        internal void ClearInternal()
        {
            // Leaves the list empty and does not reset _active.
            _ranges.Clear();
            OnChanged();
        }
        #endregion

		#region Interactive Objects

		/// <summary>
		/// Clears the objects list.
		/// </summary>
		public void ClearObjects()
		{
			// The snapshot lets deselect handlers change the selection without disturbing the
			// loop. The list is already empty when each handler runs.
			var objs = _objects.ToArray();
			_objects.Clear();

			foreach (var obj in objs)
			{
				_view.RaiseObjectDeselected(obj);
			}

			OnChanged(false, true);
		}
		#endregion

		#region Queries

		/// <summary>
		/// Checks if the specified row intersects the selection.
		/// </summary>
		/// <param name="row">The index of the row to check.</param>
		/// <returns></returns>
		public bool InRow(int row)
		{
			// The tentative drag range also counts, so rows under a drag in progress test as
			// selected.
			if (!IsEmpty)
			{
				foreach (var range in _ranges)
				{
					if (range.Top <= row && range.Bottom >= row)
						return true;
				}
			}

			if (_updated != null && _updated.Top <= row && _updated.Bottom >= row)
				return true;

			return false;
		}

		/// <summary>
		/// Checks if the specified column intersects the selection.
		/// </summary>
		/// <param name="column">The index of the column to check.</param>
		/// <returns></returns>
		public bool InColumn(int column)
		{
			if (!IsEmpty)
			{
				foreach (var range in _ranges)
				{
					if (range.Left <= column && range.Right >= column)
						return true;
				}
			}

			if (_updated != null && _updated.Left <= column && _updated.Right >= column)
				return true;

			return false;
		}

		/// <summary>
		/// Checks if the specified cell, identified by its row column indexes, is selected.
		/// </summary>
		/// <param name="column">The index of the column to check.</param>
		/// <param name="row">The index of the row to check.</param>
		/// <returns>true if the specified cell is selected, otherwise false.</returns>
		public bool Contains(int column, int row)
		{
			CellIndex cell = new CellIndex(column, row);
			return ContainsInternal(cell);
		}

		/// <summary>
		/// Only committed ranges are checked here, unlike InRow and InColumn.
		/// </summary>
		private bool ContainsInternal(CellIndex cell)
		{
			foreach (var range in _ranges)
			{
				if (range.Contains(cell))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Checks if the specified interactive object is selected.
		/// </summary>
		/// <param name="obj">The interactive object to check.</param>
		/// <returns>true if the object is selected, otherwise false.</returns>
		/// <see cref="AddObject"/>
		/// <see cref="Change"/>
		/// <see cref="Toggle"/>
		/// <see cref="RemoveObject"/>
		public bool ContainsObject(InteractiveObject obj)
		{
			return _objects.Contains(obj);
		}

		internal int[] GetSelectedRows()
		{
			// Rows count as selected only for a single committed range spanning every column. The
			// result is the inclusive {top, bottom}, or null otherwise.
			if (IsEmpty || IsMultiple)
				return null;

			var range = _ranges[0];
			if (range.IsPoint || range.IsColumnVector)
				return null;

			if (range.Left != 0 || range.Right != Constants.MaxColumn - 1)
				return null;

			return new int[] { range.Top, range.Bottom };
		}

		internal int[] GetSelectedCols()
		{
			if (IsEmpty || IsMultiple)
				return null;

			// Columns count as selected only for a single committed range spanning every row. The
			// result is the inclusive {left, right}, or null otherwise.
			var range = _ranges[0];
			if (range.IsPoint || range.IsRowVector)
				return null;

			if (range.Top != 0 || range.Bottom != Constants.MaxRow - 1)
				return null;

			return new int[] { range.Left, range.Right };
		}

		internal bool IsRowSelected(int row)
		{
			var rng = GetSelectedRows();
			return rng != null && rng[0] <= row && row <= rng[1];
		}

		internal bool IsColumnSelected(int column)
		{
			var rng = GetSelectedCols();
			return rng != null && rng[0] <= column && column <= rng[1];
		}

		#endregion

		#region Interactive Objects

		/// <summary>
		/// Selects the specified interactive object. Interactive objects include cell comments.
		/// </summary>
		/// <param name="obj">The interactive object to select.</param>
		public void AddObject(InteractiveObject obj)
		{
			if (Ws == null)
				return;

			// Null and already-selected objects are ignored without events, so AddObject never
			// adds duplicates.
			if (obj == null)
				return;

			if (_objects.Contains(obj))
				return;

			_objects.Add(obj);
			_view.RaiseObjectSelected(obj);

			OnChanged(false, true);
		}

		/// <summary>
		/// Changes the current selected object to the specified one.
		/// </summary>
		/// <param name="obj">The object to become the new selection.</param>
		/// <remarks>If null is passed, simply clears the current selection.</remarks>
		public void Change(InteractiveObject obj)
		{
            if (Ws == null)
				return;

			// These early returns raise no events when the selection would not change.
			if (Objects.Count == 0 && obj == null)
				return;

			if (Objects.Count == 1 && Objects[0] == obj)
				return;

			// Objects other than obj get a deselect event. obj gets a select event only if it was
			// not already selected.
			var objs = _objects.ToArray();
			_objects.Clear();

			if (obj != null)
				_objects.Add(obj);

			var found = false;
			foreach (var o in objs)
			{
				if (o != obj)
					_view.RaiseObjectDeselected(o);
				else
					found = true;
			}

			if (!found && obj != null)
				_view.RaiseObjectSelected(obj);

			OnChanged(false, true);
		}

		/// <summary>
		/// Toggles the selection of the specified interactive object.
		/// </summary>
		/// <param name="obj">The object to toggle.</param>
		public void Toggle(InteractiveObject obj)
		{
            if (Ws == null)
				return;

			if (obj == null)
				return;

			if (_objects.Contains(obj))
			{
				_objects.Remove(obj);
				_view.RaiseObjectDeselected(obj);
			}
			else
			{
				_objects.Add(obj);
				_view.RaiseObjectSelected(obj);				
			}

			OnChanged(false, true);
		}

		/// <summary>
		/// Removes the specified interactive object from the selection.
		/// </summary>
		/// <param name="obj">The interactive object to remove from the selection.</param>
		public void RemoveObject(InteractiveObject obj)
		{
            if (Ws == null)
				return;

			if (obj == null)
				return;

			// The deselect event and Changed are raised even if obj was not in the list.
			_objects.Remove(obj);
			_view.RaiseObjectDeselected(obj);

			OnChanged(false, true);
		}

		#endregion

		#region Properties

		private Worksheet Ws
		{
			get { return _view.Worksheet; }
		}

		/// <summary>
		/// Gets whether anything is selected.
		/// </summary>
		public bool IsEmpty
		{
			// Only the first range's validity is checked.
			get { return (_ranges.Count == 0) || !_ranges[0].IsValid; }
		}

		/// <summary>
		/// Gets whether multiple ranges are currently selected.
		/// </summary>
		internal bool IsMultiple
		{
			get { return _ranges.Count > 1; }
		}

		/// <summary>
		/// Returns the live list, so changes made through it raise no events.
		/// </summary>
		internal List<CellRef> Ranges
		{
			get { return _ranges; }
		}

		///<summary>
		///Gets a list of the selected cell ranges.
		///</summary>
		public IEnumerable<CellRange> AllRanges
		{
			// Evaluated lazily, against the worksheet and ranges current at enumeration time.
			get { return _ranges.Select(r => Ws.CellRanges[r]); }
		}

		/// <summary>
		/// Gets the current selection rectangle (must check for validity).
		/// </summary>
		internal CellRef CurrentSelectionRange
		{
			get { return _updated; }
		}

		/// <summary>
		/// Gets/sets the index of the selected range.
		/// </summary>
		/// <remarks>Note that the index is an offset from the beginning of the list of selected ranges.</remarks>
		internal int ActiveRange
		{
			get { return _active; }
			// The value is not checked against the number of ranges.
			set { _active = value; }
		}

		/// <summary>
		/// Gets the range object for the first selected range.
		/// </summary>
		public CellRange Range
		{
			get
			{
				if (_ranges.Count == 0)
					return null;

                if (Ws == null)
                    return null;

                if (!_ranges[0].IsValid)
					return null;

				return Ws.CellRanges[_ranges[0]];
			}
		}

		/// <summary>
		/// Gets the range left coordinate.
		/// </summary>
		public int Left
		{
			get
			{
				// Returns 0 both when the selection is empty and when it holds several ranges,
				// which cannot be told apart from a range starting at column 0.
				return IsEmpty || IsMultiple ? 0 : _ranges[0].Left;
			}
		}
		
		/// <summary>
		/// Gets the range top.
		/// </summary>
		public int Top
		{
			get
			{
				return IsEmpty || IsMultiple ? 0 : _ranges[0].Top;
			}
		}
		
		/// <summary>
		/// Gets the range right.
		/// </summary>
		public int Right
		{
			get
			{
				return IsEmpty || IsMultiple ? 0 : _ranges[0].Right;
			}
		}
		
		/// <summary>
		/// Gets the range bottom.
		/// </summary>
		public int Bottom
		{
			get
			{
				return IsEmpty || IsMultiple ? 0 : _ranges[0].Bottom;
			}
		}

		/// <summary>
		/// Gets the list of selected interactive objects.
		/// </summary>
		public IList<InteractiveObject> Objects
		{
			// The live list; adding or removing through it raises no selection events.
			get { return _objects; }
		}

		#endregion
	}
}
