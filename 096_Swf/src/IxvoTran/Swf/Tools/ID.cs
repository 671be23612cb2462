namespace IxvoTran.Swf.Tools;

/// <summary>
///    Hands out the character ids of the tagged objects.
/// </summary>
internal static class ID
{
	private static ushort last;

	/// <summary>
	///    Gets the next id; the first one is 1.
	/// </summary>
	public static ushort Next
	{
		get
		{
			return ++last;
		}
	}
}
