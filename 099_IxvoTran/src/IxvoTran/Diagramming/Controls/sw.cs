// The hidden string table that NodeListView names its platforms and binding paths through (sw.jou,
// by number); it stands in no part. Its lookups go to the assembly's hidden table (StringDecoder),
// whose resource is absent, so they fail there as the other lookups of the core do. Decodes nothing.
internal static class sw
{
	internal static string jou(int id)
	{
		return StringDecoder.Lookup(id);
	}
}
