/*
 * Computes the 32-bit FNV-1a hash over a string's UTF-16 chars, returning 0 for null.
 */
namespace IxvoTran.Spreadsheet.WinForms
{
	internal sealed class StringHash
	{
		internal static uint ComputeStringHash(string s)
		{
			uint hash = 0U;
			if (s != null)
			{
				hash = 2166136261U;
				for (int i = 0; i < s.Length; i++)
				{
					hash = ((uint)s[i] ^ hash) * 16777619U;
				}
			}
			return hash;
		}
	}
}
