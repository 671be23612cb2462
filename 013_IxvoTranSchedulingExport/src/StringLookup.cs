/// <summary>
/// The table of hidden strings that ExcelGraphics (built here from 052) looks up by number. 052's
/// own table reader stands among its reporting classes (Reporting/Cache/Loader.cs) and reads a
/// resource that isn't in the project (hidden strings), so this decodes nothing: it hands back
/// the number it is given, as text.
/// </summary>
internal sealed class StringLookup
{
    public static string GetString(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
