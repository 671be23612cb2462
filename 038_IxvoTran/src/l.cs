namespace IxvoTran
{
	/// <summary>
	/// The text lookup that <see cref="Resources"/> reads its messages through. Its table is not
	/// part of the sources, so the lookup decodes nothing: it hands back the key it is given.
	/// </summary>
	internal static class l
	{
		internal static string fs(string key)
		{
			return key;
		}
	}
}
