using System;
using System.Reflection;
using System.Security;

namespace A
{
    /// <summary>
    /// Provides storage for embedded assembly data. Allows for on-fly
    /// assembly load and byte array decryption.
    /// </summary>
    [SecuritySafeCritical]
    class HSI
    {
        // Assembly that holds the embedded resources.
        private static readonly Assembly embeddedAssembly;

        /// <summary>
        /// Handlers are registered before the Load below, so that the Load can already be answered
        /// by OnAssemblyResolve.
        /// </summary>
        static HSI()
        {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

            // The embedded assembly is named after this assembly with '&' appended, so it never
            // matches this assembly's own name.
            var assembly = Assembly.GetExecutingAssembly();
            var assemblyName = GetResourceName(assembly);
            embeddedAssembly = Assembly.Load(assemblyName);
        }

        /// <summary>
        /// Serves no purpose. Used for module obfuscation only.
        /// </summary>
        internal static void K()
        {
        }

        /// <summary>
        /// Event handler for AppDomain.AssemblyResolve.  Raised when
        /// the runtime fails to resolve an assembly reference.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs e)
        {
            // The resource name is rebuilt on every call, not cached, so the handler needs no
            // static state and works even while the static constructor is still running.
            var assembly = Assembly.GetExecutingAssembly();
            var assemblyName = GetResourceName(assembly);

            // A prefix test, because the requested name is a full display name with version and
            // culture after the simple name.
            if (e.Name.StartsWith(assemblyName))
            {
                var assemlyStrem =
                    assembly.GetManifestResourceStream(assemblyName);
                // The resource bytes are decoded by JSI.KK with key 97, the same key GSI uses for
                // its string table, before the runtime gets them.
                var buffer = JSI.KK(97, assemlyStrem);
                return Assembly.Load(buffer);
            }

            // Returning null lets other handlers or the runtime's normal failure handle names that
            // are not ours.
            return null;
        }

        /// <summary>
        /// Converts the executing assembly name to an embedded resource name.
        /// </summary>
        private static string GetResourceName(Assembly assembly)
        {
            var assemblyFullName = assembly.FullName;
            // FullName is "Name, Version=..., Culture=..., PublicKeyToken=..."; only the part
            // before the first comma is kept.
            var nameEndIndex = assemblyFullName.IndexOf(',');
            if (nameEndIndex >= 0)
            {
                assemblyFullName = assemblyFullName.Substring(0, nameEndIndex);
            }
            return assemblyFullName + '&';
        }

        /// <summary>
        /// Event handler for AppDomain.ResourceResolve. Raised when the
        /// runtime fails to resolve a reference to a localized embedded resource.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs e)
        {
            // Answers only for resource names the embedded assembly actually declares, so
            // unrelated lookups still fail normally.
            if (embeddedAssembly != null)
            {
                var resourceNames = embeddedAssembly.GetManifestResourceNames();
                foreach (var rN in resourceNames)
                {
                    if (rN == e.Name)
                    {
                        return embeddedAssembly;
                    }
                }

                return null;
            }
            else
            {
                return embeddedAssembly;
            }
        }
    }
}
