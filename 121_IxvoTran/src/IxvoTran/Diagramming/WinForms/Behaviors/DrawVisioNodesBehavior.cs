using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawVisioNodesBehavior"]/DrawVisioNodesBehavior/*'/>
	public class DrawVisioNodesBehavior : DrawNodesBehavior
	{
		/// <include file='Documents/docs.xml' path='docs/members[@name="DrawVisioNodesBehavior"]/DrawVisioNodesBehavior/DrawVisioNodesBehavior.DiagramView?'/>
		protected internal DrawVisioNodesBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		/// <summary>
		/// Creates a VisioNode instance to be drawn.
		/// </summary>
		/// <returns>The node instance.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// A new VisioNode per drag, created against this behavior's Diagram.
			return new VisioNode(Diagram);
		}
	}
}
