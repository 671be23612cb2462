namespace IxvoTran.Diagramming.WinForms
{
	/// <summary>
	/// The names ZoomControl draws its parts by (its shadow outlines are picked by name). An
	/// ordinary lookup by name whose table isn't in the part: each name stands for itself.
	/// </summary>
	internal static class A
	{
		public static string Get(string name)
		{
			return name;
		}
	}
}
