/// -- CascadeLayoutStatistics.cs
using System.Collections.Generic;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Holds the results of one CascadeLayout.Apply call.
    /// </summary>
    internal class CascadeLayoutStatistics
    {
        private List<ILink> crossedLinks;

        internal CascadeLayoutStatistics()
        {
            crossedLinks = new List<ILink>();
        }

        /// <summary>
        /// Filled by PopulateStatistics with links whose edges were replaced for crossings; the
        /// live list is returned.
        /// </summary>
        public List<ILink> CrossedLinks
        {
            get { return crossedLinks; }
        }
    }
}
