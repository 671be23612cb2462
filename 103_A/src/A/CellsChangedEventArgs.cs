namespace A 
{
	using System;

	/// <summary>
	///   Provides data for notifications about modified spreadsheet cells and objects.
	/// </summary>
	internal class CellsChangedEventArgs:EventArgs
	{
		private bool cellsChanged, objectsChanged;

        /// <summary>
        ///   Initializes a new instance of the CellsChangedEventArgs class.
        /// </summary>
        public CellsChangedEventArgs()
            : this(true, false)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the CellsChangedEventArgs class
        ///   with the specified parameters.
        /// </summary>
        /// <param name="cellsChanged">
        ///   A value indicating whether spreadsheet cells were modified.
        /// </param>
        /// <param name="objectsChanged">
        ///   A value indicating whether spreadsheet objects were modified.
        /// </param>
        public CellsChangedEventArgs(bool cellsChanged, bool objectsChanged)
        {
            // The two flags are independent: both true or both false is accepted, and a change
            // reporting neither is not rejected.
            this.CellsChanged = cellsChanged;
            this.ObjectsChanged = objectsChanged;
        }

		/// <summary>
		///   Gets a value indicating whether spreadsheet cells were modified.
		/// </summary>
		public bool CellsChanged
		{
			get { return this.cellsChanged; }
            // Private so only the constructors set it; every listener of one event instance sees
            // the same values.
            private set { this.cellsChanged = value; }
		}

		/// <summary>
		///   Gets a value indicating whether spreadsheet objects were modified.
		/// </summary>
		public bool ObjectsChanged
		{
			get { return this.objectsChanged; }
            // Same rule as CellsChanged: set only at construction.
            private set { this.objectsChanged = value; }
		}
	}
}
