using System;
using System.Reflection;
using System.IO;
using System.Runtime.CompilerServices;

namespace A
{
    /// <summary>
    /// Loads the library's embedded resource assembly and answers the runtime's resolve requests
    /// for it and for its resources.
    /// </summary>
    class ClosedAssemblyResolver
    {
        private static readonly Assembly resourceAssembly;

        /// <summary>
        /// The handlers are hooked before Assembly.Load. That load cannot find the name on disk, so
        /// it goes through OnAssemblyResolve.
        /// </summary>
        static ClosedAssemblyResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            var resourcesAssembly = Assembly.GetExecutingAssembly();
            var resourceName = GetDllName(resourcesAssembly);
            resourceAssembly = Assembly.Load(resourceName);
        }

        /// <summary>
        /// The body is empty. Calling it runs the static constructor, which registers the handlers
        /// once.
        /// </summary>
        internal static void Initialize()
        {
        }
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var resourcesAssembly = Assembly.GetExecutingAssembly();
            var resourceName = GetDllName(resourcesAssembly);

            // Matches by prefix, because the requested name may carry version, culture and key
            // after the simple name.
            if (args.Name.StartsWith(resourceName))
            {
                Stream stream = resourcesAssembly.GetManifestResourceStream(resourceName);
                // The manifest stream is turned into assembly bytes by GUV.QQ with 97 before it is
                // loaded.
                byte[] bytes = GUV.QQ(97, stream);
                return Assembly.Load(bytes);
            }
            return null;

        }

        /// <summary>
        /// Takes the simple name from the full display name, the part before the first comma, and
        /// adds '&amp;'.
        /// </summary>
        private static string GetDllName(Assembly assembly)
        {
            string resourcesAssemblyName = assembly.FullName;
            int commaIndex = resourcesAssemblyName.IndexOf(',');
            if (commaIndex >= 0)
            {
                resourcesAssemblyName = resourcesAssemblyName.Substring(0, commaIndex);
            }
            return resourcesAssemblyName + '&';
        }


        /// <summary>
        /// Returns the resource assembly only when it actually holds the requested resource name.
        /// Otherwise it returns null so that other lookups can proceed.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (ClosedAssemblyResolver.resourceAssembly != null)
            {
                foreach (var item in ClosedAssemblyResolver.resourceAssembly.GetManifestResourceNames())
                {
                    if (item == args.Name)
                    {
                        return ClosedAssemblyResolver.resourceAssembly;
                    }
                }
                return null;
            }

            return ClosedAssemblyResolver.resourceAssembly;
        }
    }
}
