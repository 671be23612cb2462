using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeAssembly
    {
        public static IEnumerable<Type> TypesWithAttribute<T>(this Assembly assembly) where T : Attribute =>
            assembly.GetTypes().Where(t => t.HasAttribute<T>());

        public static IEnumerable<MethodInfo> GetMethodsWithAttribute<T>(this Type type) where T : Attribute =>
            type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.HasAttribute<T>());
    }
}
