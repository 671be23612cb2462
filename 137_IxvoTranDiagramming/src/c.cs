/// <summary>
/// The lookup of the hidden string table that the converters and attached properties of
/// IxvoTran.Diagramming.Controls read their strings from: the diagram core's hidden table, whose
/// resource is not here, so a lookup stops there, as the core's do.
/// </summary>
internal static class c
{
	internal static string hj(int id)
	{
		return StringDecoder.Lookup(id);
	}
}
