/*
 * Computes the 32-bit FNV-1a hash of a string's UTF-16 chars.
 */
using IxvoTran.Scripting;
using System.Windows;
using System.Windows.Controls;

namespace A
{
	internal sealed class StringHash
	{
		internal static uint Compute(string value)
		{
			uint result = 0;
			// A null string hashes to 0.
			if (value != null)
			{
				result = 2166136261u;
				for (int i = 0; i < value.Length; i++)
				{
					// FNV-1a XORs each char in before multiplying by the prime.
					result = ((uint)value[i] ^ result) * 16777619u;
				}
			}
			return result;
		}
	}
}
