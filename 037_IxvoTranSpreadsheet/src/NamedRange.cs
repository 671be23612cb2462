using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Arguments of events fired when a named range's property changes.
	/// </summary>
	public class PropertyEventArgs : EventArgs
	{
		string propertyName;
		object oldValue, newValue;

		internal PropertyEventArgs(string propertyName, object oldValue, object newValue)
		{
			this.PropertyName = propertyName;
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}


		/// <summary>
		/// Gets the name of the changed property.
		/// </summary>
		public string PropertyName
		{
			get { return propertyName; }
			private set { propertyName = value; }
		}

		/// <summary>
		/// Gets the value of the property before the change.
		/// </summary>
		public object OldValue
		{
			get { return oldValue; }
			private set { oldValue = value; }
		}

		/// <summary>
		/// Gets the value of the property after the change.
		/// </summary>
		public object NewValue
		{
			get { return newValue; }
			private set { newValue = value; }
		}
	}

	/// <summary>
	/// Represents a spreadsheet worksheet's named reference to a cell range.
	/// </summary>
	public class NamedRange : INotifyPropertyValueChanged, IHasName
	{
		/// <summary>
		/// Initializes a new instance of the NamedRange class.
		/// </summary>
		public NamedRange(string name, string cellRange)
		{
			this.Name = name;
			this.CellRange = cellRange;
		}

		/// <summary>
		/// Initializes a new instance of the NamedRange class.
		/// </summary>
		public NamedRange(
			string name,
			string sheetName,
			int topLeftColumn,
			int topLeftRow,
			int bottomRightColumn,
			int bottomRightRow)
		{
			if (string.IsNullOrEmpty(sheetName))
				throw new ArgumentException("An empty workbook name is specified.");

			this.Name = name;

			cellRange = new CellRef(
				new CellIndex(topLeftColumn, topLeftRow),
				new CellIndex(bottomRightColumn, bottomRightRow),
				sheetName);
		}

		#region Events
		/// <summary>
		/// Occurs when a named range's property value changes.
		/// </summary>
		public event EventHandler<PropertyEventArgs> PropertyValueChanged;
		#endregion // Events

		/// <summary>
		/// Fires the PropertyValueChanged event.
		/// </summary>
		protected virtual void OnPropertyValueChanged(PropertyEventArgs e)
		{
			if (this.PropertyValueChanged != null)
				this.PropertyValueChanged(this, e);
		}

		internal void RaisePropertyValueChanged(string propertyName, object oldValue, object newValue)
		{
			OnPropertyValueChanged(new PropertyEventArgs(propertyName, oldValue, newValue));
		}


		static Regex rx;
		static NamedRange()
		{
			RegexOptions rxOptions = RegexOptions.None;
#if !SILVERLIGHT
			rxOptions = RegexOptions.Compiled;
#endif
			rx = new Regex(@"^([a-zA-Z]|[\@\\_][a-zA-Z_])\w*$", rxOptions);
		}

		/// <summary>
		/// Determines whether the specified value is a valid named range name.
		/// </summary>
		public static bool IsValidName(string value)
		{
			Match m = rx.Match(value);
			return m.Success && m.Length == value.Length;
		}

		internal void RefactorSheet(string oldName, string newName)
		{
			cellRange = cellRange.RefactorSheet(oldName, newName);
		}


		string name;
		/// <summary>
		/// Gets or sets the name of the named range.
		/// </summary>
		/// <returns>
		/// The name of the named range as a System.String object.</returns>
		public string Name
		{
			get { return name; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentException("Value cannot be empty.");

				if (CellRef.IsValidRef(value))
					throw new ArgumentException("Value cannot be a reference.");

				if (!IsValidName(value))
					throw new ArgumentException("Names must start with a letter or underscore character and cannot contain spaces.");

				// Since a name can not be 'Print_Area' or 'Print_Titles'
				if (Utilities.SameName(value, "Print_Area") || 
					Utilities.SameName(value, "Print_Titles"))
					throw new ArgumentException("Value is a built-in name.");

				if (name == value)
					return;

				string oldValue = name;
				name = value;
				RaisePropertyValueChanged("Name", oldValue, value);
			}
		}
		
		CellRef cellRange;
		/// <summary>
		/// Gets or sets the cell range of the named range.
		/// </summary>
		/// <returns>
		/// The cell range of the named range as a System.String object.
		/// </returns>
		public string CellRange
		{
			get
			{
				if (cellRange.IsValid)
					return cellRange.ToString();

				return "#REF!";
			}
			set
			{
				CellRef cellRef = null;
				if (value == "#REF!")
				{
					cellRef = CellRef.Invalid;
				}
				else
				{
					cellRef = new CellRef(value);
					if (string.IsNullOrEmpty(cellRef.SheetRef))
						throw new ArgumentException("Value must include a sheet reference.");
				}

				if (cellRange == cellRef)
					return;

				string oldValue = cellRange != null ? CellRange : null;
				cellRange = cellRef;
				RaisePropertyValueChanged("CellRange", oldValue, value);
			}
		}

		///	<summary>
		///	Gets the name of the worksheet to which the named range is associated.
		///	</summary>
		///	<returns>
		///	Worksheet name associated with the named range.
		///	</returns>
		[Browsable(false)]
		public string WorksheetName
		{
			get { return cellRange.SheetRef; }
		}

		internal CellRef CellRef
		{
			get { return cellRange; }
			set { cellRange = value; }
		}


		#region IHasName implementation
		string IHasName.Name
		{
			get { return this.Name; }
			set { this.Name = value; }
		}
		#endregion // IHasName implementation
	}
}
