/*
 * Link behavior for free-form nodes that copies its constructor flag onto every FreeFormNode it
 * creates. SelectController returns nothing for short drags. A drag over empty space gets a
 * ShapeInteractionController that builds nodes via ConstructNode. A drag over an item defers to
 * LinkNodesBehavior.
 */
using System.Windows.Forms;
using IxvoTran.Drawing;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.WinForms.Controllers;
using IxvoTran.Common;

namespace IxvoTran.Diagramming.WinForms.Behaviors
{
	/// <include file='Documents/docs.xml' path='docs/members[@name="LinkFreeFormsBehavior"]/LinkFreeFormsBehavior/*'/>
	public class LinkFreeFormsBehavior : LinkNodesBehavior
	{
		/// <summary>
		/// Set once in the constructor and applied to ConvertToShape on each new node.
		/// </summary>
		private bool _convertToShape;

		/// <include file='Documents/docs.xml' path='docs/members[@name="LinkFreeFormsBehavior"]/LinkFreeFormsBehavior/LinkFreeFormsBehavior.DiagramView?'/>
		protected internal LinkFreeFormsBehavior(DiagramView diagramView, bool convertToShape) : base(diagramView)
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
			// Example: a drag distance of 3 yields null, while 4 moves on to the pointed-item
			// check.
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
		/// Wraps CreateNode for the NodeConstructor delegate so every built node gets the flag.
		/// </summary>
		private DiagramNode ConstructNode()
		{
			return CreateNode();
		}
	}
}
