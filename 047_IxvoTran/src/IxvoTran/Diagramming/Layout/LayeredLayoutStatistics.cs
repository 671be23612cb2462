/*
 * Holds per-node layer indices and grid positions, per-link layer counts and the total layer count
 * from a layered arrangement, keyed by the diagram items behind the layout elements. Collect
 * copies these values out of a LayoutMetrics for the nodes and layer items of a DiagramLayout. The
 * properties return the dictionaries themselves, not copies.
 */
using System.Collections.Generic;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Layout
{
    public sealed class LayeredLayoutStatistics
    {
        Dictionary<DiagramNode, int> nodeLayerIndices;
        Dictionary<DiagramNode, double> nodeGridPositions;
        Dictionary<DiagramLink, int> linkLayerCount;

        int layerCount;

        internal LayeredLayoutStatistics() 
        {   
            nodeLayerIndices = new Dictionary<DiagramNode, int>();
            nodeGridPositions = new Dictionary<DiagramNode, double>();
            linkLayerCount = new Dictionary<DiagramLink, int>();
        }

        internal void Collect(LayoutMetrics metrics, DiagramLayout graph)
        {
            foreach(LayoutElement node in graph.nodes)
            {
                // A node is recorded only if the metrics have an entry for it, so a node missing
                // from Ranks or Weights is absent here; repeated Collect calls overwrite existing
                // keys.
                if (metrics.Ranks.ContainsKey(node))
                    nodeLayerIndices[node.SourceItem as DiagramNode] = metrics.Ranks[node];

                if (metrics.Weights.ContainsKey(node))
                    nodeGridPositions[node.SourceItem as DiagramNode] = metrics.Weights[node];
            }

            foreach(LayoutItemBase link in graph.layers)
            {
                if (metrics.EdgeCounts.ContainsKey(link))
                    linkLayerCount[link.Item as DiagramLink] = metrics.EdgeCounts[link];
            }

            layerCount = metrics.Depth;
        }

        public Dictionary<DiagramNode, int> NodeLayerIndices
        {
            get { return nodeLayerIndices; }
        }

        public Dictionary<DiagramNode, double> NodeGridPositions
        {
            get { return nodeGridPositions; }
        }

        public Dictionary<DiagramLink, int> LinkLayerCount
        {
            get { return linkLayerCount; }
        }

        public int LayerCount
        {
            get { return layerCount; }
        }
    }
}
