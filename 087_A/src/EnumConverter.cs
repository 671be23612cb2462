using System;
using System.Reflection;
using IxvoTran.Excel.Wpf;

/// <summary>
/// Turns enum members and colors into the values written into the XML.
/// </summary>
internal static class EnumConverter
{
	/// <summary>
	/// Returns the FieldName attribute value of an enum member, or null when the member has none.
	/// </summary>
	public static string GetElementName(Type enumType, object value)
	{
		FieldInfo field = enumType.GetField(Enum.GetName(enumType, value));
		if (field == null)
			return null;

		object[] attributes = field.GetCustomAttributes(typeof(FieldNameAttribute), false);
		if (attributes.Length == 0)
			return null;

		return ((FieldNameAttribute)attributes[0]).Name;
	}

	public static string ToXmlValue(Type enumType, object value)
	{
		return GetElementName(enumType, value);
	}

	/// <summary>
	/// Writes AARRGGBB with alpha 00: 0x123456 gives 00123456.
	/// </summary>
	public static string mw(uint color)
	{
		return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", (byte)0, (byte)(color >> 16), (byte)(color >> 8), (byte)color);
	}
}
