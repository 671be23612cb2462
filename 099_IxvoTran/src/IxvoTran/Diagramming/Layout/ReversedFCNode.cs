using IxvoTran.Layout;
using IxvoTran.Diagramming;
using Windows.Foundation;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Represents a node with invertedly stored neigbour links for valid processing in the AbstractFCGraph class.
	/// </summary>
	internal class ReversedFCNode : FCNode
	{	
		public ReversedFCNode(){ }

		/// <summary>
		/// Swapping the in-links and out-links makes the algorithms walk the graph against the
		/// stored link direction.
		/// </summary>
		public override LinkCollection InDegreeLinks
		{
			get{ return base.OutDegreeLinks;}
		}

		public override LinkCollection OutDegreeLinks
		{
			get{return base.InDegreeLinks;}
		}
	}
}
