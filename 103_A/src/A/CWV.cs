/*
 * Supplies an assembly that is kept as a manifest resource of the executing assembly, through the
 * AppDomain's resolve events. The static constructor registers both handlers and then calls
 * Assembly.Load with the resource name, so OnAssemblyResolve can serve that load. That handler
 * reads the resource stream, passes it through FWV.FF and loads the returned bytes. The loaded
 * assembly is kept in resourceAssembly, and OnResourceResolve answers resource requests with it
 * when it holds a resource of the requested name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace A
{
    internal class CWV
    {
        private static readonly Assembly resourceAssembly;

        /// <summary>
        /// The handlers must be registered before Assembly.Load, because loading by the resource
        /// name depends on OnAssemblyResolve answering.
        /// </summary>
        static CWV()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            Assembly executing = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(executing);
            resourceAssembly = Assembly.Load(resourceName);
        }

        public CWV()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        internal static void V()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executing = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(executing);
            // Only names that begin with the resource name are answered. For any other name the
            // handler returns null, so this handler does not resolve it.
            if (args.Name.StartsWith(resourceName))
            {
                Stream resourceStream = executing.GetManifestResourceStream(resourceName);
                var buffer = FWV.FF(97L, resourceStream);
                return Assembly.Load(buffer);
            }
            return (Assembly)null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            var name = assembly.FullName;
            // Example: a full name "Foo, Version=..., Culture=neutral" is cut at the first comma
            // to "Foo", which gives "Foo&". A name without a comma is used whole.
            int index = name.IndexOf(',');
            if (index >= 0)
                name = name.Substring(0, index);
            return string.Concat((object)name, (object)'&');
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // The stored assembly is returned only if one of its manifest resource names equals
            // the requested name exactly; otherwise the result is null.
            if (CWV.resourceAssembly != null)
            {
                foreach (string manifestResourceName in CWV.resourceAssembly.GetManifestResourceNames())
                {
                    if (manifestResourceName == args.Name)
                        return CWV.resourceAssembly;
                }
                return (Assembly)null;
            }
            // This line is reached only when resourceAssembly is null, so it also returns null.
            return CWV.resourceAssembly;
        }
    }
}
