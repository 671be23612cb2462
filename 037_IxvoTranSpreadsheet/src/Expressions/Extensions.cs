/*
 * Helpers for the calculation graph: a reflexive trait that is present only when true and marks a
 * cell reading itself, and a test for edges whose origin is a range vertex.
 */
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace IxvoTran.Spreadsheet.Expressions
{
    static class Extensions
    {
        public static bool GetReflexive(this Vertex vertex)
        {
            return vertex.Traits.ContainsKey(CalcTraits.Reflexive);
        }

        public static void SetReflexive(this Vertex vertex, bool value)
        {
            if (value)
                vertex.Traits[CalcTraits.Reflexive] = true;
            else
                vertex.Traits.Remove(CalcTraits.Reflexive);
        }

        public static bool IsWeakRef(this Edge edge)
        {
            return !((CellRef)edge.Origin.Data).IsPoint;
        }
    }
}
