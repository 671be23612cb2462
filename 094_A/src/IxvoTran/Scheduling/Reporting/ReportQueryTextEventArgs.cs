namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Provides data for the ReportQueryText event.
	/// </summary>
	public class ReportQueryTextEventArgs : System.EventArgs
	{
		private ReportColumn column;
		private Item item;
		private Resource resource;
		private object value;
		private string representation;

		/// <summary>
		/// Constructs an event argument.
		/// </summary>
		internal ReportQueryTextEventArgs(ReportColumn column, Item item, Resource resource,
			object value, string representation)
		{
			// Any of the item, resource or value may be passed as given. A handler should check
			// each before use.
			this.column = column;
			this.item = item;
			this.resource = resource;
			this.value = value;
			this.representation = representation;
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
		/// The resource being reported.
		/// </summary>
		public Resource Resource
		{
			get
			{
				return this.resource;
			}
		}

		/// <summary>
		/// The value, as per the report options.
		/// </summary>
		public object Value
		{
			get
			{
				return this.value;
			}
		}
		
		/// <summary>
		/// The text representation of the value in different formats.
		/// </summary>
		public string Representation
		{
			get
			{
				return this.representation;
			}
			// Handlers can overwrite the text that the cell will show in place of the computed
			// representation.
			set
			{
				this.representation = value;
			}
		}
	}
}
