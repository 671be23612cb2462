using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/DiagramItemState.cs (Silverlight copy), ported to
	// GDI+ (RectangleF bounds, float angle).
	/// <summary>
	/// Makes it possible to restore a node to an earlier state.
	/// </summary>
	public class DiagramNodeState : DiagramItemState
	{
		#region Fields
		internal RectangleF bounds;
		internal AnchorPattern anchorPattern;
		internal bool expanded;
		internal bool expandable;
		internal AdjustmentHandles enabledHandles;
		internal bool obstacle;
		internal bool allowIncomingLinks;
		internal bool allowOutgoingLinks;
		internal NodeConstraints constraints;
		internal float rotationAngle;

		public DiagramNodeState()
		{
		}
		#endregion
	}
}
