using System;
using System.IO;
using System.Reflection;

namespace A
{
    // Loads the embedded assembly and resolves its resources.
    internal class AYZ
    {
        private static readonly Assembly embeddedAssembly;

        static AYZ()
        {
            // Both handlers must be registered before the load below, because the name built by
            // GetEmbeddedName is only resolvable through OnAssemblyResolve; reversing the order
            // would make the load fail.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetEmbeddedName(assembly);
            embeddedAssembly = Assembly.Load(name);
        }

        // Forces the static initialization.
        internal static void U()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetEmbeddedName(assembly);
            // StartsWith is used because args.Name is a full display name that may carry version
            // and culture after the simple name.
            if (args.Name.StartsWith(name))
            {
                Stream stream = assembly.GetManifestResourceStream(name);
                byte[] data = LHZ.AA(97L, stream);
                return Assembly.Load(data);
            }
            return null;
        }

        private static string GetEmbeddedName(Assembly assembly)
        {
            string name = assembly.FullName;
            int comma = name.IndexOf(',');
            if (comma >= 0)
                name = name.Substring(0, comma);
            // The '&' suffix makes the name differ from this assembly's own name, and the same
            // string is also the manifest resource name.
            return name + '&';
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // This is null until the static constructor has finished loading, so early resource
            // requests are left unresolved.
            if (embeddedAssembly == null)
                return null;

            foreach (string resource in embeddedAssembly.GetManifestResourceNames())
            {
                if (resource == args.Name)
                    return embeddedAssembly;
            }

            return null;
        }
    }
}
