/*
 * Sets each visited component's Parent to the component that was entered before it and not yet
 * left. EnterVisit pushes onto a stack and LeaveVisit pops from it.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Components
{
	internal class ComponentPostLoader : IComponentVisitor
	{
		Stack<ComponentBase> components;

		public ComponentPostLoader()
		{
			this.components = new Stack<ComponentBase>();
		}

		#region IComponentVisitor Members

		public virtual bool EnterVisit(ComponentBase component)
		{
			if (component != null)
			{
				// The first component entered gets no Parent.
				if (components.Count > 0)
					component.Parent = components.Peek();

				components.Push(component);
			}

			return true;
		}

		public virtual void LeaveVisit(ComponentBase component)
		{
			components.Pop();
		}

		#endregion
	}
}
