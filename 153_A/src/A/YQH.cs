/*
 * Computes the 32-bit FNV-1a hash of a string's UTF-16 chars, returning zero for null.
 */
namespace A
{
	internal sealed class YQH
	{
		internal static uint V(string text)
		{
			uint hash = 0u;
			if (text != null)
			{
				hash = 2166136261u;
				int i = 0;
				while (i < text.Length)
				{
					hash = ((uint)text[i] ^ hash) * 16777619u;
					i++;
				}
			}
			return hash;
		}
	}
}
