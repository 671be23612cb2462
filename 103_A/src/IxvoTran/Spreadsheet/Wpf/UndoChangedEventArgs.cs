/*
 * Event data carrying two flags that tell handlers whether cells, other objects, or both changed;
 * the values are fixed at construction because the setters are private.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf {
    class UndoChangedEventArgs : EventArgs {
        /// <summary>
        /// The parameterless form reports a cell-only change: CellsChanged is true and
        /// ObjectsChanged is false.
        /// </summary>
        public UndoChangedEventArgs()
            : this(true, false) {
        }

        public UndoChangedEventArgs(bool cellsChanged, bool objectsChanged) {
            CellsChanged = cellsChanged;
            ObjectsChanged = objectsChanged;
        }

        public bool CellsChanged {
            get {
                return cellsChanged;
            }

            private set {
                cellsChanged = value;
            }
        }

        public bool ObjectsChanged {
            get {
                return objectsChanged;
            }

            private set {
                objectsChanged = value;
            }
        }
        bool cellsChanged, objectsChanged;
    }
}
