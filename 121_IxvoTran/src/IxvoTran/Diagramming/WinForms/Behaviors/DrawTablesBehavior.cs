using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawTablesBehavior"]/DrawTablesBehavior/*'/>
	public class DrawTablesBehavior : DrawNodesBehavior
	{
		/// <include file='Documents/docs.xml' path='docs/members[@name="DrawTablesBehavior"]/DrawTablesBehavior/DrawTablesBehavior.DiagramView?'/>
		protected internal DrawTablesBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		/// <summary>
		/// Creates a TableNode instance to be drawn.
		/// </summary>
		/// <returns>The node instance.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// A new TableNode per drag, created against this behavior's Diagram.
			return new TableNode(Diagram);
		}
	}
}
