/*
 * Describes a cell update, holding the changed cell storages and, in a separate sequence, the
 * removed ones.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
    internal class CellsUpdatedEventArgs : EventArgs
    {
        #region Properties

        public CellsUpdatedEventArgs(IEnumerable<CellStorage> cells, IEnumerable<CellStorage> removedCells)
        {
            // Both sequences are stored as given, so a lazy enumerable is re-run each time it is
            // enumerated.
            this.Cells = cells;
            this.RemovedCells = removedCells;
        }

        public IEnumerable<CellStorage> Cells { get; private set; }

        public IEnumerable<CellStorage> RemovedCells { get; private set; }

        #endregion
    }
}
