namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Enables/disables advanced developer features.
	/// </summary>
	public static class DevFlags
	{
		/// <summary>
		/// When enabled container's layout manager don't modify the links that
		/// are connected to clipped children.
		/// </summary>
		public static bool ContainerRealignLinksToClippedChildren
		{
			// Global switch read by the container's layout manager; it affects every diagram in
			// the process.
			get { return containerRealignLinksToClippedChildren; }
			set { containerRealignLinksToClippedChildren = value; }
		}

		/// <summary>
		/// Enables interactive selection of link segments and changes in the sequence diagram.
		/// </summary>
		public static bool AllowLinkSegmentSelection
		{
			// Global switch shared by every diagram in the process.
			get { return allowLinkSegmentSelection; }
			set { allowLinkSegmentSelection = value; }
		}

		static bool containerRealignLinksToClippedChildren;
		static bool allowLinkSegmentSelection;
	}
}
