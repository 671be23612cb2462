/*
 * Maps enum members to names carried by a FieldNameAttribute and formats a packed integer as eight
 * hex digits. Both helpers are static and keep no state.
 */
using System;
using System.Reflection;

internal static class ExcelHelpers
{
    /// <summary>
    /// Looks up the enum member's field by the name Enum.GetName returns. If that field carries no
    /// FieldNameAttribute, the result is null. Otherwise it returns the Name of the first such
    /// attribute, and inherited attributes are not searched.
    /// </summary>
    public static string GetFieldAttributeName( Type enumType, object value)
    {
        string name = Enum.GetName(enumType, value);
        FieldInfo fieldInfo = enumType.GetField(name);
        if (fieldInfo == null)
            return null;

        object[] attrs = fieldInfo.GetCustomAttributes( typeof(FieldNameAttribute), false);
        if (attrs == null || attrs.Length == 0)
            return null;

        return (attrs[0] as FieldNameAttribute).Name;
    }

    public static string ToHexColor( uint value)
    {
        // The first pair is always "00", then bits 16-23, 8-15 and 0-7 follow as two uppercase hex
        // digits each. For example, 0x123456 gives "00123456". The byte casts drop any bits above
        // 23.
        return string.Format( "{0:X2}{1:X2}{2:X2}{3:X2}", (byte)0, (byte)(value >> 16), (byte)(value >> 8), (byte)value);
    }
}
