namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// IComponentVisitor implementation that
	/// calls a given method on each visited component.
	/// </summary>
	internal class ComponentMethodCaller : IComponentVisitor
	{
		ComponentOperation target;

		public ComponentMethodCaller(ComponentOperation target)
		{
			this.target = target;
		}

		#region IComponentVisitor Members

		public virtual bool EnterVisit(ComponentBase component)
		{
			// The operation runs before the children are visited, so parents are processed first.
			target(component);

			// Always descends into the children.
			return true;
		}

		public virtual void LeaveVisit(ComponentBase component)
		{
		}

		#endregion
	}
}
