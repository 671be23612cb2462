/*
 * Serves one assembly from a manifest resource of the executing assembly and routes resource
 * lookups to it. The static constructor registers both AppDomain handlers and then loads the name
 * that GetResourceName builds. OnAssemblyResolve answers any request that starts with that name:
 * it loads the bytes that A.ZCJ.JJ returns for the resource of the same name. Initialize has an
 * empty body, so calling it only makes sure the static constructor has run.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using A;

namespace A
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
    internal class AssemblyLoader
    {
        static AssemblyLoader()
        {
            // Both handlers are registered before the Assembly.Load below, so OnAssemblyResolve
            // can answer that load.
            System.AppDomain.CurrentDomain.ResourceResolve += new System.ResolveEventHandler(OnResourceResolve);
            System.AppDomain.CurrentDomain.AssemblyResolve += new System.ResolveEventHandler(OnAssemblyResolve);
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
            A.AssemblyLoader.resourceAssembly = System.Reflection.Assembly.Load(name);
        }
        internal static void Initialize() { }
        private static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
            if (args.Name.StartsWith(name))
            {
                System.IO.Stream stream = assembly.GetManifestResourceStream(name);
                byte[] data = A.ZCJ.JJ(97, stream);
                return System.Reflection.Assembly.Load(data);
            }

            return null;
        }
        private static string GetResourceName(System.Reflection.Assembly assembly)
        {
            string name = assembly.FullName;
            // Keeps the simple name before the first comma and appends '&'. For example, "Foo,
            // Culture=neutral, PublicKeyToken=null" becomes "Foo&".
            int index = name.IndexOf(',');
            if (index >= 0)
            {
                name = name.Substring(0, index);
            }

            return name + '&';
        }
        private static System.Reflection.Assembly OnResourceResolve(object sender, System.ResolveEventArgs args)
        {
            // With no assembly loaded this returns null. Otherwise it returns the loaded assembly
            // only when one of its manifest resource names equals the requested name exactly, and
            // null when none does.
            if (A.AssemblyLoader.resourceAssembly != null)
            {
                foreach (string resourceName in A.AssemblyLoader.resourceAssembly.GetManifestResourceNames())
                {
                    if (resourceName == args.Name)
                    {
                        return A.AssemblyLoader.resourceAssembly;
                    }
                }

                return null;
            }

            return A.AssemblyLoader.resourceAssembly;
        }
        private static readonly System.Reflection.Assembly resourceAssembly;
    }
}
