/*
 * Sets up the application domain so that an assembly stored as a manifest resource of the
 * executing assembly is unpacked through HLV.QQ and loaded from bytes when it is requested. The
 * static constructor subscribes both resolve handlers first, then loads the marker name from
 * GetAssemblyName. If normal probing cannot find that name, the request reaches OnAssemblyResolve.
 * The loaded assembly is kept in resourceAssembly, which OnResourceResolve answers from. K has an
 * empty body, so calling it only makes sure the static constructor has run.
 */
using System;
using System.Reflection;
using System.IO;

namespace A
{
    internal class CLV
    {
        static CLV()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            Assembly entry = Assembly.GetExecutingAssembly();
            string entryName = GetAssemblyName(entry);

            resourceAssembly = Assembly.Load(entryName);
        }

        internal static void K()
        { ; }

        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly entry = Assembly.GetExecutingAssembly();
            string entryName = GetAssemblyName(entry);

            // Only names that begin with the marker name are served; any other request returns
            // null and is left to other resolvers.
            if (args.Name.StartsWith(entryName))
            {
                Stream stream = entry.GetManifestResourceStream(entryName);
                byte[] rawAssembly = HLV.QQ(97, stream);
                return Assembly.Load(rawAssembly);
            }
                
            return null;
        }

        static string GetAssemblyName(Assembly assembly)
        {
            string s = assembly.FullName;
            int j = s.IndexOf(',');
            if (j >= 0)
                s = s.Substring(0, j);
            return s + '&';
        }

        static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // A resource request succeeds only when one of the loaded assembly's manifest resource
            // names equals the requested name exactly; before the field is set, null is returned.
            if (resourceAssembly != null)
            {
                string[] resNames = resourceAssembly.GetManifestResourceNames();
                foreach (string resName in resNames)
                    if (resName == args.Name)
                        return resourceAssembly;
                return null;
            }
            return resourceAssembly;
        }
        static readonly Assembly resourceAssembly;
    }
}
