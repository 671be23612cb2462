/*
 * Groups a list of vertices with a direction flag, a PQ tree over edges and a list of facing
 * edges. All fields are public, and the parameterless constructor leaves them null or false.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace A
{
    class VertexGroup
    {
        public VertexGroup() { }
        /// <summary>
        /// The list is stored as given, not copied.
        /// </summary>
        public VertexGroup(List<Vertex> vertices, bool atXSourceDirection)
        {
            this.vertices = vertices;
            this.atXSourceDirection = atXSourceDirection;
        }

        public List<Vertex> vertices;
        public bool atXSourceDirection;
        public IxvoTran.Graphs.PQTree<Edge> mergeTree;

        public List<Edge> facingEdges;
    }
}
