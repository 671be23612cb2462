/*
 * Adds a Contains extension to Dictionary that simply calls ContainsKey.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
	internal static class Interop
	{
		public static bool Contains<K, V>(this Dictionary<K, V> dictionary, K key)
		{
			return dictionary.ContainsKey(key);
		}
	}
}
