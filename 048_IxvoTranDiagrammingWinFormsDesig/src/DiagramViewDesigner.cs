/*
 * When a DiagramView that still uses its default diagram is sited on a design surface, a new
 * Diagram component is created through the designer host under the first unused "diagramN" name
 * and assigned to the control before base initialization.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms;

namespace IxvoTran.Diagramming.WinForms.Design
{
	public class DiagramViewDesigner : ControlDesigner
	{
		public override void Initialize(IComponent component)
		{
			DiagramView designedControl = component as DiagramView;
			if (designedControl.IsDefaultDiagram)
			{
				IDesignerHost host = component.Site.GetService(
					typeof(IDesignerHost)) as IDesignerHost;
				// While the host is loading a saved form, no new Diagram is created.
				if (host != null && !host.Loading)
				{
					// Generate a unique name for the diagram component
					int id = 1;
					string diagramName = "diagram";

					// Example: if diagram1 and diagram2 already exist, the loop ends with
					// diagram3.
					do
					{
						diagramName = string.Format("diagram{0}", id++);
					}
					while (component.Site.Container.Components[diagramName] != null);

					// Create the diagram component
					IComponent diagramComp = host.CreateComponent(
						typeof(Diagram), diagramName);

					if (diagramComp != null)
						designedControl.Diagram = (diagramComp as Diagram);
				}
			}

			base.Initialize(component);
		}
	}
}
