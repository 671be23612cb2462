namespace IxvoTran.Diagramming.Lanes
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Lanes/ResizeType.cs (other platform's
	// copy), for Header.ResizeType.
	/// <summary>
	/// Specifies how the sub-headers of a header follow a change of its size.
	/// </summary>
	public enum ResizeType
	{
		/// <summary>
		/// The last sub-header takes the change.
		/// </summary>
		Fixed = 0,

		/// <summary>
		/// The sub-headers change in proportion to their sizes.
		/// </summary>
		Proportional = 1
	}
}
