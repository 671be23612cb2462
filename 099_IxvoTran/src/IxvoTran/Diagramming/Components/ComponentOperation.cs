namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// An operation ComponentMethodCaller runs on every component of a tree. Written from its
	/// caller.
	/// </summary>
	public delegate void ComponentOperation(ComponentBase component);
}
