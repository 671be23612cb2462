using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming.Interaction
{
	/// <summary>
	/// Moves the point of a free-form node that a handle stands for; cancelling puts it back.
	/// </summary>
	public class TouchController_FreeFormVertex : TouchController
	{
		public TouchController_FreeFormVertex(Diagram diagram, FreeFormNode node, FreeFormHandle handle)
		{
			this.diagram = diagram;
			this.node = node;
			this.handle = handle;
		}

		public override void OnTouchDown(PointerInfo info)
		{
			original = new List<PointF>(node.Points);
		}

		public override void OnTouchMove(PointerInfo info)
		{
			MoveTo(InteractionTouchController.ToDoc(info.Location));
			diagram.Invalidate();
		}

		public override void OnTouchUp(PointerInfo info)
		{
			PointF point = InteractionTouchController.ToDoc(info.Location);
			MoveTo(point);
			diagram.RaiseModified(node, point, AdjustmentHandles.Move);
			diagram.Invalidate();
		}

		public override void OnCancel(PointerInfo info)
		{
			if (original != null)
				node.Points = original;
			diagram.Invalidate();
		}

		private void MoveTo(PointF point)
		{
			if (handle.PointIndex < 0 || handle.PointIndex >= node.Points.Count)
				return;
			node.Points[handle.PointIndex] = point;
			node.UpdateFromPoints();
		}

		private readonly Diagram diagram;
		private readonly FreeFormNode node;
		private readonly FreeFormHandle handle;
		private List<PointF> original;
	}
}
