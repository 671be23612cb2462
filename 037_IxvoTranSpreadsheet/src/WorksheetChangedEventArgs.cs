namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for events indicating that 
	/// a worksheet's property has changed.
	/// </summary>
	public class WorksheetChangedEventArgs : PropertyEventArgs
	{
		#region Constructors

		/// <summary>
		/// The property name and both values go to the base unchanged. Only the worksheet is kept
		/// here.
		/// </summary>
		internal WorksheetChangedEventArgs(Worksheet worksheet, string propertyName, 
			object oldValue, object newValue)
			: base(propertyName, oldValue, newValue)
		{
			this.Worksheet = worksheet;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the worksheet which property has changed.
		/// </summary>
		public Worksheet Worksheet { get; private set; }

		#endregion
	}
}
