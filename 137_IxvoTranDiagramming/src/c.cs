/// <summary>
/// The lookup of the hidden string table that the converters and attached properties of
/// IxvoTran.Diagramming.Controls read their strings from. The table is not here (hidden strings):
/// the lookup hands back the id it is given.
/// </summary>
internal static class c
{
	internal static string hj(int id)
	{
		return id.ToString();
	}
}
