namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Provides information about a single path in the generated layout.
	/// </summary>
	public sealed class Path
	{
		private DiagramNodeCollection nodes;

		/// <summary>
		/// Gets the nodes that form this path.
		/// </summary>
		public DiagramNodeCollection Nodes
		{
			get { return nodes; }
		}

		private DiagramLinkCollection links;

		/// <summary>
		/// Gets the links that form this path.
		/// </summary>
		public DiagramLinkCollection Links
		{
			get { return links; }
		}

		private DiagramItemCollection items;

		/// <summary>
		/// Gets the items that form this path, ordered accordingly.
		/// </summary>
		public DiagramItemCollection Items
		{
			get { return items; }
		}

		/// <summary>
		/// Gets the number of <see cref="DiagramLink">DiagramLink</see> objects forming this path.
		/// </summary>
		public int Length
		{
			// Counts only links. A path with no links has length 0 whatever its node count.
			get { return links.Count; }
		}

		/// <summary>
		/// Nodes, links and items are copied into new collections, so later changes to these
		/// collections do not touch the layout result.
		/// </summary>
		internal Path(IxvoTran.Layout.Path path)
		{
			nodes = new DiagramNodeCollection();
			links = new DiagramLinkCollection();
			items = new DiagramItemCollection();

			foreach (FCNode node in path.Nodes)
				nodes.Add(node.Node);
			foreach (FCLink link in path.Links)
				links.Add(link.Link);
			// Any item that is not an FCLink is treated as an FCNode. Item order follows the
			// layout path.
			foreach (object item in path.Items)
				if (item is FCLink)
					items.Add((item as FCLink).Link);
				else
					items.Add((item as FCNode).Node);
		}

		/// <summary>
		/// Returns the weight of this path.
		/// </summary>
		/// <param name="incNodes">Specifies whether to consider the nodes.</param>
		/// <param name="incLinks">Specifies whether to consider the links.</param>
		/// <returns>The weight of this path.</returns>
		/// <remarks>When <b>incNodes</b> is <b>true</b>, each node on this path adds one to the weight.
		/// When <b>incLinks</b> is <b>true</b>, each link on this path adds one to the weight.</remarks>
		public double GetWeight(bool incNodes, bool incLinks)
		{
			// The result equals nodes.Count, links.Count, their sum, or 0. Two nodes and one link
			// with both flags set give 3.
			double weight = 0;

			if (incNodes)
				foreach (DiagramNode node in nodes)
					weight++;

			if (incLinks)
				foreach (DiagramLink link in links)
					weight++;

			return weight;
		}
	}
}
