using System;
using System.Reflection;
using System.Windows;
using System.Runtime.Serialization;

using IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Describes which assembly types shall be deserialized from.
    /// </summary>
	internal sealed class TypeSerializationBinder : SerializationBinder
	{
        /// <summary>
        /// Initializes a new instance of the TypeSerializationBinder class.
        /// </summary>
        public TypeSerializationBinder()
		{
		}

        /// <summary>
        /// Returns a type, specified by its name and assembly, that 
        /// shall be deserialized.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly that 
        /// contains the type.</param>
        /// <param name="typeName">The name of the type.</param>
        /// <returns>The type that shall be deserialized.</returns>
		public override Type BindToType(
			string assemblyName,
			string typeName
			)
		{
			Assembly assembly =
				InternalUtils.GetLoadedAssembly(assemblyName);

			if (assembly != null)
				return assembly.GetType(typeName, false);

			try
			{
				assembly = Assembly.Load(assemblyName);
				if (assembly != null)
					return assembly.GetType(typeName, false);
			}
			catch (Exception)
			{
			}

			string[] assemblyNameParts = assemblyName.Split(',');

			string search;
			search = assemblyNameParts[0];

			if (search == ("Microsoft" + ".Windows" + ".App"))
				search = ("Paint" + ".NET" + " Rendering" + " Engine");
			return InternalUtils.GetLoadedType(typeName, search);
		}
	}
}
