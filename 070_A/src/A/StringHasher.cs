/*
 * Hashes a string to 32 bits using FNV-1a over its UTF-16 characters.
 */
namespace A
{
	internal sealed class StringHasher
	{
		internal static uint ComputeHash(string text)
		{
			// Null gives 0; an empty string gives the starting value instead.
			uint hash = 0u;
			if (text != null)
			{
				hash = 2166136261u;
				for (int i = 0; i < text.Length; i++)
				{
					char c = text[i];
					hash = ((uint)c ^ hash) * 16777619u;
				}
			}
			return hash;
		}
	}
}
