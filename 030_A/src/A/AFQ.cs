namespace A {
    using System.Globalization;

    /// <summary>
    /// Hidden string table looked up by number (A.ScriptFunctions). The table is not part of the
    /// sources and is not made: a lookup decodes nothing and hands back the number as text.
    /// </summary>
    internal static class AFQ
    {
        internal static string K(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
