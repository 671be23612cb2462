/*
 * Makes an assembly packed as a manifest resource of the executing assembly loadable, and serves
 * resource lookups from it. The static constructor attaches both resolve handlers before calling
 * Assembly.Load with the resource name. That order matters because the load is resolved by the
 * assembly handler, which reads the resource stream, passes it through VOP.PP and loads the
 * returned bytes. Initialize has no body; calling it only ensures the static constructor has run.
 */
namespace A
{
    using System;
    using System.Reflection;

    internal class COP
    {
        private static readonly Assembly assemblyInstance;

        static COP()
        {
            AppDomain.CurrentDomain.ResourceResolve +=
                new ResolveEventHandler(CurrentDomain_ResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve +=
                new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Assembly curass = Assembly.GetExecutingAssembly();
            string resource = GetAssemblyResourceName(curass);

            assemblyInstance = Assembly.Load(resource);
        }

        internal static void Initialize()
        {

        }

        private static Assembly CurrentDomain_AssemblyResolve(
            object sender, ResolveEventArgs args)
        {
            Assembly assm = Assembly.GetExecutingAssembly();
            string resource = GetAssemblyResourceName(assm);

            if (args.Name.StartsWith(resource))
            {
                System.IO.Stream stream =
                    assm.GetManifestResourceStream(resource);
                byte[] data = VOP.PP(97L, stream);
                return Assembly.Load(data);
            }

            return null;
        }

        /// <summary>
        /// Returns the simple name with '&amp;' appended, where the simple name is the text before
        /// the first comma of the full name; a full name of "Lib, Culture=neutral" gives
        /// "Lib&amp;".
        /// </summary>
        private static string GetAssemblyResourceName(Assembly assm)
        {
            string assmName = assm.FullName;
            int firstcomma = assmName.IndexOf(',');
            if (firstcomma >= 0)
            {
                assmName = assmName.Substring(0, firstcomma);
            }

            return string.Concat(assmName, '&');
        }

        private static Assembly CurrentDomain_ResourceResolve(
            object sender, ResolveEventArgs args)
        {
            // Until assemblyInstance is set, every resource lookup gets null.
            if (assemblyInstance == null)
            {
                return assemblyInstance;
            }

            string[] resources = assemblyInstance.GetManifestResourceNames();
            foreach (string name in resources)
            {
                if (name == args.Name)
                {
                    return assemblyInstance;
                }
            }

            return null;
        }
    }
}
