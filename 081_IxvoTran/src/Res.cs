/// <summary>
/// Texts of the value conversions and charts, by name: the words and format that text forms of
/// numbers, colors and streams use, and the default label of a chart series.
/// </summary>
internal static class Res
{
	public static string GetString(ResID id)
	{
		switch (id)
		{
			case ResID.Utilities_String_NaN:
				return "NaN";
			case ResID.Utilities_String_Empty:
				return "Empty";
			case ResID.Utilities_String_ByteFormat:
				return "{0:X2}";
		}
		return id.ToString();
	}

	public static string GetString(string name)
	{
		switch (name)
		{
			case "DefaultSeriesLabel":
				return "Series {0}";
		}
		return name;
	}
}
