/*
 * Base of the touch behaviors. A behavior is bound to one diagram, finds what lies under a point,
 * and on a drag picks a controller to handle it. SelectController here returns a controller only
 * when a handle is pointed. Subclasses call it first and use their own controller when it returns
 * null.
 */
using Xamarin.Forms;

namespace IxvoTran.Diagramming.Interaction
{
	public abstract class BaseTouchBehavior
	{
		protected BaseTouchBehavior(Diagram diagram)
		{
			Diagram = diagram;
		}

		/// <summary>
		/// Gets the diagram on which the tool operates.
		/// </summary>
		public Diagram Diagram { get; private set; }

		/// <summary>
		/// The filter accepts non-links and selected links only, so an unselected link never hides
		/// what lies beneath it; when nothing is hit, the diagram itself is returned as the pointed
		/// object.
		/// </summary>
		internal virtual object GetPointedItem(Point position)
		{
			// Start by determining what is pointed.
			DiagramItem result = Diagram.GetItemAt(position, (item) =>
			{
				DiagramLink link = item as DiagramLink;
				return link == null || item.Selected;
			}, true, true, true);

			return result ?? (object)Diagram;
		}

		public virtual TouchController SelectController(InputState state)
		{
			// multiple selection mode -- only move
			if (Diagram.Selection.Nodes.Count > 1)
			{
				// With more than one node selected, any pointed handle except a free-form vertex
				// handle moves the whole selection; free-form handles fall through to vertex
				// editing below.
				if (state.PointedHandle != null)
				{
                    var freeForm = state.PointedHandle as FreeFormHandle;
                    if (freeForm == null)
                    {
                        return new TouchController_SelectionMove(Diagram, state.PointedHandle);
                    }
                }
			}


            // Both a handle and its item are needed here; the handle type decides between vertex
            // editing, node adjustment and link adjustment.
            if (state.PointedHandle != null && state.PointedItem != null)
            {

                // creating/modifying below the shape
                if (state.PointedItem is FreeFormNode && state.PointedHandle is FreeFormHandle)
                {
                    return new TouchController_FreeFormVertex(Diagram, state.PointedItem as FreeFormNode, state.PointedHandle as FreeFormHandle);
                }

                if (state.PointedItem is DiagramNode && state.PointedHandle is NodeAdjustmentHandle)
                {
                    return new TouchController_AdjustNode(Diagram, state.PointedItem as DiagramNode, state.PointedHandle as NodeAdjustmentHandle);
                }
                if (state.PointedItem is DiagramLink)
                {
                    if (state.PointedHandle is LinkAdjustmentHandle)
                    {
                        return new TouchController_AdjustLink(Diagram, state.PointedItem as DiagramLink, state.PointedHandle as LinkAdjustmentHandle);
                    }
                }
            }

			// Null means no handle-driven controller applies, for example a touch on empty space.
			return null;
		}
	}
}
