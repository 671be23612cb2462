/*
 * Three shared static string-to-integer tables, null until some code assigns them.
 */
using System.Collections.Generic;

namespace IxvoTran.Vsx
{
    internal class LookupTables
    {
        internal static Dictionary<string, int> Primary;

        internal static Dictionary<string, int> Secondary;

        internal static Dictionary<string, int> Tertiary;
    }
}
