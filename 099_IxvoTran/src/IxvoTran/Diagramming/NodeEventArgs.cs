using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/NodeEventArgs.cs (other platform's copy), ported to GDI+ types.
	/// <summary>
	/// Provides information about events that refer to a node.
	/// </summary>
	public class NodeEventArgs : System.EventArgs
	{
		/// <summary>
		/// Left at its default when a constructor without a MouseButton parameter is used.
		/// </summary>
		private MouseButton mouseButton;
		private DiagramNode node;
		private PointF mousePosition;
		/// <summary>
		/// AdjustmentHandles.None is used whenever no handle is involved, including the
		/// mouse-button and position-only constructors.
		/// </summary>
		private AdjustmentHandles adjustmentHandle;

		/// <summary>
		/// Initializes a new instance of the NodeEventArgs class.
		/// </summary>
		/// <param name="node"></param>
		public NodeEventArgs(DiagramNode node)
			: this(node, new PointF(), AdjustmentHandles.None)
		{
		}

		/// <summary>
		/// Initializes a new instance of the NodeEventArgs class.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="mousePosition"></param>
		/// <param name="adjustmentHandle"></param>
		public NodeEventArgs(DiagramNode node, PointF mousePosition, AdjustmentHandles adjustmentHandle)
		{
			this.node = node;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = adjustmentHandle;
		}

		/// <summary>
		/// Initializes a new instance of the NodeEventArgs class.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="mouseButton"></param>
		/// <param name="mousePosition"></param>
		public NodeEventArgs(DiagramNode node, MouseButton mouseButton, PointF mousePosition)
		{
			// This overload always reports AdjustmentHandles.None because a button event is not
			// tied to a handle being dragged.
			this.node = node;
			this.mouseButton = mouseButton;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = AdjustmentHandles.None;
		}

		/// <summary>
		/// Initializes a new instance of the NodeEventArgs class.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="mousePosition"></param>
		public NodeEventArgs(DiagramNode node, PointF mousePosition)
		{
			// mouseButton keeps its default here, so a handler should not rely on MouseButton for
			// events built with this overload.
			this.node = node;
			this.mousePosition = mousePosition;
			this.adjustmentHandle = AdjustmentHandles.None;
		}

		/// <summary>
		/// Gets the node this event refers to.
		/// </summary>
		public DiagramNode Node
		{
			get { return node; }
		}

		/// <summary>
		/// Gets the mouse position in client coordinates, in case the event
		/// was triggered by mouse activity.
		/// </summary>
		public PointF MousePosition
		{
			// Settable so a handler can change the reported position after the event was created.
			get { return mousePosition; }
			set { mousePosition = value; }
		}

		/// <summary>
		/// Gets the adjustment handle being manipulated, in case this event
		/// was fired during modification of an adjustment handle.
		/// </summary>
		public AdjustmentHandles AdjustmentHandle
		{
			get { return adjustmentHandle; }
			set { adjustmentHandle = value; }
		}

		/// <summary>
		/// Gets the pressed/released mouse button in case this event was 
		/// triggered by mouse activity.
		/// </summary>
		public MouseButton MouseButton
		{
			get { return mouseButton; }
		}
	}
}
