namespace A
{
	/// <summary>
	/// The DXF writer's hidden string table, looked up by number (its template's resource name,
	/// section paths, layer names and DXF syntax). Its resource isn't in the project (hidden
	/// strings: A/JJQ loads it from an encrypted embedded assembly), so this decodes nothing: it
	/// hands back the number it is given, as text.
	/// </summary>
	internal static class ZOA
	{
		public static string U(int id)
		{
			return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
