/*
 * A mutable holder of four strings, Book, Sheet, Cell and Value, with no checks or links between
 * them.
 */
namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Workarounds {

	class CellInfo {

		/// <summary>
		/// All four start null until set.
		/// </summary>
		string _book, _sheet, _cell, _value;

		public CellInfo() {}

		public string Book {
			get { return _book; }
			set { _book = value; }
		}

		public string Sheet {
			get { return _sheet; }
			set { _sheet = value; }
		}

		public string Cell {
			get { return _cell; }
			set { _cell = value; }
		}

		public string Value {
			get { return _value; }
			set { _value = value; }
		}
	}
}
