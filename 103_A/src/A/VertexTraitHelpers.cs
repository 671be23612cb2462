using IxvoTran.Graphs;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    /// <summary>
    /// Extension helpers for the vertex traits and edges used by the dependency graph.
    /// </summary>
    internal static class VertexTraitHelpers
    {
        /// <summary>
        /// Tells if a vertex represents an array cell
        /// whose value gets dropped.
        /// </summary>
        public static bool J(this Vertex vertex)
        {
            // A trait key is present only while the flag is set; clearing it removes the key.
            return vertex.Traits.ContainsKey(SGR.J);
        }

        /// <summary>
        /// Marks a vertex to represent an array cell
        /// whose value gets dropped.
        /// </summary>
        public static void U(this Vertex vertex, bool value)
        {
            if (value)
                vertex.Traits[SGR.J] = true;
            else
                vertex.Traits.Remove(SGR.J);
        }

        // Tells if an edge starts at a range vertex.
        public static bool K(this Edge edge)
        {
            // Range vertices hold multi-cell references, so a non-point origin means the edge
            // comes from a range.
            return !((CellRef)edge.Origin.Data).IsPoint;
        }
    }
}
