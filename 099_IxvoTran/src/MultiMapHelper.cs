using System.Collections;

/// <summary>
/// A hashtable used as a multimap: each key holds an ArrayList of values.
/// </summary>
/// <remarks>Joined from 025_IxvoTran/src/LinkRouter4.cs (AddToMultiMap; the WPF copy), under the
/// name its caller GraphLayoutHelper uses.</remarks>
internal static class MultiMapHelper
{
	/// <summary>
	/// Adds the value to the list stored under the key (duplicates are kept); a value already
	/// stored under the key must be an ArrayList. The same table is returned.
	/// </summary>
	public static Hashtable Add(Hashtable ht, object key, object value)
	{
		ArrayList values;
		if (ht.Contains(key))
		{
			values = (ArrayList)ht[key];
			values.Add(value);
			ht[key] = values;
		}
		else
		{
			values = new ArrayList();
			values.Add(value);
			ht.Add(key, values);
		}
		return ht;
	}
}
