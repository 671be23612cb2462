namespace IxvoTran.Spreadsheet.Wpf {
	internal class WorksheetChangedEventArgs : System.EventArgs {
	    private bool cellsChanged;
	    private bool objectsChanged;
		/// <summary>
		/// With no arguments, the event reports that cells changed and objects did not.
		/// </summary>
		public WorksheetChangedEventArgs() : this(true, false) {
		}
	    public WorksheetChangedEventArgs(bool cellsChanged, bool objectsChanged) {
	    	CellsChanged = cellsChanged;
	    	ObjectsChanged = objectsChanged;
	    }
	    public bool CellsChanged {
	        get {
			return cellsChanged;
		}
		// The setter is private, so each flag is fixed once a constructor has set it.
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
	}
}
