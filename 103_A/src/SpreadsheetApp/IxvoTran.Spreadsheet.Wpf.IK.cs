using System;

namespace SpreadsheetApp
{
    /// <summary>
    /// Represents an event arguments class for spreadsheet edit notifications.
    /// </summary>
    internal class EditNotificationArgs : EventArgs
    {
        /// <summary>
        /// The parameterless constructor sets these to cells changed and objects unchanged.
        /// </summary>
        private bool cellsChanged, objectsChanged;

        /// <summary>
        /// Creates new instance of EditNotificationArgs class.
        /// </summary>
        public EditNotificationArgs() : this(true, false)
        {
        }

        /// <summary>
        /// Creates new instance of EditNotificationArgs class.
        /// </summary>
        /// <param name="cellsChanged">Whether cells have changed.</param>
        /// <param name="objectsChanged">Whether objects have changed.</param>
        public EditNotificationArgs(bool cellsChanged, bool objectsChanged)
        {
            // Both flags may be true, or both false; no combination is rejected.
            CellsChanged = cellsChanged;
            ObjectsChanged = objectsChanged;
        }

        /// <summary>
        /// Gets or sets a value indicating whether cells have changed.
        /// </summary>
        public bool CellsChanged
        {
            get { return cellsChanged; }
            // The setter is private, so only the constructors assign it and every listener sees
            // the same flags once the event is raised.
            private set { cellsChanged = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether objects have changed.
        /// </summary>
        public bool ObjectsChanged
        {
            get { return objectsChanged; }
            private set { objectsChanged = value; }
        }
    }
}
