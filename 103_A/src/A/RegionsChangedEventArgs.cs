/*
 * Base event arguments holding before-and-after BandRegion collections for cells, columns and
 * rows, each set once by the constructor. The column and row subclasses fill only their own axis
 * and pass null for the other, so handlers must expect null in any of the six.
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
    internal class RegionsChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Kept as the reference given; nothing here enumerates, copies or checks it.
        /// </summary>
        private IEnumerable<BandRegion> oldCellRegions;

        private IEnumerable<BandRegion> newCellRegions;

        /// <summary>
        /// Always null when the arguments come from RowsChangedEventArgs.
        /// </summary>
        private IEnumerable<BandRegion> oldColumnRegions;

        private IEnumerable<BandRegion> newColumnRegions;

        /// <summary>
        /// Always null when the arguments come from ColumnsChangedEventArgs, which passes null for
        /// both row slots.
        /// </summary>
        private IEnumerable<BandRegion> oldRowRegions;

        private IEnumerable<BandRegion> newRowRegions;

        /// <summary>
        /// Arguments come as old then new for cells, columns and rows in turn. Swapping two of them
        /// still compiles, because all six share one type.
        /// </summary>
        public RegionsChangedEventArgs(IEnumerable<BandRegion> oldCellRegions, IEnumerable<BandRegion> newCellRegions, IEnumerable<BandRegion> oldColumnRegions, IEnumerable<BandRegion> newColumnRegions, IEnumerable<BandRegion> oldRowRegions, IEnumerable<BandRegion> newRowRegions)
        {
            OldCellRegions = oldCellRegions;
            NewCellRegions = newCellRegions;
            OldColumnRegions = oldColumnRegions;
            NewColumnRegions = newColumnRegions;
            OldRowRegions = oldRowRegions;
            NewRowRegions = newRowRegions;
        }

        /// <summary>
        /// All six properties have private setters, so only this constructor assigns them.
        /// </summary>
        public IEnumerable<BandRegion> OldCellRegions
        {
            get
            {
                return oldCellRegions;
            }

            private set
            {
                oldCellRegions = value;
            }
        }

        public IEnumerable<BandRegion> NewCellRegions
        {
            get
            {
                return newCellRegions;
            }

            private set
            {
                newCellRegions = value;
            }
        }

        public IEnumerable<BandRegion> OldColumnRegions
        {
            get
            {
                return oldColumnRegions;
            }

            private set
            {
                oldColumnRegions = value;
            }
        }

        public IEnumerable<BandRegion> NewColumnRegions
        {
            get
            {
                return newColumnRegions;
            }

            private set
            {
                newColumnRegions = value;
            }
        }

        public IEnumerable<BandRegion> OldRowRegions
        {
            get
            {
                return oldRowRegions;
            }

            private set
            {
                oldRowRegions = value;
            }
        }

        public IEnumerable<BandRegion> NewRowRegions
        {
            get
            {
                return newRowRegions;
            }

            private set
            {
                newRowRegions = value;
            }
        }
    }
}
