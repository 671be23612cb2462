namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Provides data for the ReportQueryStyle event.
	/// </summary>
	public class ReportQueryStyleEventArgs : System.EventArgs
	{
		private ReportColumn column;
		private Item item;
		private object value;
		private ReportStyle style;

		/// <summary>
		/// Constructs an event argument.
		/// </summary>
		internal ReportQueryStyleEventArgs(ReportColumn column, Item item, object value)
		{
			this.column = column;
			this.item = item;
			this.value = value;
			// Style starts null and is set only when a handler assigns one for this cell.
			this.style = null;
		}

		/// <summary>
		/// The column to which a given item is reported.
		/// </summary>
		public ReportColumn Column
		{
			get
			{
				return this.column;
			}
		}
		
		/// <summary>
		/// The item being reported.
		/// </summary>
		public Item Item
		{
			get
			{
				return this.item;
			}
		}
		
		/// <summary>
		/// The value assigned at the current column and current row.
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
		}
		
		/// <summary>
		/// The style used by the renderer when reporting the current cell.
		/// </summary>
		public ReportStyle Style
		{
			get
			{
				return this.style;
			}
			// A handler assigns a style here to change how this single cell is drawn.
			set
			{
				this.style = value;
			}
		}
	}
}
