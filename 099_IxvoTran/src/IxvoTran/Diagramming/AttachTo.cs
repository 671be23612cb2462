namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/AttachTo.cs (other platform's copy).
	/// <summary>
	/// Identifies link attachment points.
	/// </summary>
	public enum AttachTo
	{
		/// <summary>
		/// Attach at a fixed corner.
		/// </summary>
		FixedCorner = 0,

		/// <summary>
		/// Attach at corner proportional to corner position.
		/// </summary>
		Proportional = 1,

		/// <summary>
		/// Attach at particular point (e.g. link point).
		/// </summary>
		LinkPoint = 2,

		/// <summary>
		/// Attach at particular segment. E.g. segment index 2 means
		/// the midpoint of the 2nd segment.
		/// </summary>
		LinkSegment = 3,

		/// <summary>
		/// Attach at the longest horizontal segment of link.
		/// </summary>
		LongestHSegment = 4,

		/// <summary>
		/// Attach at side midpoint.
		/// </summary>
		SideMiddle = 5,

		/// <summary>
		/// Attach at proportional link point.
		/// </summary>
		/// <remarks>
		/// This constant is used only for backward compatibility.
		/// Use <see cref="Proportional"/> instead.
		/// </remarks>
		AnchorToEdges = 6,

		/// <summary>
		/// The attachment is controlled by another anchor.
		/// </summary>
		ControlledByMaster = 7,

		/// <summary>
		/// The anchor moves along the link, maintaining
		/// constant distance from start or end point.
		/// </summary>
		DistanceAlongLink = 8,

		/// <summary>
		/// The anchor moves along the link, keeping
		/// constant distance from start or end point proportional to link length.
		/// </summary>
		ProportionalToLength = 9,

		/// <summary>
		/// The anchor can be moved along node bounds by specifying fractional position coordinates.
		/// </summary>
		FractionalPosition = 10
	}
}
