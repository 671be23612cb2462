/*
 * Packages a column change for event handlers: the first affected column index, how many columns,
 * an untyped auto-filter object, and the old and new cell and column regions held by the base
 * class.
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
    internal class ColumnsChangedEventArgs : RegionsChangedEventArgs
    {
        private int index;

        private int count;

        private object originalAutoFilter;

        /// <summary>
        /// The two trailing nulls fill the base's row-region slots, so OldRowRegions and
        /// NewRowRegions are always null for column arguments; index and count are not
        /// range-checked.
        /// </summary>
        public ColumnsChangedEventArgs(int index, int count, IEnumerable<BandRegion> oldCellRegions, IEnumerable<BandRegion> newCellRegions, IEnumerable<BandRegion> oldColumnRegions, IEnumerable<BandRegion> newColumnRegions, object autoFilter)
            : base(oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, null, null)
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

        /// <summary>
        /// Kept exactly as passed, possibly null, with no type check.
        /// </summary>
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
