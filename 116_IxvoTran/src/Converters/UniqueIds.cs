/*
 * Builds identifier strings by appending a newly generated GUID to an optional prefix.
 */
namespace Converters
{
	using System;

	internal static class UniqueIds
	{
		public static string CreateId()
		{
			return CreateId("");
		}

		public static string CreateId(string prefix)
		{
			// Guid.ToString() uses the default hyphenated form, adding 36 characters after the
			// prefix.
			return prefix + Guid.NewGuid().ToString();
		}
	}
}
