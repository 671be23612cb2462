/*
 * Carries a settable cell range while a selection update is in progress.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal class SelectionUpdatingEventArgs : EventArgs
    {
        public SelectionUpdatingEventArgs()
        {
        }

        public CellRef Range { get; set; }
    }
}
