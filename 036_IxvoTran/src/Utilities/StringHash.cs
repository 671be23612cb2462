/*
 * Computes a 32-bit FNV-1a hash over a string's UTF-16 code units.
 */
namespace Utilities
{
	internal sealed class StringHash
	{
		internal static uint Compute(string text)
		{
			uint hash = default(uint);
			// Null input returns zero.
			if (text != null)
			{
				hash = 2166136261u;
				int index = 0;
				while (index < text.Length)
				{
					hash = ((uint)text[index] ^ hash) * 16777619u;
					index += 1;
				}
			}
			return hash;
		}
	}
}
