using IxvoTran.Layout;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Represents a virtual node with invertedly stored neigbour links.
	/// </summary>
	internal class ReversedVirtualFCNode : VirtualFCNode
	{
		public ReversedVirtualFCNode() { }

		/// <summary>
		/// Same swap as ReversedFCNode, applied to virtual nodes.
		/// </summary>
		public override LinkCollection hdc
		{
			get { return base.hdb; }
		}

		public override LinkCollection hdb
		{
			get { return base.hdc; }
		}
	}
}
