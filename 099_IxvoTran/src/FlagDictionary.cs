/*
 * Maps keys of type T to bool values, adding no behavior.
 */
using System.Collections.Generic;

internal class FlagDictionary<T> : Dictionary<T, bool>
{
	public FlagDictionary()
	{
	}
}
