namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// A test ComponentFinder applies to each component with the value it looks for. Written from
	/// its caller.
	/// </summary>
	public delegate bool Predicate(ComponentBase component, object param);
}
