using System.Collections.Generic;

/// <summary>
/// A dictionary that maps keys to boolean values.
/// </summary>
internal class BoolDictionary<T> : Dictionary<T, bool>
{
	/// <summary>
	/// Keys follow Dictionary rules, so a null or duplicate key throws on Add.
	/// </summary>
	public BoolDictionary()
	{
	}
}
