namespace IxvoTran.Diagramming.Wpf
{
	// AdjustmentHandle and NodeAdjustmentHandle stand in no WPF copy; written from their WPF
	// subclasses (LinkAdjustmentHandle, FreeFormHandle) and callers (the controllers, which step
	// through link points with Next/Previous and test node handles by kind), after 099's WinForms
	// copies.
	/// <summary>
	/// Identifies an adjustment handle of a diagram item: a node's resize, move or rotate handle,
	/// or a link's control point.
	/// </summary>
	public abstract class AdjustmentHandle
	{
		/// <summary>
		/// Initializes a new instance of the AdjustmentHandle class.
		/// </summary>
		protected AdjustmentHandle()
		{
		}

		/// <summary>
		/// Returns the handle after this one; handles without an order return themselves.
		/// </summary>
		internal virtual AdjustmentHandle Next()
		{
			return this;
		}

		/// <summary>
		/// Returns the handle before this one; handles without an order return themselves.
		/// </summary>
		internal virtual AdjustmentHandle Previous()
		{
			return this;
		}

		/// <summary>
		/// Returns the index of the control point the handle moves, or -1.
		/// </summary>
		internal virtual int GetPointIndex()
		{
			return -1;
		}
	}

	/// <summary>
	/// Specifies the kind of a node's adjustment handle.
	/// </summary>
	public enum NodeHandleType
	{
		ResizeTopLeft = AdjustmentHandles.ResizeTopLeft,
		ResizeTopRight = AdjustmentHandles.ResizeTopRight,
		ResizeBottomRight = AdjustmentHandles.ResizeBottomRight,
		ResizeBottomLeft = AdjustmentHandles.ResizeBottomLeft,
		ResizeTopCenter = AdjustmentHandles.ResizeTopCenter,
		ResizeMiddleRight = AdjustmentHandles.ResizeMiddleRight,
		ResizeBottomCenter = AdjustmentHandles.ResizeBottomCenter,
		ResizeMiddleLeft = AdjustmentHandles.ResizeMiddleLeft,
		Move = AdjustmentHandles.Move,
		Rotate = AdjustmentHandles.Rotate
	}

	/// <summary>
	/// Identifies one of the resize, move and rotate handles of a node.
	/// </summary>
	public class NodeAdjustmentHandle : AdjustmentHandle
	{
		private NodeHandleType handleType;

		/// <summary>
		/// Initializes a new instance of the NodeAdjustmentHandle class.
		/// </summary>
		public NodeAdjustmentHandle(NodeHandleType handleType)
		{
			this.handleType = handleType;
		}

		/// <summary>
		/// Gets the kind of the handle.
		/// </summary>
		public NodeHandleType HandleType
		{
			get { return handleType; }
		}

		/// <summary>
		/// Gets the handle as an AdjustmentHandles flag.
		/// </summary>
		public AdjustmentHandles Handle
		{
			get { return (AdjustmentHandles)handleType; }
		}

		/// <summary>
		/// Gets whether the handle resizes the node.
		/// </summary>
		public bool IsResize
		{
			get { return (Handle & AdjustmentHandles.ResizeHandles) != 0; }
		}

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			NodeAdjustmentHandle other = obj as NodeAdjustmentHandle;
			return other != null && other.handleType == handleType;
		}

		/// <inheritdoc/>
		public override int GetHashCode()
		{
			return (int)handleType;
		}

		public static readonly NodeAdjustmentHandle ResizeTopLeft = new NodeAdjustmentHandle(NodeHandleType.ResizeTopLeft);
		public static readonly NodeAdjustmentHandle ResizeTopRight = new NodeAdjustmentHandle(NodeHandleType.ResizeTopRight);
		public static readonly NodeAdjustmentHandle ResizeBottomRight = new NodeAdjustmentHandle(NodeHandleType.ResizeBottomRight);
		public static readonly NodeAdjustmentHandle ResizeBottomLeft = new NodeAdjustmentHandle(NodeHandleType.ResizeBottomLeft);
		public static readonly NodeAdjustmentHandle ResizeTopCenter = new NodeAdjustmentHandle(NodeHandleType.ResizeTopCenter);
		public static readonly NodeAdjustmentHandle ResizeMiddleRight = new NodeAdjustmentHandle(NodeHandleType.ResizeMiddleRight);
		public static readonly NodeAdjustmentHandle ResizeBottomCenter = new NodeAdjustmentHandle(NodeHandleType.ResizeBottomCenter);
		public static readonly NodeAdjustmentHandle ResizeMiddleLeft = new NodeAdjustmentHandle(NodeHandleType.ResizeMiddleLeft);
		public static readonly NodeAdjustmentHandle Move = new NodeAdjustmentHandle(NodeHandleType.Move);
		public static readonly NodeAdjustmentHandle Rotate = new NodeAdjustmentHandle(NodeHandleType.Rotate);
	}
}
