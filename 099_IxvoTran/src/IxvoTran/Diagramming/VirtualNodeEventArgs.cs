namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Provides data for virtual node events.
	/// </summary>
	public class VirtualNodeEventArgs : NodeEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <b>VirtualNodeEventArgs</b> class.
		/// </summary>
		public VirtualNodeEventArgs(DiagramNode node, object dataItem)
			: base(node)
		{
			// Stores the data object as given, including null, so handlers should allow for a node
			// that has no data.
			DataItem = dataItem;
		}

		/// <summary>
		/// Gets the data item associated with the virtual diagram node.
		/// </summary>
		public object DataItem { get; set; }
	}
}
