namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for events indicating that 
	/// a column's property has changed.
	/// </summary>
	public class ColumnChangedEventArgs : PropertyEventArgs
	{
		#region Constructors

		internal ColumnChangedEventArgs(Column column, string propertyName,
			object oldValue, object newValue)
			: base(propertyName, oldValue, newValue)
		{
			// Worksheet depends on this being set.
			this.Column = column;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the worksheet of the affected column.
		/// </summary>
		public Worksheet Worksheet
		{
			// This is read from the column on each call, so the column passed to the constructor
			// must not be null.
			get { return this.Column.Worksheet; }
		}

		/// <summary>
		/// Gets the affected column.
		/// </summary>
		public Column Column
		{
			get;
			private set;
		}

		#endregion
	}
}
