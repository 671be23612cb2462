using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawTreeViewsBehavior"]/DrawTreeViewsBehavior/*'/>
	public class DrawTreeViewsBehavior : DrawNodesBehavior
	{
		/// <include file='Documents/docs.xml' path='docs/members[@name="DrawTreeViewsBehavior"]/DrawTreeViewsBehavior/DrawTreeViewsBehavior.DiagramView?'/>
		protected internal DrawTreeViewsBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		/// <summary>
		/// Creates a TreeViewNode instance to be drawn.
		/// </summary>
		/// <returns>The node instance.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// A new TreeViewNode per drag, created against this behavior's Diagram.
			return new TreeViewNode(Diagram);
		}
	}
}
