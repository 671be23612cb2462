namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Provides data for the ReportFilterItem event.
	/// </summary>
	public class ReportFilterItemEventArgs : System.EventArgs
	{
		private Item item;
		private Resource resource;
		
		/// <summary>
		/// Determines if the event is passed to the report or not.
		/// </summary>
		private bool filter;

		internal ReportFilterItemEventArgs(Item item)
		{
			this.item = item;
			this.resource = null;
			// Filter starts false, so an item is left out of the report unless a handler sets
			// Filter to true.
			this.filter = false;
		}
		
		/// <summary>
		/// One instance can be reused for several items by resetting its item and resource.
		/// </summary>
		internal void SetItem(Item item)
		{
			this.item = item;
		}
		
		internal void SetResource(Resource resource)
		{
			this.resource = resource;
		}

		/// <summary>
		/// The item to report.
		/// </summary>
		public Item Item
		{
			get
			{
				return this.item;
			}
		}
		
		/// <summary>
		/// The resource to report.
		/// </summary>
		public Resource Resource
		{
			get
			{
				return this.resource;
			}
		}
		
		/// <summary>
		/// When <c>true</c>, this item is reported.
		/// </summary>
		/// <remarks>
		/// Enables users to specify their own filtering
		/// criteria.
		/// </remarks>
		public bool Filter
		{
			get
			{
				return this.filter;
			}
			set
			{
				this.filter = value;
			}
		}
	}
}
