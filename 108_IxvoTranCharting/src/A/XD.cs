namespace A
{
	/// <summary>
	/// Hidden string table read by number. The table is not rebuilt and nothing is decoded: each
	/// lookup gives back the number it is asked for, as text.
	/// </summary>
	internal static class XD
	{
		public static string B(int id)
		{
			return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
