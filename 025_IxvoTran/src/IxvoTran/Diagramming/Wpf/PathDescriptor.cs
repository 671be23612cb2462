using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// An internal class used by the link routers during links stacking process.
	/// </summary>
	class PathDescriptor
	{
		/// <summary>
		/// Holds one link's tile route and the aligned end points used while stacking; segments is
		/// left null by the constructor and must be set before use.
		/// </summary>
		public DiagramLink link;
		public List<Tile> path;
		public DPoint alignedStart;
		public DPoint alignedEnd;
		public List<Segment> segments;

        /// <summary>
        /// Instantiates a new instance of the PathDescriptor class.
        /// </summary>
		public PathDescriptor(DiagramLink link, List<Tile> path, DPoint alignedStart, DPoint alignedEnd)
		{
			this.link = link;
			this.path = path;
			this.alignedStart = alignedStart;
			this.alignedEnd = alignedEnd;
		}
	}
}
