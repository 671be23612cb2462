namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/AttachToNode.cs (other platform's copy).
	/// <summary>
	/// Enumerates the node attachment options of the link anchor location.
	/// </summary>

	public enum AttachToNode
	{
		/// <summary>
		/// Attach at the top left node corner.
		/// </summary>
		TopLeft = 0,

		/// <summary>
		/// Attach at the top right node corner.
		/// </summary>
		TopRight = 1,

		/// <summary>
		/// Attach at the bottom left node corner.
		/// </summary>
		BottomLeft = 2,

		/// <summary>
		/// Attach at the bottom right node corner.
		/// </summary>
		BottomRight = 3,

		/// <summary>
		/// Attach at the midpoint of the upper node side.
		/// </summary>
		TopCenter = 4,

		/// <summary>
		/// Attach at the midpoint of the right node side.
		/// </summary>
		MiddleRight = 5,

		/// <summary>
		/// Attach at the midpoint of the bottom node side.
		/// </summary>
		BottomCenter = 6,

		/// <summary>
		/// Attach at the midpoint of the left node side.
		/// </summary>
		MiddleLeft = 7,

		/// <summary>
		/// Indicates that the link will be attached to a location
		/// inside the node bounds, which is proportional to
		/// the relative position of the link anchor.
		/// </summary>
		Proportional = 8
	};
}
