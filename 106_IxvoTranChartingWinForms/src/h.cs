/// <summary>
/// Hidden string table of the WinForms charts, read by number (watermark, licence ids, document
/// name). The table is not rebuilt and nothing is decoded: each lookup gives back the number it is
/// asked for, as text.
/// </summary>
internal static class h
{
    internal static string el(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
