namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/AdjustmentHandle.cs (other platform's
	// copy), for the NodeAdjustmentHandle the web view creates from a handle's index (141's
	// DiagramWebAdapter parses 2 to the power of the index).
	/// <summary>
	/// Specifies the handles of a node, with the values of AdjustmentHandles.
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
}
