/*
 * Resolves a serialized assembly and type name to a Type. It tries an already loaded assembly
 * first, then Assembly.Load, and finally a lookup by short assembly name among loaded types.
 * GetType is called with throwOnError false, so a missing type in a found assembly returns null
 * rather than throwing.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Helper class used for deserialization of documents; resolves
    /// serialized type names to types from loaded assemblies.
    /// </summary>
    sealed class DeserializationHack : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Assembly loadedAssembly = InternalUtils.GetLoadedAssembly(assemblyName);
            if (loadedAssembly != null)
            {
                return loadedAssembly.GetType(typeName, false);
            }
            // Load failures are caught and ignored so that the short-name lookup below still runs.
            try
            {
                loadedAssembly = Assembly.Load(assemblyName);
                if (loadedAssembly != null)
                {
                    return loadedAssembly.GetType(typeName, false);
                }
            }
            catch (Exception)
            {
            }
            // The short name is the text before the first comma of the full assembly name. Names
            // stored under WpfDiagram are redirected to this library's assembly before the lookup.
            string[] nameParts = assemblyName.Split(new char[] { ',' });
            string shortName = nameParts[0];
            if (shortName == "WpfDiagram")
            {
                shortName = "IxvoTran.Diagramming";
            }
            return InternalUtils.GetLoadedType(typeName, shortName);
        }
    }
}
