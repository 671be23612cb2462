namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A handle of a node: one of the eight resize handles, the move handle or the rotation
	/// handle. Written from its callers (DiagramNode.HitTestHandle and the view's node
	/// controllers, which name NodeAdjustmentHandle.Move and NodeAdjustmentHandle.ResizeBottomRight).
	/// </summary>
	public class NodeAdjustmentHandle : AdjustmentHandle
	{
		private AdjustmentHandles handle;

		/// <summary>
		/// Initializes a new handle of the specified kind.
		/// </summary>
		public NodeAdjustmentHandle(AdjustmentHandles handle)
		{
			this.handle = handle;
		}

		/// <summary>
		/// Initializes a new handle of the specified type.
		/// </summary>
		public NodeAdjustmentHandle(NodeHandleType handleType)
			: this((AdjustmentHandles)handleType)
		{
		}

		/// <summary>
		/// Gets the kind of the handle.
		/// </summary>
		public AdjustmentHandles Handle
		{
			get { return handle; }
		}

		internal override int GetIndex()
		{
			// The index of the handle's bit: 0 for ResizeTopLeft ... 7 for ResizeMiddleLeft, 8 for
			// Move and 9 for Rotate.
			int index = 0;
			for (int bits = (int)handle; bits > 1; bits >>= 1)
				index++;
			return handle == AdjustmentHandles.None ? -1 : index;
		}

		public static readonly NodeAdjustmentHandle ResizeTopLeft = new NodeAdjustmentHandle(AdjustmentHandles.ResizeTopLeft);
		public static readonly NodeAdjustmentHandle ResizeTopRight = new NodeAdjustmentHandle(AdjustmentHandles.ResizeTopRight);
		public static readonly NodeAdjustmentHandle ResizeBottomRight = new NodeAdjustmentHandle(AdjustmentHandles.ResizeBottomRight);
		public static readonly NodeAdjustmentHandle ResizeBottomLeft = new NodeAdjustmentHandle(AdjustmentHandles.ResizeBottomLeft);
		public static readonly NodeAdjustmentHandle ResizeTopCenter = new NodeAdjustmentHandle(AdjustmentHandles.ResizeTopCenter);
		public static readonly NodeAdjustmentHandle ResizeMiddleRight = new NodeAdjustmentHandle(AdjustmentHandles.ResizeMiddleRight);
		public static readonly NodeAdjustmentHandle ResizeBottomCenter = new NodeAdjustmentHandle(AdjustmentHandles.ResizeBottomCenter);
		public static readonly NodeAdjustmentHandle ResizeMiddleLeft = new NodeAdjustmentHandle(AdjustmentHandles.ResizeMiddleLeft);
		public static readonly NodeAdjustmentHandle Move = new NodeAdjustmentHandle(AdjustmentHandles.Move);
		public static readonly NodeAdjustmentHandle Rotate = new NodeAdjustmentHandle(AdjustmentHandles.Rotate);
	}
}
