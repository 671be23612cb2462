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
    }
}
