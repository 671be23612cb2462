using System;

namespace IxvoTran.Excel
{
	/// <summary>
	/// Gives an enum field the text it is written as.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	internal class StringValueAttribute : Attribute
	{
		public StringValueAttribute(string value)
		{
			Value = value;
		}

		public string Value { get; set; }
	}
}
