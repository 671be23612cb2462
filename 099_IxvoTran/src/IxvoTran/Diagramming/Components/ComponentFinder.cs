/*
 * Searches the visited components for the first one that satisfies a predicate: an equal Name, the
 * same reference, or a caller-supplied test given one parameter. After a match, done is set and
 * every later EnterVisit returns false at once; FoundComponent stays null if nothing matched.
 */
using System;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// IComponentVisitor implementation that searches
	/// for a component by given name.
	/// </summary>
	internal class ComponentFinder : IComponentVisitor
	{
		Predicate predicate;
		object param;
		bool done;
		ComponentBase foundComponent;

		public ComponentFinder(string value)
			: this(MatchName, value)
		{
		}

		public ComponentFinder(ComponentBase value)
			: this(MatchReference, value)
		{
		}

		public ComponentFinder(Predicate predicate, object param)
		{
			this.predicate = predicate;
			this.param = param;
		}

		private static bool MatchName(ComponentBase component, object param)
		{
			// A null component never matches.
			return (component != null) && (component.Name == (param as string));
		}

		private static bool MatchReference(ComponentBase component, object param)
		{
			return object.ReferenceEquals(component, param);
		}

		#region IComponentVisitor Members

		public virtual bool EnterVisit(ComponentBase component)
		{
			if (done)
				return false;

			// The matching component itself still returns true.
			if (predicate(component, param))
			{
				foundComponent = component;
				done = true;
			}

			return true;
		}

		public virtual void LeaveVisit(ComponentBase component)
		{
		}

		#endregion

		public ComponentBase FoundComponent
		{
			get { return foundComponent; }
		}
	}
}
