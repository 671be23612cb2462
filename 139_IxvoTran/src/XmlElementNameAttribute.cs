/*
 * An attribute for enums only that holds one name string, set in the constructor and read back
 * through Name.
 */
namespace IxvoTran
{
	using System;

	/// <summary>
	/// Only one may be applied to each enum.
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum,
		Inherited = false, AllowMultiple = false)]
	internal sealed class XmlElementNameAttribute : Attribute
	{
		public XmlElementNameAttribute(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		string name;
	}
}
