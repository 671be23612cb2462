using System;
using System.Reflection;

namespace Sydadex.Sql
{
    public static class ExtensionesDeEnum
    {
        /// <summary>
        /// The display name of an enum value: its [Description] text, else its name.
        /// </summary>
        public static string DescriptionAttribute(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>(false)?.Text ?? value.ToString();

        /// <summary>
        /// The attribute of that type on an enum value; null when it has none.
        /// </summary>
        public static T GetEnumAttribute<T>(this Enum value) where T : Attribute =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<T>(false);
    }
}
