/*
 * The static constructor hooks assembly and resource resolution into the current AppDomain. It
 * then loads an assembly named after the executing assembly plus '&'. The assembly handler
 * supplies that load from a manifest resource of the same name, through BJX.OO. Initialize does
 * nothing itself; calling it makes the static constructor run.
 */
using System;
using System.IO;
using System.Reflection;

namespace A
{
    class XJX
    {
        static readonly Assembly unpackedAssembly;
        static XJX()
        {
            // The handlers must be attached before the Load below, or that load would have no
            // handler to serve it.
            AppDomain.CurrentDomain.ResourceResolve += ResolveResource;
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

            Assembly entryAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = GetPackedName(entryAssembly);

            unpackedAssembly = Assembly.Load(assemblyName);
        }

        static internal void Initialize()
        {
        }

        static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly entryAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = GetPackedName(entryAssembly);
            // StartsWith also matches full names that carry version or culture text. Any other
            // request returns null.
            if (args.Name.StartsWith(assemblyName))
            {
                Stream packedAssembly = entryAssembly.GetManifestResourceStream(assemblyName);
                byte[] assemblyBytes = BJX.OO(97L, packedAssembly);
                return Assembly.Load(assemblyBytes);
            }

            return null;
        }

        /// <summary>
        /// Keeps the simple name before the first comma and adds '&amp;': "Foo, Version=…" becomes
        /// "Foo&amp;".
        /// </summary>
        static string GetPackedName(Assembly assembly)
        {
            string unexpandedName = assembly.FullName;
            int index = unexpandedName.IndexOf(',');
            if (index >= 0)
            {
                unexpandedName = unexpandedName.Substring(0, index);
            }

            return unexpandedName + '&';
        }

        /// <summary>
        /// Returns the loaded assembly only when it contains a resource with the exact requested
        /// name. Before the static constructor has set the field, it returns null.
        /// </summary>
        static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            if (unpackedAssembly != null)
            {
                string[] names = unpackedAssembly.GetManifestResourceNames();
                foreach (string name in names)
                {
                    if (name == args.Name)
                        return unpackedAssembly;
                }

                return null;
            }

            return unpackedAssembly;
        }
    }
}
