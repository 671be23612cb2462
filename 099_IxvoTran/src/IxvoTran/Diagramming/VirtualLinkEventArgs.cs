namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides data for virtual link events.
	/// </summary>
	public class VirtualLinkEventArgs : LinkEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <b>VirtualLinkEventArgs</b> class.
		/// </summary>
		public VirtualLinkEventArgs(DiagramLink link, object dataItem)
			: base(link)
		{
			// Stores the data object as given, including null, so handlers should allow for a link
			// that has no data.
			DataItem = dataItem;
		}

		/// <summary>
		/// Gets the data item associated with the virtual diagram link.
		/// </summary>
		public object DataItem { get; set; }
	}
}
