// Written for the build: the table of hidden strings this assembly reads by number stands
// nowhere, and it is not made. Get decodes nothing and hands back the number it is given as text.
using System.Globalization;

/// <summary>
/// Looks up the assembly's strings by number; the hidden table is absent, so the number comes back.
/// </summary>
internal sealed class StringTable
{
	public static string Get(int index)
	{
		return index.ToString(CultureInfo.InvariantCulture);
	}
}
