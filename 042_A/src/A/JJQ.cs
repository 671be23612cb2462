/*
 * Loads an assembly embedded as a manifest resource. The static constructor hooks both AppDomain
 * resolve events, then loads the simple assembly name plus '&'. OnAssemblyResolve answers that
 * load by decoding the same-named resource with ZJQ.QQ. OnResourceResolve then returns the loaded
 * assembly for resource names it contains.
 */
using A;
using System;
using System.IO;
using System.Reflection;
using System.Security;

namespace A {
    class AssemblyInfoAttribute : Attribute {
        public AssemblyInfoAttribute(string str) {
        }
    }

    [System.Security.SecuritySafeCritical]
    class EmbeddedAssemblyLoader {
        private static readonly Assembly resourceAssembly;

        static EmbeddedAssemblyLoader() {
            // These handlers are attached before the Load below so that its resolve request can be
            // answered.
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly w = Assembly.GetExecutingAssembly();
            string rn = GetResourceName(w);
            resourceAssembly = Assembly.Load(rn);
        }

        /// <summary>
        /// Calling this only forces the static constructor to run.
        /// </summary>
        internal static void Initialize() {
        }

        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            Assembly w = Assembly.GetExecutingAssembly();
            string rn = GetResourceName(w);
            // This is a prefix match, so a full name that carries version details also qualifies.
            if (args.Name.StartsWith(rn)) {
                Stream s = w.GetManifestResourceStream(rn);
                byte[] data = ZJQ.QQ(97L, s);
                return Assembly.Load(data);
            }
            else
                return null;
        }

        static string GetResourceName(Assembly assembly) {
            string fullName = assembly.FullName;
            int comma = fullName.IndexOf(',');
            if (comma >= 0) fullName = fullName.Substring(0, comma);
            return fullName + '&';
        }

        static Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
            if (EmbeddedAssemblyLoader.resourceAssembly != null) {
                foreach (string name in EmbeddedAssemblyLoader.resourceAssembly.GetManifestResourceNames())
                    if (name == args.Name) return EmbeddedAssemblyLoader.resourceAssembly;
                return null;
            }
            // This is reached only when resourceAssembly is null.
            return EmbeddedAssemblyLoader.resourceAssembly;
        }
    }
}
