/*
 * Draw behavior that lets DrawNodesBehavior produce container nodes by returning a new
 * ContainerNode for the view's Diagram from CreateNode.
 */
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawContainersBehavior"]/DrawContainersBehavior/*'/>
	public class DrawContainersBehavior : DrawNodesBehavior
	{
		protected internal DrawContainersBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			// Each call builds a separate node, so one drawn container never shares state with the
			// next.
			return new ContainerNode(Diagram);
		}
	}
}
