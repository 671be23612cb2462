namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// The assembly's table of hidden strings, looked up by number. Its resource isn't in the
    /// project (hidden strings), so this decodes nothing: it hands back the number it is given, as
    /// text. The dependency properties registered under these names are therefore known to WPF by
    /// those numbers.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
