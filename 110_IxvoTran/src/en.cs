/// <summary>
/// The string hash that IxvoTran.Scheduling.Resources switches on before it compares a resource
/// name (32-bit FNV-1a over the UTF-16 code units, the hash a C# string switch uses).
/// </summary>
internal static class en
{
    public static uint cyh(string s)
    {
        uint hash = 2166136261u;
        if (s != null)
        {
            for (int i = 0; i < s.Length; i++)
                hash = (s[i] ^ hash) * 16777619u;
        }
        return hash;
    }
}
