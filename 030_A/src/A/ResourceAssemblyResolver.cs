/*
 * Hooks the domain's resource and assembly resolution so that a companion assembly, stored as a
 * manifest resource of this assembly, supplies resources on request. The static constructor
 * registers both handlers and then loads the companion by name; OnAssemblyResolve answers that
 * load by passing the resource stream through LFQ.QQ. Calling EnsureInitialized triggers all of
 * this once.
 */
namespace A {
    using System;
    using System.IO;
    using System.Reflection;

    internal class ResourceAssemblyResolver
    {
        static ResourceAssemblyResolver()
        {
            // The handlers are registered before the load below so that OnAssemblyResolve is in
            // place to answer it.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string resourceName = GetResourceName(executingAssembly);
            resourceAssembly = Assembly.Load(resourceName);
        }

        /// <summary>
        /// Has no body; calling it runs the static constructor if it has not run yet.
        /// </summary>
        internal static void EnsureInitialized()
        {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = GetResourceName(executingAssembly);
            // Only a request whose name starts with the resource name is answered; every other
            // request gets null, so other handlers can resolve it.
            if (args.Name.StartsWith(text)) {
                Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
                byte[] buffer = LFQ.QQ(97, manifestResourceStream);
                return Assembly.Load(buffer);
            }
            return null;
        }

        private static string GetResourceName(Assembly assembly)
        {
            string fullName = assembly.FullName;
            int num = fullName.IndexOf(',');
            if (num >= 0) {
                fullName = fullName.Substring(0, num);
            }
            // The resource name is the simple assembly name with '&' appended, and
            // OnAssemblyResolve matches requests by this prefix.
            return fullName + "&";
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            // Returns the companion only when it lists a manifest resource with exactly the
            // requested name.
            if (resourceAssembly != null) {
                var manifestResourceNames = resourceAssembly.GetManifestResourceNames();
                foreach (string text in manifestResourceNames) {
                    if (text == args.Name) {
                        return resourceAssembly;
                    }
                }
                return null;
            }
            return resourceAssembly;
        }

        private static readonly Assembly resourceAssembly;
    }
}
