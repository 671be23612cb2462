/*
 * Carries a CellStorage sequence as event data; the constructor keeps the given reference without
 * copying or enumerating it.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class CellsEventArgs : System.EventArgs
    {
        public CellsEventArgs(IEnumerable<CellStorage> cells)
        {
            this.Cells = cells;
        }

        public IEnumerable<CellStorage> Cells { get; private set; }
    }
}
