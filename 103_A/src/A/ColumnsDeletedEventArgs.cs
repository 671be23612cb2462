/*
 * Extends the column-change arguments with what a column deletion removed and displaced, so a
 * handler can inspect the earlier state. Index, count, regions and the auto-filter object go to
 * the base; the deleted cells and columns, the paired original-data lists and the old annotations
 * are kept here. All are set once in the constructor and exposed read-only.
 */
using IxvoTran.Spreadsheet.Wpf;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Documents;

namespace A
{
    internal class ColumnsDeletedEventArgs : ColumnsChangedEventArgs
    {
        /// <summary>
        /// Kept as the reference passed; nothing here enumerates, copies or checks it.
        /// </summary>
        private IEnumerable<WPA> deletedCells;

        private IEnumerable<NCA> deletedColumns;

        /// <summary>
        /// Each entry pairs a WPA with an object value; filled from the cellData parameter.
        /// </summary>
        private List<Pair<WPA, object>> originalCellData;

        private List<Pair<InteractiveObject, object>> originalObjectData;

        private List<Pair<CellRange, CellRef>> originalMergedCellData;

        /// <summary>
        /// Pairs an int with a CellRange and comes from the deletedMergedCells parameter; it is
        /// kept apart from originalMergedCellData, which pairs a CellRange with a CellRef.
        /// </summary>
        private List<Pair<int, CellRange>> deletedMergedCellData;

        private List<Pair<NamedRange, CellRef>> originalNamedRangeData;

        /// <summary>
        /// Set from the annotations parameter, whose name differs from the OldAnnotations property.
        /// </summary>
        private List<CellAnnotation> oldAnnotations;

        /// <summary>
        /// Every value is stored without a null check, so a handler must allow any list to be null.
        /// The argument order differs from the base: the data lists come before the region
        /// collections, and autoFilter comes last.
        /// </summary>
        public ColumnsDeletedEventArgs(int index, int count, IEnumerable<WPA> deletedCells, IEnumerable<NCA> deletedColumns, List<Pair<WPA, object>> cellData, List<Pair<InteractiveObject, object>> objectData, List<Pair<CellRange, CellRef>> mergedCellData, List<Pair<int, CellRange>> deletedMergedCells, List<Pair<NamedRange, CellRef>> namedRangeData, IEnumerable<BandRegion> oldCellRegions, IEnumerable<BandRegion> newCellRegions, IEnumerable<BandRegion> oldColumnRegions, IEnumerable<BandRegion> newColumnRegions, List<CellAnnotation> annotations, object autoFilter)
            : base(index, count, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, autoFilter)
        {
            DeletedCells = deletedCells;
            DeletedColumns = deletedColumns;
            OriginalCellData = cellData;
            OriginalObjectData = objectData;
            OriginalMergedCellData = mergedCellData;
            DeletedMergedCellData = deletedMergedCells;
            OriginalNamedRangeData = namedRangeData;
            OldAnnotations = annotations;
        }

        public IEnumerable<WPA> DeletedCells
        {
            get
            {
                return deletedCells;
            }

            private set
            {
                deletedCells = value;
            }
        }

        public IEnumerable<NCA> DeletedColumns
        {
            get
            {
                return deletedColumns;
            }

            private set
            {
                deletedColumns = value;
            }
        }

        public List<Pair<WPA, object>> OriginalCellData
        {
            get
            {
                return originalCellData;
            }

            private set
            {
                originalCellData = value;
            }
        }

        public List<Pair<InteractiveObject, object>> OriginalObjectData
        {
            get
            {
                return originalObjectData;
            }

            private set
            {
                originalObjectData = value;
            }
        }

        public List<Pair<CellRange, CellRef>> OriginalMergedCellData
        {
            get
            {
                return originalMergedCellData;
            }

            private set
            {
                originalMergedCellData = value;
            }
        }

        public List<Pair<int, CellRange>> DeletedMergedCellData
        {
            get
            {
                return deletedMergedCellData;
            }

            private set
            {
                deletedMergedCellData = value;
            }
        }

        public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData
        {
            get
            {
                return originalNamedRangeData;
            }

            private set
            {
                originalNamedRangeData = value;
            }
        }

        public List<CellAnnotation> OldAnnotations
        {
            get
            {
                return oldAnnotations;
            }

            private set
            {
                oldAnnotations = value;
            }
        }
    }
}
