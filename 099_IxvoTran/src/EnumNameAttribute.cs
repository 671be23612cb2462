/*
 * Attribute that stores one read-only name string on an enum type.
 */
using System;

[AttributeUsage(AttributeTargets.Enum, Inherited = false, AllowMultiple = false)]
internal sealed class EnumNameAttribute : Attribute
{
	public EnumNameAttribute(string name)
	{
		this.name = name;
	}

	public string Name
	{
		get
		{
			return name;
		}
	}

	private string name;
}
