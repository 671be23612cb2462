using IxvoTran.Diagramming;
using IxvoTran.Layout;
using IxvoTran.Graphs;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	///  Represents a reversed version of the VirtualFCLink class.
	/// </summary>
	internal class ReversedVirtualFCLink : VirtualFCLink
	{
		/// <summary>
		/// Reversal lives entirely in the two properties below, so the stored origin and
		/// destination keep their diagram meaning.
		/// </summary>
		public ReversedVirtualFCLink()
		{
		}

		/// <summary>
		/// Swapped: the layout sees the diagram destination as the origin.
		/// </summary>
		public override IxvoTran.Layout.INode Origin 
		{ 
			get
			{
				return base.Destination;
			} 
		}

		public override IxvoTran.Layout.INode Destination 
		{
			get 
			{
				return base.Origin;
			} 
		}

	}
}
