using System.ComponentModel;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Indicates the position of node or link label,
	/// related to text positioning and text rotation.
	/// </summary>
	public enum LabelPosition
	{
		/// <summary>
		/// Label position is derived from the origin-destination direction,
		/// and it is left or right. Default.
		/// </summary>
		Auto,

		/// <summary>
		/// The label is oriented so that it reads from left to right.
		/// </summary>
		Right,

		/// <summary>
		/// The label is oriented so that it reads from right to left.
		/// </summary>
		Left,

		/// <summary>
		/// The label is oriented so that it reads from left to right, but
		/// it is positioned at the right side of the node/link.
		/// </summary>
		Bottom
	}

    /// <summary>
    /// Determines how a node's position is calculated in the
    /// <see cref="DiagramPanel">DiagramPanel</see> control.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum AnchorPosition
    {
        /// <summary>
        /// Node position is calculated from its <see cref="DiagramNode.Bounds">Bounds</see>
        /// property.
        /// </summary>
        NoAnchor,

        /// <summary>
        /// The position of the node is determined by its center.
        /// </summary>
        HorzCenter,

        /// <summary>
        /// The position of the node is determined by its middle.
        /// </summary>
        VertCenter,

        /// <summary>
        /// The position of the node is determined by its left side.
        /// </summary>
        LeftCenter,

        /// <summary>
        /// The position of the node is determined by its right side.
        /// </summary>
        RightCenter,

        /// <summary>
        /// The position of the node is determined by its top side.
        /// </summary>
        TopCenter,

        /// <summary>
        /// The position of the node is determined by its bottom side.
        /// </summary>
        BottomCenter
    }

    /// <summary>
    /// Defines keys used to access data in the runtime data list with the
    /// methods <see cref="DiagramItem.SetData">SetData</see> and
    /// <see cref="DiagramItem.GetData">GetData</see>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum RuntimeDataKey
    {
        /// <summary>
        /// Specifies a local storage for link bar used during link drawing.
        /// </summary>
        LinkCrossings,

        /// <summary>
        /// Used by the <see cref="DiagramPanel">DiagramPanel</see> control to store
        /// the layout offset and scaling of a diagram.
        /// </summary>
        LayoutData,

        /// <summary>
        /// If this item has runtime data with this keys then the item
        /// has been modified for the first time through it's master.
        /// </summary>
        ModifiedThroughMaster,

        /// <summary>
        /// Points crossing with branch rectangle. Used by <see cref="FlowchartLink"/>.
        /// </summary>
        BranchPoints,

        /// <summary>
        /// Specifies the current color of animated node's brush. 
        /// </summary>
        AnimatedFillColor,

        /// <summary>
        /// Specifies the current color of animated node's pen.
        /// </summary>
        AnimatedStrokeColor,

        /// <summary>
        /// Specifies the animation opacity of a node : 0 - transparent, 1 - opaque.
        /// </summary>
        AnimatedOpacity,

        /// <summary>
        /// Specifies the amount (in diagram units) the animated node is displaced along the x-axis.
        /// </summary>
        AnimatedDeltaX,

        /// <summary>
        /// Specifies the amount (in diagram units) the animated node is displaced along the y-axis.
        /// </summary>
        AnimatedDeltaY,

        /// <summary>
        /// Specifies the current animated node's scale coefficient.
        /// </summary>
        AnimatedScale,

        /// <summary>
        /// Specifies the current animated node's position.
        /// </summary>
        AnimatedPosition,

        /// <summary>
        /// Specifies a local storage for the shortest paths a layout computes over a link.
        /// </summary>
        AllShortestPathsCoreCache
    }
}
