/*
 * Flags which parts of a selection changed: cells, other objects, or both.
 */
using System;

namespace IxvoTran.Spreadsheet
{
    internal class SelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The parameterless form means only cells changed: CellsChanged is true and ObjectsChanged
        /// is false.
        /// </summary>
        public SelectionChangedEventArgs()
            : this(true, false)
        {
        }

        public SelectionChangedEventArgs(bool cellsChanged, bool objectsChanged)
        {
            this.CellsChanged = cellsChanged;
            this.ObjectsChanged = objectsChanged;
        }

        public bool CellsChanged { get; private set; }

        public bool ObjectsChanged { get; private set; }
    }
}
