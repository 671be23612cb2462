using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Layout.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Provides statistics about layout performed by the Cascade algorithm.
	/// </summary>
	[Access(AccessType.Public)]
	class CascadeLayoutStatistics
	{
		private List<ILink> nonplanarLinks;

		/// <summary>
		/// Initializes a new instance of the CascadeLayoutStatistics class.
		/// </summary>
		internal CascadeLayoutStatistics()
		{
			// The list is created empty so NonplanarLinks is never null. The getter returns this
			// same list, so changes by callers land in the statistics.
			this.nonplanarLinks = new List<ILink>();
		}
		
		/// <summary>
		/// Provides access to all unconditionally nonplanar edges in the layout.
		/// </summary>
		public List<ILink> NonplanarLinks
		{
			get { return this.nonplanarLinks;}
		}
	}
}
