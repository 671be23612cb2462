using System;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Provides data for component-related events.
	/// </summary>
	public class ComponentEventArgs : EventArgs
	{
		/// <summary>
		/// Stored as given; the constructor does not check for null.
		/// </summary>
		private ComponentBase component;

		/// <summary>
		/// Initializes a new instance of the <b>ComponentEventArgs</b> class.
		/// </summary>
		/// <param name="component">A <see cref="ComponentBase"/> object.</param>
		public ComponentEventArgs(ComponentBase component)
		{
			this.component = component;
		}

		/// <summary>
		/// The component that caused the event.
		/// </summary>
		public ComponentBase Component
		{
			get { return component; }
		}

		/// <summary>
		/// Gets the component host that has raised the event.
		/// </summary>
		public IComponentHost ParentHost
		{
			// Reads the host through the component on each access, so it throws if the component
			// passed in was null and reflects later changes to its host.
			get { return component.ParentHost; }
		}
	};

	/// <summary>
	/// Provides data for the <see cref="Diagram.ValidatingComponents" /> event.
	/// </summary>
	public class ComponentValidationEventArgs : ComponentEventArgs
	{
		private bool cancel;

		/// <summary>
		/// Initializes a new instance of the ComponentValidationEventArgs class.
		/// </summary>
		/// <param name="component"></param>
		public ComponentValidationEventArgs(ComponentBase component)
			: base(component)
		{
			// Validation proceeds unless a handler sets Cancel to true.
			this.cancel = false;
		}

		/// <summary>
		/// Gets or sets a value that tells whether the validation process
		/// should be cancelled.
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
