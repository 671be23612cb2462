/// <summary>
/// The hidden-string lookup that InvariantValues.FormatColor reads its prefix and number format
/// through. The table it reads is not part of this source, so it decodes nothing: it hands back
/// the number it is given.
/// </summary>
internal static class eq
{
    public static string gc(int id)
    {
        return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
