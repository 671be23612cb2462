/*
 * Draw behavior whose CreateNode override supplies a new ControlNode to DrawNodesBehavior.
 */
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawControlsBehavior"]/DrawControlsBehavior/*'/>
	public class DrawControlsBehavior : DrawNodesBehavior
	{
		protected internal DrawControlsBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			// Unlike the Diagram-based behaviors, this node is built from the DiagramView itself.
			return new ControlNode(DiagramView);
		}
	}
}
