/*
 * Keeps edits reported by one worksheet's events as reversible change objects, so the command can
 * undo and redo them later. The constructor subscribes handlers to the worksheet's events. Each
 * handler packs its event arguments into one of the nested change classes and passes it to
 * RegisterChange, and Clean detaches the same handlers. Every nested change has an Apply that
 * repeats the edit and a Revert that undoes it, using only data captured when the event fired. The
 * insert, remove and move changes inherit from StyleChangeB: their Apply and Revert first redo or
 * undo the layout, then call base.Apply or base.Revert to swap the recorded style region sets.
 */
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Command to undo/redo changes in worksheet.
	/// </summary>
	public class ChangeWorksheetCommand : TrackChangesCommand
    {
        #region Private class CellChange

        /// <summary>
        /// Content change of one cell. Apply writes the new data and Revert writes the old data
        /// through the same SetData call, so redo and undo differ only in which captured value they
        /// pass.
        /// </summary>
        private class CellChangeB : ObjectChange
        {
            /// <summary>
            /// Used for single-cell edits, where the event already supplies the Cell object that
            /// later writes go through.
            /// </summary>
            public CellChangeB(Cell cell, object oldData, object newData)
            {
                this.cell = cell;
                this.oldData = oldData;
                this.newData = newData;
            }

            /// <summary>
            /// Used when only coordinates are known, as with cleared storages. A new Cell is built
            /// over the worksheet at that column and row, so undo and redo address that position
            /// rather than an object taken from the event.
            /// </summary>
            public CellChangeB(Worksheet worksheet, int column, int row, object oldData, object newData)
            {
                this.cell = new Cell(worksheet, column, row);
                this.oldData = oldData;
                this.newData = newData;
            }

            public override void Apply()
            {
				// Apply and Revert pass identical trailing arguments 0, 0, true and true, so any
				// behaviour those flags select is the same in both directions.
				cell.SetData(newData, 0, 0, true, true);
            }

            public override void Revert()
            {
				cell.SetData(oldData, 0, 0, true, true);
			}

            /// <summary>
            /// The target of both writes; set once in either constructor and never replaced.
            /// </summary>
            private Cell cell;
            private object oldData;
            private object newData;
        }

        #endregion

        #region Private class InsertCellsChange

        /// <summary>
        /// Undoes and redoes an insertion of cells at one reference. Each call rebuilds the
        /// affected range from cellRef through worksheet.CellRanges instead of holding a range
        /// object, and the style region sets are handled by StyleChangeB.
        /// </summary>
        private class InsertCellsChangeB : StyleChangeB
        {
            /// <summary>
            /// The column and row region arguments go to the base untouched, so either pair may be
            /// null; StyleChangeB then skips that axis.
            /// </summary>
            public InsertCellsChangeB(Worksheet worksheet, CellRef cellRef, PushDirection direction,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldColumnRegions, IEnumerable<PlainRegion> newColumnRegions,
                IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions)
                : base(
                worksheet, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, oldRowRegions, newRowRegions)
            {
                this.worksheet = worksheet;
                this.cellRef = cellRef;
                this.direction = direction;
            }

            public override void Apply()
            {
                // The structural insert runs before base.Apply, so the style regions recorded for
                // the shifted layout are applied only once the sheet has that layout again.
                this.worksheet.CellRanges[this.cellRef].Insert(this.direction, true);
                base.Apply();
            }

            public override void Revert()
            {
                // Undo removes at the same reference and maps the push to the opposite shift:
                // Right becomes Left, and any other direction becomes Up. For example, cells
                // inserted with a rightward push are pulled back left into the gap when undone.
                this.worksheet.CellRanges[this.cellRef].Remove(
                    this.direction == PushDirection.Right ? ShiftDirection.Left : ShiftDirection.Up, true);
                base.Revert();
            }

            private Worksheet worksheet;
            private CellRef cellRef;
            /// <summary>
            /// Kept as the push direction of the original insert; Revert derives the matching shift
            /// from it.
            /// </summary>
            private PushDirection direction;
        }

        #endregion

        #region Private class RemoveCellsChange

        /// <summary>
        /// Undoes and redoes a removal of cells at one reference. Revert does much more than the
        /// inverse insert, because the removal discarded storages, changed cell data and
        /// references, deleted merges and took out annotations, and the event captured each of
        /// these separately.
        /// </summary>
        private class RemoveCellsChangeB : StyleChangeB
        {
            /// <summary>
            /// Every collection argument is stored by reference and not copied, so changes the
            /// caller makes to those collections later show up when the change is applied or
            /// reverted.
            /// </summary>
            public RemoveCellsChangeB(Worksheet worksheet, CellRef cellRef, ShiftDirection direction,
                IEnumerable<CellStorage> deletedCells, List<Pair<CellStorage, object>> originalCellData,
                List<Pair<InteractiveObject, object>> originalObjectData, List<Pair<CellRange, CellRef>> originalMergedCellData,
                List<Pair<int, CellRange>> deletedMergedCellData, List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldColumnRegions, IEnumerable<PlainRegion> newColumnRegions,
                IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions, List<CellAnnotation> oldAnnotations)
                : base(
                worksheet, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, oldRowRegions, newRowRegions)
            {
                this.worksheet = worksheet;
                this.cellRef = cellRef;
                this.direction = direction;
                this.deletedCells = deletedCells;
                this.originalCellData = originalCellData;
                this.originalObjectData = originalObjectData;
                this.originalMergedCellData = originalMergedCellData;
                this.deletedMergedCellData = deletedMergedCellData;
                this.originalNamedRangeData = originalNamedRangeData;
                this.originalAnnotationData = oldAnnotations;
            }

            public override void Apply()
            {
                // Redo repeats the removal with the recorded direction. It then takes the captured
                // annotations out of the drawing, and base.Apply swaps the style regions last.
                this.worksheet.CellRanges[this.cellRef].Remove(this.direction, true);

                foreach (var annotation in this.originalAnnotationData)
                    this.worksheet.Drawing.Remove(annotation);

                base.Apply();
            }

            public override void Revert()
            {
                // The inverse insert maps Left to a Right push and any other shift to a Down push.
                // This reopens the gap before anything saved is put back into it.
                this.worksheet.CellRanges[this.cellRef].Insert(
                    this.direction == ShiftDirection.Left ? PushDirection.Right : PushDirection.Down, true);

                // Each removed storage is written back at its own Column and Row. The gap has just
                // been reopened, so those coordinates are free again.
                foreach (var cellStorage in this.deletedCells)
                    this.worksheet.CellStorage[cellStorage.Column, cellStorage.Row] = cellStorage;

                // Pairs are applied in list order, so if one storage appears twice, the later
                // pair's data is what remains.
                foreach (var pair in this.originalCellData)
                    pair.First.Data = pair.Second;
                // The Select is lazy and yields the storages only when UpdateCells enumerates
                // them, by which time every Data value above has been written back.
                this.worksheet.UpdateCells(null, this.originalCellData.Select(pair => pair.First), null);

                // Each interactive object gets back its saved reference state by passing the
                // object captured for it to RestoreReferences.
                foreach (var pair in this.originalObjectData)
                    pair.First.RestoreReferences(pair.Second);

                // Merged ranges that survived the removal but were moved get their original
                // CellRef back here; merges deleted outright are added again in the loop below.
                foreach (var pair in this.originalMergedCellData)
                    pair.First.CellRef = pair.Second;
                // Deleted merges are added again from the last list entry to the first, which is
                // the reverse of the recorded order. Each pair's int goes to DoAdd together with
                // its range. For a list of three entries, DoAdd runs for entries 2, 1 and then 0.
                for (int i = this.deletedMergedCellData.Count - 1; i >= 0; i--)
                {
                    Pair<int, CellRange> current = this.deletedMergedCellData[i];
                    this.worksheet.MergedCells.DoAdd(current.First, current.Second);
                }

                // Named ranges are restored after the merges. Annotations then go back into the
                // drawing, and only after that does base.Revert restore the old style regions.
                foreach (var pair in this.originalNamedRangeData)
                    pair.First.CellRef = pair.Second;

                foreach (var annotation in this.originalAnnotationData)
                    this.worksheet.Drawing.Add(annotation);

                base.Revert();
            }

            private Worksheet worksheet;
            private CellRef cellRef;
            private ShiftDirection direction;
            /// <summary>
            /// Storages the removal discarded, each still carrying its old Column and Row, which
            /// Revert uses as its write-back position.
            /// </summary>
            private IEnumerable<CellStorage> deletedCells;
            /// <summary>
            /// Each pair is a storage and the Data it held before the removal.
            /// </summary>
            private List<Pair<CellStorage, object>> originalCellData;
            private List<Pair<InteractiveObject, object>> originalObjectData;
            private List<Pair<CellRange, CellRef>> originalMergedCellData;
            /// <summary>
            /// Pairs of an int and a range for each merge the removal deleted; Revert replays them
            /// in reverse.
            /// </summary>
            private List<Pair<int, CellRange>> deletedMergedCellData;
            private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
            /// <summary>
            /// Annotations taken out by the removal. Apply removes them from the drawing again and
            /// Revert adds them back.
            /// </summary>
            private List<CellAnnotation> originalAnnotationData;
        }

        #endregion

        #region Private class MoveCellsChange

        /// <summary>
        /// Undoes and redoes moving a rectangular block of cells. Only cell style regions are
        /// tracked, because the base receives null for both the column and the row region sets.
        /// </summary>
        private class MoveCellsChangeB : StyleChangeB
        {
            public MoveCellsChangeB(Worksheet worksheet, int sourceColumn, int sourceRow, int width, int height,
                int targetColumn, int targetRow,
                List<Pair<CellStorage, object>> originalCellData, IEnumerable<CellStorage> deletedCells,
                List<Pair<InteractiveObject, object>> originalObjectData, List<Pair<CellRange, CellRef>> originalMergedCellData,
                List<Pair<int, CellRange>> deletedMergedCellData, List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions, List<CellAnnotation> oldAnnotations)
                : base(
                worksheet, oldCellRegions, newCellRegions, null, null, null, null)
            {
                this.worksheet = worksheet;
                this.sourceColumn = sourceColumn;
                this.sourceRow = sourceRow;
                this.sourceWidth = width;
                this.sourceHeight = height;
                this.targetColumn = targetColumn;
                this.targetRow = targetRow;
                this.originalCellData = originalCellData;
                this.deletedCells = deletedCells;
                this.originalObjectData = originalObjectData;
                this.originalMergedCellData = originalMergedCellData;
                this.deletedMergedCellData = deletedMergedCellData;
                this.originalNamedRangeData = originalNamedRangeData;
                this.originalAnnotationData = oldAnnotations;
            }

            public override void Apply()
            {
                // The rectangle's last column and row are inclusive. A block at column 3, row 5
                // with width 2 and height 4 spans columns 3 to 4 and rows 5 to 8. It goes to the
                // target corner with the flags false and true.
                this.worksheet.CellRanges[this.sourceColumn, this.sourceRow,
                    this.sourceColumn + this.sourceWidth - 1, this.sourceRow + this.sourceHeight - 1].MoveTo(
                        this.targetColumn, this.targetRow, false, true);

                foreach (var annotation in this.originalAnnotationData)
                    this.worksheet.Drawing.Remove(annotation);

                base.Apply();
            }

            /// <summary>
            /// Undo selects the target rectangle, which has the source's width and height, and
            /// moves it back to the source corner. The two flags are passed as true and false, the
            /// reverse of Apply's order.
            /// </summary>
            public override void Revert()
            {
                // Move back
                this.worksheet.CellRanges[this.targetColumn, this.targetRow,
                    this.targetColumn + this.sourceWidth - 1, this.targetRow + this.sourceHeight - 1].MoveTo(
                        this.sourceColumn, this.sourceRow, true, false);

                // Storages recorded as deleted by the move are put back at their own Column and
                // Row once the block has left the target area.
                foreach (var cellStorage in this.deletedCells)
                    this.worksheet.CellStorage[cellStorage.Column, cellStorage.Row] = cellStorage;

                // The list starts with the restored deleted storages and then gains each storage
                // whose data is rewritten, so one UpdateCells call covers both groups.
                var updatedCells = new List<CellStorage>(this.deletedCells);
                foreach (var pair in this.originalCellData)
                {
                    pair.First.Data = pair.Second;
                    updatedCells.Add(pair.First);
                }
                this.worksheet.UpdateCells(null, updatedCells, null);

                foreach (var pair in this.originalObjectData)
                    pair.First.RestoreReferences(pair.Second);

                foreach (var pair in this.originalMergedCellData)
					pair.First.CellRef = pair.Second;
                // Deleted merges are added again from last to first, as in the cell removal
                // change.
                for (int i = this.deletedMergedCellData.Count - 1; i >= 0; i--)
                {
                    Pair<int, CellRange> current = this.deletedMergedCellData[i];
                    this.worksheet.MergedCells.DoAdd(current.First, current.Second);
                }

                foreach (var pair in this.originalNamedRangeData)
                    pair.First.CellRef = pair.Second;

                // Annotations come back before base.Revert restores the old cell style regions.
                foreach (var annotation in this.originalAnnotationData)
                    this.worksheet.Drawing.Add(annotation);

                base.Revert();
            }

            private Worksheet worksheet;
            private int sourceColumn;
            private int sourceRow;
            /// <summary>
            /// The width and height describe both rectangles, since a move keeps the block's size.
            /// </summary>
            private int sourceWidth;
            private int sourceHeight;
            private int targetColumn;
            private int targetRow;
            private List<Pair<CellStorage, object>> originalCellData;
            private IEnumerable<CellStorage> deletedCells;
            private List<Pair<InteractiveObject, object>> originalObjectData;
            private List<Pair<CellRange, CellRef>> originalMergedCellData;
            private List<Pair<int, CellRange>> deletedMergedCellData;
            private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
            private List<CellAnnotation> originalAnnotationData;
        }

        #endregion

        #region Private class SortCellsChange

        /// <summary>
        /// Undoes and redoes a sort, using a map from changed storages to pairs of ints. Both
        /// directions build a fresh DataSorter and differ only in the final flag passed to
        /// ApplySort: true for redo and false for undo.
        /// </summary>
        private class SortCellsChangeB : ObjectChange
        {
            public SortCellsChangeB(Worksheet worksheet, Dictionary<CellStorage, Pair<int,int>> changedCells, SortDirection sortDirection)
            {
                this.worksheet = worksheet;
                this.changedCells = changedCells;
                this.sortDirection = sortDirection;
            }

            public override void Apply()
            {
                DataSorter sorter = new DataSorter();
                sorter.ApplySort(this.worksheet, this.changedCells, this.sortDirection, true);
                // The dictionary's keys are the storages the sort touched. They go to UpdateCells
                // after the sorter has run, and the same happens in Revert.
                this.worksheet.UpdateCells(null, this.changedCells.Keys, null);
            }

            public override void Revert()
            {
                DataSorter sorter = new DataSorter();
                sorter.ApplySort(this.worksheet, this.changedCells, this.sortDirection, false);
                this.worksheet.UpdateCells(null, this.changedCells.Keys, null);
            }

            private Worksheet worksheet;
            /// <summary>
            /// The map is the event's own dictionary, held by reference.
            /// </summary>
            private Dictionary<CellStorage, Pair<int, int>> changedCells;
            private SortDirection sortDirection;
        }

        #endregion

        #region Private class InsertColumnsChange

        /// <summary>
        /// Undoes and redoes inserting count columns at index. Row regions are passed as null, so
        /// StyleChangeB swaps only cell and column regions.
        /// </summary>
        private class InsertColumnsChangeB : StyleChangeB
        {
            public InsertColumnsChangeB(Worksheet worksheet, int index, int count,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldColumnRegions, IEnumerable<PlainRegion> newColumnRegions,
                object originalAutoFilter)
                : base(worksheet, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, null, null)
            {
                this.worksheet = worksheet;
                this.index = index;
                this.count = count;
                this.originalAutoFilter = originalAutoFilter;
            }

            public override void Apply()
            {
                this.worksheet.Columns.Insert(this.index, this.count, true);
                base.Apply();
            }

            public override void Revert()
            {
                // Undo removes exactly the count columns inserted at index and restores the style
                // regions. Only then does it restore the captured auto filter state, and only if
                // one was captured; a null state leaves the auto filter as the removal left it.
                this.worksheet.Columns.Remove(this.index, this.count, true);
                base.Revert();

                if (this.originalAutoFilter != null)
                    this.worksheet.RestoreAutoFilter(this.originalAutoFilter);
            }

            private Worksheet worksheet;
            private int index;
            private int count;
            /// <summary>
            /// Auto filter state from before the insert, kept as an opaque object and handed back
            /// to the worksheet unchanged.
            /// </summary>
            private object originalAutoFilter;
        }

        #endregion

        #region Private class RemoveColumnsChange

        /// <summary>
        /// Undoes and redoes removing count columns starting at index. It keeps the deleted cell
        /// and column storages, the cell data and references that changed, the deleted merges, the
        /// removed annotations and the earlier auto filter state.
        /// </summary>
        private class RemoveColumnsChangeB : StyleChangeB
        {
            public RemoveColumnsChangeB(Worksheet worksheet, int index, int count, IEnumerable<CellStorage> deletedCells,
                IEnumerable<ColumnStorage> deletedColumns, List<Pair<CellStorage, object>> originalCellData, 
                List<Pair<InteractiveObject, object>> originalObjectData, List<Pair<CellRange, CellRef>> originalMergedCellData, 
                List<Pair<int, CellRange>> deletedMergedCellData, List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldColumnRegions, IEnumerable<PlainRegion> newColumnRegions,
                List<CellAnnotation> oldAnnotations, object originalAutoFilter)
                : base(worksheet, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, null, null)
            {
                this.worksheet = worksheet;
                this.index = index;
                this.count = count;
                this.deletedCells = deletedCells;
                this.deletedColumns = deletedColumns;
                this.originalCellData = originalCellData;
                this.originalObjectData = originalObjectData;
                this.originalMergedCellData = originalMergedCellData;
                this.deletedMergedCellData = deletedMergedCellData;
                this.originalNamedRangeData = originalNamedRangeData;
                this.oldAnnotations = oldAnnotations;
                this.originalAutoFilter = originalAutoFilter;
            }

            public override void Apply()
            {
                // Redo repeats the removal first, then takes the annotations out of the drawing,
                // then swaps the cell and column style regions.
                this.worksheet.Columns.Remove(this.index, this.count, true);

                foreach (var annotation in this.oldAnnotations)
                    this.worksheet.Drawing.Remove(annotation);

                base.Apply();
            }

            public override void Revert()
            {
                // The same span is inserted again first, so the removed storages have their
                // original indices free to go back into.
                this.worksheet.Columns.Insert(this.index, this.count, true);

                foreach (var cellStorage in this.deletedCells)
                    this.worksheet.CellStorage[cellStorage.Column, cellStorage.Row] = cellStorage;
                // Column storages are written back by their own Index, just as cell storages use
                // their Column and Row.
                foreach (var columnStorage in this.deletedColumns)
                    this.worksheet.ColumnStorage[columnStorage.Index] = columnStorage;

                foreach (var pair in this.originalCellData)
                    pair.First.Data = pair.Second;
                this.worksheet.UpdateCells(null, this.originalCellData.Select(pair => pair.First), null);

                foreach (var pair in this.originalObjectData)
                    pair.First.RestoreReferences(pair.Second);

                // Here the auto filter is restored before merges, named ranges, annotations and
                // base.Revert, whereas the column and row insert changes restore it after
                // base.Revert.
                if (this.originalAutoFilter != null)
                    this.worksheet.RestoreAutoFilter(this.originalAutoFilter);

                foreach (var pair in this.originalMergedCellData)
                    pair.First.CellRef = pair.Second;
                // Deleted merges are added again from last to first, as in the cell removal
                // change.
                for (int i = this.deletedMergedCellData.Count - 1; i >= 0; i--)
                {
                    Pair<int, CellRange> current = this.deletedMergedCellData[i];
                    this.worksheet.MergedCells.DoAdd(current.First, current.Second);
                }

                foreach (var pair in this.originalNamedRangeData)
                    pair.First.CellRef = pair.Second;

                foreach (var annotation in this.oldAnnotations)
                    this.worksheet.Drawing.Add(annotation);

                base.Revert();
            }

            private Worksheet worksheet;
            private int index;
            private int count;
            private IEnumerable<CellStorage> deletedCells;
            private IEnumerable<ColumnStorage> deletedColumns;
            private List<Pair<CellStorage, object>> originalCellData;
            private List<Pair<InteractiveObject, object>> originalObjectData;
            private List<Pair<CellRange, CellRef>> originalMergedCellData;
            private List<Pair<int, CellRange>> deletedMergedCellData;
            private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
            private List<CellAnnotation> oldAnnotations;
            /// <summary>
            /// Null when no auto filter state was captured; Revert then leaves the auto filter
            /// alone.
            /// </summary>
            private object originalAutoFilter;
        }

        #endregion

        #region Private class MoveColumnsChange

        /// <summary>
        /// Undoes and redoes moving count columns from index to target. No deleted storages or
        /// merges are captured for a move, so Revert only moves the block back and restores data,
        /// references and the auto filter.
        /// </summary>
        private class MoveColumnsChangeB : StyleChangeB
        {
            public MoveColumnsChangeB(Worksheet worksheet, int index, int count, int target,
                List<Pair<CellStorage, object>> originalCellData, List<Pair<InteractiveObject, object>> originalObjectData,
                List<Pair<CellRange, CellRef>> originalMergedCellData, List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldColumnRegions, IEnumerable<PlainRegion> newColumnRegions,
                object originalAutoFilter)
                : base(worksheet, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, null, null)
            {
                this.worksheet = worksheet;
                this.index = index;
                this.count = count;
                this.target = target;
                this.originalCellData = originalCellData;
                this.originalObjectData = originalObjectData;
                this.originalMergedCellData = originalMergedCellData;
                this.originalNamedRangeData = originalNamedRangeData;
                this.originalAutoFilter = originalAutoFilter;
            }

            public override void Apply()
            {
                this.worksheet.Columns.Move(this.index, this.count, this.target, true);
                base.Apply();
            }

            public override void Revert()
            {
                // Undo moves the columns back, with the source and destination worked out from
                // which side the target lay on. With index 2, count 3 and target 8, the block is
                // taken from 5 (8 minus 3) and sent to 2. With index 8, count 3 and target 2, it
                // is taken from 2 and sent to 11 (8 plus 3). This arithmetic treats Move's target
                // as a position counted before the block is lifted out.
                if (this.index < this.target)
                    this.worksheet.Columns.Move(this.target - this.count, this.count, this.index, true);
                else
                    this.worksheet.Columns.Move(this.target, this.count, this.index + this.count, true);

                // Once the block is back, the captured Data values are written onto their storages
                // and passed to UpdateCells lazily through the Select, as in the removal changes.
                foreach (var pair in this.originalCellData)
                    pair.First.Data = pair.Second;
                this.worksheet.UpdateCells(null, this.originalCellData.Select(pair => pair.First), null);

                foreach (var pair in this.originalObjectData)
                    pair.First.RestoreReferences(pair.Second);

                if (this.originalAutoFilter != null)
                    this.worksheet.RestoreAutoFilter(this.originalAutoFilter);

                // Merged ranges and named ranges get back their recorded CellRef only after the
                // columns have returned, so the references match the restored layout.
                foreach (var pair in this.originalMergedCellData)
                    pair.First.CellRef = pair.Second;
                foreach (var pair in this.originalNamedRangeData)
                    pair.First.CellRef = pair.Second;

                base.Revert();
            }

            private Worksheet worksheet;
            private int index;
            private int count;
            private int target;
            private List<Pair<CellStorage, object>> originalCellData;
            private List<Pair<InteractiveObject, object>> originalObjectData;
            private List<Pair<CellRange, CellRef>> originalMergedCellData;
            private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
            /// <summary>
            /// Captured before the move; a null value means no auto filter state is restored.
            /// </summary>
            private object originalAutoFilter;
        }

        #endregion

        #region Private class InsertRowsChange

        /// <summary>
        /// Row version of InsertColumnsChangeB. Column regions are null, so only cell and row style
        /// regions are swapped.
        /// </summary>
        private class InsertRowsChangeB : StyleChangeB
        {
            public InsertRowsChangeB(Worksheet worksheet, int index, int count,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions,
                object originalAutoFilter)
                : base(worksheet, oldCellRegions, newCellRegions, null, null, oldRowRegions, newRowRegions)
            {
                this.worksheet = worksheet;
                this.index = index;
                this.count = count;
                this.originalAutoFilter = originalAutoFilter;
            }

            public override void Apply()
            {
                this.worksheet.Rows.Insert(this.index, this.count, true);
                base.Apply();
            }

            public override void Revert()
            {
                // Same order as for columns: the inserted rows are removed, the style regions are
                // reverted, and then the auto filter is restored if a state was captured.
                this.worksheet.Rows.Remove(this.index, this.count, true);
                base.Revert();

                if (this.originalAutoFilter != null)
                    this.worksheet.RestoreAutoFilter(this.originalAutoFilter);
            }

            private Worksheet worksheet;
            private int index;
            private int count;
            private object originalAutoFilter;
        }

        #endregion

        #region Private class RemoveRowsChange

        /// <summary>
        /// Row version of RemoveColumnsChangeB. It keeps deleted row storages in place of column
        /// storages and passes null column regions to the base.
        /// </summary>
        private class RemoveRowsChangeB : StyleChangeB
        {
            public RemoveRowsChangeB(Worksheet worksheet, int index, int count,
                IEnumerable<CellStorage> deletedCells, IEnumerable<RowStorage> deletedRows,
                List<Pair<CellStorage, object>> originalCellData, 
                List<Pair<InteractiveObject, object>> originalObjectData, List<Pair<CellRange, CellRef>> originalMergedCellData, 
                List<Pair<int, CellRange>> deletedMergedCellData, List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions,
                List<CellAnnotation> oldAnnotations, object originalAutoFilter)
                : base(worksheet, oldCellRegions, newCellRegions, null, null, oldRowRegions, newRowRegions)
            {
                this.worksheet = worksheet;
                this.index = index;
                this.count = count;
                this.deletedCells = deletedCells;
                this.deletedRows = deletedRows;
                this.originalCellData = originalCellData;
                this.originalObjectData = originalObjectData;
                this.originalMergedCellData = originalMergedCellData;
                this.deletedMergedCellData = deletedMergedCellData;
                this.originalNamedRangeData = originalNamedRangeData;
                this.oldAnnotations = oldAnnotations;
                this.originalAutoFilter = originalAutoFilter;
            }

            public override void Apply()
            {
                this.worksheet.Rows.Remove(this.index, this.count, true);

                foreach (var annotation in this.oldAnnotations)
                    this.worksheet.Drawing.Remove(annotation);

                base.Apply();
            }

            public override void Revert()
            {
                // The removed span is inserted again before any storage is written back, so every
                // saved row and cell index points at an empty slot again.
                this.worksheet.Rows.Insert(this.index, this.count, true);

                foreach (var cellStorage in this.deletedCells)
                    this.worksheet.CellStorage[cellStorage.Column, cellStorage.Row] = cellStorage;
                // Row storages are written back by their own Index.
                foreach (var rowStorage in this.deletedRows)
                    this.worksheet.RowStorage[rowStorage.Index] = rowStorage;

                foreach (var pair in this.originalCellData)
                    pair.First.Data = pair.Second;
                this.worksheet.UpdateCells(null, this.originalCellData.Select(pair => pair.First), null);

                foreach (var pair in this.originalObjectData)
                    pair.First.RestoreReferences(pair.Second);

                if (this.originalAutoFilter != null)
                    this.worksheet.RestoreAutoFilter(this.originalAutoFilter);

                foreach (var pair in this.originalMergedCellData)
                    pair.First.CellRef = pair.Second;
                // Deleted merges are added again from last to first, as in the other removal
                // changes.
                for (int i = this.deletedMergedCellData.Count - 1; i >= 0; i--)
                {
                    Pair<int, CellRange> current = this.deletedMergedCellData[i];
                    this.worksheet.MergedCells.DoAdd(current.First, current.Second);
                }

                foreach (var pair in this.originalNamedRangeData)
                    pair.First.CellRef = pair.Second;

                foreach (var annotation in this.oldAnnotations)
                    this.worksheet.Drawing.Add(annotation);

                base.Revert();
            }

            private Worksheet worksheet;
            private int index;
            private int count;
            private IEnumerable<CellStorage> deletedCells;
            private IEnumerable<RowStorage> deletedRows;
            private List<Pair<CellStorage, object>> originalCellData;
            private List<Pair<InteractiveObject, object>> originalObjectData;
            private List<Pair<CellRange, CellRef>> originalMergedCellData;
            private List<Pair<int, CellRange>> deletedMergedCellData;
            private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
            private List<CellAnnotation> oldAnnotations;
            private object originalAutoFilter;
        }

        #endregion

        #region Private class MoveRowsChange

        /// <summary>
        /// Row version of MoveColumnsChangeB, using the same inverse arithmetic and restore order.
        /// </summary>
        private class MoveRowsChangeB : StyleChangeB
        {
            public MoveRowsChangeB(Worksheet worksheet, int index, int count, int target,
                List<Pair<CellStorage, object>> originalCellData, List<Pair<InteractiveObject, object>> originalObjectData,
                List<Pair<CellRange, CellRef>> originalMergedCellData, List<Pair<NamedRange, CellRef>> originalNamedRangeData,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions,
                object originalAutoFilter)
                : base(
                worksheet, oldCellRegions, newCellRegions, null, null, oldRowRegions, newRowRegions)
            {
                this.worksheet = worksheet;
                this.index = index;
                this.count = count;
                this.target = target;
                this.originalCellData = originalCellData;
                this.originalObjectData = originalObjectData;
                this.originalMergedCellData = originalMergedCellData;
                this.originalNamedRangeData = originalNamedRangeData;
                this.originalAutoFilter = originalAutoFilter;
            }

            public override void Apply()
            {
                this.worksheet.Rows.Move(this.index, this.count, this.target, true);
                base.Apply();
            }

            public override void Revert()
            {
                // With index 10, count 2 and target 4, the rows now at 4 and 5 are sent to 12 (10
                // plus 2). With index 4, count 2 and target 10, they are taken from 8 (10 minus 2)
                // and sent back to 4.
                if (this.index < this.target)
                    this.worksheet.Rows.Move(this.target - this.count, this.count, this.index, true);
                else
                    this.worksheet.Rows.Move(this.target, this.count, this.index + this.count, true);

                foreach (var pair in this.originalCellData)
                    pair.First.Data = pair.Second;
                this.worksheet.UpdateCells(null, this.originalCellData.Select(pair => pair.First), null);

                foreach (var pair in this.originalObjectData)
                    pair.First.RestoreReferences(pair.Second);

                if (this.originalAutoFilter != null)
                    this.worksheet.RestoreAutoFilter(this.originalAutoFilter);

                foreach (var pair in this.originalMergedCellData)
                    pair.First.CellRef = pair.Second;
                foreach (var pair in this.originalNamedRangeData)
                    pair.First.CellRef = pair.Second;

                base.Revert();
            }

            private Worksheet worksheet;
            private int index;
            private int count;
            private int target;
            private List<Pair<CellStorage, object>> originalCellData;
            private List<Pair<InteractiveObject, object>> originalObjectData;
            private List<Pair<CellRange, CellRef>> originalMergedCellData;
            private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
            private object originalAutoFilter;
        }

        #endregion

        #region Private class StyleChange

        /// <summary>
        /// Swaps style region sets for a worksheet. It is also the base of all nine insert, remove
        /// and move changes above. Cell regions are always removed and added, while a null column
        /// or row set is skipped, which lets those changes pass null for an axis they do not touch.
        /// </summary>
        private class StyleChangeB : ObjectChange
        {
            public StyleChangeB(Worksheet worksheet,
                IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
                IEnumerable<PlainRegion> oldColumnRegions, IEnumerable<PlainRegion> newColumnRegions,
                IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions)
            {
                this.worksheet = worksheet;
                this.oldCellRegions = oldCellRegions;
                this.newCellRegions = newCellRegions;
                this.oldColumnRegions = oldColumnRegions;
                this.newColumnRegions = newColumnRegions;
                this.oldRowRegions = oldRowRegions;
                this.newRowRegions = newRowRegions;
            }

            public override void Apply()
            {
                // The cell region sets have no null check, unlike the column and row sets below,
                // so each caller passes both of them.
                this.worksheet.Styles.RemoveCellRegions(this.oldCellRegions);
                this.worksheet.Styles.AddCellRegions(this.newCellRegions);

                if (this.oldColumnRegions != null)
                    this.worksheet.Styles.RemoveColumnRegions(this.oldColumnRegions);
                if (this.newColumnRegions != null)
                    this.worksheet.Styles.AddColumnRegions(this.newColumnRegions);

                if (this.oldRowRegions != null)
                    this.worksheet.Styles.RemoveRowRegions(this.oldRowRegions);
                if (this.newRowRegions != null)
                    this.worksheet.Styles.AddRowRegions(this.newRowRegions);
            }

            public override void Revert()
            {
                // Revert mirrors Apply with the roles of old and new swapped on each axis, so an
                // Apply followed by a Revert returns every axis to its old region set.
                this.worksheet.Styles.RemoveCellRegions(this.newCellRegions);
                this.worksheet.Styles.AddCellRegions(this.oldCellRegions);

                if (this.newColumnRegions != null)
                    this.worksheet.Styles.RemoveColumnRegions(this.newColumnRegions);
                if (this.oldColumnRegions != null)
                    this.worksheet.Styles.AddColumnRegions(this.oldColumnRegions);

                if (this.newRowRegions != null)
                    this.worksheet.Styles.RemoveRowRegions(this.newRowRegions);
                if (this.oldRowRegions != null)
                    this.worksheet.Styles.AddRowRegions(this.oldRowRegions);
            }

            private Worksheet worksheet;
            private IEnumerable<PlainRegion> oldCellRegions;
            private IEnumerable<PlainRegion> newCellRegions;
            private IEnumerable<PlainRegion> oldColumnRegions;
            private IEnumerable<PlainRegion> newColumnRegions;
            private IEnumerable<PlainRegion> oldRowRegions;
            private IEnumerable<PlainRegion> newRowRegions;
        }

        #endregion

        #region Private class RowStyleChange

        /// <summary>
        /// Row-only style change used for RowStyleChanged events. Unlike StyleChangeB it has no
        /// null checks, so both region sets go straight to the style collection.
        /// </summary>
        private class RowStyleChangeB : ObjectChange
        {
            public RowStyleChangeB(Worksheet worksheet, 
                IEnumerable<PlainRegion> oldRegions, IEnumerable<PlainRegion> newRegions)
            {
                this.worksheet = worksheet;
                this.oldRegions = oldRegions;
                this.newRegions = newRegions;
            }

            public override void Apply()
            {
                this.worksheet.Styles.RemoveRowRegions(this.oldRegions);
                this.worksheet.Styles.AddRowRegions(this.newRegions);
            }

            /// <summary>
            /// Undo removes the new row regions before putting the old ones back, the reverse of
            /// Apply.
            /// </summary>
            public override void Revert()
            {
                this.worksheet.Styles.RemoveRowRegions(this.newRegions);
                this.worksheet.Styles.AddRowRegions(this.oldRegions);
            }

            private Worksheet worksheet;
            private IEnumerable<PlainRegion> oldRegions;
            private IEnumerable<PlainRegion> newRegions;
        }

        #endregion

        #region Private class ColumnStyleChange

        /// <summary>
        /// Column version of RowStyleChangeB, also without null checks on its two region sets.
        /// </summary>
        private class ColumnStyleChangeB : ObjectChange
        {
            public ColumnStyleChangeB(Worksheet worksheet,
                IEnumerable<PlainRegion> oldRegions, IEnumerable<PlainRegion> newRegions)
            {
                this.worksheet = worksheet;
                this.oldRegions = oldRegions;
                this.newRegions = newRegions;
            }

            public override void Apply()
            {
                this.worksheet.Styles.RemoveColumnRegions(this.oldRegions);
                this.worksheet.Styles.AddColumnRegions(this.newRegions);
            }

            /// <summary>
            /// Undo removes the new column regions before putting the old ones back, the reverse of
            /// Apply.
            /// </summary>
            public override void Revert()
            {
                this.worksheet.Styles.RemoveColumnRegions(this.newRegions);
                this.worksheet.Styles.AddColumnRegions(this.oldRegions);
            }

            private Worksheet worksheet;
            private IEnumerable<PlainRegion> oldRegions;
            private IEnumerable<PlainRegion> newRegions;
        }

        #endregion

        /// <summary>
        /// The worksheet whose events are tracked. The constructor subscribes to it, Clean
        /// unsubscribes from the same instance, and every handler builds its changes against it.
        /// </summary>
        private Worksheet worksheet;
		
        /// <summary>
        /// Subscribes one handler to each of nineteen worksheet events, so from construction until
        /// Clean each of those events turns into a registered change.
        /// </summary>
        internal ChangeWorksheetCommand(Workbook workbook, Worksheet worksheet)
            : base(workbook, worksheet)
        {
			this.worksheet = worksheet;
			worksheet.CellChanged += new System.EventHandler<CellChangedEventArgs>(CellChangedHandler);
            worksheet.CellsClearing += new System.EventHandler<CellsEventArgs>(CellsClearingHandler);
            worksheet.CellsInserted += new System.EventHandler<CellsInsertedEventArgs>(CellsInsertedHandler);
            worksheet.CellsRemoved += new System.EventHandler<CellsRemovedEventArgs>(CellsRemovedHandler);
            worksheet.CellsMoved += new System.EventHandler<CellsMovedEventArgs>(CellsMovedHandler);
			worksheet.CellsSorted += new System.EventHandler<CellsSortedEventArgs>(CellsSortedHandler);
            worksheet.ColumnChanged += new System.EventHandler<ColumnChangedEventArgs>(ColumnChangedHandler);
            worksheet.ColumnsInserted += new System.EventHandler<ColumnsEventArgs>(ColumnsInsertedHandler);
            worksheet.ColumnsRemoved += new System.EventHandler<ColumnsRemovedEventArgs>(ColumnsRemovedHandler);
            worksheet.ColumnsMoved += new System.EventHandler<ColumnsMovedEventArgs>(ColumnsMovedHandler);
            worksheet.RowChanged += new System.EventHandler<RowChangedEventArgs>(RowChangedHandler);
            worksheet.RowsInserted += new System.EventHandler<RowsEventArgs>(RowsInsertedHandler);
            worksheet.RowsRemoved += new System.EventHandler<RowsRemovedEventArgs>(RowsRemovedHandler);
            worksheet.RowsMoved += new System.EventHandler<RowsMovedEventArgs>(RowsMovedHandler);
            worksheet.CellStyleChanged += new System.EventHandler<StyleChangedEventArgs>(CellStyleChangedHandler);
            worksheet.RowStyleChanged += new System.EventHandler<StyleChangedEventArgs>(RowStyleChangedHandler);
            worksheet.ColumnStyleChanged += new System.EventHandler<StyleChangedEventArgs>(ColumnStyleChangedHandler);
            worksheet.ObjectChanged += new System.EventHandler<ObjectChangedEventArgs>(ObjectChangedHandler);
            worksheet.AutoFilterChanged += AutoFilterChangedHandler;
        }
        /// <summary>
        /// base.Clean runs before the handlers are detached. Each removal builds a new delegate
        /// over the same method and this instance, which C# delegate equality matches to the
        /// delegate added in the constructor. Every event subscribed there is unsubscribed here.
        /// </summary>
        internal override void Clean()
        {
            base.Clean();
            this.worksheet.CellChanged -= new System.EventHandler<CellChangedEventArgs>(CellChangedHandler);
            this.worksheet.CellsClearing -= new System.EventHandler<CellsEventArgs>(CellsClearingHandler);
            this.worksheet.CellsInserted -= new System.EventHandler<CellsInsertedEventArgs>(CellsInsertedHandler);
            this.worksheet.CellsRemoved -= new System.EventHandler<CellsRemovedEventArgs>(CellsRemovedHandler);
            this.worksheet.CellsMoved -= new System.EventHandler<CellsMovedEventArgs>(CellsMovedHandler);
            this.worksheet.CellsSorted -= new System.EventHandler<CellsSortedEventArgs>(CellsSortedHandler);
            this.worksheet.ColumnChanged -= new System.EventHandler<ColumnChangedEventArgs>(ColumnChangedHandler);
            this.worksheet.ColumnsInserted -= new System.EventHandler<ColumnsEventArgs>(ColumnsInsertedHandler);
            this.worksheet.ColumnsRemoved -= new System.EventHandler<ColumnsRemovedEventArgs>(ColumnsRemovedHandler);
            this.worksheet.ColumnsMoved -= new System.EventHandler<ColumnsMovedEventArgs>(ColumnsMovedHandler);
            this.worksheet.RowChanged -= new System.EventHandler<RowChangedEventArgs>(RowChangedHandler);
            this.worksheet.RowsInserted -= new System.EventHandler<RowsEventArgs>(RowsInsertedHandler);
            this.worksheet.RowsRemoved -= new System.EventHandler<RowsRemovedEventArgs>(RowsRemovedHandler);
            this.worksheet.RowsMoved -= new System.EventHandler<RowsMovedEventArgs>(RowsMovedHandler);
            this.worksheet.CellStyleChanged -= new System.EventHandler<StyleChangedEventArgs>(CellStyleChangedHandler);
            this.worksheet.RowStyleChanged -= new System.EventHandler<StyleChangedEventArgs>(RowStyleChangedHandler);
            this.worksheet.ColumnStyleChanged -= new System.EventHandler<StyleChangedEventArgs>(ColumnStyleChangedHandler);
            this.worksheet.ObjectChanged -= new System.EventHandler<ObjectChangedEventArgs>(ObjectChangedHandler);
            this.worksheet.AutoFilterChanged -= AutoFilterChangedHandler;
        }

        /// <summary>
        /// A single-cell edit: the event's own Cell and its old and new data become one
        /// CellChangeB.
        /// </summary>
        void CellChangedHandler(object sender, CellChangedEventArgs e)
        {
            RegisterChange(new CellChangeB(e.Cell, e.OldData, e.NewData));
        }

        /// <summary>
        /// Registers one change per storage. Each takes the storage's Data at the moment the
        /// handler runs as the old value and null as the new value, so redo clears the cell and
        /// undo writes the old data back. Clearing five cells registers five separate changes.
        /// </summary>
        void CellsClearingHandler(object sender, CellsEventArgs e)
        {
            foreach (var cellStorage in e.Cells)
                RegisterChange(new CellChangeB(this.worksheet, cellStorage.Column, cellStorage.Row, cellStorage.Data, null));
        }

        /// <summary>
        /// All six region sets go to the change unchanged. Any of them may be null, but
        /// StyleChangeB skips nulls only for the column and row sets.
        /// </summary>
        void CellsInsertedHandler(object sender, CellsInsertedEventArgs e)
        {
            RegisterChange(new InsertCellsChangeB(this.worksheet,
                e.CellRef, e.Direction,
                e.OldCellRegions, e.NewCellRegions,
                e.OldColumnRegions, e.NewColumnRegions,
                e.OldRowRegions, e.NewRowRegions));
        }

        /// <summary>
        /// All data captured by the removal event is forwarded, so that Revert can restore
        /// storages, cell data, references, merges, named ranges, annotations and styles.
        /// </summary>
        void CellsRemovedHandler(object sender, CellsRemovedEventArgs e)
        {
            RegisterChange(new RemoveCellsChangeB(this.worksheet,
                e.CellRef, e.Direction,
                e.DeletedCells, e.OriginalCellData, e.OriginalObjectData, e.OriginalMergedCellData, e.DeletedMergedCellData, e.OriginalNamedRangeData,
                e.OldCellRegions, e.NewCellRegions,
                e.OldColumnRegions, e.NewColumnRegions,
                e.OldRowRegions, e.NewRowRegions, e.OldAnnotations));
        }

        /// <summary>
        /// Only cell regions are forwarded; the move change passes null column and row sets to its
        /// base.
        /// </summary>
        void CellsMovedHandler(object sender, CellsMovedEventArgs e)
        {
            RegisterChange(new MoveCellsChangeB(this.worksheet, e.SourceColumn, e.SourceRow, e.Width, e.Height,
                e.TargetColumn, e.TargetRow,
                e.OriginalCellData, e.DeletedCells, e.OriginalObjectData, e.OriginalMergedCellData, e.DeletedMergedCellData, e.OriginalNamedRangeData,
                e.OldCellRegions, e.NewCellRegions, e.OldAnnotations));
        }

		/// <summary>
		/// The changed-cells map is stored by reference in the sort change, not copied.
		/// </summary>
		void CellsSortedHandler(object sender, CellsSortedEventArgs e)
		{
            RegisterChange(new SortCellsChangeB(this.worksheet, e.ChangedCells, e.SortDirection));
		}

        /// <summary>
        /// A reported Width change is recorded against WidthOverride, so undo and redo assign that
        /// property on the column. Any other property name is kept as reported.
        /// </summary>
        void ColumnChangedHandler(object sender, ColumnChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            if (propertyName == "Width")
                propertyName = "WidthOverride";

            RegisterChange(new PropertyChange(e.Column, propertyName, e.OldValue, e.NewValue));
        }

        /// <summary>
        /// Column regions are forwarded along with the captured auto filter state, which may be
        /// null.
        /// </summary>
        void ColumnsInsertedHandler(object sender, ColumnsEventArgs e)
        {
            RegisterChange(new InsertColumnsChangeB(this.worksheet,
                e.Index, e.Count,
                e.OldCellRegions, e.NewCellRegions,
                e.OldColumnRegions, e.NewColumnRegions,
                e.OriginalAutoFilter));
        }

        /// <summary>
        /// Forwards the deleted storages, the captured data, the annotations and the auto filter
        /// state so that Revert can rebuild the removed columns.
        /// </summary>
        void ColumnsRemovedHandler(object sender, ColumnsRemovedEventArgs e)
        {
            RegisterChange(new RemoveColumnsChangeB(this.worksheet,
                e.Index, e.Count,
                e.DeletedCells, e.DeletedColumns,
                e.OriginalCellData, e.OriginalObjectData, e.OriginalMergedCellData, e.DeletedMergedCellData, e.OriginalNamedRangeData,
                e.OldCellRegions, e.NewCellRegions,
                e.OldColumnRegions, e.NewColumnRegions,
                e.OldAnnotations,
                e.OriginalAutoFilter));
        }

        /// <summary>
        /// A move captures no deleted storages or merges, so only data, references, regions and the
        /// auto filter are forwarded.
        /// </summary>
        void ColumnsMovedHandler(object sender, ColumnsMovedEventArgs e)
        {
            RegisterChange(new MoveColumnsChangeB(this.worksheet,
                e.Index, e.Count, e.Target,
                e.OriginalCellData, e.OriginalObjectData, e.OriginalMergedCellData, e.OriginalNamedRangeData,
                e.OldCellRegions, e.NewCellRegions,
                e.OldColumnRegions, e.NewColumnRegions,
                e.OriginalAutoFilter));
        }

        /// <summary>
        /// A reported Height change is recorded against HeightOverride. Any other row property name
        /// is kept as reported.
        /// </summary>
        void RowChangedHandler(object sender, RowChangedEventArgs e)
        {
            string propertyName = e.PropertyName;
            if (propertyName == "Height")
                propertyName = "HeightOverride";

            RegisterChange(new PropertyChange(e.Row, propertyName, e.OldValue, e.NewValue));
        }

        /// <summary>
        /// Row regions are forwarded in the base's row slots, and the column slots stay null.
        /// </summary>
        void RowsInsertedHandler(object sender, RowsEventArgs e)
        {
            RegisterChange(new InsertRowsChangeB(this.worksheet,
                e.Index, e.Count,
                e.OldCellRegions, e.NewCellRegions,
                e.OldRowRegions, e.NewRowRegions,
                e.OriginalAutoFilter));
        }

        /// <summary>
        /// Forwards the deleted cell and row storages with the same restore data the column removal
        /// uses.
        /// </summary>
        void RowsRemovedHandler(object sender, RowsRemovedEventArgs e)
        {
            RegisterChange(new RemoveRowsChangeB(this.worksheet,
                e.Index, e.Count,
                e.DeletedCells, e.DeletedRows,
                e.OriginalCellData, e.OriginalObjectData, e.OriginalMergedCellData, e.DeletedMergedCellData, e.OriginalNamedRangeData,
                e.OldCellRegions, e.NewCellRegions,
                e.OldRowRegions, e.NewRowRegions,
                e.OldAnnotations,
                e.OriginalAutoFilter));
        }

        /// <summary>
        /// Forwards the index, count and target that the change uses to work out the move back.
        /// </summary>
        void RowsMovedHandler(object sender, RowsMovedEventArgs e)
        {
            RegisterChange(new MoveRowsChangeB(this.worksheet,
                e.Index, e.Count, e.Target,
                e.OriginalCellData, e.OriginalObjectData, e.OriginalMergedCellData, e.OriginalNamedRangeData,
                e.OldCellRegions, e.NewCellRegions,
                e.OldRowRegions, e.NewRowRegions,
                e.OriginalAutoFilter));
        }

        /// <summary>
        /// Forwards all three pairs of region sets. Column and row pairs may be null, and
        /// StyleChangeB skips them when they are.
        /// </summary>
        void CellStyleChangedHandler(object sender, StyleChangedEventArgs e)
        {
            RegisterChange(new StyleChangeB(this.worksheet,
                e.OldCellRegions, e.NewCellRegions,
                e.OldColumnRegions, e.NewColumnRegions,
                e.OldRowRegions, e.NewRowRegions));
        }

        /// <summary>
        /// Only the row region sets are taken from the shared StyleChangedEventArgs type.
        /// </summary>
        void RowStyleChangedHandler(object sender, StyleChangedEventArgs e)
        {
            RegisterChange(new RowStyleChangeB(this.worksheet, e.OldRowRegions, e.NewRowRegions));
        }

        /// <summary>
        /// Only the column region sets are taken from the shared StyleChangedEventArgs type.
        /// </summary>
        void ColumnStyleChangedHandler(object sender, StyleChangedEventArgs e)
        {
            RegisterChange(new ColumnStyleChangeB(this.worksheet, e.OldColumnRegions, e.NewColumnRegions));
        }

        /// <summary>
        /// General path for property edits on other objects: the source, property name and both
        /// values go into a PropertyChange with the name unchanged.
        /// </summary>
        void ObjectChangedHandler(object sender, ObjectChangedEventArgs e)
        {
			RegisterChange(new PropertyChange(e.Source, e.PropertyName, e.OldValue, e.NewValue));
        }

        /// <summary>
        /// Wraps the old and new auto filter states in an AutoFilterChange bound to this worksheet.
        /// </summary>
        void AutoFilterChangedHandler(object sender, AutoFilterChangedEventArgs e)
        {
            RegisterChange(new AutoFilterChange(this.worksheet, e.OldState, e.NewState));
        }
    }
}
