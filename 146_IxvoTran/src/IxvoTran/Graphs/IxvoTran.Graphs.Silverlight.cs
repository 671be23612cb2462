using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	public partial class Graph
	{
		public delegate void ComponentBlocksHandler(List<Graph> blocks, List<Vertex> cuts);

		private partial class CandidateState : ICloneable, IComparable<CandidateState>
		{
			/// <summary>
			/// The order is weight first, then vertex index, then edge mark. Candidates compare
			/// equal only when all three match.
			/// </summary>
			public int CompareTo(CandidateState other)
			{
				int result = CandidateWeight.CompareTo(other.CandidateWeight);
				if (0 == result)
					result = CandidateVertex.index.CompareTo(other.CandidateVertex.index);
				if (0 == result)
					result = CandidateEdge.mark.CompareTo(other.CandidateEdge.mark);

				return result;
			}
		}

		private class BranchWeightComparer : IComparer<Vertex>
		{
			public BranchWeightComparer(Dictionary<Vertex, float> distances)
			{
				this.distances = distances;
			}

			public int Compare(Vertex v1, Vertex v2)
			{
				// Both vertices must have an entry in distances. The indexer throws
				// KeyNotFoundException for a missing vertex.
				float dist1 = distances[v1];
				float dist2 = distances[v2];
				return dist1.CompareTo(dist2);
			}

			private Dictionary<Vertex, float> distances;
		}

		private enum Mode
		{
			Standard = 0,
			Alternate = 1,
			Extended = 2
		}

        /// <summary>
        /// Implements a bimodal split of a graph.
        /// </summary>
        /// <remarks>Use a BimodalSplit object to cancel bimodal
        /// splits.</remarks>
        public class BimodalSplit
        {
            /// <summary>
            /// splitMap maps each edge added by the split to the vertex that gets back its merged
            /// edges.
            /// </summary>
            internal BimodalSplit(Graph graph)
            {
                this.graph = graph;
                splitMap = new Dictionary<Edge, Vertex>();
            }

            /// <summary>
            /// Each split edge is handled on its own. Its endpoints are merged into one vertex
            /// again and the two split copies are dropped, so the same map must not be undone
            /// twice.
            /// </summary>
            public void Undo()
            {
                foreach (KeyValuePair<Edge, Vertex> assoc in splitMap)
                {
                    Edge edge = assoc.Key;
                    Vertex origOrigin = edge.Origin;
                    Vertex origDestination = edge.Destination;
                    Vertex newOrigin = assoc.Value;

                    // restore original vertex
                    graph.Vertices.Add(newOrigin);

                    // move back destinations of edges that
                    // were merged together
                    List<Edge> inedges = new List<Edge>(origOrigin.InEdges);
                    // The in-edges and out-edges are copied into lists first. Changing an edge's
                    // endpoint alters the vertex's edge collections during the loop.
                    foreach (Edge inedge in inedges)
                        inedge.ChangeDestination(newOrigin);

                    // move back origins of edges that
                    // were merged together
                    List<Edge> outedges = new List<Edge>(origDestination.OutEdges);
                    foreach (Edge outedge in outedges)
                        outedge.ChangeOrigin(newOrigin);

                    // remove the edge that was added to merge
                    // the vertices back
                    graph.RemoveEdge(edge);

                    // remove excess copies of split vertices
                    graph.RemoveVertex(origOrigin);
                    graph.RemoveVertex(origDestination);
                }
            }

            /// <summary>
            /// The same merge is done on a copy. Each key and value of splitMap is turned into its
            /// copy through the copy's orig-to-copy maps, so copy must come from this graph and
            /// already hold every mapped edge and vertex.
            /// </summary>
            public void UndoOnCopy(Graph copy)
            {
                foreach (KeyValuePair<Edge, Vertex> assoc in splitMap)
                {
                    Edge edge = copy.edgeOrigToCopyMap[assoc.Key];
                    Vertex origOrigin = edge.Origin;
                    Vertex origDestination = edge.Destination;
                    Vertex newOrigin = copy.vertexOrigToCopyMap[assoc.Value];

                    // move back destinations of edges that
                    // were merged together
                    List<Edge> inedges = new List<Edge>(origOrigin.InEdges);
                    foreach (Edge inedge in inedges)
                        inedge.ChangeDestination(newOrigin);

                    // move back origins of edges that
                    // were merged together
                    List<Edge> outedges = new List<Edge>(origDestination.OutEdges);
                    foreach (Edge outedge in outedges)
                        outedge.ChangeOrigin(newOrigin);

                    // remove the edge that was added to merge
                    // the vertices back
                    copy.RemoveEdge(edge);

					// remove excess copies of split vertices
					copy.RemoveVertex(origOrigin);
					copy.RemoveVertex(origDestination);

					// Item indices are reassigned after every merge, because removing vertices and
					// an edge leaves gaps in the copy.
					copy.SetItemIndices();
				}
            }

            internal Dictionary<Edge, Vertex> splitMap;
            internal Graph graph;
        }
	}
}
