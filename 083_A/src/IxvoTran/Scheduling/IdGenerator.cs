/*
 * Builds an identifier as a fresh GUID string after an optional prefix.
 */
using System;

namespace IxvoTran.Scheduling
{
	internal sealed class IdGenerator
	{
		private IdGenerator()
		{
		}

		public static string Generate()
		{
			return Generate("");
		}

		public static string Generate(string prefix)
		{
			return prefix + System.Guid.NewGuid().ToString();
		}
	}
}
