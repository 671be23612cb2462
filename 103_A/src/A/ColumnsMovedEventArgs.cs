/*
 * Describes a column move: the base keeps the moved block's index, count, regions and auto-filter
 * object, and this class adds a target position and four paired lists of original cell, object,
 * merged-cell and named-range data. Unlike the deletion arguments, it has no deleted items, no
 * deleted merged cells and no annotations.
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
    internal class ColumnsMovedEventArgs : ColumnsChangedEventArgs
    {
        /// <summary>
        /// Stored as given; nothing here checks it against Index, Count or any column limit.
        /// </summary>
        private int target;

        /// <summary>
        /// Pairs a WPA with an object value, the same shape as in the deletion arguments.
        /// </summary>
        private List<Pair<WPA, object>> originalCellData;

        private List<Pair<InteractiveObject, object>> originalObjectData;

        private List<Pair<CellRange, CellRef>> originalMergedCellData;

        /// <summary>
        /// Pairs each NamedRange with a CellRef.
        /// </summary>
        private List<Pair<NamedRange, CellRef>> originalNamedRangeData;

        /// <summary>
        /// Lists are kept by reference without copying or null checks; cellData, objectData,
        /// mergedCellData and namedRangeData map in order onto the four Original properties.
        /// </summary>
        public ColumnsMovedEventArgs(int index, int count, int target, List<Pair<WPA, object>> cellData, List<Pair<InteractiveObject, object>> objectData, List<Pair<CellRange, CellRef>> mergedCellData, List<Pair<NamedRange, CellRef>> namedRangeData, IEnumerable<BandRegion> oldCellRegions, IEnumerable<BandRegion> newCellRegions, IEnumerable<BandRegion> oldColumnRegions, IEnumerable<BandRegion> newColumnRegions, object autoFilter)
            : base(index, count, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, autoFilter)
        {
            Target = target;
            OriginalCellData = cellData;
            OriginalObjectData = objectData;
            OriginalMergedCellData = mergedCellData;
            OriginalNamedRangeData = namedRangeData;
        }

        public int Target
        {
            get
            {
                return target;
            }

            private set
            {
                target = value;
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
    }
}
