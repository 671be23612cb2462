using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawShapesBehavior"]/DrawShapesBehavior/*'/>
	public class DrawShapesBehavior : DrawNodesBehavior
	{
		/// <include file='Documents/docs.xml' path='docs/members[@name="DrawShapesBehavior"]/DrawShapesBehavior/DrawShapesBehavior.DiagramView?'/>
		protected internal DrawShapesBehavior(DiagramView diagramView)
			:
			base(diagramView)
		{
		}

		/// <summary>
		/// Creates a ShapeNode instance to be drawn.
		/// </summary>
		/// <returns>The node instance.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// A new ShapeNode per drag; the base behavior places and sizes it from the drag.
			return new ShapeNode(Diagram);
		}
	}
}
