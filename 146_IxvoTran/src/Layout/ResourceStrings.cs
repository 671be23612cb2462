namespace Layout
{
    /// <summary>
    /// The layout code's hidden string table, looked up by number. The table itself is not part
    /// of the build, so nothing is decoded: a lookup hands back the number as text.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string ReadString(int id)
        {
            return id.ToString();
        }
    }
}
