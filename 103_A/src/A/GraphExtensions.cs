/*
 * Adds helpers to graph vertices and edges: a self-reference flag kept as the presence of the
 * TLY.K trait, cleared by removing the key, and a test for edges leaving a range vertex.
 */
namespace A
{
    using IxvoTran.Graphs;
    using IxvoTran.Spreadsheet.Wpf;

    internal static class GraphExtensions
    {
        public static bool IsSelfReferencing(this Vertex vertex)
        {
            return vertex.Traits.ContainsKey(TLY.K);
        }

        public static void SetSelfReferencing(this Vertex vertex, bool value)
        {
            if (value)
                vertex.Traits[TLY.K] = true;
            else
                vertex.Traits.Remove(TLY.K);
        }

        public static bool IsFromArea(this Edge edge)
        {
            return !((CellRef)edge.Origin.Data).IsPoint;
        }
    }
}
