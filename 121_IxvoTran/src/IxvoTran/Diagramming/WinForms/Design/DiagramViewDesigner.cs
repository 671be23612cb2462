using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms.Design;
using IxvoTran.Common;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms.Design
{
	/// <summary>
	/// Provides design-mode behaviors for DiagramView controls.
	/// </summary>
	public class DiagramViewDesigner :
		ControlDesigner
	{
		/// <summary>
		/// Initializes the designer with the specified component and creates
		/// a Diagram component for a view that uses its default diagram.
		/// </summary>
		/// <param name="component">IComponent to associate the designer with.</param>
		public override void Initialize(IComponent component)
		{
			// The as cast yields null for a component that is not a DiagramView, and the next line
			// then throws.
			DiagramView dv = component as DiagramView;
			if (dv.IsDefaultDiagram)
			{
				IDesignerHost dh = component.Site.GetService(
					typeof(IDesignerHost)
					) as IDesignerHost;
				// Nothing is created while the designer is loading a saved form, because that
				// would add a second diagram beside the deserialized one.
				if ((dh != null) && !dh.Loading)
				{
					int num = 1;
					string diagramId = ResourceStrings.GetString(35151);
					// The numbers are tried from 1 upward until a name is found that no component
					// in the container uses yet.
					do
					{
						diagramId = String.Format(ResourceStrings.GetString(35143), num++);
					}
					while (component.Site.Container.Components[
						diagramId] != null);

					// The diagram is created through the host so that it is sited and serialized
					// with the form.
					IComponent comp = dh.CreateComponent(typeof(Diagram), diagramId);

					if (comp != null)
						dv.Diagram = comp as Diagram;
				}
			}

			// The base initialization runs last, after the diagram has been attached.
			base.Initialize(component);
		}
	}
}
