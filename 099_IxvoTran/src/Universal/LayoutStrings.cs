#if UWP
namespace IxvoTran.Layout
{
	// The UWP layout engine reads its data keys through Strings.Get(number), a lookup of the hidden
	// string table that stands nowhere in this form: it is this core's StringDecoder lookup (no table
	// is made; with it absent the lookup fails where the core's own lookups fail).
	internal static class Strings
	{
		public static string Get(int id)
		{
			return global::StringDecoder.Lookup(id);
		}
	}
}
#endif
