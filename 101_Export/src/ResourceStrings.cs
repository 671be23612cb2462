/// <summary>
/// The lookup of the assembly's numbered string table (058/src/Strings.cs) under the class and
/// member names the DXF exporter (DxfExporter, DiagramExporter) calls it by. The table is hidden
/// (see DEVELOPING.md, hidden strings): nothing is decoded here.
/// </summary>
internal static class ResourceStrings
{
    internal static string es(int id)
    {
        return Strings.Lookup(id);
    }
}
