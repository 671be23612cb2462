using System;
using System.Text;
using System.Reflection;

namespace Converters
{
    sealed class LenientTypeBinder: System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // try first among the assemblies already loaded
            Assembly exAssembly = FindAssemblyByFullName(assemblyName);
            // A full-name match ends the search here, so a missing type yields null rather than
            // falling through to the later lookups.
            if (exAssembly != null)
                return exAssembly.GetType(typeName, false);
            // try to load the assembly and find the type
            try
            {
                // Assembly.Load throws when the assembly cannot be found or loaded; the empty
                // catch lets resolution continue with the short-name search.
                exAssembly = Assembly.Load(assemblyName);
                if (exAssembly != null)
                    return exAssembly.GetType(typeName, false);
            }
            catch (Exception)
            {
            }
            
            // try to find the assembly within the application domain assemblies
            string[] assemblyNameParts = assemblyName.Split(new char[] { ',' });
            // The first comma-separated part is the simple name; a name with no comma is used
            // whole.
            string simpleAssemblyName = assemblyNameParts[0];
            // One simple assembly name and one type name are remapped to substitutes before the
            // short-name search.
            if (simpleAssemblyName == StringTable.GetString(4468))
                simpleAssemblyName = StringTable.GetString(4495);
            if (typeName == StringTable.GetString(4540))
                typeName = StringTable.GetString(4613);

            return FindTypeInLoadedAssemblies(typeName, simpleAssemblyName);
        }

        public static Type FindTypeInLoadedAssemblies(string typeName, string assemblyName)
        {
            AppDomain currDomain = AppDomain.CurrentDomain;
            foreach (Assembly asm in currDomain.GetAssemblies())
            {
                // The first assembly with a matching short name decides the result, even if it
                // lacks the type.
                if (asm.GetName().Name == assemblyName)
                    return asm.GetType(typeName, false);
            }

            // couldn't resolve the type
            return null;
        }

        // search the loaded assemblies for one with the given full name
        public static Assembly FindAssemblyByFullName(string assemblyName)
        {
            Assembly currAssembly = null;
            AppDomain currDomain = AppDomain.CurrentDomain;
            foreach (Assembly asm in currDomain.GetAssemblies())
            {
                // Ordinal string comparison, so version, culture and key token must all match
                // exactly.
                if (asm.FullName == assemblyName)
                {
                    currAssembly = asm;
                    break;
                }
            }

            // couldn't resolve the assembly
            return currAssembly;
        }
    }
}
