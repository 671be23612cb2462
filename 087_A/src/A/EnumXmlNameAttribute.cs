/*
 * Attribute placed on enum fields to carry the XML name that EnumUtils.GetXmlName reads back.
 */
using System;

namespace A
{
	[AttributeUsage(AttributeTargets.Field)]
	class EnumXmlNameAttribute : Attribute
	{
		public EnumXmlNameAttribute(string name)
		{
			this.Name = name;
		}

		public string Name { get; set; }
	}
}
