using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// This class produces reversed graph from the diagram objects that is passed to the layout algorithm.
	/// </summary>
	internal class ReversedFactory : StraightFactory
	{
		/// <summary>
		/// Only the created node and link types change here; traversal and finalization stay in
		/// StraightFactory.
		/// </summary>
		public ReversedFactory(DiagramItemCollection items)
			: base(items)
		{ }


		protected override FCNode CreateNode()
		{
			return new ReversedFCNode();
		}

		protected override FCLink CreateLink()
		{
			return new ReversedFCLink();
		}
	}
}
