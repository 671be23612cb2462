/*
 * Packages a row change for event handlers: the first affected row index, the number of rows, an
 * untyped auto-filter object, and the old and new cell and row regions, mirroring the column
 * arguments.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace A
{
    internal class RowsChangedEventArgs : RegionsChangedEventArgs
    {
        private int index;

        private int count;

        /// <summary>
        /// Kept exactly as passed, possibly null.
        /// </summary>
        private object originalAutoFilter;

        /// <summary>
        /// The nulls go into the base's column-region slots, so OldColumnRegions and
        /// NewColumnRegions are always null; index and count are not range-checked.
        /// </summary>
        public RowsChangedEventArgs(int index, int count, IEnumerable<BandRegion> oldCellRegions, IEnumerable<BandRegion> newCellRegions, IEnumerable<BandRegion> oldRowRegions, IEnumerable<BandRegion> newRowRegions, object autoFilter)
            : base(oldCellRegions, newCellRegions, null, null, oldRowRegions, newRowRegions)
        {
            Index = index;
            Count = count;
            OriginalAutoFilter = autoFilter;
        }

        public int Index
        {
            get
            {
                return index;
            }

            private set
            {
                index = value;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }

            private set
            {
                count = value;
            }
        }

        public object OriginalAutoFilter
        {
            get
            {
                return originalAutoFilter;
            }

            private set
            {
                originalAutoFilter = value;
            }
        }
    }
}
