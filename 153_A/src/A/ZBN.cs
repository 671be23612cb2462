/*
 * Computes a 32-bit FNV-1a hash over each UTF-16 char of a string, and null yields 0.
 */
using System.Windows;

namespace A
{
	internal sealed class ZBN
	{
		internal static uint U(string text)
		{
			uint result = 0u;
			if (text != null)
			{
				result = 2166136261u;
				for (int i = 0; i < text.Length; i++)
				{
					result = (uint)((text[i] ^ result) * 16777619);
				}
			}
			return result;
		}
	}
}
