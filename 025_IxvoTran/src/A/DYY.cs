/*
 * Resolves serialized type names to types, looking first in already loaded assemblies, then
 * loading the named assembly, and finally matching by simple assembly name; load failures fall
 * through to the last step.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using IxvoTran.Common.Wpf;

namespace A
{
    internal sealed class DYY : SerializationBinder
    {
        public override Type BindToType(string assemblyName,
        string typeName)
        {
            Assembly ass = Utilities.GetLoadedAssembly(assemblyName);
            if (ass != null) return ass.GetType(typeName, false);

            try
            {
                ass = Assembly.Load(assemblyName);
                if (ass != null) return ass.GetType(typeName, false);
            }
            catch (Exception) { }

            string assName = assemblyName.Split(',')[0];
            if (assName == VEY.O(38568)) assName = VEY.O(38589);
            
            return Utilities.GetLoadedType(typeName, assName);
        }
    }
}
