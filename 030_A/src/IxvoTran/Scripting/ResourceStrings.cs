using System.Globalization;

namespace IxvoTran.Scripting
{
    /// <summary>
    /// The hidden string table of this assembly, looked up by number. The table is not part of
    /// the sources and is not made: each lookup decodes nothing and hands back the number as text.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string GetString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        internal static string nt(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
