namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Visits a tree of components: EnterVisit is called for a component before its children
	/// and returns whether to visit them, LeaveVisit after them. Written from its implementations
	/// (ComponentFinder, ComponentHitTester, ComponentMethodCaller, ComponentPostLoader).
	/// </summary>
	public interface IComponentVisitor
	{
		/// <summary>
		/// Called before the children of a component are visited; returns false to skip them.
		/// </summary>
		bool EnterVisit(ComponentBase component);

		/// <summary>
		/// Called after the children of a component were visited (or skipped).
		/// </summary>
		void LeaveVisit(ComponentBase component);
	}
}
