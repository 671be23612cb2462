namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies the anchor location relatively to a link.
	/// </summary>

	public enum AttachToLink
	{
		/// <summary>
		/// Attach at particular point (e.g. link point).
		/// </summary>
		Point = 0,

		/// <summary>
		/// Attach at particular segment. E.g. segment index 2 means
		/// the mid point of the 2nd segment.
		/// </summary>
		Segment = 1,

		/// <summary>
		/// Attach at the longest horizontal segment of link.
		/// </summary>
		LongestHSegment = 2,

		/// <summary>
		/// Attach at particular location specified as an integer distance away
		/// from the link start or end.
		/// </summary>
		FixedDistance = 3,

		/// <summary>
		/// Attach at particular location specified as a fraction of the total link length.
		/// </summary>
		RelativeDistance = 4
	};
}
