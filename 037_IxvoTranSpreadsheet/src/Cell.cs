using System;
using System.Globalization;
using System.Linq;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a cell in a spreadsheet.
	/// </summary>
	public class Cell : IInplaceEditable
	{
		private Worksheet worksheet;
		private int column;
		private int row;

		#region Initialization

		/// <summary>
		/// A Cell holds only its worksheet and coordinates; contents live in
		/// Worksheet.CellStorage[Column, Row], and a null slot there means the cell is empty.
		/// </summary>
		internal Cell(Worksheet worksheet, int column, int row)
		{
			Worksheet = worksheet;
			Column = column;
			Row = row;
		}

		#endregion

		#region Identity

		/// <summary>
		/// Determines whether the specified object is equal to this cell.
		/// </summary>
		/// <remarks>
		/// Two cells are claimed equal only if they are in the same worksheet
		/// and have the same column and row indices.
		/// </remarks>
		public override bool Equals(object obj)
		{
			if (!(obj is Cell))
				return false;

			var c = (Cell)obj;

			// Worksheets are compared by reference, so cells with equal coordinates on different
			// sheets are never equal.
			return
				(object)Worksheet == (object)c.Worksheet &&
				Column == c.Column &&
				Row == c.Row;
		}

		/// <summary>
		/// Implements the hash function.
		/// </summary>
		public override int GetHashCode()
		{
			// The hash wraps on overflow in an unchecked context. For a null worksheet, column 2
			// and row 3 it is ((17*31 + 0)*31 + 2)*31 + 3 = 506512.
			int hash = 17;
			hash = hash * 31 + (Worksheet != null ? Worksheet.GetHashCode() : 0);
			hash = hash * 31 + Column;
			hash = hash * 31 + Row;
			return hash;
		}

		#endregion

		#region Methods

		string IInplaceEditable.GetTextToEdit()
		{
			return GetEditValue();
		}

		void IInplaceEditable.SetEditedText(string editValue)
		{
			// The worksheet may veto the edit. Typed text is parsed as culture-dependent with no
			// reference offset.
			if (Worksheet.ConfirmCellChanging(this, editValue))
				SetData(editValue, 0, 0, false);
		}

		/// <summary>
		/// Returns a string representation of the cell.
		/// </summary>
		/// <remarks>
		/// For empty cells this method returns only the cell coordinates.
		/// For other cells, the coordinates are followed by the cell data.
		/// </remarks>
		public override string ToString()
		{
			var storage = CellStorage;
			if (storage == null)
				return CellRef.ToString();

			return string.Format("{0}: {1}", CellRef, storage.Data);
		}

		internal object GetInvariantData()
		{
			var value = CellStorage;
			if (value == null)
				return null;

			return value.GetInvariantData();
		}

		/// <summary>
		/// Sets the cell data.
		/// </summary>
		/// <remarks>
		/// The <b>dcolumn</b> and <b>drow</b> parameters are used for relative data,
		/// for example formulas, where cell references have to be offsetted to fill
		/// a range of cells with references relative to each cell.
		/// </remarks>
		/// <seealso cref="Data"/>
		public void SetData(object value, int dcolumn, int drow)
		{
			SetData(value, dcolumn, drow, false, true);
		}

		/// <summary>
		/// Sets the cell data.
		/// </summary>
		/// <remarks>
		/// The <b>dcolumn</b> and <b>drow</b> parameters are used for relative data,
		/// for example formulas, where cell references have to be offsetted to fill
		/// a range of cells with references relative to each cell.
		/// </remarks>
		/// <seealso cref="Data"/>
		public void SetData(object value, int dcolumn, int drow, bool isCultureInvariant)
		{
			SetData(value, dcolumn, drow, false, isCultureInvariant);
		}

		internal void SetData(object value, 
			int dcolumn, int drow, bool dontParse, bool isCultureInvariant)
		{
			// The old value stays null when the slot is created here, so the change event reports
			// a transition from empty.
			object rawOldData = null;

			var storage = Worksheet.CellStorage[Column, Row];
			if (storage == null)
			{
				storage = new CellStorage(Worksheet, Column, Row);
				Worksheet.CellStorage[Column, Row] = storage;
			}
			else
				rawOldData = storage.GetInvariantData();

			storage.SetData(value, dcolumn, drow, dontParse, isCultureInvariant);
			Worksheet.UpdateCell(storage);

			// This is raised last, so handlers read the new data from storage.
			Worksheet.RaiseCellChanged(this, rawOldData, storage.GetInvariantData());
		}

		/// <summary>
		/// Clears the cell data.
		/// </summary>
		/// <remarks>
		/// The method returns <b>false</b> if the cell is already empty.
		/// </remarks>
		public bool Clear()
		{
			var storage = Worksheet.CellStorage[Column, Row];
			// When the cell is already empty, no update and no change event are raised.
			if (storage == null)
				return false;

			var oldData = storage.GetInvariantData();
			storage.Data = null;

			// The slot is released only when nothing else, such as an annotation or hyperlink,
			// remains in the storage.
			if (storage.IsEmpty)
				Worksheet.CellStorage[Column, Row] = null;

			Worksheet.UpdateCell(storage);

			Worksheet.RaiseCellChanged(this, oldData, null);
			return true;
		}

		/// <summary>
		/// Clears the cell data and formatting.
		/// </summary>
		public void Reset()
		{
			// Each step raises its own events. Steps that find nothing to remove return without
			// raising any.
			Clear();
			Style.Reset();
			RemoveHyperlink();
			RemoveAnnotation();
		}

		/// <summary>
		/// Set the annotation associated with the cell.
		/// </summary>
		public void SetAnnotation(string value)
		{
			// The old annotation is read only when storage already existed. A newly created slot
			// has none.
			Annotation old = null;

			var storage = Worksheet.CellStorage[Column, Row];
			if (storage == null)
			{
				storage = new CellStorage(Worksheet, Column, Row);
				Worksheet.CellStorage[Column, Row] = storage;
			}
			else
				old = Annotation;

			storage.SetAnnotation(value);

			// The object change is reported before the cell update.
			Worksheet.RaiseObjectChanged(this, "Annotation", old, Annotation);
			Worksheet.RaiseCellUpdated(storage);
		}

		/// <summary>
		/// Removes the annotation associated with the cell.
		/// </summary>
		public void RemoveAnnotation()
		{
			var storage = Worksheet.CellStorage[Column, Row];
			if (storage == null)
				return;

			// With no annotation, this returns without raising events and leaves the storage slot
			// as it is.
			if (storage.Annotation == null)
				return;

			var old = Annotation;
			storage.RemoveAnnotation();

			if (storage.IsEmpty)
				Worksheet.CellStorage[Column, Row] = null;

			Worksheet.RaiseObjectChanged(this, "Annotation", old, null);
			Worksheet.RaiseCellUpdated(storage);
		}

		/// <summary>
		/// Sets the cell hyperlink.
		/// </summary>
		public void SetHyperlink(HyperlinkType type, string target, string subTarget)
		{
			Hyperlink old = null;

			var storage = Worksheet.CellStorage[Column, Row];
			if (storage == null)
			{
				storage = new CellStorage(Worksheet, Column, Row);
				Worksheet.CellStorage[Column, Row] = storage;
			}
			else
				old = Hyperlink;

			storage.SetHyperlink(type, target, subTarget);

			Worksheet.RaiseObjectChanged(this, "Hyperlink", old, Hyperlink);
			Worksheet.RaiseCellUpdated(storage);
		}

		/// <summary>
		/// This raises no ObjectChanged or CellUpdated event, unlike SetHyperlink.
		/// </summary>
		internal void SetHyperlinkInternal(HyperlinkType type, string target, string subTarget, string toolTip)
		{
			var storage = Worksheet.CellStorage[Column, Row];
			if (storage == null)
			{
				storage = new CellStorage(Worksheet, Column, Row);
				Worksheet.CellStorage[Column, Row] = storage;
			}

			storage.SetHyperlinkInternal(type, target, subTarget, toolTip);
		}

		/// <summary>
		/// Removes the cell hyperlink, if any.
		/// </summary>
		public void RemoveHyperlink()
		{
			var storage = Worksheet.CellStorage[Column, Row];
			if (storage == null)
				return;

			if (storage.Hyperlink == null)
				return;

			var old = Hyperlink;
			storage.RemoveHyperlink();

			if (storage.IsEmpty)
				Worksheet.CellStorage[Column, Row] = null;

			Worksheet.RaiseObjectChanged(this, "Hyperlink", old, null);
			Worksheet.RaiseCellUpdated(storage);
		}

		/// <summary>
		/// This raises no events and only releases the slot when it becomes empty.
		/// </summary>
		internal void RemoveHyperlinkInternal()
		{
			var storage = Worksheet.CellStorage[Column, Row];
			if (storage == null)
				return;

			if (storage.Hyperlink == null)
				return;

			storage.RemoveHyperlink();
			if (storage.IsEmpty)
				Worksheet.CellStorage[Column, Row] = null;
		}

		internal MixedStyle GetStyle()
		{
			// Styles are listed cell, row, column, which matches the rule that cell formatting
			// overrides the row and column styles.
			var cellStyle	= Worksheet.Styles.GetCellStyle(Column, Row);
			var rowStyle	= Worksheet.Rows[Row].GetStyle();
			var colStyle	= Worksheet.Columns[Column].GetStyle();
			// The evaluated value is passed along. An empty cell passes null.
			var value       = CellStorage != null ? CellStorage.Value : null;
			return new MixedStyle(Worksheet, this, value, new IStyle[] { cellStyle, rowStyle, colStyle });
		}

		internal MixedStyle GetStyleWithoutConditionalFormats()
		{
			var cellStyle	= Worksheet.Styles.GetCellStyle(Column, Row);
			var rowStyle	= Worksheet.Rows[Row].GetStyle();
			var colStyle	= Worksheet.Columns[Column].GetStyle();
			var value       = CellStorage != null ? CellStorage.Value : null;
			// The false argument is the only difference from GetStyle, used where conditional
			// formats must not apply.
			return new MixedStyle(Worksheet, false, this, value, new IStyle[] { cellStyle, rowStyle, colStyle });
		}

		internal IValidation GetValidation()
		{
			return GetStyle().Validation;
		}

		internal string GetEditValue()
		{
			var storage = CellStorage;
			if (storage == null)
				return null;

			if (storage.Value == null)
				return null;

			// The formula text is edited only while formula evaluation is enabled. Otherwise a
			// formula cell falls through to its formatted value.
			if (IsFormula && Worksheet.EnableFormulaEvaluation)
				return storage.Formula;

			// Text and string data are returned unformatted, so editing does not apply the number
			// format to them.
			if (storage.Data is IxvoTran.Spreadsheet.Expressions.Text)
				return ((IxvoTran.Spreadsheet.Expressions.Text)storage.Data).Value;

			if (storage.Data is string)
				return (string)storage.Data;

			// Passing true selects the edit form of the formatted value, unlike GetDisplayValue.
			return storage.GetFormattedValue(GetStyle().Format, true);
		}

		/// <summary>
		/// Returns the value to be displayed in the cell
		/// </summary>
		/// <remarks>
		/// The method evaluates the formatting for the cell and returns 
		/// a string representation of the value. Formatting is evaluated from
		/// the styles of the cell, its row and its column.
		/// </remarks>
		public string GetDisplayValue()
		{
			var storage = CellStorage;
			if (storage == null)
				return null;

			return storage.GetFormattedValue(GetStyle().Format, false);
		}

		internal string GetDisplayValueWithoutConditionalFormats()
		{
			var storage = CellStorage;
			if (storage == null)
				return null;

			return storage.GetFormattedValue(GetStyleWithoutConditionalFormats().Format, false);
		} 

		#endregion

		#region Properties

		/// <summary>
		/// Returns the owning worksheet
		/// </summary>
		/// <remarks>
		/// Each cell is owned by one worksheet, which gives it common properties
		/// such as locale and styles.
		/// </remarks>
		public Worksheet Worksheet
		{
			get { return worksheet; }
			private set { worksheet = value; }
		}

		/// <summary>
		/// Returns the A1 format reference to the cell.
		/// </summary>
		public CellRef CellRef
		{
			get { return new CellRef(new CellIndex(Column, true, Row, true), Worksheet.Name); }
		}

		internal CellStorage CellStorage
		{
			get { return Worksheet.CellStorage[Column, Row]; }
		}

		/// <summary>
		/// Allows for reading and writing of the contents of a cell.
		/// </summary>
		/// <remarks>
		/// Setting this property to null clears the cell.
		/// </remarks>
		/// <seealso cref="SetData(object, int, int)"/>
		/// <seealso cref="GetDisplayValue"/>
		public object Data
		{
			// Values are converted from internal expression types to CLR types when read.
			get { return TypeConverter.ToClr(RawData); }
			set
			{
				// Programmatic values are treated as culture-invariant, unlike text typed in the
				// in-place editor.
				if (value == null)
					Clear();
				else
					SetData(value, 0, 0, false, true);
			}
		}

		internal object RawData
		{
			get
			{
				var storage = Worksheet.CellStorage[Column, Row];
				return storage != null ? storage.Data : null;
			}
		}

		/// <summary>
		/// Gets the cell value after evaluation.
		/// </summary>
		/// <remarks>
		/// This property is useful for calculations, such as cells with formulas. 
		/// To get data display values you should use the 
		/// <see cref="GetDisplayValue"/>
		/// </remarks>
		public object Value
		{
			get
			{
				var storage = Worksheet.CellStorage[Column, Row];
				return storage != null ? TypeConverter.ToClr(storage.Value) : null;
			}
		}

		internal bool IsFormula
		{
			get
			{
				var data = RawData;
				if (data == null)
					return false;

				return Utilities.IsFormula(data);
			}
		}

		/// <summary>
		/// Returns the cell annotation or null if the cell has no annotation.
		/// </summary>
		public Annotation Annotation
		{
			get
			{
				var storage = Worksheet.CellStorage[Column, Row];
				if (storage == null)
					return null;

				return storage.Annotation;
			}
			private set
			{
				var storage = Worksheet.CellStorage[Column, Row];
				// Assigning null to an empty cell creates no storage.
				if (storage == null && value == null)
					return;

				if (storage == null)
				{
					storage = new CellStorage(Worksheet, Column, Row);
					Worksheet.CellStorage[Column, Row] = storage;
				}

				storage.Annotation = value;
				// The slot is released when the assignment leaves the storage empty.
				if (storage.IsEmpty)
					Worksheet.CellStorage[Column, Row] = null;

				Worksheet.RaiseCellUpdated(storage);
			}
		}

		/// <summary>
		/// Returns the cell hyperlink or null if the cell has no hyperlink.
		/// </summary>
		public Hyperlink Hyperlink
		{
			get
			{
				var storage = Worksheet.CellStorage[Column, Row];
				if (storage == null)
					return null;

				return storage.Hyperlink;
			}
			private set
			{
				var storage = Worksheet.CellStorage[Column, Row];
				// Assigning null to an empty cell creates no storage.
				if (storage == null && value == null)
					return;

				if (storage == null)
				{
					storage = new CellStorage(Worksheet, Column, Row);
					Worksheet.CellStorage[Column, Row] = storage;
				}

				storage.Hyperlink = value;
				// The slot is released when the assignment leaves the storage empty.
				if (storage.IsEmpty)
					Worksheet.CellStorage[Column, Row] = null;

				Worksheet.RaiseCellUpdated(storage);
			}
		}

		/// <summary>
		/// Gets the cell style.
		/// </summary>
		/// <remarks>
		/// Cell styles allow for direct formatting of the cell. The formatting
		/// set to the cell style overrides the row and column styles.
		/// </remarks>
		public IStyle Style
		{
			get { return Worksheet.Styles.GetProxy(Column, Row); }
		}

		public IValidation Validation
		{
			get { return Style.Validation; }
		}

		public IConditionalFormatCollection ConditionalFormats
		{
			get { return Style.ConditionalFormats; }
		}

		public int Column
		{
			get { return column; }
			private set { column = value; }
		}

		public int Row
		{
			get { return row; }
			private set { row = value; }
		}

		/// <summary>
		/// Returns whether the cell is merged with other cells or not.
		/// </summary>
		public bool IsMerged
		{
			get
			{
				// This scans every merged range, so the cost grows with the number of merges.
				foreach (var range in Worksheet.MergedCells)
					if (range.Contains(Column, Row))
						return true;

				return false;
			}
		}

		/// <summary>
		/// Returns whether the cell is hidden or not.
		/// </summary>
		public bool IsHidden
		{
			// The cell is hidden when either its column or its row is hidden.
			get { return Worksheet.Columns.IsHidden(Column) || Worksheet.Rows.IsHidden(Row); }
		}

		/// <summary>
		/// Allows for reading and writing of the locale of the cell
		/// </summary>
		public CultureInfo Locale
		{
			get
			{
				// Return the worksheet locale for empty cells
				return CellStorage == null ?
					Worksheet.Locale :
					CellStorage.Locale;
			}
			set
			{
				// Setting the locale of an empty cell has no effect, because no storage is created
				// for it.
				if (CellStorage == null)
					return;

				CellStorage.Locale = value;
			}
		}

		#endregion
	}
}
