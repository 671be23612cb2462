using System.Collections.Generic ;


namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Contains information about the final layout computed by a LayeredLayout instance.
	/// </summary>
	public sealed class LayeredLayoutStatistics
	{
		private Dictionary<object, int> nodeLayerIndices ;
		private Dictionary<object, double> nodeGridPositions ;
		private Dictionary<object, int> linkLayerCount ;
		private int layerCount ;

		internal LayeredLayoutStatistics ( )
		{
			nodeLayerIndices = new Dictionary<object, int> ( ) ;
			nodeGridPositions = new Dictionary<object, double> ( ) ;
			linkLayerCount = new Dictionary<object, int> ( ) ;
		}

		/// <summary>
		/// Copies one group's results into dictionaries keyed by each item's Owner, so callers look
		/// up diagram objects rather than layout items. Items missing from the statistics are
		/// skipped. A later Add overwrites an earlier entry for the same owner.
		/// </summary>
		internal void Add ( LayoutStatistics statistics , LayoutGroup group )
		{
			foreach ( AbstractFCNode node in group.Nodes )
			{
				if ( statistics.NodeLayerIndices.ContainsKey ( node ) )
					nodeLayerIndices [ node.Owner ] = statistics.NodeLayerIndices [ node ] ;
				if ( statistics.NodeGridPositions.ContainsKey ( node ) )
					nodeGridPositions [ node.Owner ] = statistics.NodeGridPositions [ node ] ;
			}

			foreach ( AbstractFCLink link in group.Links )
				if (statistics.LinkLayerCount.ContainsKey(link))
					linkLayerCount[link.Owner] = statistics.LinkLayerCount[link];

			// Replaced rather than summed, so after several Add calls this holds the count from
			// the most recent group.
			layerCount = statistics.LayerCount ;
		}

		/// <summary>
		/// A dictionary of layer indices assigned to nodes in a computed layout.
		/// </summary>
		public Dictionary<object, int> NodeLayerIndices
		{
			get { return nodeLayerIndices ; }
		}

		/// <summary>
		/// A dictionary of grid positions assigned to nodes in a computed layout.
		/// </summary>
		public Dictionary<object, double> NodeGridPositions
		{
			get { return nodeGridPositions ; }
		}

		/// <summary>
		/// A dictionary of number of layers assigned to links in a computed layout.
		/// </summary>
		public Dictionary<object, int> LinkLayerCount
		{
			get { return linkLayerCount ; }
		}

		public int LayerCount
		{
			get { return layerCount ; }
		}
	}
}
