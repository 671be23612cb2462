using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawSvgNodesBehavior"]/DrawSvgNodesBehavior/*'/>
	public class DrawSvgNodesBehavior : DrawNodesBehavior
	{
		/// <include file='Documents/docs.xml' path='docs/members[@name="DrawSvgNodesBehavior"]/DrawSvgNodesBehavior/DrawSvgNodesBehavior.DiagramView?'/>
		protected internal DrawSvgNodesBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		/// <summary>
		/// Creates a SvgNode instance to be drawn.
		/// </summary>
		/// <returns>The node instance.</returns>
		protected internal override DiagramNode CreateNode()
		{
			// A new SvgNode per drag; it starts without SVG content, which is assigned separately.
			return new SvgNode(Diagram);
		}
	}
}
