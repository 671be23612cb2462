/*
 * Reads and writes entries in a layout node's RuntimeData store by key. A null node makes both set
 * and get return false. Get checks the key first, so a missing key returns false with a null
 * value.
 */
using System;


/// <summary>
/// Provides access to runtime data stored in layout nodes.
/// </summary>
internal class RuntimeDataAccess
{
	public static bool TrySetRuntimeData(ILayoutNode behavior, object key, object property)
	{
		if (behavior == null)
			return false;

		behavior.RuntimeData[key] = property;
		return true;
	}

	public static bool TryGetRuntimeData(ILayoutNode behavior, object key, out object property)
	{
		property = null;

		if (behavior == null)
			return false;

		if (!HasRuntimeData(behavior, key))
			return false;

		property = behavior.RuntimeData[key];
		return true;
	}

	public static bool HasRuntimeData(ILayoutNode behavior, object key)
	{
		return behavior.RuntimeData.Contains(key);
	}
}
