/*
 * Names a dictionary that maps keys of any type to boolean flags.
 */
using System.Collections.Generic;
using System.Windows;

namespace A
{
	internal class FlagDictionary<TKey> : Dictionary<TKey, bool>
	{
	}
}
