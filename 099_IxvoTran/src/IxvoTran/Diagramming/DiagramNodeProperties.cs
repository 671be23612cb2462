using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A copy of the settings of a diagram node, kept so that a change can be undone. Written
	/// from its callers (ShapeNodeProperties, TableNodeProperties, DiagramNode).
	/// </summary>
	public class DiagramNodeProperties : DiagramItemProperties
	{
		internal RectangleF Bounds;
		internal float RotationAngle;
		internal bool Expanded;
		internal bool Expandable;
		internal bool Obstacle;
		internal bool AllowIncomingLinks;
		internal bool AllowOutgoingLinks;
		internal AdjustmentHandles EnabledHandles;
		internal AnchorPattern AnchorPattern;
		internal HandlesStyle HandlesStyle;

		public override void FreeResources()
		{
			base.FreeResources();
		}
	}
}
