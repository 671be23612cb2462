/*
 * Wraps a rectangular block of one worksheet and performs operations on it: enumerating stored
 * cells, testing overlap and containment, clearing, inserting, removing and moving cells, and
 * handing filling, merging, sorting and filtering to the worksheet or a DataFiller. Every bound
 * comes from the CellRef property, so reassigning it moves the range. Insert, Remove and MoveTo
 * follow a shared order inside a BeginInit/EndInit bracket: shift the cell storage, rewrite
 * references in every data cell and object of the workbook, adjust merged and named ranges, shift
 * styles and drawing anchors, call UpdateCells and raise the matching event. The private Refactor
 * methods compute how a single reference changes under each edit. The fromUndo and fromRedo flags
 * skip some of these steps, such as style and annotation changes.
 */
using IxvoTran.Spreadsheet.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a range of cells in a <see cref="Worksheet"/>.
	/// </summary>
	public class CellRange: IEnumerable<Cell>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CellRange class.
		/// </summary>
		public CellRange(Worksheet worksheet, int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow)
		{
			Worksheet = worksheet;
			// The reference is tagged with the worksheet's name and every corner is made absolute
			// before it is stored.
			CellRef = new CellRef(topLeftColumn, topLeftRow, bottomRightColumn, bottomRightRow, worksheet.Name).ToAbsolute();
		}

		/// <summary>
		/// Initializes a new instance of the CellRange class.
		/// </summary>
		public CellRange(Worksheet worksheet, string range)
		{
			// Parses the A1 text; a string that cannot be parsed yields an invalid reference, and
			// the next check rejects it.
			var cr = new CellRef(range);

			if (!cr.IsValid)
				throw new ArgumentException("Range must be stored in A1 notation.");

			// A reference with no sheet name is bound to this worksheet and made absolute. A
			// reference that already names a sheet keeps its own absolute or relative markers.
			if (string.IsNullOrEmpty(cr.SheetRef))
				cr = cr.RenameSheet(worksheet.Name).ToAbsolute();
			// After the rename, this check fails only when the text named a different sheet;
			// Utilities.SameName decides which names match.
			if (!Utilities.SameName(cr.SheetRef, worksheet.Name))
				throw new ArgumentException("Worksheet name of the specified range and the worksheet instance passed as argument do not match.");

			Worksheet = worksheet;
			CellRef = cr;
		}

		/// <summary>
		/// Unlike the string constructor, a reference without a sheet name is stored as given, with
		/// no renaming and no conversion to absolute form; only a sheet name that is present must
		/// match.
		/// </summary>
		internal CellRange(Worksheet worksheet, CellRef range)
		{
			if (!range.IsValid)
				throw new ArgumentException("Create CellRange from valid cell reference.");

			if (!string.IsNullOrEmpty(range.SheetRef))
			{
				if (!Utilities.SameName(range.SheetRef, worksheet.Name))
					throw new ArgumentException("Worksheet name of the specified range argument and the worksheet instance passed as argument do not match.");
			}

			Worksheet = worksheet;
			CellRef = range;
		}

		#endregion

		#region IEnumerable members

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>An enumerator</returns>
		public IEnumerator<Cell> GetEnumerator()
		{
			// Only cells that exist in the worksheet storage are yielded, each wrapped in a new
			// Cell view. Empty positions are skipped, so a 10 by 10 range holding three stored
			// cells enumerates three items.
			return GetCells().Select(c => new Cell(Worksheet, c.Column, c.Row)).GetEnumerator();
		}

		internal IEnumerable<CellStorage> GetCells()
		{
			// Scans every stored cell of the worksheet and keeps those inside the inclusive
			// bounds. The query is lazy, so a caller that changes storage while using the result
			// first copies it with ToList.
			return Worksheet.CellStorage.Where(a => Left <= a.Column && a.Column <= Right && Top <= a.Row && a.Row <= Bottom);
		}

		#endregion

		#region range membership


		/// <summary>
		/// Only coordinates are compared; the sheet names of the two ranges are not checked.
		/// </summary>
		internal bool Intersects(CellRange cellRange)
		{
			return Intersects(cellRange.CellRef);
		}

		internal bool Intersects(CellRef cellRef)
		{
			// Two rectangles overlap when, on both axes, each one starts no later than the other
			// ends. Columns 2..4 and 4..6 intersect because they share column 4, while 2..3 and
			// 4..6 do not.
			return
				cellRef.Left <= CellRef.Right &&
				CellRef.Left <= cellRef.Right &&
				cellRef.Top <= CellRef.Bottom &&
				CellRef.Top <= cellRef.Bottom;
		}

		internal bool Contains(CellRange cellRange)
		{
			return Contains(cellRange.CellRef);
		}
		internal bool Contains(CellRef cellRef)
		{
			// True when the argument lies wholly inside this range, edges included, so a reference
			// equal to this range counts as contained.
			return
				CellRef.Left <= cellRef.Left &&
				cellRef.Right <= CellRef.Right &&
				CellRef.Top <= cellRef.Top &&
				cellRef.Bottom <= CellRef.Bottom;
		}

		/// <summary>
		/// Single-cell test with inclusive bounds. MoveTo uses it to find drawing objects anchored
		/// inside the source block.
		/// </summary>
		internal bool Contains(int column, int row)
		{
			return
				CellRef.Left <= column &&
				column <= CellRef.Right &&
				CellRef.Top <= row &&
				row <= CellRef.Bottom;
		}

		#endregion

		#region clear, insert, remove

		/// <summary>
		/// Delete cell data and styles.
		/// </summary>
		/// <returns>True if any cells were deleted.</returns>
		public bool Clear()
		{
			// The matches are copied to a list because the loop below writes into the same storage
			// that GetCells enumerates.
			var cells = GetCells().ToList();
			// When no cells are stored, nothing changes and neither clearing event is raised.
			if (cells.Count == 0)
			{
				return false;
			}

			// Listeners are notified before any data changes. The cleared event fires only after
			// UpdateCells has run.
			Worksheet.RaiseCellsClearing(cells);

			Worksheet.BeginInit();

			foreach (var cell in cells)
			{
				// Only the data is dropped. A cell that still holds other content keeps its
				// storage slot, and only one that then reports itself empty is released.
				cell.Data = null;

				if (cell.IsEmpty)
				{
					Worksheet.CellStorage[cell.Column, cell.Row] = null;
				}
			}
			Worksheet.EndInit();

			// The same list is passed as both the updated and the removed cells, so the worksheet
			// refreshes the dependents of every touched position.
			Worksheet.UpdateCells(null, cells, cells);

			Worksheet.RaiseCellsCleared();

			return true;
		}

		/// <summary>
		/// Clears the cell range, removing data, formulas, formats and all other properties.
		/// </summary>
		public void Reset()
		{
			var cells = GetCells().ToList();

			foreach (var cell in cells)
			{
				// Hyperlinks and annotations are removed through the public Cell view of each
				// stored cell before the data is cleared.
				var c = Worksheet.Cells[cell.Column, cell.Row];
				c.RemoveHyperlink();
				c.RemoveAnnotation();
			}

			// The result of Clear is not used. Styles are then reset over the whole CellRef
			// through the style proxy, so positions with no stored cell are reset as well.
			Clear();
			Style.Reset();
		}

		/// <summary>
		/// Inserts empty cells in this range and pushes existing cells down or to the right.
		/// </summary>
		/// <param name="direction">Cells are pushed <c>Down</c> or to the <c>Right</c></param>
		public void Insert(PushDirection direction)
		{
			Insert(direction, false);
		}

		internal void Insert(PushDirection direction, bool fromUndo)
		{
			if (direction == PushDirection.Down)
			{
				Worksheet.BeginInit();

				// index is the first row that moves down, and count, the range height, is the
				// number of blank rows opened. Columns outside left..right are not touched.
				int index = CellRef.Top;
				int left = CellRef.Left;
				int right = CellRef.Right;
				int count = CellRef.Height;

				// The storage must take count more rows. For example, with Rows at 1,000, a
				// five-row range throws when Constants.MaxRow is below 1,005.
				if (Worksheet.CellStorage.Rows + count > Constants.MaxRow)
				{
					throw new InvalidOperationException("Too many rows in Worksheet." + Environment.NewLine +
						"Extend range or remove cells in another range to clear space.");
				}

				// movedCells gathers positions whose dependents must be refreshed; updatedCells
				// gathers the cell objects whose position or content changed.
				var movedCells = new HashSet<CellRef>();
				var updatedCells = new HashSet<CellStorage>();

				// Cells are visited from the bottom up, so each target slot is already vacated
				// when it is written. With index 2 and count 3, the cell in row 5 moves to row 8
				// before the cell in row 2 is written into row 5.
				foreach (var cell in Worksheet.CellStorage
					.Where(a => a.Column >= left && a.Column <= right && a.Row >= index)
					.OrderByDescending(cell => cell.Row))
				{
					Worksheet.CellStorage[cell.Column, cell.Row + count] = cell;
					Worksheet.CellStorage[cell.Column, cell.Row] = null;

					// The cell's reference is recorded before Row is incremented.
					movedCells.Add(cell.CellRef);
					updatedCells.Add(cell);
					cell.Row += count;
				}

				// Every data cell in the workbook is scanned, because formulas on other sheets may
				// refer to this one. The lambda also adds each visited reference, normalized to
				// this sheet's name, to movedCells. A reference without a sheet name counts as
				// local only when its formula sits on this worksheet.
				foreach (var cell in Worksheet.Workbook.GetData())
				{
					if (cell.RefactorReferences(cellRef =>
					{
						movedCells.Add(cellRef.Normalize(Worksheet.Name));
						return RefactorInsertDown(left, right, index, count, cellRef, cell.Worksheet == Worksheet);
					}))
					{
						updatedCells.Add(cell);
					}
				}

				// Interactive objects receive the same rewrite, but their references are not added
				// to movedCells.
				foreach (var obj in Worksheet.Workbook.GetObjects())
				{
					obj.RefactorReferences(cellRef =>
					{
						return RefactorInsertDown(left, right, index, count, cellRef, obj.Worksheet == Worksheet);
					});
				}

				// Merged ranges belong to this worksheet, so relative is true and unqualified
				// references are shifted.
				foreach (var mergeRange in Worksheet.MergedCells)
				{
					mergeRange.CellRef = RefactorInsertDown(left, right, index, count, mergeRange.CellRef, true);
				}

				// Named ranges pass false, so only those that name this worksheet explicitly are
				// shifted.
				foreach (var namedRange in Worksheet.Workbook.NamedRanges)
				{
					namedRange.CellRef = RefactorInsertDown(left, right, index, count, namedRange.CellRef, false);
				}

				HashSet<PlainRegion> plainBrushes = null;
				HashSet<PlainRegion> rectBrushes = null;
				HashSet<PlainRegion> borderLeft = null;
				HashSet<PlainRegion> borderTop = null;
				// Styles are not shifted for undo. The four region sets are allocated only when
				// the inserted event needs them; otherwise nulls are passed.
				if (!fromUndo)
				{
					if (Worksheet.ShouldRaiseCellsInserted())
					{
						plainBrushes = new HashSet<PlainRegion>();
						rectBrushes = new HashSet<PlainRegion>();
						borderLeft = new HashSet<PlainRegion>();
						borderTop = new HashSet<PlainRegion>();
					}

					// right + 1 is passed as the end of the column span.
					Worksheet.Styles.InsertDown(
					   left, right + 1, index, count, // Insert as line and down
					   plainBrushes, rectBrushes, borderLeft, borderTop); // For undo
				}

				if (!fromUndo)
				{
					// Every drawing object anchored in the shifted columns at or below index moves
					// down by count. Objects above index or in other columns keep their anchors.
					foreach (var obj in Worksheet.Drawing.Objects)
					{
						if (left <= obj.FromColumn && obj.FromColumn <= right && obj.FromRow >= index)
						{
							obj.FromRow += count;
						}
					}
				}

				// The worksheet is updated and the event raised before EndInit closes the bracket
				// opened at the start.
				Worksheet.UpdateCells(movedCells, updatedCells, null);

				// In this branch the border sets fill the last two border parameters; the
				// right-hand branch passes them in the two slots before those.
				Worksheet.RaiseCellsInserted(
					CellRef, direction, plainBrushes, rectBrushes,
					null, null, borderLeft, borderTop);

				Worksheet.EndInit();
			}
			else // direction = right
			{
				Worksheet.BeginInit();

				// Mirrors the downward case along columns: index is the first column that moves,
				// count is the range width, and only rows top..bottom are affected.
				int index = CellRef.Left;
				int top = CellRef.Top;
				int bottom = CellRef.Bottom;
				int count = CellRef.Width;

				if (Worksheet.CellStorage.Columns + count > Constants.MaxColumn)
				{
					throw new InvalidOperationException("Too many rows in Worksheet." + Environment.NewLine +
						"Extend range or remove cells in another range to clear space.");
				}

				var movedCells = new HashSet<CellRef>();
				var updatedCells = new HashSet<CellStorage>();

				// Right-to-left order keeps each target slot free. With index 3 and count 2,
				// column 5 moves to column 7 before column 3 lands in column 5.
				foreach (var cell in Worksheet.CellStorage
					.Where(a => a.Row >= top && a.Row <= bottom && a.Column >= index)
					.OrderByDescending(cell => cell.Column))
				{
					Worksheet.CellStorage[cell.Column + count, cell.Row] = cell;
					Worksheet.CellStorage[cell.Column, cell.Row] = null;

					movedCells.Add(cell.CellRef);
					updatedCells.Add(cell);
					cell.Column += count;
				}

				// Same reference rewrite as the downward case, using the column arithmetic of
				// RefactorInsertRight.
				foreach (var cell in Worksheet.Workbook.GetData())
				{
					if (cell.RefactorReferences(cellRef =>
					{
						movedCells.Add(cellRef.Normalize(Worksheet.Name));
						return RefactorInsertRight(top, bottom, index, count, cellRef, cell.Worksheet == Worksheet);
					}))
					{
						updatedCells.Add(cell);
					}
				}

				foreach (var obj in Worksheet.Workbook.GetObjects())
				{
					obj.RefactorReferences(cellRef =>
					{
						return RefactorInsertRight(top, bottom, index, count, cellRef, obj.Worksheet == Worksheet);
					});
				}

				foreach (var mergeRange in Worksheet.MergedCells)
				{
					mergeRange.CellRef = RefactorInsertRight(top, bottom, index, count, mergeRange.CellRef, true);
				}

				foreach (var namedRange in Worksheet.Workbook.NamedRanges)
				{
					namedRange.CellRef = RefactorInsertRight(top, bottom, index, count, namedRange.CellRef, false);
				}

				HashSet<PlainRegion> plainBrushes = null;
				HashSet<PlainRegion> rectBrushes = null;
				HashSet<PlainRegion> borderLeft = null;
				HashSet<PlainRegion> borderTop = null;
				if (!fromUndo)
				{
					if (Worksheet.ShouldRaiseCellsInserted())
					{
						plainBrushes = new HashSet<PlainRegion>();
						rectBrushes = new HashSet<PlainRegion>();
						borderLeft = new HashSet<PlainRegion>();
						borderTop = new HashSet<PlainRegion>();
					}

					Worksheet.Styles.InsertRight(
						top, bottom + 1, index, count, // Insert as column and right
						plainBrushes, rectBrushes, borderLeft, borderTop); // For undo
				}

				if (!fromUndo)
				{
					// Drawing objects anchored in rows top..bottom, at or to the right of index,
					// move right by count.
					foreach (var obj in Worksheet.Drawing.Objects)
					{
						if (top <= obj.FromRow && obj.FromRow <= bottom && obj.FromColumn >= index)
						{
							obj.FromColumn += count;
						}
					}
				}

				Worksheet.UpdateCells(movedCells, updatedCells, null);
				Worksheet.RaiseCellsInserted(
					CellRef, direction, plainBrushes, rectBrushes,
					borderLeft, borderTop, null, null);

				Worksheet.EndInit();
			}
		}

		/// <summary>
		/// Removes the cells in this range and shifts into their place cells from the specified <c>ShiftDirection</c>.
		/// </summary>
		/// <param name="direction">Direction to move cells from</param>
		public void Remove(ShiftDirection direction)
		{
			Remove(direction, false);
		}

		internal void Remove(ShiftDirection direction, bool fromUndo)
		{
			if (direction == ShiftDirection.Up)
			{
				Worksheet.BeginInit();

				// Rows index through index + count - 1 disappear. For a range covering rows 5..7,
				// count is 3 and row 8 becomes row 5.
				int index = CellRef.Top;
				int left = CellRef.Left;
				int right = CellRef.Right;
				int count = CellRef.Height;

				// Removed Cells
				var removed = Worksheet.CellStorage
					.Where(a => a.Row >= index && a.Row < index + count && a.Column >= left && a.Column <= right)
					.ToList();

				// Remove
				var movedCells = new HashSet<CellRef>();
				// The removed cells are placed in updatedCells first, so their dependents are
				// refreshed as well.
				var updatedCells = new HashSet<CellStorage>(removed);

				// Top-down order: each slot is cleared first, and a cell in row r is reinserted at
				// r - count only when that row is at or below index. That lower slot has already
				// been visited and emptied. Cells inside the removed band are cleared and not
				// reinserted.
				foreach (var cell in Worksheet.CellStorage
					.Where(a => a.Row >= index && a.Column >= left && a.Column <= right)
					.OrderBy(cell => cell.Row))
				{
					Worksheet.CellStorage[cell.Column, cell.Row] = null;

					if (cell.Row - count >= index)
					{
						Worksheet.CellStorage[cell.Column, cell.Row - count] = cell;

						movedCells.Add(cell.CellRef);
						updatedCells.Add(cell);
						cell.Row -= count;
					}
				}

				// Each rewritten data cell is paired with its Data from before the rewrite, so the
				// event receives the old content.
				var cells = new List<Pair<CellStorage, object>>();
				foreach (var cell in Worksheet.Workbook.GetData())
				{
					object oldValue = cell.Data;

					if (cell.RefactorReferences(cellRef =>
					{
						movedCells.Add(cellRef.Normalize(Worksheet.Name));
						return RefactorRemoveUp(left, right, index, count, cellRef, cell.Worksheet == Worksheet);
					}))
					{
						cells.Add(new Pair<CellStorage, object>(cell, oldValue));
						updatedCells.Add(cell);
					}
				}

				// Only objects whose RefactorReferences returns a non-null value are recorded,
				// together with that value.
				var objects = new List<Pair<InteractiveObject, object>>();
				foreach (var obj in Worksheet.Workbook.GetObjects())
				{
					var result = obj.RefactorReferences(cellRef =>
					{
						return RefactorRemoveUp(left, right, index, count, cellRef, obj.Worksheet == Worksheet);
					});

					if (result != null)
					{
						objects.Add(new Pair<InteractiveObject, object>(obj, result));
					}
				}

				var mergedRanges = new List<Pair<CellRange, CellRef>>();
				var deletedMergedRanges = new List<Pair<int, CellRange>>();

				// i advances only when the current merged range stays, because DoRemove shifts
				// later items into position i. A merged range lying wholly in the removed rows
				// comes back invalid and is deleted, with its former index recorded; a shifted or
				// shrunk one keeps its old reference in mergedRanges.
				for (int i = 0; i < Worksheet.MergedCells.Count; )
				{
					var mergeRange = Worksheet.MergedCells[i];
					var removedRef = RefactorRemoveUp(left, right, index, count, mergeRange.CellRef, true);
					if (mergeRange.CellRef != removedRef)
					{
						if (removedRef.IsValid)
						{
							mergedRanges.Add(new Pair<CellRange, CellRef>(mergeRange, mergeRange.CellRef));
							mergeRange.CellRef = removedRef;
							++i;
						}
						else
						{
							deletedMergedRanges.Add(new Pair<int, CellRange>(i, mergeRange));
							Worksheet.MergedCells.DoRemove(i, mergeRange);
						}
					}
					else
					{
						++i;
					}
				}

				// Named ranges take the new reference even when it is invalid, so a name pointing
				// only at removed rows stays in the collection. Its old reference is kept in
				// namedRanges.
				var namedRanges = new List<Pair<NamedRange, CellRef>>();
				foreach (var namedRange in Worksheet.Workbook.NamedRanges)
				{
					var removedRef = RefactorRemoveUp(left, right, index, count, namedRange.CellRef, false);
					if (namedRange.CellRef != removedRef)
					{
						namedRanges.Add(new Pair<NamedRange, CellRef>(namedRange, namedRange.CellRef));
						namedRange.CellRef = removedRef;
					}
				}

				// Styles
				bool raiseException = Worksheet.ShouldRaiseCellsRemoved();
				// raiseException holds the result of ShouldRaiseCellsRemoved and decides whether
				// the region sets and the deleted-annotation list are allocated.
				HashSet<PlainRegion> plainBrushes = null;
				HashSet<PlainRegion> rectBrushes = null;
				HashSet<PlainRegion> borderLeft = null;
				HashSet<PlainRegion> borderTop = null;
				if (!fromUndo)
				{
					if (raiseException)
					{
						plainBrushes = new HashSet<PlainRegion>();
						rectBrushes = new HashSet<PlainRegion>();
						borderLeft = new HashSet<PlainRegion>();
						borderTop = new HashSet<PlainRegion>();
					}
					Worksheet.Styles.RemoveUp(
						left, right + 1, index, count, // Remove as line and up
						plainBrushes, rectBrushes, borderLeft, borderTop); // For undo
				}
				// Annotations
				List<CellAnnotation> deletedAnnotations = null;

				// For undo the whole annotation step is skipped.
				if (!fromUndo)
				{
					if (raiseException)
					{
						deletedAnnotations = new List<CellAnnotation>();
					}

					// Annotations are copied to a separate list because Worksheet.Drawing.Remove
					// below changes the collection. Only CellAnnotation objects are handled here;
					// other drawing objects keep their anchors.
					var annotations = new List<CellAnnotation>();
					foreach (var obj in Worksheet.Drawing.Objects)
					{
						if (obj is CellAnnotation)
						{
							annotations.Add((CellAnnotation)obj);
						}
					}

					foreach (var annotation in annotations)
					{
						// An annotation anchored below the band moves up by count, and one
						// anchored inside the removed rows is deleted. With index 5 and count 3,
						// anchor row 9 becomes row 6, and anchor row 6 is removed.
						if (left <= annotation.FromColumn && annotation.FromColumn <= right && annotation.FromRow >= index)
						{
							if (annotation.FromRow - count >= index)
							{
								annotation.FromRow -= count;
							}
							else
							{
								Worksheet.Drawing.Remove(annotation);
								if (raiseException)
								{
									deletedAnnotations.Add(annotation);
								}
							}
						}
					}
				}

				// End
				Worksheet.UpdateCells(movedCells, updatedCells, removed);

				// The event receives the recorded old values: removed cells, prior data, object
				// results, merged and named ranges, style regions and deleted annotations.
				Worksheet.RaiseCellsRemoved(
					CellRef, direction, removed, cells, objects, mergedRanges,
					deletedMergedRanges, namedRanges,
					plainBrushes, rectBrushes, null, null, borderLeft, borderTop, deletedAnnotations);
				Worksheet.EndInit();
			}
			else
			{
				Worksheet.BeginInit();

				// Mirrors the upward case along columns: columns index through index + count - 1
				// disappear within rows top..bottom.
				int index = CellRef.Left;
				int top = CellRef.Top;
				int bottom = CellRef.Bottom;
				int count = CellRef.Width;

				// Removed Cells
				var removed = Worksheet.CellStorage.Where(a => a.Column >= index && a.Column < index + count && a.Row >= top && a.Row <= bottom).ToList();

				// Remove
				var movedCells = new HashSet<CellRef>();
				var updatedCells = new HashSet<CellStorage>(removed);

				// Left-to-right order ensures the slot each cell moves into has already been
				// emptied.
				foreach (var cell in Worksheet.CellStorage
					.Where(a => a.Column >= index && a.Row >= top && a.Row <= bottom)
					.OrderBy(cell => cell.Column))
				{
					Worksheet.CellStorage[cell.Column, cell.Row] = null;

					if (cell.Column - count >= index)
					{
						Worksheet.CellStorage[cell.Column - count, cell.Row] = cell;

						movedCells.Add(cell.CellRef);
						updatedCells.Add(cell);
						cell.Column -= count;
					}
				}

				var cells = new List<Pair<CellStorage, object>>();
				foreach (var cell in Worksheet.Workbook.GetData())
				{
					object oldValue = cell.Data;

					if (cell.RefactorReferences(cellRef =>
					{
						movedCells.Add(cellRef.Normalize(Worksheet.Name));
						return RefactorRemoveLeft(top, bottom, index, count, cellRef, cell.Worksheet == Worksheet);
					}))
					{
						cells.Add(new Pair<CellStorage, object>(cell, oldValue));
						updatedCells.Add(cell);
					}
				}

				var objects = new List<Pair<InteractiveObject, object>>();
				foreach (var obj in Worksheet.Workbook.GetObjects())
				{
					var result = obj.RefactorReferences(cellRef =>
					{
						return RefactorRemoveLeft(top, bottom, index, count, cellRef, obj.Worksheet == Worksheet);
					});

					if (result != null)
					{
						objects.Add(new Pair<InteractiveObject, object>(obj, result));
					}
				}

				var mergedRanges = new List<Pair<CellRange, CellRef>>();
				var deletedMergedRanges = new List<Pair<int, CellRange>>();

				for (int i = 0; i < Worksheet.MergedCells.Count; )
				{
					var mergeRange = Worksheet.MergedCells[i];
					var removedRef = RefactorRemoveLeft(top, bottom, index, count, mergeRange.CellRef, true);
					if (mergeRange.CellRef != removedRef)
					{
						if (removedRef.IsValid)
						{
							mergedRanges.Add(new Pair<CellRange, CellRef>(mergeRange, mergeRange.CellRef));
							mergeRange.CellRef = removedRef;
							++i;
						}
						else
						{
							deletedMergedRanges.Add(new Pair<int, CellRange>(i, mergeRange));
							Worksheet.MergedCells.DoRemove(i, mergeRange);
						}
					}
					else
					{
						++i;
					}
				}

				var namedRanges = new List<Pair<NamedRange, CellRef>>();
				foreach (var namedRange in Worksheet.Workbook.NamedRanges)
				{
					var removedRef = RefactorRemoveLeft(top, bottom, index, count, namedRange.CellRef, false);
					if (namedRange.CellRef != removedRef)
					{
						namedRanges.Add(new Pair<NamedRange, CellRef>(namedRange, namedRange.CellRef));
						namedRange.CellRef = removedRef;
					}
				}

				// Styles
				bool raiseException = Worksheet.ShouldRaiseCellsRemoved();
				HashSet<PlainRegion> plainBrushes = null;
				HashSet<PlainRegion> rectBrushes = null;
				HashSet<PlainRegion> borderLeft = null;
				HashSet<PlainRegion> borderTop = null;
				if (!fromUndo)
				{
					if (raiseException)
					{
						plainBrushes = new HashSet<PlainRegion>();
						rectBrushes = new HashSet<PlainRegion>();
						borderLeft = new HashSet<PlainRegion>();
						borderTop = new HashSet<PlainRegion>();
					}

					Worksheet.Styles.RemoveLeft(
						top, bottom + 1, index, count, // Remove as line and left
						plainBrushes, rectBrushes, borderLeft, borderTop); // For undo
				}

				// Annotations
				List<CellAnnotation> deletedAnnotations = null;

				// Unlike the upward case, this loop runs even for undo. fromUndo blocks both the
				// shift and the removal, so annotations stay unchanged.
				if (raiseException)
				{
					deletedAnnotations = new List<CellAnnotation>();
				}

				var annotations = new List<CellAnnotation>();
				foreach (var obj in Worksheet.Drawing.Objects)
				{
					if (obj is CellAnnotation)
					{
						annotations.Add((CellAnnotation)obj);
					}
				}

				foreach (var annotation in annotations)
				{
					if (top <= annotation.FromRow && annotation.FromRow <= bottom && annotation.FromColumn >= index)
					{
						if (annotation.FromColumn - count >= index)
						{
							if (!fromUndo)
							{
								annotation.FromColumn -= count;
							}
						}
						else if (!fromUndo)
						{
							Worksheet.Drawing.Remove(annotation);
							if (raiseException)
							{
								deletedAnnotations.Add(annotation);
							}
						}
					}
				}
				// End

				Worksheet.UpdateCells(movedCells, updatedCells, removed);

				Worksheet.RaiseCellsRemoved(
				   CellRef, direction, removed, cells, objects,
					mergedRanges, deletedMergedRanges, namedRanges,
					plainBrushes, rectBrushes, borderLeft, borderTop, null, null, deletedAnnotations);

				Worksheet.EndInit();
			}
		}
		#endregion

		#region move

		/// <summary>
		/// Moves the cells in the range to a specified target cell.
		/// </summary>
		/// <param name="targetCell">Upper left target cell</param>
		public bool MoveTo(Cell targetCell)
		{
			return MoveTo(targetCell.Column, targetCell.Row);
		}

		/// <summary>
		/// Moves the cells in the range to a specified target location.
		/// </summary>
		/// <param name="targetColumn">Target column of the upper left cell</param>
		/// <param name="targetRow">Target row of the upper left cell</param>
		public bool MoveTo(int targetColumn, int targetRow)
		{
			return MoveTo(targetColumn, targetRow, false, false);
		}

		internal bool MoveTo(int targetColumn, int targetRow, bool fromUndo, bool fromRedo)
		{
			// Parameter validation
			int width = Right - Left + 1;
			// Width and height count cells inclusively; a range from column 2 to column 4 has
			// width 3.
			int height = Bottom - Top + 1;

			// The whole block must fit. For width 3, the largest allowed target column is
			// Constants.MaxColumn - 3.
			if (targetColumn < 0 || targetColumn + width > Constants.MaxColumn)
			{
				throw new ArgumentOutOfRangeException("Moved range is outside worksheet columns bounds.");
			}

			if (targetRow < 0 || targetRow + height > Constants.MaxRow)
			{
				throw new ArgumentOutOfRangeException("Moved range is outside worksheet rows bounds.");
			}

			Worksheet.BeginInit();

			// List of cells outside the destination range.
			var deleted = Worksheet.CellStorage.Where(a =>
				targetColumn <= a.Column && a.Column < targetColumn + width &&
				targetRow <= a.Row && a.Row < targetRow + height &&
				(Left > a.Column || a.Column >= Left + width || Top > a.Row || a.Row >= Top + height)).ToList();

			// deleted holds the cells inside the target rectangle but outside the source
			// rectangle, which are about to be overwritten. They also seed updatedCells.
			var movedCells = new HashSet<CellRef>();
			var updatedCells = new HashSet<CellStorage>(deleted);
			// The source cells are copied to a list before their slots are cleared.
			var changedCells = GetCells().ToList();

			// Source slots are emptied before anything is placed, so an overlapping target cannot
			// clash with cells that have not moved yet.
			foreach (var cell in changedCells)
			{
				Worksheet.CellStorage[cell.Column, cell.Row] = null;

				if (!fromUndo && !fromRedo)
					updatedCells.Add(cell);
			}

			// Any cell left in the target area after the source is cleared is dropped. ToList is
			// needed because the loop writes into the storage it queries.
			foreach (var targetCell in Worksheet.CellStorage.Where(a => targetColumn <= a.Column && a.Column < targetColumn + width && targetRow <= a.Row && a.Row < targetRow + height).ToList())
			{
				Worksheet.CellStorage[targetCell.Column, targetCell.Row] = null;
			}

			// Each cell keeps its offset from the block's top-left corner. With Left 2, Top 3 and
			// target (10, 1), a cell at column 4, row 5 goes to column 12, row 3.
			foreach (var cell in changedCells)
			{
				int newColumn = cell.Column - Left + targetColumn;
				int newRow = cell.Row - Top + targetRow;
				cell.Column = newColumn;
				cell.Row = newRow;

				Worksheet.CellStorage[newColumn, newRow] = cell;

				updatedCells.Add(cell);
			}

			var cells = new List<Pair<CellStorage, object>>();
			// Formula references are not rewritten during undo.
			if (!fromUndo)
			{
				foreach (var cell in Worksheet.Workbook.GetData())
				{
					object oldValue = cell.Data;

					if (cell.RefactorReferences(cellRef =>
					{
						return RefactorMove(targetColumn, targetRow, cellRef, cell.Worksheet == Worksheet);
					}))
					{
						cells.Add(new Pair<CellStorage, object>(cell, oldValue));
						updatedCells.Add(cell);
					}
				}
			}

			var objects = new List<Pair<InteractiveObject, object>>();
			foreach (var obj in Worksheet.Workbook.GetObjects())
			{
				var result = obj.RefactorReferences(cellRef =>
				{
					return RefactorMove(targetColumn, targetRow, cellRef, obj.Worksheet == Worksheet);
				});

				if (result != null)
				{
					objects.Add(new Pair<InteractiveObject, object>(obj, result));
				}
			}

			// Inclusive rectangle covering the destination, tagged with this worksheet's name,
			// used to find merged ranges to drop.
			var targetRange = new CellRef(targetColumn, targetRow, targetColumn + width - 1, targetRow + height - 1, Worksheet.Name);

			var deletedMergedRanges = new List<Pair<int, CellRange>>();
			// Outside undo, every merged range touching the destination is deleted with its index
			// recorded. i advances only when a range is kept, because DoRemove shifts later items
			// down.
			if (!fromUndo)
			{
				for (int i = 0; i < Worksheet.MergedCells.Count; )
				{
					var mergeRange = Worksheet.MergedCells[i];
					if (mergeRange.Intersects(targetRange))
					{
						deletedMergedRanges.Add(new Pair<int, CellRange>(i, mergeRange));
						Worksheet.MergedCells.DoRemove(i, mergeRange);
					}
					else
					{
						++i;
					}
				}
			}

			var mergedRanges = new List<Pair<CellRange, CellRef>>();
			// Remaining merged ranges lying wholly inside the source block move with it; the old
			// reference is recorded for the event.
			foreach (var mergeRange in Worksheet.MergedCells)
			{
				var moved = RefactorMove(targetColumn, targetRow, mergeRange.CellRef, true);
				if (mergeRange.CellRef != moved)
				{
					mergedRanges.Add(new Pair<CellRange, CellRef>(mergeRange, mergeRange.CellRef));
					mergeRange.CellRef = moved;
				}
			}

			var namedRanges = new List<Pair<NamedRange, CellRef>>();
			// Because relative is false, only named ranges that name this worksheet are moved.
			foreach (var namedRange in Worksheet.Workbook.NamedRanges)
			{
				var moved = RefactorMove(targetColumn, targetRow, namedRange.CellRef, false);
				if (namedRange.CellRef != moved)
				{
					namedRanges.Add(new Pair<NamedRange, CellRef>(namedRange, namedRange.CellRef));
					namedRange.CellRef = moved;
				}
			}

			// Styles
			bool raiseException = Worksheet.ShouldRaiseCellsMoved();
			HashSet<PlainRegion> plainBrushes = null;
			HashSet<PlainRegion> rectBrushes = null;
			// Styles move only on a fresh move, not during undo or redo. The region sets are
			// allocated only when the moved event is wanted.
			if (!fromUndo && !fromRedo)
			{
				if (Worksheet.ShouldRaiseCellsMoved())
				{
					plainBrushes = new HashSet<PlainRegion>();
					rectBrushes = new HashSet<PlainRegion>();
				}

				Worksheet.Styles.Move(
					Left, Top, width, height,
					targetColumn, targetRow,
					plainBrushes, rectBrushes);
			}

			// Annotations
			List<CellAnnotation> deletedAnnotations = null;
			// The list is allocated whenever the event will be raised, so undo and redo pass an
			// empty list.
			if (raiseException)
				deletedAnnotations = new List<CellAnnotation>();

			if (!fromUndo && !fromRedo)
			{
				// Annotations are copied to a separate list because removing them from the drawing
				// changes the collection.
				var annotations = new List<CellAnnotation>();
				foreach (var obj in Worksheet.Drawing.Objects)
				{
					if (obj is CellAnnotation)
					{
						annotations.Add((CellAnnotation)obj);
					}
				}

				foreach (var annotation in annotations)
				{
					// Annotations anchored inside the destination block are removed before the
					// source anchors are shifted.
					if (targetColumn <= annotation.FromColumn && annotation.FromColumn < targetColumn + width &&
						targetRow <= annotation.FromRow && annotation.FromRow < targetRow + height)
					{
						Worksheet.Drawing.Remove(annotation);

						if (raiseException)
						{
							deletedAnnotations.Add(annotation);
						}
					}
				}

				// Every drawing object anchored in the source block, not only annotations, shifts
				// by the distance between the target and source corners.
				foreach (var annotation in Worksheet.Drawing.Objects)
				{
					if (Contains(annotation.FromColumn, annotation.FromRow))
					{
						annotation.FromColumn = annotation.FromColumn + (targetColumn - Left);
						annotation.FromRow = annotation.FromRow + (targetRow - Top);
					}
				}
			}

			Worksheet.UpdateCells(movedCells, updatedCells, deleted);

			// The moved event is raised only when ShouldRaiseCellsMoved reports a listener.
			if (raiseException)
			{
				Worksheet.RaiseCellsMoved(
					Left, Top, width, height,
					targetColumn, targetRow, cells,
					deleted, objects, mergedRanges, deletedMergedRanges, namedRanges,
					plainBrushes, rectBrushes, deletedAnnotations);
			}

			Worksheet.EndInit();

			// This overload always returns false.
			return false;
		}

		#endregion

		#region refactor

		/// <summary>
		/// Returns the reference as it reads after rows are inserted at index within columns
		/// left..right. A reference on another sheet is returned unchanged, and an unqualified one
		/// is adjusted only when relative is true.
		/// </summary>
		private CellRef RefactorInsertDown(int left, int right, int index, int count, CellRef cellRef, bool relative)
		{
			CellRef cr = cellRef;

			if (!string.IsNullOrEmpty(cr.SheetRef))
			{
				if (!Utilities.SameName(cr.SheetRef, Worksheet.Name))
					return cr;
			}
			else if (!relative)
				return cr;

			// Only references lying wholly within the shifted columns and ending at or below index
			// change. With left 2, right 4, index 5 and count 3, a reference over columns 2..3 and
			// rows 3..6 becomes rows 3..9; one starting at column 1 stays unchanged.
			if (cr.Left >= left && cr.Right <= right && cr.Bottom >= index)
			{
				CellIndex tl = cr.TopLeft;
				CellIndex br = cr.BottomRight;
				// Each corner at or below index moves down by count, clamped to Constants.MaxRow -
				// 1. Absolute markers are copied unchanged.
				if (tl.Row >= index)
					tl = new CellIndex(tl.Column, tl.ColumnAbsolute, Math.Min(tl.Row + count, Constants.MaxRow - 1), tl.RowAbsolute);
				if (br.Row >= index)
					br = new CellIndex(br.Column, br.ColumnAbsolute, Math.Min(br.Row + count, Constants.MaxRow - 1), br.RowAbsolute);

				return new CellRef(tl, br, cr.SheetRef);
			}

			return cr;
		}

		private CellRef RefactorInsertRight(int top, int bottom, int index, int count, CellRef cellRef, bool relative)
		{
			CellRef cr = cellRef;

			if (!string.IsNullOrEmpty(cr.SheetRef))
			{
				if (!Utilities.SameName(cr.SheetRef, Worksheet.Name))
					return cr;
			}
			else if (!relative)
				return cr;

			// Column counterpart of RefactorInsertDown: the reference must lie within rows
			// top..bottom and end at or right of index, and shifted columns are clamped to
			// Constants.MaxColumn - 1.
			if (cr.Top >= top && cr.Bottom <= bottom && cr.Right >= index)
			{
				CellIndex tl = cr.TopLeft;
				CellIndex br = cr.BottomRight;
				if (tl.Column >= index)
					tl = new CellIndex(Math.Min(tl.Column + count, Constants.MaxColumn - 1), tl.ColumnAbsolute, tl.Row, tl.RowAbsolute);
				if (br.Column >= index)
					br = new CellIndex(Math.Min(br.Column + count, Constants.MaxColumn - 1), br.ColumnAbsolute, br.Row, br.RowAbsolute);

				return new CellRef(tl, br, cr.SheetRef);
			}

			return cr;
		}

		/// <summary>
		/// Returns the reference as it reads after rows index through index + count - 1 are removed
		/// within columns left..right, or an invalid reference carrying the sheet name when no row
		/// survives.
		/// </summary>
		private CellRef RefactorRemoveUp(int left, int right, int index, int count, CellRef cellRef, bool relative)
		{
			CellRef cr = cellRef;

			if (!string.IsNullOrEmpty(cr.SheetRef))
			{
				if (!Utilities.SameName(cr.SheetRef, Worksheet.Name))
					return cr;
			}
			else if (!relative)
				return cr;

			if (cr.Left >= left && cr.Right <= right && cr.Bottom >= index)
			{
				CellIndex tl = cellRef.TopLeft;
				CellIndex br = cellRef.BottomRight;

				// A top row below the band moves up by count, and one inside the band snaps to
				// index. The bottom row moves up when below the band, otherwise it becomes index -
				// 1. With index 5 and count 3, rows 3..9 become 3..6, and rows 6..10 become 5..7.
				if (tl.Row >= index)
				{
					if (tl.Row >= index + count)
						tl = new CellIndex(tl.Column, tl.ColumnAbsolute, tl.Row - count, tl.RowAbsolute);
					else
						tl = new CellIndex(tl.Column, tl.ColumnAbsolute, index, tl.RowAbsolute);
				}

				if (br.Row >= index + count)
					br = new CellIndex(br.Column, br.ColumnAbsolute, br.Row - count, br.RowAbsolute);
				else
					br = new CellIndex(br.Column, br.ColumnAbsolute, index - 1, br.RowAbsolute);

				// When the reference lay entirely in the band, the bottom ends above the top. Rows
				// 6..7 give top 5 and bottom 4, so the result is invalid.
				if (br.Row < tl.Row)
				{
					return CellRef.Invalid.RenameSheet(cellRef.SheetRef);
				}

				return new CellRef(tl, br, cr.SheetRef);
			}

			return cr;
		}

		/// <summary>
		/// Column counterpart of RefactorRemoveUp: columns index through index + count - 1
		/// disappear within rows top..bottom, and a reference whose columns all vanish becomes
		/// invalid.
		/// </summary>
		private CellRef RefactorRemoveLeft(int top, int bottom, int index, int count, CellRef cellRef, bool relative)
		{
			CellRef cr = cellRef;

			if (!string.IsNullOrEmpty(cr.SheetRef))
			{
				if (!Utilities.SameName(cr.SheetRef, Worksheet.Name))
					return cr;
			}
			else if (!relative)
				return cr;

			if (cr.Top >= top && cr.Bottom <= bottom && cr.Right >= index)
			{
				CellIndex tl = cellRef.TopLeft;
				CellIndex br = cellRef.BottomRight;

				if (tl.Column >= index)
				{
					if (tl.Column >= index + count)
						tl = new CellIndex(tl.Column - count, tl.ColumnAbsolute, tl.Row, tl.RowAbsolute);
					else
						tl = new CellIndex(index, tl.ColumnAbsolute, tl.Row, tl.RowAbsolute);
				}

				if (br.Column >= index + count)
					br = new CellIndex(br.Column - count, br.ColumnAbsolute, br.Row, br.RowAbsolute);
				else
					br = new CellIndex(index - 1, br.ColumnAbsolute, br.Row, br.RowAbsolute);

				if (br.Column < tl.Column)
				{
					return CellRef.Invalid.RenameSheet(cellRef.SheetRef);
				}

				return new CellRef(tl, br, cr.SheetRef);
			}

			return cr;
		}

		/// <summary>
		/// Shifts a reference by the move offset only when it lies wholly inside this range;
		/// references partly inside or outside are returned unchanged.
		/// </summary>
		private CellRef RefactorMove(int targetColumn, int targetRow, CellRef cellRef, bool relative)
		{
			CellRef cr = cellRef;

			if (!string.IsNullOrEmpty(cr.SheetRef))
			{
				if (!Utilities.SameName(cr.SheetRef, Worksheet.Name))
					return cr;
			}
			else if (!relative)
				return cr;

			// Both rectangles use the width and height minus one, so Rectangle.Contains compares
			// the inclusive edges. With source columns 1..3 and rows 1..3 moved to (5, 10), a
			// reference over columns 2..3 and rows 1..2 becomes columns 6..7 and rows 10..11.
			Rectangle thisRect = new Rectangle(Left, Top, Right - Left, Bottom - Top);
			Rectangle trgRect = new Rectangle(cellRef.Left, cellRef.Top, cellRef.Right - cellRef.Left, cellRef.Bottom - cellRef.Top);

			if (thisRect.Contains(trgRect))
			{
				int deltaColumn = targetColumn - Left;
				int deltaRow = targetRow - Top;

				return new CellRef(
					new CellIndex(cellRef.Left + deltaColumn, cellRef.TopLeft.ColumnAbsolute, cellRef.Top + deltaRow, cellRef.TopLeft.RowAbsolute),
					new CellIndex(cellRef.Right + deltaColumn, cellRef.BottomRight.ColumnAbsolute, cellRef.Bottom + deltaRow, cellRef.BottomRight.RowAbsolute),
					cellRef.SheetRef);
			}

			return cr;
		}

		#endregion

		#region extras

		/// <summary>
		/// Computes sum of numerical values in the cells contained in this range.
		/// </summary>
		/// <returns>Sum of numerical values</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Sum()
		{
			// Only stored cells whose Value is Numeric are added; text, errors and empty positions
			// are ignored, and an empty range sums to 0.
			double acc = 0;

			foreach (var cell in GetCells())
			{
				if (cell.Value is Numeric value)
					acc += value.Value;
			}

			return acc;
		}
		#endregion

		#region data filling

		/// <summary>
		/// Fills cell range using a specific filling algorithm.
		/// </summary>
		/// <param name="type">Fill type</param>
		/// <param name="direction">Fill direction</param>
		/// <param name="date">Fill date unit</param>
		/// <param name="step">Fill step</param>
		/// <param name="stop">Fill stop value</param>
		/// <param name="trend">True if fill based on trend curve</param>
		public void FillData(FillType type, FillDirection direction, FillDate date, double step, double? stop, bool trend)
		{
			// A new DataFiller is created on each call and given this range's reference.
			var filler = new DataFiller();
			filler.Fill(Worksheet, CellRef, type, direction, date, step, stop, trend);
		}

		/// <summary>
		/// Automatically fill this range to the corresponding one in Worksheet columns and rows.
		/// </summary>
		/// <param name="target">Target filling range</param>
		/// <param name="horizontal">Horizontal fill</param>
		/// <param name="copyOnly">Copy existing data and apply extrapolate filling for formulas</param>
		public bool AutoFill(CellRange target, bool horizontal, bool copyOnly)
		{
			// A missing target throws before any filling starts.
			if (target == null)
			{
				throw new ArgumentNullException("Target range is not set.");
			}

			var filler = new DataFiller();
			// horizontal selects Right; otherwise the fill runs Down.
			filler.AutoFill(Worksheet, CellRef, target.CellRef, horizontal ? Direction.Right : Direction.Down, copyOnly);

			// Always returns false, whatever the filler did.
			return false;
		}

		#endregion

		#region Merge
		/// <summary>
		/// Merges the selected range of cells in a worksheet grid into a single cell.
		/// </summary>
		public bool Merge()
		{
			return Worksheet.Merge(this);
		}

		/// <summary>
		/// Splits the anchor cells of the selected merged cells into non-merged cells.
		/// </summary>
		public void Unmerge()
		{
			Worksheet.Unmerge(this);
		}

		#endregion

		#region Sort
		/// <summary>
		/// Sorts this range with specified sort options.
		/// </summary>
		/// <param name="options">Sort options</param>
		public bool Sort(SortOptions options)
		{
			return Worksheet.Sort(this, options);
		}

		#endregion

		#region Filtering
		/// <summary>
		/// Applies automatic filtering on the range.
		/// </summary>
		public bool AutoFilter()
		{
			return Worksheet.DoAutoFilter(this);
		}


		/// <summary>
		/// Applies filtering to the filter at specified index.
		/// </summary>
		/// <param name="field">Zero-based column index</param>
		/// <param name="criteria1">First criteria</param>
		/// <param name="op">Operator to join both criteria by</param>
		/// <param name="criteria2">Second criteria</param>
		/// <param name="visibleDropDown">Show or hide filter button</param>
		public void AutoFilter(int field, object criteria1, AutoFilterOperator op, object criteria2, bool visibleDropDown)
		{
			// The field index is checked against the filters that exist before this call, before
			// automatic filtering may be switched on below.
			if (field < 0 || field >= Worksheet.AutoFilter.Filters.Count)
			{
				throw new ArgumentOutOfRangeException("Filter field index is outside filters bounds.");
			}

			// All changes are grouped in one composite operation, so they can be cancelled
			// together.
			using (Worksheet.Workbook.StartCompositeOperation())
			{
				try
				{
					// When filtering is off it is enabled over this range first. If that fails,
					// the composite operation is cancelled and nothing else changes.
					if (!Worksheet.AutoFilterMode)
					{
						if (!Worksheet.DoAutoFilter(this))
						{
							Worksheet.Workbook.CancelCompositeOperation();
							return;
						}
					}

					Worksheet.BeginAutoFilterChange();

					// Both criteria, the operator and the button visibility are set, and the
					// filter is switched on before it is applied.
					var filter = Worksheet.AutoFilter.Filters[field];
					filter.Criteria1 = criteria1;
					filter.Criteria2 = criteria2;
					filter.Operator = op;
					filter.ShowButton = visibleDropDown;
					filter.On = true;

					Worksheet.AutoFilter.ApplyFilter(filter);

					Worksheet.EndAutoFilterChange();
				}
				catch
				{
					// Any exception cancels the composite operation and is not rethrown to the
					// caller.
					Worksheet.Workbook.CancelCompositeOperation();
				}
			}
		}

		#endregion

		#region fields

		/// <summary>
		/// Gets the worksheet containing this range of cells.
		/// </summary>
		public Worksheet Worksheet { get; private set; }

		/// <summary>
		/// Gets the cell reference for this range.
		/// </summary>
		public CellRef CellRef { get; set; }

		/// <summary>
		///  Gets the style of the cell range.
		/// </summary>
		public IStyle Style
		{
			// A style proxy is built from the current CellRef on each read, so it always covers
			// the range as it is now.
			get { return Worksheet.Styles.GetProxy(CellRef); }
		}

		/// <summary>
		///  Gets the validation of the cell range.
		/// </summary>
		public IValidation Validation
		{
			// Validation and conditional formats are read through the same style proxy.
			get { return Style.Validation; }
		}

		/// <summary>
		///  Gets the conditional format collection in the cell range.
		/// </summary>
		public IConditionalFormatCollection ConditionalFormats
		{
			get { return Style.ConditionalFormats; }
		}

		/// <summary>
		/// Gets index of the left-most column in this range.
		/// </summary>
		public int Left
		{
			// Each bound is read from CellRef on every access, so reassigning CellRef, as Insert
			// and Remove do for merged ranges, moves the range.
			get { return CellRef.Left; }
		}

		/// <summary>
		/// Gets index of the upper-most row in this range.
		/// </summary>
		public int Top
		{
			get { return CellRef.Top; }
		}

		/// <summary>
		/// Gets index of the right-most column in this range.
		/// </summary>
		public int Right
		{
			get { return CellRef.Right; }
		}

		/// <summary>
		/// Gets index of the bottom-most row in this range.
		/// </summary>
		public int Bottom
		{
			get { return CellRef.Bottom; }
		}

		#endregion

		/// <inheritdoc/>
		public override string ToString()
		{
			// The text is the CellRef's string form, including any sheet name it carries.
			return CellRef.ToString();
		}
	}
}
