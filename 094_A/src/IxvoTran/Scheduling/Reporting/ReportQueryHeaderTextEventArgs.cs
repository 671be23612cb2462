namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Provides data for the ReportQueryHeaderText event.
	/// </summary>
	public class ReportQueryHeaderTextEventArgs : System.EventArgs
	{
		private ReportColumn column;
		private Resource resource;
		private string representation;

		/// <summary>
		/// Constructs an event argument.
		/// </summary>
		internal ReportQueryHeaderTextEventArgs(ReportColumn column, string representation)
		{
			// This constructor is used for a column header, so Resource stays null.
			this.column = column;
			this.resource = null;
			this.representation = representation;
		}
		
		/// <summary>
		/// Constructs an event argument.
		/// </summary>
		internal ReportQueryHeaderTextEventArgs(Resource resource, string representation)
		{
			// This constructor is used for a resource group header, so Column stays null.
			this.column = null;
			this.resource = resource;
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
		/// The text representation of the resource in different formats.
		/// </summary>
		public string Representation
		{
			get
			{
				return this.representation;
			}
			// Handlers can replace the text that is shown for the header.
			set
			{
				this.representation = value;
			}
		}
	}
}
