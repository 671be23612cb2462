/*
 * Draw behavior whose CreateNode override gives DrawNodesBehavior a new BarcodeNode bound to the
 * view's Diagram, inheriting all other drawing logic.
 */
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawBarcodesBehavior"]/DrawBarcodesBehavior/*'/>
	public class DrawBarcodesBehavior : DrawNodesBehavior
	{
		protected internal DrawBarcodesBehavior(DiagramView diagramView)
			: 
			base(diagramView)
		{
		}

		protected internal override DiagramNode CreateNode()
		{
			return new BarcodeNode(Diagram);
		}
	}
}
