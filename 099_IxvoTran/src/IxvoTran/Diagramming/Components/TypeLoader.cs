using System;
using System.Reflection;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Components
{
    /// <summary>
    /// Provides a helper method for loading a type by name from currently loaded assemblies.
    /// </summary>
    internal static class TypeLoader
    {
        /// <summary>
        /// Loads a type with specified name.
        /// </summary>
        public static Type Load(string typeName)
        {
            Type cachedType = null;

            // a nonexisting type is also cached to avoid type comparison
            // of the whole assembly collection next time it is requested
            if (cachedTypes.TryGetValue(typeName, out cachedType))
                return cachedType;

            // The assembly list is read once and kept. Assemblies loaded later are never searched.
            if (loadedAssemblies == null)
                loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();


            // The match is on the simple type name, not the namespace-qualified one, and the first
            // match in assembly order wins. Types sharing a name in other namespaces cannot be
            // reached.
            foreach (Assembly asm in loadedAssemblies)
                foreach(Type t in asm.GetTypes())
                    if (string.Compare(t.Name, typeName, StringComparison.InvariantCulture) == 0)
                    {
                        cachedTypes.Add(typeName, t);
                        return t;
                    }

            // Null is stored on purpose, so a repeated lookup of an unknown name returns at once.
            cachedTypes.Add(typeName, null);

            return null;
        }

        static Assembly[] loadedAssemblies;
        /// <summary>
        /// The dictionary has no locking, so concurrent first-time lookups of the same name can
        /// both reach Add.
        /// </summary>
        static Dictionary<string, Type> cachedTypes;

        static TypeLoader()
        {
            cachedTypes = new Dictionary<string, Type>();
        }
    }
}
