/*
 * Hooks the current AppDomain's assembly and resource resolution so that an assembly is loaded
 * from bytes built from a manifest resource of this assembly. Resource lookups are then answered
 * from that loaded assembly. The hooks are set in the static constructor, so Initialize must be
 * called before the first lookup that depends on them.
 */
using System;
using System.Reflection;
using System.Security;

namespace A
{
    [SecuritySafeCritical]
    class EmbeddedAssemblyResolver
    {
        static readonly Assembly resourceAssembly;

        static EmbeddedAssemblyResolver()
        {
            AppDomain domain = AppDomain.CurrentDomain;
            // Both handlers are registered before the Load at the end of this constructor, so that
            // load can go through OnAssemblyResolve.
            domain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            domain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly assembly = Assembly.GetExecutingAssembly();
            string assemblyName = GetAssemblyName(assembly);

            // The name ends in '&', so only OnAssemblyResolve can supply this assembly.
            resourceAssembly = Assembly.Load(assemblyName);
        }

        internal static void Initialize()
        {
            //static constructors are lazy, you have to cause the the initializer to run before you need to firsttime
        }

        static Assembly OnAssemblyResolve(Object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            String lib = GetAssemblyName(executingAssembly);

            // Any requested full name that starts with the short name plus '&' matches, whatever
            // version or culture follows.
            if (args.Name.StartsWith(lib))
            {
                var stream = executingAssembly.GetManifestResourceStream(lib);
                // The bytes built from the resource stream are loaded as the assembly image.
                byte[] arr = XMQ.QQ(97, stream);
                return Assembly.Load(arr);
            }

            return null;
        }

        private static String GetAssemblyName(Assembly assembly)
        {
            String name = assembly.FullName;
            int index = name.IndexOf(",");

            if (index >= 0)
            {
                name = name.Substring(0, index);
            }

            return name + "&";
        }

        static Assembly OnResourceResolve(Object sender, ResolveEventArgs args)
        {
            // The else belongs to this if, so a null assembly is returned as null. Otherwise the
            // assembly is returned only for an exact resource-name match.
            if (resourceAssembly != null)
                foreach (var resource in resourceAssembly.GetManifestResourceNames())
                {
                    if (resource == args.Name)
                        return resourceAssembly;
                }
            else
                return resourceAssembly;

            return null;
        }



    }
}
