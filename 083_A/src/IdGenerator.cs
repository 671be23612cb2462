/*
 * Builds unique string ids from a fresh GUID, optionally prefixed.
 */
using System;

sealed class IdGenerator
{
	private IdGenerator() { }

	public static string NewId()
	{
		return NewPrefixedId("");
	}

	public static string NewPrefixedId(string prefix)
	{
		return prefix + Guid.NewGuid().ToString();
	}
}
