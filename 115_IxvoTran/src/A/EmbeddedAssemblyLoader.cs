/*
 * Registers a resource-resolve and an assembly-resolve handler, then loads an assembly named after
 * the executing assembly's simple name with "&" appended. ResolveAssembly answers that request
 * from the manifest resource of the same name: it passes the stream through ZVB.BB and loads the
 * returned bytes. ResolveResource answers a resource lookup with that loaded assembly when one of
 * its manifest resource names matches. Initialize has an empty body, so calling it only ensures
 * the static constructor has run.
 */
using System;
using System.Reflection;
using System.IO;

namespace A
{
    internal class EmbeddedAssemblyLoader
    {
        static EmbeddedAssemblyLoader()
        {
            AppDomain.CurrentDomain.ResourceResolve +=
                new ResolveEventHandler(EmbeddedAssemblyLoader.ResolveResource);
            AppDomain.CurrentDomain.AssemblyResolve +=
                new ResolveEventHandler(EmbeddedAssemblyLoader.ResolveAssembly);

            Assembly current_assembly = Assembly.GetExecutingAssembly();
            string internal_name = EmbeddedAssemblyLoader.GetInternalName(current_assembly);
            // The handlers must be registered before this line, because loading this name raises
            // AssemblyResolve, which only ResolveAssembly can satisfy.
            EmbeddedAssemblyLoader.embeddedAssembly = Assembly.Load(internal_name);
        }

        internal static void Initialize()
        {
        }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly current_assembly = Assembly.GetExecutingAssembly();
            string internal_name = EmbeddedAssemblyLoader.GetInternalName(current_assembly);
            // StartsWith lets a requested full name such as "Foo&, Version=..." match the bare
            // "Foo&".
            if (args.Name.StartsWith(internal_name))
            {
                Stream stream = current_assembly.GetManifestResourceStream(internal_name);
                byte[] decrypted = ZVB.BB((long)97, stream);
                return Assembly.Load(decrypted);
            }
            return null;
        }

        private static string GetInternalName(Assembly assembly)
        {
            string fullName = assembly.FullName;
            int num = fullName.IndexOf(',');
            if (num >= 0)
            {
                fullName = fullName.Substring(0, num);
            }
            return fullName + "&";
        }

        private static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            if (EmbeddedAssemblyLoader.embeddedAssembly != null)
            {
                string[] manifestResourceNames = EmbeddedAssemblyLoader.embeddedAssembly.GetManifestResourceNames();
                foreach (string text in manifestResourceNames)
                {
                    if (text == args.Name)
                    {
                        return EmbeddedAssemblyLoader.embeddedAssembly;
                    }
                }
                return null;
            }
            // The field is null on this path, so this returns null.
            return EmbeddedAssemblyLoader.embeddedAssembly;
        }

        private static readonly Assembly embeddedAssembly;
    }
}
