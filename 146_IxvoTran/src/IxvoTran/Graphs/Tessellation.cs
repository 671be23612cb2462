using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Contains methods for quick conversion of an st-graph into an st-tessellation.
    /// </summary>
    public class Tessellation : Representation
    {
        private Dictionary<object, Tile> tiles;

        /// <summary>
        /// Creates a new tessellation out of the specified st-graph.
        /// </summary>
        /// <param name="stGraph">The st-graph from which to create the tessellation.</param>
        /// <param name="weighted">Indicates if the graph is weighted.</param>
        public Tessellation(Graph stGraph, bool weighted)
            : base(stGraph, weighted, true)
        {
            tiles = new Dictionary<object, Tile>();

            // Vertex tiles have zero height: top and bottom both take the vertex's Y, spanning
            // horizontally between its left and right faces.
            foreach (Vertex v in stGraph.Vertices)
            {
                Tile tile = new Tile();
                tile.left = this.X[d.faceToVertex[LeftFace(v)].index];
                tile.right = this.X[d.faceToVertex[RightFace(v)].index];

                tile.top = this.Y[v.index];
                tile.bottom = this.Y[v.index];

                tiles[v] = tile;
            }

            // Edge tiles run from the origin's Y to the destination's Y, bounded by the X of the
            // faces on each side.
            foreach (Edge e in stGraph.Edges)
            {
                Tile tile = new Tile();
                tile.left = this.X[d.faceToVertex[LeftFace(e)].index];
                tile.right = this.X[d.faceToVertex[RightFace(e)].index];

                tile.top = this.Y[Orig(e).index];
                tile.bottom = this.Y[Dest(e).index];

                tiles[e] = tile;
            }

            // Face tiles have zero width: they sit at the X given to the face's dual vertex.
            foreach (Face f in d.faces)
            {
                Tile tile = new Tile();
                tile.left = this.X[d.faceToVertex[f].index];
                tile.right = this.X[d.faceToVertex[f].index];

                tile.top = this.Y[Orig(f).index];
                tile.bottom = this.Y[Dest(f).index];

                // Vertices, edges and faces share one dictionary keyed by object, so each element
                // looks up its tile the same way.
                tiles[f] = tile;
            }
        }
    }

    /// <summary>
    /// Represents a tile in a tessellation.
    /// </summary>
    public class Tile
    {
        /// <summary>
        /// The left border's coordinate.
        /// </summary>
        public float left;

        /// <summary>
        /// The right border's coordinate.
        /// </summary>
        public float right;

        /// <summary>
        /// The top border's coordinate.
        /// </summary>
        public float top;

        /// <summary>
        /// The bottom border's coordinate.
        /// </summary>
        public float bottom;

        /// <summary>
        /// Returns a string representation of the tile instance.
        /// </summary>
        public override string ToString()
        {
            return left.ToString()+";"+top.ToString()+";"+right.ToString()+";"+bottom.ToString();
        }
    }
}
