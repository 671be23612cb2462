namespace IxvoTran.Diagramming.Wpf
{
	// DiagramNodeState and DiagramNodeProperties stand in no WPF copy; written from their WPF
	// subclasses (ShapeNodeState, InkNodeState, ShapeNodeProperties, TreeViewNodeProperties)
	// and DiagramNode, which keeps a node's geometry in them for undo.
	/// <summary>
	/// Keeps the state of a node for undo: bounds, rotation, expansion and container.
	/// </summary>
	public class DiagramNodeState : DiagramItemState
	{
		internal double Rotation;
		internal bool Expanded;
		internal ContainerNode Container;
	}

	/// <summary>
	/// Keeps the properties of a node for undo.
	/// </summary>
	public class DiagramNodeProperties : DiagramItemProperties
	{
		internal AnchorPattern AnchorPattern;
		internal bool Expandable;
		internal bool Obstacle;
		internal AdjustmentHandles EnabledHandles;
		internal HandlesStyle HandlesStyle;
	}
}
