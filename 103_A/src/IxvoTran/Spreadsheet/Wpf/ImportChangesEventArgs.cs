namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	
	/// <summary>
	/// Provides information about changes in imported spreadsheet
	/// </summary>
	internal class ImportChangesEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of <see cref="ImportChangesEventArgs" /> class.
		/// </summary>
		public ImportChangesEventArgs() : this(true, false){ } 

		/// <summary>
		/// Initializes a new instance of <see cref="ImportChangesEventArgs" /> class.
		/// </summary>
		/// <param name="cellsChanged">if set to <c>true</c> cells changed.</param>
		/// <param name="objectsChanged">if set to <c>true</c> objects changed.</param>
		public ImportChangesEventArgs(bool cellsChanged, bool objectsChanged)
		{
			// The parameterless constructor passes true and false here, so by default only cell
			// contents are reported as changed.
			this.CellsChanged = cellsChanged;
			// Both flags are set only here because the setters are private, so handlers cannot
			// alter them.
			this.ObjectsChanged = objectsChanged;
		}

		/// <summary>
		/// Gets a value indicating whether cells were changed.
		/// </summary>
		public bool CellsChanged { get; private set; }
		/// <summary>
		/// Gets a value indicating whether drawing objects were changed.
		/// </summary>
		public bool ObjectsChanged { get; private set; }
	}
}
