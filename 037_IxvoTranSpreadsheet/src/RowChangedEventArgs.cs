namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for events indicating that 
	/// a row's property has changed.
	/// </summary>
	public class RowChangedEventArgs : PropertyEventArgs
	{
		#region Constructors

		internal RowChangedEventArgs(Row row, string propertyName,
			object oldValue, object newValue)
			: base(propertyName, oldValue, newValue)
		{
			// Worksheet depends on this being set.
			this.Row = row;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the worksheet of the affected row.
		/// </summary>
		public Worksheet Worksheet
		{
			// This is read from the row on each call, so the row passed to the constructor must
			// not be null.
			get { return this.Row.Worksheet; }
		}

		/// <summary>
		/// Gets the affected row.
		/// </summary>
		public Row Row
		{
			get;
			private set;
		}

		#endregion
	}
}
