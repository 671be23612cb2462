/*
 * Event data for column insertions, removals and moves on a worksheet. ColumnsEventArgs carries
 * the start index and count, the cell and column style regions before and after the change, and an
 * auto-filter state; Worksheet.RaiseColumnsInserted builds it directly. ColumnsRemovedEventArgs
 * and ColumnsMovedEventArgs are built by RaiseColumnsRemoved and RaiseColumnsMoved. They add the
 * cell, drawing-object, merged-range and named-range data from before the change. Each property is
 * written once by its constructor through a private setter, and the collections are the same
 * references the raiser passed in.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Column operations touch only cell and column style regions, so handlers read Index and Count
    /// for the affected column span and the inherited cell and column region pairs for restyling.
    /// </summary>
    internal class ColumnsEventArgs : StyleChangedEventArgs
    {
        private int index;
        private int count;
        /// <summary>
        /// Typed as object, so this class neither inspects nor changes the auto-filter state it
        /// carries.
        /// </summary>
        private object originalAutoFilter;

        /// <summary>
        /// Passes null for both row-region arguments of StyleChangedEventArgs, so OldRowRegions and
        /// NewRowRegions are null on every column event and its subclasses.
        /// </summary>
        public ColumnsEventArgs(int index, int count,
            IEnumerable<PlainRegion> oldCellRegions,
            IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldColumnRegions,
            IEnumerable<PlainRegion> newColumnRegions,
            object originalAutoFilter)
          : base(oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, null, null)
        {
            Index = index;
            Count = count;
            OriginalAutoFilter = originalAutoFilter;
        }

        public int Index
        {
            get { return index; }
            private set { index = value; }
        }

        public int Count
        {
            get { return count; }
            private set { count = value; }
        }

        public object OriginalAutoFilter
        {
            get { return originalAutoFilter; }
            private set { originalAutoFilter = value; }
        }
    }

    /// <summary>
    /// Raised after columns are deleted. Besides the deleted cell and column storages, it keeps the
    /// cell data, object data, merged ranges with their earlier references and named ranges as they
    /// were before the deletion. It also keeps the merged ranges that were dropped and the old
    /// annotations.
    /// </summary>
    internal class ColumnsRemovedEventArgs : ColumnsEventArgs
    {
        private IEnumerable<CellStorage> deletedCells;
        private IEnumerable<ColumnStorage> deletedColumns;
        private List<Pair<CellStorage, object>> originalCellData;
        private List<Pair<InteractiveObject, object>> originalObjectData;
        private List<Pair<CellRange, CellRef>> originalMergedCellData;
        /// <summary>
        /// Unlike OriginalMergedCellData, which pairs each range with a CellRef, this pairs each
        /// deleted range with an int supplied by the raiser.
        /// </summary>
        private List<Pair<int, CellRange>> deletedMergedCellData;
        private List<Pair<NamedRange, CellRef>> originalNamedRangeData;
        private List<CellAnnotation> oldAnnotations;

        /// <summary>
        /// Index, count, regions and auto-filter state go to the base, which fixes the row regions
        /// at null. No argument is validated or copied, so a null list is stored as null.
        /// </summary>
        public ColumnsRemovedEventArgs(int index, int count,
            IEnumerable<CellStorage> deletedCells,
            IEnumerable<ColumnStorage> deletedColumns,
            List<Pair<CellStorage, object>> originalCellData,
            List<Pair<InteractiveObject, object>> originalObjectData,
            List<Pair<CellRange, CellRef>> originalMergedCellData,
            List<Pair<int, CellRange>> deletedMergedCellData,
            List<Pair<NamedRange, CellRef>> originalNamedRangeData,
            IEnumerable<PlainRegion> oldCellRegions,
            IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldColumnRegions,
            IEnumerable<PlainRegion> newColumnRegions,
            List<CellAnnotation> oldAnnotations,
            object originalAutoFilter)
          : base(index, count,
                oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, originalAutoFilter)
        {
            DeletedCells = deletedCells;
            DeletedColumns = deletedColumns;
            OriginalCellData = originalCellData;
            OriginalObjectData = originalObjectData;
            OriginalMergedCellData = originalMergedCellData;
            DeletedMergedCellData = deletedMergedCellData;
            OriginalNamedRangeData = originalNamedRangeData;
            OldAnnotations = oldAnnotations;
        }

        public IEnumerable<CellStorage> DeletedCells
        {
            get { return deletedCells; }
            private set { deletedCells = value; }
        }

        public IEnumerable<ColumnStorage> DeletedColumns
        {
            get { return deletedColumns; }
            private set { deletedColumns = value; }
        }

        public List<Pair<CellStorage, object>> OriginalCellData
        {
            get { return originalCellData; }
            private set { originalCellData = value; }
        }

        public List<Pair<InteractiveObject, object>> OriginalObjectData
        {
            get { return originalObjectData; }
            private set { originalObjectData = value; }
        }

        public List<Pair<CellRange, CellRef>> OriginalMergedCellData
        {
            get { return originalMergedCellData; }
            private set { originalMergedCellData = value; }
        }

        public List<Pair<int, CellRange>> DeletedMergedCellData
        {
            get { return deletedMergedCellData; }
            private set { deletedMergedCellData = value; }
        }

        public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData
        {
            get { return originalNamedRangeData; }
            private set { originalNamedRangeData = value; }
        }

        public List<CellAnnotation> OldAnnotations
        {
            get { return oldAnnotations; }
            private set { oldAnnotations = value; }
        }
    }

    /// <summary>
    /// Raised after a block of columns moves. It adds the Target position and the pre-move data,
    /// but unlike removal it has no deleted-cell, deleted-merged-range or annotation lists.
    /// </summary>
    internal class ColumnsMovedEventArgs : ColumnsEventArgs
    {
        private int target;
        private List<Pair<CellStorage, object>> originalCellData;
        private List<Pair<InteractiveObject, object>> originalObjectData;
        private List<Pair<CellRange, CellRef>> originalMergedCellData;
        private List<Pair<NamedRange, CellRef>> originalNamedRangeData;

        /// <summary>
        /// Same order as RaiseColumnsMoved passes them: index, count and target first, then the
        /// four original-data lists, then the regions and auto-filter state for the base.
        /// </summary>
        public ColumnsMovedEventArgs(int index, int count, int target,
            List<Pair<CellStorage, object>> originalCellData,
            List<Pair<InteractiveObject, object>> originalObjectData,
            List<Pair<CellRange, CellRef>> originalMergedCellData,
            List<Pair<NamedRange, CellRef>> originalNamedRangeData,
            IEnumerable<PlainRegion> oldCellRegions,
            IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldColumnRegions,
            IEnumerable<PlainRegion> newColumnRegions,
            object originalAutoFilter)
          : base(index, count, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, originalAutoFilter)
        {
            Target = target;
            OriginalCellData = originalCellData;
            OriginalObjectData = originalObjectData;
            OriginalMergedCellData = originalMergedCellData;
            OriginalNamedRangeData = originalNamedRangeData;
        }

        /// <summary>
        /// Stored exactly as passed to RaiseColumnsMoved; with Index and Count it identifies the
        /// moved block and its destination.
        /// </summary>
        public int Target
        {
            get { return target; }
            private set { target = value; }
        }

        public List<Pair<CellStorage, object>> OriginalCellData
        {
            get { return originalCellData; }
            private set { originalCellData = value; }
        }

        public List<Pair<InteractiveObject, object>> OriginalObjectData
        {
            get { return originalObjectData; }
            private set { originalObjectData = value; }
        }

        public List<Pair<CellRange, CellRef>> OriginalMergedCellData
        {
            get { return originalMergedCellData; }
            private set { originalMergedCellData = value; }
        }

        public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData
        {
            get { return originalNamedRangeData; }
            private set { originalNamedRangeData = value; }
        }
    }
}
