using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace A
{
    /// <summary>
    /// Base event data that carries region sets from before and after a change for cells, columns
    /// and rows. Any of them can be null when that kind was not affected.
    /// </summary>
    internal class RegionsChangedEventArgs : EventArgs
    {
        private IEnumerable<WGZ> oldCellRegions;

        private IEnumerable<WGZ> newCellRegions;

        private IEnumerable<WGZ> oldColumnRegions;

        private IEnumerable<WGZ> newColumnRegions;

        private IEnumerable<WGZ> oldRowRegions;

        private IEnumerable<WGZ> newRowRegions;

        /// <summary>
        /// The regions are stored as given, so a lazy sequence is enumerated each time a handler
        /// reads it.
        /// </summary>
        public RegionsChangedEventArgs(IEnumerable<WGZ> oldCellRegions, IEnumerable<WGZ> newCellRegions, IEnumerable<WGZ> oldColumnRegions, IEnumerable<WGZ> newColumnRegions, IEnumerable<WGZ> oldRowRegions, IEnumerable<WGZ> newRowRegions)
        {
            OldCellRegions = oldCellRegions;
            NewCellRegions = newCellRegions;
            OldColumnRegions = oldColumnRegions;
            NewColumnRegions = newColumnRegions;
            OldRowRegions = oldRowRegions;
            NewRowRegions = newRowRegions;
        }

        public IEnumerable<WGZ> OldCellRegions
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

        public IEnumerable<WGZ> NewCellRegions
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

        public IEnumerable<WGZ> OldColumnRegions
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

        public IEnumerable<WGZ> NewColumnRegions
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

        public IEnumerable<WGZ> OldRowRegions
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

        public IEnumerable<WGZ> NewRowRegions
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
