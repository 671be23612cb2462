using System;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Provides data for the 'DataChanged' event of the Document class.
	/// </summary>
	class DataChangedEventArgs : EventArgs
	{
        /// <summary>
        /// Initializes the CellsChanged and ObjectsChanged of a new DataChangedEventArgs instance.
        /// </summary>
        public DataChangedEventArgs()
            : this(true, false)
        {
        }

        /// <summary>
        /// Initializes a new data changed event args instance with the specified values.
        /// </summary>
        /// <param name="cellsChanged">Indicates whether any cells have changed.</param>
        /// <param name="objectsChanged">Indicates whether any objects have changed.</param>
        public DataChangedEventArgs(
            bool cellsChanged,
            bool objectsChanged)
        {
            // The setters are private, so these flags are fixed once built; the parameterless
            // constructor gives cells true and objects false.
            CellsChanged = cellsChanged;
            // No check ties the two flags together, so both may be true, or both false.
            ObjectsChanged = objectsChanged;
        }

        /// <summary>
        /// Gets a value indicating whether any cells have changed.
        /// </summary>
        public bool CellsChanged { get; private set; }

        /// <summary>
        /// Gets a value indicating whether any objects have changed.
        /// </summary>
        public bool ObjectsChanged { get; private set; }
	}
}
