/*
 * Makes scrolling the default. Without modify support every touch scrolls and only the diagram
 * counts as pointed. With it, drags under 4 start nothing, handle controllers win and other drags
 * scroll. Pointing then uses the base hit test, which skips unselected links.
 */
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public class PanTouchBehavior : BaseTouchBehavior
	{
		private bool supportsMove;
		public PanTouchBehavior(Diagram diagram, bool supportsModify)
			: base(diagram)
		{
			this.supportsMove = supportsModify;
		}

		public override TouchController SelectController(InputState state)
		{
			// default = scroll
			if (supportsMove)
			{
				if (state.DragDistance < 4)
					return null;

				TouchController controller = base.SelectController(state);
				if (controller != null)
					return controller;

				return new TouchController_Scroll(Diagram);
			}

			return new TouchController_Scroll(Diagram);
		}

		internal override object GetPointedItem(Point position)
		{
			if (supportsMove)
			{
				DiagramItem result = Diagram.GetItemAt(position, (item) =>
				{
					DiagramLink link = item as DiagramLink;
					return link == null || item.Selected;
				}, true, true, true);

				if (result != null)
					return result;
			}

			return Diagram;
		}
	}
}
