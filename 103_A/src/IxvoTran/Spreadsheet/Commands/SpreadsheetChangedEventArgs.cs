/*
 * Carries two flags telling event listeners whether a spreadsheet change affected cells, objects
 * or both, fixed at construction by private setters.
 */
namespace IxvoTran.Spreadsheet.Commands {
	internal class SpreadsheetChangedEventArgs : System.EventArgs {
		bool cellsChanged;
		bool objectsChanged;
		/// <summary>
		/// Defaults to a cells-only change: cells true, objects false.
		/// </summary>
		public SpreadsheetChangedEventArgs() : this(true, false) {
		}

		public SpreadsheetChangedEventArgs(bool cellsChanged, bool objectsChanged) {
			CellsChanged = cellsChanged;
			ObjectsChanged = objectsChanged;
		}

		public bool CellsChanged {
			get { return cellsChanged; }
			private set { cellsChanged = value; }
		}

		public bool ObjectsChanged {
			get { return objectsChanged; }
			private set { objectsChanged = value; }
		}
	}
}
