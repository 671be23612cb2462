using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Represents a link with invertedly stored end peoints for valid processing in the AbstractFCGraph class.
	/// </summary>
	internal class ReversedFCLink : FCLink
	{ 
		public ReversedFCLink(){ }

		/// <summary>
		/// Gets the "start" of this link, which is the end of the base link.
		/// </summary>
		public override INode Source
		{
			get	{return base.Destination;}
		}

		public override INode Destination
		{
			get {return base.Source;}
		}
	}
}
