/*
 * Hooks the current AppDomain's ResourceResolve and AssemblyResolve events, then loads an assembly
 * named after the executing assembly's simple name plus '&'. When normal probing does not find
 * that name, AssemblyResolve reads the manifest resource of the same name from the executing
 * assembly, passes it with a numeric key to OYV.QQ and loads the returned bytes. The loaded
 * assembly is kept and handed back from ResourceResolve for any resource name it contains. Calling
 * the empty Initialize is enough to run the static constructor.
 */
using System;
using System.Reflection;
using System.IO;
using System.Security;


namespace A
{
    [SecuritySafeCritical]
    internal class AssemblyResolver
    {
        private static readonly Assembly resourceAssembly = null;

        static AssemblyResolver()
        {
            // Both handlers are attached before the Assembly.Load below, so that load can already
            // be satisfied by OnAssemblyResolve.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly executingAssembly = Assembly.GetExecutingAssembly();

            string resourceName = GetResourceName(executingAssembly);

            resourceAssembly = Assembly.Load(resourceName);
        }

        internal static void Initialize()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string resourceName = AssemblyResolver.GetResourceName(executingAssembly);

            // StartsWith lets a full display name such as 'Name&, Version=...' match; any other
            // name returns null so other handlers or normal probing can answer.
            if (args.Name.StartsWith(resourceName))
            {
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(resourceName);

                long key = 97;
                byte[] data = OYV.QQ(key, manifestResourceStream);

                return Assembly.Load(data);
            }
            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            int num = name.IndexOf(',');
            if (num >= 0)
            {
                name = name.Substring(0, num);
            }
            return name + '&';
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // A resource is claimed only when its name is listed exactly in the loaded assembly;
            // otherwise null is returned.
            if (AssemblyResolver.resourceAssembly != null)
            {
                string[] names = AssemblyResolver.resourceAssembly.GetManifestResourceNames();

                foreach (string value in names)
                {
                    if (value == args.Name)
                    {
                        return AssemblyResolver.resourceAssembly;
                    }
                }
                return null;
            }
            return AssemblyResolver.resourceAssembly;
        }
    }
}
