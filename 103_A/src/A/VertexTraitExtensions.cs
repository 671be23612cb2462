/*
 * Stores a vertex's mark as the mere presence of one trait key, and tests whether an edge starts
 * at a cell reference that is not a single point.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    internal static class VertexTraitExtensions
    {
        public static bool IsMarked(this Vertex vertex)
        {
            return vertex.Traits.ContainsKey(VertexTraitKey.V);
        }

        public static void SetMarked(this Vertex vertex, bool marked)
        {
            // Unmarking removes the key instead of storing false, because IsMarked checks only
            // whether the key exists.
            if (marked) vertex.Traits[VertexTraitKey.V] = true;
            else vertex.Traits.Remove(VertexTraitKey.V);
        }

        public static bool IsFromRange(this Edge edge)
        {
            return !((CellRef)edge.Origin.Data).IsPoint;
        }
    }
}
