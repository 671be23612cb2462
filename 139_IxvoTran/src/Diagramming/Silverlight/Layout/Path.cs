/*
 * Wraps a layout path as diagram items, exposing its nodes, its links and all items in their
 * original order, plus a weight and a length derived from those counts.
 */
using System.Windows;
using IxvoTran.Diagramming.Silverlight;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
#pragma warning disable 1591
	public sealed class Path
	{
		/// <summary>
		/// Each layout node or link is mapped to its diagram item through Node or Link; in the
		/// mixed item list anything that is not an FCLink is cast as FCNode.
		/// </summary>
		internal Path(IxvoTran.Layout.Path path)
		{
			items = new DiagramItemCollection();
            nodes = new DiagramItemCollection();
            links = new DiagramLinkCollection();


            foreach (FCNode node in path.Nodes)
                nodes.Add(node.Node);

            foreach (FCLink link in path.Links)
                this.links.Add(link.Link);

            foreach (object item in path.Items)
            {
                if (item is FCLink)
				{
					this.items.Add((item as FCLink).Link);
				}
				else
					this.items.Add((item as FCNode).Node);
            }
		}

		/// <summary>
		/// Counts one per included node and one per included link; with 3 nodes and 2 links,
		/// passing true for both gives 5, and passing false for both gives 0.
		/// </summary>
		public double GetWeight(bool incNodes, bool incLinks)
		{
			double weight = 0;

			if (incNodes)
				foreach( DiagramNode current in nodes )
					++weight;
			if( incLinks )
				foreach( DiagramLink current in links )
					++weight;

			return weight;
		}

		public DiagramItemCollection Nodes
		{
			get { return nodes; }
		}

		public DiagramLinkCollection Links
		{
			get { return links; }
		}

		public DiagramItemCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// Counts only links, so a path holding a single node has length 0.
		/// </summary>
		public int Length
		{
			get { return links.Count; }
		}

        private DiagramItemCollection nodes;
        private DiagramLinkCollection links;
		private DiagramItemCollection items;
	}
}
#pragma warning restore 1591
