/*
 * Assigns each layout node a position, or layer, inside its swimlane, given a lane map that must
 * hold every node of the graph. Distribute mirrors the graph as vertices and edges and makes it
 * acyclic, reversing the matching links. It then walks outward from nodes without in-links,
 * placing each child past its parent and past whatever its lane already holds. ApplyCustomOrder
 * instead numbers each lane's nodes by their SortOrder trait, then sweeps the lanes in ascending
 * order, shifting runs of nodes so links toward higher-numbered lanes point forward. BuildGraph
 * writes a "Tag" runtime entry on every node and link.
 */
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
    [Access(AccessType.Public)]
    static class LayerDistributor
    {
        public static Dictionary<GraphNode, int>
            Distribute(
            Graph graph,
            Dictionary<GraphNode, int> laneMap,
            out int layerCount)
        {
            Dictionary<GraphNode, int> result =
                new Dictionary<GraphNode, int>();

            Dictionary<int, int> maxPosInLane =
                new Dictionary<int, int>();

            layerCount = 0;
            // An empty graph gives an empty map and a layer count of zero.
            if (graph.Nodes.Count == 0)
                return result;

            Dictionary<Vertex, GraphNode> nodeMap =
                new Dictionary<Vertex, GraphNode>();

            Dictionary<Edge, GraphLink> linkMap =
                new Dictionary<Edge, GraphLink>();

            IxvoTran.Graphs.Graph dag = BuildGraph(graph, nodeMap, linkMap);
            
            // The links behind the edges that MakeAcyclic reports are reversed too, so the InLinks
            // and OutLinks used below follow the acyclic direction.
            List<Edge> reversed = dag.MakeAcyclic();
            foreach (Edge edge in reversed)
                linkMap[edge].Reverse();

            // Assign positions within the lanes by using
            // modified Kahn's algorithm.

            Dictionary<GraphNode, int> posMap =
                new Dictionary<GraphNode, int>();

            Queue<GraphNode> buffer = new Queue<GraphNode>();
            // Nodes without in-links are stacked within their lane in enumeration order; two such
            // nodes in lane 2 get positions 0 and 1.
            foreach (GraphNode node in graph.Nodes)
            {
                if (node.InLinks.Count == 0)
                {
                    if (!maxPosInLane.ContainsKey(laneMap[node]))
                    {
                        posMap[node] = 0;
                        maxPosInLane[laneMap[node]] = 0;
                    }
                    else
                    {
                        int p = maxPosInLane[laneMap[node]] + 1;
                        posMap[node] = p;
                        maxPosInLane[laneMap[node]] = p;
                    }

                    buffer.Enqueue(node);
                }
            }

            // While queue is not empty, visit each vertex and update
            // the position map, accounting for existing nodes in the lane.
            // Then assign element to maxPosInLane[lane]  
            // and put all children in the queue.
            while (buffer.Count > 0)
            {
                GraphNode current = buffer.Dequeue();
                foreach (GraphLink link in current.OutLinks)
                {
                    GraphNode child = link.Destination;
                    int childLane = laneMap[child];

                    if (!posMap.ContainsKey(child))
                    {
                        // A newly reached child goes after both its parent and its lane's last
                        // used position: a parent at 3 with lane maximum 5 gives 6.
                        int pos = System.Math.Max(
                            posMap[current] + 1,
                            NextPos(childLane, maxPosInLane));

                        posMap.Add(child, pos);
                        maxPosInLane[childLane] = posMap[child];
                    }
                    else
                    {
                        // An already placed child moves only when this parent requires a later
                        // position; a child at 2 under a parent at 4 becomes 5, or 8 if its lane
                        // maximum is 7.
                        int pos = System.Math.Max(
                            posMap[child],
                            posMap[current] + 1);

                        if (posMap[child] != pos)
                        {
                            pos = System.Math.Max(
                                pos,
                                NextPos(childLane, maxPosInLane));

                            posMap[child] = pos;
                            maxPosInLane[childLane] = posMap[child];
                        }
                    }

                    // A node already waiting is not queued twice, but once dequeued it can be
                    // queued again, which carries a moved node's new position on to its children.
                    if (!buffer.Contains(child))
                        buffer.Enqueue(child);
                }
            }

            // The layer count is the highest position plus one.
            foreach (GraphNode node in posMap.Keys)
                layerCount = System.Math.Max(layerCount, posMap[node] + 1);

            foreach (GraphNode node in posMap.Keys)
            {
                int pos = posMap[node];
                result.Add(node, pos);
            }

            return result;
        }

        public static Dictionary<GraphNode, int>
            ApplyCustomOrder(
            Graph graph,
            Dictionary<GraphNode, int> laneMap)
        {
            // Highest lane number seen, bounding the sweep below.
            int maxLane = -1;
            Dictionary<int, List<GraphNode>> lanes = new Dictionary<int, List<GraphNode>>();
            foreach (KeyValuePair<GraphNode, int> pair in laneMap)
            {
                GraphNode node = pair.Key;
                int lane = pair.Value;

                if (lane > maxLane)
                    maxLane = lane;

                if (!lanes.ContainsKey(lane))
                    lanes[lane] = new List<GraphNode>();

                lanes[lane].Add(node);
            }

            Dictionary<GraphNode, int> result =
                new Dictionary<GraphNode, int>();

            foreach (List<GraphNode> nodes in lanes.Values)
            {
                // Nodes without a SortOrder trait compare as int.MaxValue and go last; List.Sort
                // is unstable, so equal orders may end up in either order.
                nodes.Sort(CompareCustomOrder);
                for (int i = 0; i < nodes.Count; i++)
                    result[nodes[i]] = i;
            }

            if (graph.Nodes.Count == 0)
                return result;

            // The sweep covers only lanes 0 through maxLane and skips numbers with no nodes.
            for (int currentLane = 0; currentLane <= maxLane; ++currentLane)
            {
                if (!lanes.ContainsKey(currentLane))
                    continue;

                List<GraphNode> laneNodes = lanes[currentLane];
                foreach (var node in laneNodes)
                {
                    int nodeLayer = result[node];
                    // For each higher-numbered lane holding a child, its earliest child must come
                    // after this node; a node at 3 with that child at 2 shifts the child and the
                    // rest of its lane by 2, to 4 onward.
                    var lc = LeftmostChildrenLowerLanes(node, laneMap, result);

                    foreach (int lane in lc.Keys)
                    {
                        var child = lc[lane];
                        if (result[child] <= nodeLayer)
                            OffsetToLaneEnd(child, nodeLayer + 1, lanes[lane], result);
                    }

                    // This reads positions after the shifts above; if the earliest higher-lane
                    // child sits more than one past the node, the node and its lane successors
                    // move up to just before it, so a node at 1 with that child at 5 goes to 4.
                    var lc1 = LeftmostChildLowerLanes(node, laneMap, result);
                    if (lc1 != null)
                    {
                        if (nodeLayer < result[lc1] - 1)
                            OffsetToLaneEnd(node, result[lc1] - 1, laneNodes, result);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Next free position in a lane, or 0 when nothing has been placed there yet.
        /// </summary>
        private static int NextPos(int lane, Dictionary<int, int> maxPosInLane)
        {
            if (maxPosInLane.ContainsKey(lane))
                return maxPosInLane[lane] + 1;

            return 0;
        }

        /// <summary>
        /// The SortOrder trait value is cast to int, so it must hold a boxed int when present.
        /// </summary>
        private static int CompareCustomOrder(GraphNode node1, GraphNode node2)
        {
            int order1 = node1.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ? (int)node1.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
            int order2 = node2.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ? (int)node2.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
            return order1.CompareTo(order2);
        }

        /// <summary>
        /// Among the children in higher-numbered lanes, returns the one with the smallest position,
        /// keeping the first on ties, or null when there is none.
        /// </summary>
        private static GraphNode LeftmostChildLowerLanes(
            GraphNode node,
            Dictionary<GraphNode, int> laneMap,
            Dictionary<GraphNode, int> layers)
        {
            int lane = laneMap[node];
            GraphNode result = null;
            int minLayer = int.MaxValue;
            foreach (var child in from childLink in node.OutLinks
                                  let child = childLink.Destination
                                  where laneMap[child] > lane
                                  select child)
            {
                var layer = layers[child];
                if (layer < minLayer)
                {
                    minLayer = layer;
                    result = child;
                }
            }

            return result;
        }

        /// <summary>
        /// Like LeftmostChildLowerLanes, but keeps the earliest child separately for each
        /// higher-numbered lane, keyed by lane.
        /// </summary>
        private static Dictionary<int, GraphNode>
            LeftmostChildrenLowerLanes(
            GraphNode node,
            Dictionary<GraphNode, int> laneMap,
            Dictionary<GraphNode, int> layers)
        {
            int lane = laneMap[node];
            Dictionary<int, GraphNode> result =
                new Dictionary<int, GraphNode>();

            foreach (var pair in from childLink in node.OutLinks
                                 let child = childLink.Destination
                                 let childLane = laneMap[child]
                                 where childLane > lane
                                 select
                                 new
                                     {
                                         child,
                                         childLane
                                     })
            {
                var child = pair.child;
                var childLane = pair.childLane;

                if (result.ContainsKey(childLane))
                {
                    var layer = layers[child];
                    if (layer < layers[result[childLane]])
                        result[childLane] = child;
                }
                else
                {
                    result[childLane] = child;
                }
            }

            return result;
        }

        /// <summary>
        /// Moves the node and every node after it in the lane list by the same amount, so the node
        /// lands on startPos and the gaps after it are kept.
        /// </summary>
        private static void OffsetToLaneEnd(
            GraphNode rangeStart,
            int startPos,
            List<GraphNode> lane,
            Dictionary<GraphNode, int> layers)
        {
            int currLayer = layers[rangeStart];
            int offset = startPos - currLayer;

            int firstIndex = lane.IndexOf(rangeStart);
            for (int i = firstIndex; i < lane.Count; ++i)
            {
                GraphNode node = lane[i];
                layers[node] += offset;
            }
        }

        /// <summary>
        /// Builds a vertex per node and an edge per link, filling nodeMap and linkMap so results on
        /// the built graph can be traced back to layout nodes and links.
        /// </summary>
        private static IxvoTran.Graphs.Graph BuildGraph(
            Graph graph,
            Dictionary<Vertex, GraphNode> nodeMap,
            Dictionary<Edge, GraphLink> linkMap)
        {
            Graphs.Graph result = new IxvoTran.Graphs.Graph();
            foreach (GraphNode node in graph.Nodes)
            {
                Vertex v = new Vertex();
                result.Vertices.Add(v);
                nodeMap[v] = node;

                // The vertex is kept in the node's runtime data so the link loop can find each
                // link's end vertices; any earlier "Tag" value is replaced.
                node.Node.RuntimeData["Tag"] = v;
            }

            foreach (GraphLink link in graph.Links)
            {
                Edge e = result.AddEdge(
                    link.Origin.Node.RuntimeData["Tag"] as Vertex,
                    link.Destination.Node.RuntimeData["Tag"] as Vertex);

                linkMap[e] = link;
                link.Link.RuntimeData["Tag"] = e;
                // The link weight is carried onto the edge as a float.
                e.Weight = (float)link.Link.Weight;
            }

            return result;
        }
    }
}
