using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Sydadex.Sql
{
    public static class ExtensionesDeReflection
    {
        public static bool HasAttribute<T>(this MemberInfo member) where T : Attribute => member.GetCustomAttribute<T>(true) != null;

        public static T GetAttribute<T>(this MemberInfo member) where T : Attribute => member.GetCustomAttribute<T>(true);

        /// <summary>
        /// Whether the method is async (or returns an awaitable task).
        /// </summary>
        public static bool IsAsync(this MethodInfo method) =>
            method.HasAttribute<AsyncStateMachineAttribute>() || typeof(System.Threading.Tasks.Task).IsAssignableFrom(method.ReturnType);

        /// <summary>
        /// A value of the type read from its text (numbers in the invariant culture, enums by name).
        /// </summary>
        public static object CreateFrom(this Type type, string text)
        {
            if (type == typeof(string)) return text;
            var under = Nullable.GetUnderlyingType(type);
            if (under != null) return text.IsNullOrEmpty() ? null : under.CreateFrom(text);
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        static readonly Type[] Integers = { typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong) };

        public static bool IsNumericWithoutDecimalsType(this Type type) => Integers.Contains(Nullable.GetUnderlyingType(type) ?? type);

        public static bool IsNumericType(this Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsNumericWithoutDecimalsType() || t == typeof(decimal) || t == typeof(double) || t == typeof(float);
        }
    }
}
