using System;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Defines the Notifications event arguments class.
    /// </summary>
    internal class NotificationEventArgs : EventArgs
    {
        /// <summary>
        /// The default reports a change to cells only, with objects unchanged.
        /// </summary>
        public NotificationEventArgs() : this(true, false)
        {
        }

        /// <summary>
        /// Both flags may be true at once; private setters fix them after construction.
        /// </summary>
        public NotificationEventArgs(bool cellsChanged, bool objectsChanged)
        {
            CellsChanged = cellsChanged;
            ObjectsChanged = objectsChanged;
        }

        /// <summary>
        /// Gets a value indicating whether cells has changed.
        /// </summary>
        public bool CellsChanged { get; private set; }

        /// <summary>
        /// Gets a value indicating whether spreadsheet objects has changed.
        /// </summary>
        public bool ObjectsChanged { get; private set; }
    }
}
