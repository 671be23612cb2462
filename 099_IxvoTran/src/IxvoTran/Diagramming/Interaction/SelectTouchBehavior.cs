/*
 * Every touch, at any drag distance, becomes a point selection, and the diagram is always reported
 * as pointed, so no item or handle is hit.
 */
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public class SelectTouchBehavior : BaseTouchBehavior
	{
		public SelectTouchBehavior(Diagram diagram)
			: base(diagram)
		{
		}

		public override TouchController SelectController(InputState state)
		{
			return new TouchController_SelectPoint(Diagram);
		}

		internal override object GetPointedItem(Point position)
		{
			return Diagram;
		}
	}
}
