/// <summary>
/// The hidden string table of the graph code, looked up by number. The table itself is not part of
/// the build, so nothing is decoded: a lookup hands back the number as text.
/// </summary>
internal static class LocalizedStrings
{
    public static string GetString(int id)
    {
        return id.ToString();
    }
}
