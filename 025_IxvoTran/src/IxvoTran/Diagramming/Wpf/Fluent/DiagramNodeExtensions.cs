namespace IxvoTran.Diagramming.Wpf.Fluent
{
	using System.Windows;

	/// <summary>
	/// Provides extension methods for diagram nodes.
	/// </summary>
	public static class DiagramNodeExtensions
	{

		/// <summary>
		/// Gets or sets the visual template for a node.
		/// </summary>
		public static T Template<T>(this T diagramNode, System.Windows.DataTemplate value) where T : IxvoTran.Diagramming.Wpf.TemplatedNode
		{
			// The generic T keeps the node's own type, so later helpers in the chain can still
			// reach members of that type.
			diagramNode.Template = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets the point of the node that is aligned to the grid.
		/// </summary>		
		public static T GridAlignPoint<T>(this T diagramNode, IxvoTran.Diagramming.Wpf.RelativePosition value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.GridAlignPoint = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets a value indicating what types of handles are drawn when the node is selected.
		/// </summary>
		public static DiagramNode HandlesStyle(this DiagramNode diagramNode, IxvoTran.Diagramming.Wpf.HandlesStyle value)
		{
			// This helper is not generic and returns DiagramNode, so calls chained after it only
			// see DiagramNode members. For example, a TableNode-only helper cannot follow it
			// without a cast.
			diagramNode.HandlesStyle = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets whether links, which are attached to other nodes, can be attached to this node.
		/// </summary>
		public static T AllowIncomingLinks<T>(this T diagramNode, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.AllowIncomingLinks = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets whether links originating from this node may be attached to other nodes.
		/// </summary>
		public static T AllowOutgoingLinks<T>(this T diagramNode, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.AllowOutgoingLinks = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this node can be expanded and collapsed.
		/// </summary>
		public static T Expandable<T>(this T diagramNode, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.Expandable = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets whether this node is expanded.
		/// </summary>
		public static T Expanded<T>(this T diagramNode, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.Expanded = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets whether this node obstructs links.
		/// </summary>
		public static T Obstacle<T>(this T diagramNode, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.Obstacle = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets a reference to the node's anchor pattern.
		/// </summary>
		public static T AnchorPattern<T>(this T diagramNode, IxvoTran.Diagramming.Wpf.AnchorPattern value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.AnchorPattern = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets the node's Rect bounds.
		/// </summary>		
		public static T Bounds<T>(this T diagramNode, System.Windows.Rect value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			// The Rect is assigned as a whole. X, Y, Width and Height all come from this one
			// value.
			diagramNode.Bounds = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets the constraints applied to the node.
		/// </summary>
		public static T Constraints<T>(this T diagramNode, IxvoTran.Diagramming.Wpf.NodeConstraints value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.Constraints = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets the handles of this node that are available for manipulation.
		/// </summary>
		public static T EnabledHandles<T>(this T diagramNode, IxvoTran.Diagramming.Wpf.AdjustmentHandles value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			diagramNode.EnabledHandles = value;
			return diagramNode;
		}

		/// <summary>
		/// Gets or sets the rotation angle of the node.
		/// </summary>
		public static T RotationAngle<T>(this T diagramNode, double value) where T : IxvoTran.Diagramming.Wpf.DiagramNode
		{
			// The angle is passed through unchanged, with no normalising in the helper.
			diagramNode.RotationAngle = value;
			return diagramNode;
		}
	}
}
