/*
 * Loads an assembly stored as a manifest resource of the executing assembly, and serves resources
 * from it. The static constructor hooks the domain's AssemblyResolve and ResourceResolve events,
 * then loads an assembly named after the executing assembly's simple name plus '&'. The
 * AssemblyResolve handler answers that load: it reads the resource of the same name, passes the
 * stream through NZX.OO and loads the returned bytes. ResourceResolve then returns that assembly
 * for any resource name it contains.
 */
using System;
using System.Reflection;
using System.Security;
using System.Runtime.CompilerServices;
using System.IO;

namespace A
{
    [SecuritySafeCritical]
    class EmbeddedAssemblyResolver
    {           
        private static readonly Assembly s_resourceAssembly;
        private static Assembly DelegateResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(assembly);
            // This is a prefix match, so any requested display name that begins with the resource
            // name is served.
            if (args.Name.StartsWith(resourceName))
            {
                Stream stream = assembly.GetManifestResourceStream(resourceName);
                byte[] buffer = NZX.OO(97L, stream);
                return Assembly.Load(buffer);
            }
            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            int index = name.IndexOf(',');
            if (index >= 0)
            {
                name = name.Substring(0, index);
            }
            // For a full name beginning "Foo, Version=..." this yields "Foo&".
            return name + '&';
        }
        static EmbeddedAssemblyResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(DelegateResolveResource);
            // Both handlers are attached before the Load below, because that name is resolved only
            // through DelegateResolveAssembly.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(DelegateResolveAssembly);
            Assembly assembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(assembly);
            s_resourceAssembly = Assembly.Load(resourceName);
        }
        private static Assembly DelegateResolveResource(object sender, ResolveEventArgs args)
        {
            if (s_resourceAssembly != null)
            {
                foreach (var name in s_resourceAssembly.GetManifestResourceNames())
                {
                    if (name == args.Name)
                    {
                        return s_resourceAssembly;
                    }
                }
                return null;
            }
            return s_resourceAssembly;
        }
        internal static void EmptyConstructor()
        {

        }

    }
}
