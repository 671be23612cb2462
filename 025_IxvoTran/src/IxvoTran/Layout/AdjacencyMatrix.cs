/*
 * Builds two node-by-node boolean matrices indexed by GraphNode.Index. NodesConnected ignores link
 * direction, while Edge records only origin to destination.
 */
namespace IxvoTran.Layout
{
    internal class AdjacencyMatrix
    {
        internal bool[,] NodesConnected;
        internal bool[,] Edge;

        public AdjacencyMatrix(Graph graph)
        {
            NodesConnected = new bool[graph.Nodes.Count, graph.Nodes.Count];
            Edge = new bool[graph.Nodes.Count, graph.Nodes.Count];

            foreach (GraphLink link in graph.Links)
            {
                int origin = link.Origin.Index;
                int destination = link.Destination.Index;

                // Setting both orders makes lookups symmetric: a link from 2 to 5 sets [2,5] and
                // [5,2].
                NodesConnected[destination, origin] = true;
                NodesConnected[origin, destination] = true;
                Edge[origin, destination] = true;
            }
        }
    }
}
