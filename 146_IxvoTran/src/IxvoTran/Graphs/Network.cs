using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Represents a network - a special kind of directed graph.
    /// </summary>
    public class Network : Graph
    {
        /// <summary>
        /// Constructs a new default Network instance.
        /// </summary>
        public Network()
        {

        }

        /// <summary>
        /// Constructs a copy of the specified network.
        /// </summary>
        public Network(Network network)
            : base(network, true)
        {
        }

        /// <summary>
        /// Computes the maximum flow between two given vertices.
        /// </summary>
        public void MaxFlow(Vertex s, Vertex t)
        {
            // Flow starts from zero each time, so any flow already set on the edges is discarded.
            foreach (Edge e in edges)
            {
                e.Flow = 0;
            }

            Dictionary<Vertex, Vertex> PI = new Dictionary<Vertex, Vertex>();
            Set<Vertex> Q = new Set<Vertex>();
            Q.Add(t);

            // Q holds t at first only to enter the loop; each round rebuilds the residual network
            // from the current flows.
            while (Q.Contains(t))
            {
                Network residualNetwork = CreateResidualNetwork();
                Q.Clear();

                foreach (Vertex v in Vertices)
                {
                    PI[v] = null;
                }

                Q.Add(s);
                Queue<Vertex> L = new Queue<Vertex>();
                L.Enqueue(s);

                // Breadth-first search stops as soon as t is labelled, so the path found has the
                // fewest edges in the residual network.
                while (L.Count > 0 && !Q.Contains(t))
                {
                    Vertex u = L.Dequeue();
                    Vertex u2 = residualNetwork.vertexOrigToCopyMap[u];

                    foreach (Edge e in u2.OutEdges)
                    {
                        Vertex v2 = e.Destination;
                        Vertex v = residualNetwork.vertexCopyToOrigMap[v2];

                        if (!Q.Contains(v))
                        {
                            PI[v] = u;
                            Q.Add(v);
                            L.Enqueue(v);
                        }
                    }
                }

                if (Q.Contains(t))
                {

                    List<Edge> path = new List<Edge>();
                    Vertex y = t;

                    // Walks the predecessor labels back from t to s; s itself is never given a
                    // predecessor here.
                    do
                    {
                        Vertex node1 = residualNetwork.vertexOrigToCopyMap[PI[y]];
                        Vertex node2 = residualNetwork.vertexOrigToCopyMap[y];
                        path.Add(node1.EdgeTo(node2));
                        y = PI[y];
                    } while (y != s);

                    path.Reverse();
                    // The bottleneck is the smallest residual capacity on the path; e.g.
                    // capacities 5, 2 and 7 push 2 units.
                    int minFlow = Int32.MaxValue;
                    foreach (Edge e in path)
                    {
                        minFlow = Math.Min(minFlow, e.Capacity);
                    }

                    foreach (Edge e in path)
                    {
                        if (!e.isReverse)
                        {
                            Edge origin = residualNetwork.edgeCopyToOrigMap[e];
                            origin.Flow += minFlow;
                        }
                        else
                        {                           
                            Vertex v1 = residualNetwork.vertexCopyToOrigMap[e.Origin];
                            Vertex v2 = residualNetwork.vertexCopyToOrigMap[e.Destination];
                            Edge origin = v2.EdgeTo(v1);
                            origin.Flow -= minFlow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines if the network has a feasible solution.
        /// </summary>
        public bool FeasibleSolution()
        {
            // The temporary source feeds each supply vertex and the temporary sink drains each
            // demand vertex, each up to its balance.
            Vertex s = AddVertex();
            Vertex t = AddVertex();

            // Copy taken before adding edges; the copy includes s and t, whose zero balance adds
            // no edges.
            List<Vertex> tempVertices = new List<Vertex>(vertices);

            foreach (Vertex v in tempVertices)
            {
                if (v.Balance > 0)
                {
                    AddEdge(s, v).Capacity = v.Balance;
                }

                if (v.Balance < 0)
                {
                    AddEdge(v, t).Capacity = -v.Balance;
                }
            }

            // A solution exists only if every edge out of s and into t is saturated, meaning all
            // supplies and demands are met.
            MaxFlow(s, t);

            bool saturated = true;

            foreach (Edge e in s.OutEdges)
            {
                if (e.Capacity != e.Flow)
                {
                    saturated = false;
                }
            }

            foreach(Edge e in t.InEdges)
            {
                if (e.Capacity != e.Flow)
                {
                    saturated = false;
                }
            }

            // Removing s and t again keeps the network's shape, while the flows found stay on the
            // original edges.
            RemoveVertex(s);
            RemoveVertex(t);

            return saturated;
        }

        /// <summary>
        /// Determines if the network has minimum cost flow for particular source (s) and target (t)
        /// </summary>
        /// <param name="s">Source node</param>
        /// <param name="t">Target node</param>
        /// <returns>Boolean value represesnting whether the network has a minimum cost flow from source to target</returns>
        public bool MinCostFlow(Vertex s, Vertex t)
        {
            // MinCostFlow starts from the feasible flow that FeasibleSolution leaves on the edges.
            if(!FeasibleSolution())
                return false;

            while(true)
            {
                Network residual = CreateResidualNetwork();

                Vertex s1 = residual.vertexOrigToCopyMap[s];
                Vertex t1 = residual.vertexOrigToCopyMap[t];
                residual.PotentialEdgeLabelling(s1);
                List<Edge> p = residual.MinCostPathOrNegativeCycle(s1, t1);
                
                // A plain s-to-t path means no negative cycle remains, so the flow is at minimum
                // cost; otherwise p is a cycle to cancel.
                if (p[0].Origin == s1 && p[p.Count - 1].Destination == t1)
                    break;
                
                List<Edge> edges = p;
                int flowAlongPath = Int32.MaxValue;

                foreach (Edge e in edges)
                {
                    flowAlongPath = Math.Min(flowAlongPath, e.Capacity);
                }

                foreach (Edge e in edges)
                {
                    if (!e.isReverse)
                    {
                        Edge origin = residual.edgeCopyToOrigMap[e];
                        origin.Flow += flowAlongPath;
                    }
                    else
                    {
                        Vertex v1 = residual.vertexCopyToOrigMap[e.Origin];
                        Vertex v2 = residual.vertexCopyToOrigMap[e.Destination];
                        Edge origin = v2.EdgeTo(v1);
                        origin.Flow -= flowAlongPath;
                    }
                }
            }
 
            return true;    
        }

        /// <summary>
        /// Creates the residual network of the current network instance.
        /// </summary>
        public Network CreateResidualNetwork()
        {
            Network residualNetwork = new Network(this);
            residualNetwork.CreateReverseMaps();

            foreach (Edge e in Edges)
            {
                Edge e2 = residualNetwork.edgeOrigToCopyMap[e];
                // Residual capacity is what is left of the edge; an edge already full is dropped.
                e2.Capacity = e.Capacity - e.Flow;

                if (e2.Capacity <= 0)
                {
                    residualNetwork.RemoveEdge(e2);
                }

                // The back edge carries the current flow at negated cost, so sending along it
                // undoes flow and refunds its cost.
                Edge back = e2.CreateReverseEdge();
                back.Cost = -e.Cost;
                back.Capacity = e.Flow;

                if (back.Capacity > 0)
                {
                    residualNetwork.AddEdge(back);
                }
            }

            return residualNetwork;
        }

        private void PotentialEdgeLabelling(Vertex s)
        {
            // Find Max Cost hypothetical edge, so we are sure that there isnt any cycle with cost less than MaxCost
            int MaxCost = int.MinValue;
            foreach (Edge e in edges)
            {
                MaxCost = Math.Max(MaxCost, Math.Abs(e.Cost));
            }

            // The fake-edge cost is scaled by edge and vertex counts so that no real path or cycle
            // can cost as much; e.g. max cost 3, 4 edges, 2 vertices gives 3*16=48. Large inputs
            // are capped at int.MaxValue.
            MaxCost = (int)Math.Min((long)MaxCost * 2 * (edges.Count + (long)vertices.Count * 2), int.MaxValue);                


            // Add fake edges to the graph for the source node, with Cost = MaxCost
            foreach (Vertex v in vertices)
            {
                // Fake edges in both directions link s to every other vertex, so every vertex can
                // be reached from s.
                if (v != s)
                {
                    Edge s_to_u = AddVertexWithReverse(s, v, MaxCost);
                    Edge u_to_s = AddVertexWithReverse(v, s, MaxCost);
                }
            }

        }

        private Edge AddVertexWithReverse(Vertex u, Vertex v, int MaxCost)
        {
            Edge temp = AddEdge(u, v);
            temp.isFlagged = true; //fake edge 
            // Fake edges get the largest capacity so they never limit the bottleneck on a path.
            temp.Capacity = Int32.MaxValue; //there isnt any reason to be less than Int32.MaxValue because we only have fake edges leaving the source node
            temp.Cost = MaxCost;

            return temp;
        }

        private void SetLowerFlowBounds()
        {
            foreach (Edge e in Edges)
            {
                // Shifting by the lower bound turns bounds [l, c] into [0, c-l];
                // RemoveLowerFlowBounds adds it back.
                e.Flow -= e.LowerFlowBound;     //Instead of keeping the modification and the normal flow per edge
                e.Capacity -= e.LowerFlowBound; //Do without keeping the normal flow per edge
            }
        }

        private void RemoveLowerFlowBounds()
        {
            foreach (Edge e in Edges)
            {
                e.Flow += e.LowerFlowBound;
                e.Capacity += e.LowerFlowBound;
            }
        }

        private List<Edge> ReverseNegativeCostEdges()
        {
            List<Edge> reversedEdges = new List<Edge>();
            foreach (Edge e in Edges)
            {
                if (e.Cost < 0)
                {
                    // Reversing an edge and negating its cost gives a non-negative cost; the
                    // returned list lets the overload undo exactly these edges.
                    e.Reverse();
                    reversedEdges.Add(e);
                    e.Cost = -e.Cost;
                }
            }
            return reversedEdges;
        }
        private void ReverseNegativeCostEdges(List<Edge> reversedEdges)
        {
            foreach (Edge e in reversedEdges)
            {
                e.Reverse();
                e.Cost = -e.Cost;
            }
        }
    }
}
