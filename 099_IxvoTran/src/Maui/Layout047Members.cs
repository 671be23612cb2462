#if MAUI
// The members of the diagram model that 047's public layouts and their adapters (Layout.cs,
// NodeLayoutItem2.cs) call and the model does not hold, written from those callers.
namespace IxvoTran.Diagramming
{
	public partial class Diagram
	{
		/// <summary>
		/// Gets or sets whether groups leave their attached nodes where they are when the master
		/// moves; a layout sets it while it places every node itself.
		/// </summary>
		internal bool DisabledGroups { get; set; }
	}

	public partial class DiagramLink
	{
		/// <summary>
		/// Gets whether both ends of the link are at a node (not at none or at the diagram's
		/// DummyNode, where links drawn from or to empty space end).
		/// </summary>
		public bool IsConnected
		{
			get
			{
				return Origin != null && Destination != null &&
					!(Origin is DummyNode) && !(Destination is DummyNode);
			}
		}
	}
}
#endif
