/*
 * Draw behavior for free-form nodes that copies its constructor flag onto every FreeFormNode it
 * creates. SelectController returns nothing for short drags. A drag starting on empty space gets a
 * ShapeInteractionController that builds nodes through ConstructNode. A drag over an item falls
 * back to DrawNodesBehavior.
 */
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;
using IxvoTran.Common;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="DrawFreeFormsBehavior"]/DrawFreeFormsBehavior/*'/>
	public class DrawFreeFormsBehavior : DrawNodesBehavior
	{
		/// <summary>
		/// Fixed at construction and copied into ConvertToShape of each created node.
		/// </summary>
		private bool _convertToShape;

		/// <include file='Documents/docs.xml' path='docs/members[@name="DrawFreeFormsBehavior"]/DrawFreeFormsBehavior/DrawFreeFormsBehavior.DiagramView?'/>
		protected internal DrawFreeFormsBehavior(DiagramView diagramView, bool convertToShape)
			:
			base(diagramView)
		{
			_convertToShape = convertToShape;
		}

		protected internal override DiagramNode CreateNode()
		{
			FreeFormNode ffNode = new FreeFormNode(Diagram);
			ffNode.ConvertToShape = _convertToShape;
			return ffNode;
		}

		public override SinglePointerController SelectController(InputState state)
		{
			// A drag distance of 3 returns null, so no interaction starts, while 4 or more
			// proceeds.
			if (state.DragDistance < 4)
				return null;

			// do not allow draw free form over other nodes & links
			if (state.PointedItem == null)
				return new ShapeInteractionController(
					Diagram,
					new NodeConstructor(ConstructNode));
			else

			return base.SelectController(state);
		}

		/// <summary>
		/// Routes the controller's delegate through CreateNode, so constructed nodes carry the flag
		/// too.
		/// </summary>
		private DiagramNode ConstructNode()
		{
			return CreateNode();
		}
	}
}
