/*
 * Reports a sort: each moved cell storage is mapped to a pair of ints, along with the sort
 * direction used.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
    internal class CellsSortedEventArgs : EventArgs
    {
        public CellsSortedEventArgs(Dictionary<CellStorage,Pair<int,int>> changedCells, SortDirection sortDirection)
        {
            this.ChangedCells = changedCells;
            this.SortDirection = sortDirection;
        }

        /// <summary>
        /// The dictionary is stored as passed, not copied.
        /// </summary>
        public Dictionary<CellStorage, Pair<int, int>> ChangedCells { get; private set; }

        public SortDirection SortDirection { get; private set; }
    }
}
