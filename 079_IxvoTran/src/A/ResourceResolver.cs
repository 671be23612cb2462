using System;
using System.Reflection;
using System.IO;
using IxvoTran.Drawing;

namespace A
{
	/// <summary>
	/// Resolves assemblies and resources embedded in the executing assembly.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	class ResourceResolver
	{
		static readonly Assembly resourceAssembly = null;
		/// <summary>
		/// The resolve handlers are hooked before Assembly.Load, so the load below can be satisfied
		/// by OnAssemblyResolve from the embedded stream.
		/// </summary>
		static ResourceResolver()
		{
			System.AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

			Assembly current = System.Reflection.Assembly.GetExecutingAssembly();			
			string name = GetEmbeddedName(current);
			ResourceResolver.resourceAssembly = Assembly.Load(name);
		}

		/// <summary>
		/// Intentionally empty. Calling it runs the static constructor, which hooks the handlers.
		/// </summary>
		internal static void Initialize()
		{		
		}

        /// <summary>
        /// Only names starting with the embedded name are served, and the bytes are decoded from
        /// this assembly's resource. Returning null lets other handlers or the default probing
        /// continue.
        /// </summary>
        private static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
		{
			Assembly current = System.Reflection.Assembly.GetExecutingAssembly();
			string name = ResourceResolver.GetEmbeddedName(current);

			if (args.Name.StartsWith(name))
			{
				Stream st = current.GetManifestResourceStream(name);
				byte[] data = IRL.YY(97L, st);

				return Assembly.Load(data);
			}
			return null;
		}

		private static string GetEmbeddedName(Assembly assembly)
		{
			// Retrieve the FullName property from AssemblyName.
			string name = assembly.FullName;
			// The split character for the Assembly's FullName property is ','
			// The FullName property values are seperated by ','.
			int splitIndex = name.IndexOf(',');
			// If the split character isn't found then the below condition will be false.
			if (splitIndex >= 0)
			{
				// Cut off the rest of the FullName only leave the first token (the name).
				name = name.Substring(0, splitIndex);
			}
			// The '&' makes this name differ from the assembly's own simple name, so it names the
			// embedded resource and assembly.
			return name + '&';
		}

        /// <summary>
        /// Serves a resource only if the embedded assembly lists that exact name, and returns null
        /// otherwise.
        /// </summary>
        private static Assembly OnResourceResolve
            (Object sender, ResolveEventArgs args)
        {
            if (ResourceResolver.resourceAssembly != null)
            {
                foreach (string resourceName in ResourceResolver.resourceAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
                    {
                        return ResourceResolver.resourceAssembly;
                    }
                }
                return null;
            }
            return ResourceResolver.resourceAssembly;
        }
    }
}
