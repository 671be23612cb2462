using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Contains statistics about the generation of a cascade layout.
	/// </summary>
	[Access(AccessType.Public)]
	internal class CascadeLayoutStatistics
	{
		/// <summary>
		/// Filled only after Arrange finishes. The same list instance is returned every time.
		/// </summary>
		private List<ILink> nonplanarLinks;

		internal CascadeLayoutStatistics()
		{
			nonplanarLinks = new List<ILink>();
		}

		/// <summary>
		/// Gets a list of edges that were made planar in the layout.
		/// </summary>
		public List<ILink> NonplanarLinks
		{
			get { return nonplanarLinks; }
		}
	}
}
