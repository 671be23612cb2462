/*
 * Attribute that tags any target with a LayoutMode; the parameterless constructor sets it to
 * Public.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
internal sealed class AccessAttribute : Attribute
{
	public AccessAttribute()
	{
		access = LayoutMode.Public;
	}

	public AccessAttribute(LayoutMode mode)
	{
		access = mode;
	}

	public LayoutMode Access
	{
		get
		{
			return access;
		}
		set
		{
			access = value;
		}
	}

	private LayoutMode access;
}
