using System.Reflection;

/// <summary>
/// Reads public properties of one data object by name, where a name with no matching property
/// yields false or null instead of an exception.
/// </summary>
internal class PropertyReader : IxvoTran.Reporting.IValueProvider
{
	object data;

	public PropertyReader(object data)
	{
		this.data = data;
	}

	public bool Contains(string path)
	{
		// A null data object is treated as having no properties.
		if (data == null)
			return false;
		return data.GetType().GetProperty(path) != null;
	}

	public object GetValue(string path)
	{
		if (data == null)
			return null;

		// The path is used as a single property name on the runtime type, so a dotted path such as
		// "A.B" finds nothing.
		PropertyInfo info = data.GetType().GetProperty(path);
		if (info == null)
			return null;

		// A property that exists but holds null also returns null, so callers cannot tell it apart
		// from a missing property without Contains.
		return info.GetValue(data, null);
	}
}
