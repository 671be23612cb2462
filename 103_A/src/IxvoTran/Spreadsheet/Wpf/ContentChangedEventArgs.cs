/*
 * Event data with two flags telling handlers whether cells, objects or both changed; the setters
 * are private, so the values are fixed once constructed.
 */
using System;
namespace IxvoTran.Spreadsheet.Wpf {
	internal class ContentChangedEventArgs : EventArgs {
		private bool cellsChanged;
		private bool objectsChanged;
		/// <summary>
		/// The parameterless form reports a change to cells only: cells true, objects false.
		/// </summary>
		public ContentChangedEventArgs() : this(true, false) {
		}
		public ContentChangedEventArgs(bool cells, bool objects) {
			CellsChanged = cells;
			ObjectsChanged = objects;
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
	}
}
