/// <summary>
/// The lookup of the assembly's numbered string table (088/src/ResourceStrings.cs) under the
/// name Visio2013Importer calls it by. The table is hidden (see DEVELOPING.md, hidden strings):
/// nothing is decoded here.
/// </summary>
internal sealed partial class ResourceStrings
{
	public static string hg(int id) => GetString(id);
}
