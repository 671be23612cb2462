using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <summary>
	/// Draws shape nodes on empty space and links from a node to another one (the view's
	/// default behavior, Behavior.LinkShapes).
	/// </summary>
	/// <remarks>Written from its callers: the view creates it for Behavior.LinkShapes, and the
	/// sample behaviors (187) derive from it and override CreateNode (LinkNodesBehavior's
	/// creates shape nodes).</remarks>
	public class LinkShapesBehavior : LinkNodesBehavior
	{
		protected internal LinkShapesBehavior(DiagramView diagramView)
			: base(diagramView)
		{
		}
	}
}
