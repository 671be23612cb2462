/*
 * GetXmlName turns an enum value into the name given by the EnumXmlNameAttribute on its field,
 * returning null as soon as the name, the field or the attribute is missing. ToArgbHex formats a
 * packed color with a zero alpha byte.
 */
using System;
using System.Reflection;

namespace A
{
    static class EnumUtils
    {
        public static string GetXmlName(System.Type enumType, object value)
        {
            string			name = System.Enum.GetName(enumType, value);
            if (name == null)
                return null;
            
			FieldInfo		field = enumType.GetField(name);
            if (field == null)
                return null;
            
			object[]	attributes = field.GetCustomAttributes(typeof(EnumXmlNameAttribute), false);
            if (attributes == null ||
				attributes.Length == 0)
            {
                return null;
            }
                
            //For now only the first is used
            return (attributes[0] as EnumXmlNameAttribute).Name;
        }

		public static string ToArgbHex(uint color)
		{
			// Each byte cast keeps only the low 8 bits, so 0x123456 yields the bytes 0x12, 0x34
			// and 0x56 after the zero alpha byte.
			return String.Format(KHY.I(6076), (byte)0, (byte)(color >> 16), (byte)(color >> 8), (byte)color);
		}
    }
}
