/// <summary>
/// Supplies content strings for package parts, each property resolving through
/// StringResources.Lookup on every access; Drawing passes Png when creating image parts, and
/// Document passes CoreProperties for the properties part.
/// </summary>
internal static class PartNames
{
    public static string Rels => StringResources.Lookup(19894);
    public static string Xml => StringResources.Lookup(20225);
    public static string Png => StringResources.Lookup(20072);
    public static string Styles => StringResources.Lookup(20051);
    public static string Workbook => StringResources.Lookup(19978);
    public static string Worksheet => StringResources.Lookup(18881);
    public static string SharedStrings => StringResources.Lookup(18807);
    public static string CoreProperties => StringResources.Lookup(18729);
    public static string ExtendedProperties => StringResources.Lookup(18668);
    public static string Drawing => StringResources.Lookup(18581);
}
