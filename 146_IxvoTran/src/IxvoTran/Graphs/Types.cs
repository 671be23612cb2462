using System.Linq;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Returns a function of a vertex.
    /// </summary>
    public delegate int VertexIntFunction(Vertex v);

    /// <summary>
    /// Returns a marginal value or size of a particular vertex.
    /// </summary>
    /// <param name="vertex">The vertex to retrieve the margins from.</param>
    /// <returns>A value, representing a specific (horizontal or vertical) margin or both.</returns>
    public delegate Size VertexSizeFunction(Vertex vertex);
}
