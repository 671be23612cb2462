using System;
using System.Windows;
using System.Reflection;
using System.IO;

namespace A {
    internal class EmbeddedAssemblyLoader {
        private static readonly Assembly resourceAssembly;

        /// <summary>
        /// The handlers are attached before Assembly.Load, so the load below can be served by
        /// OnAssemblyResolve. Reversing this order would leave the load unresolved.
        /// </summary>
        static EmbeddedAssemblyLoader() {
            AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            Assembly assembly = Assembly.GetExecutingAssembly();
            string text = GetResourceName(assembly);
            resourceAssembly = Assembly.Load(text);
        }

        public EmbeddedAssemblyLoader() {
        }

        /// <summary>
        /// This does nothing itself. Calling it makes sure the static constructor has run and the
        /// handlers are attached.
        /// </summary>
        internal static void Initialize() {
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string text = GetResourceName(executingAssembly);
            bool flag = args.Name.StartsWith(text);
            Assembly result;
            if (flag) {
                Stream stream = executingAssembly.GetManifestResourceStream(text);
                // The resource stream is transformed by XHK.EE with key 97 before the bytes are
                // loaded.
                byte[] data = XHK.EE(97L, stream);
                result = Assembly.Load(data);
            } else {
                result = null;
            }
            return result;
        }

        private static string GetResourceName(Assembly assembly) {
            string text = assembly.FullName;
            int num = text.IndexOf(',');
            bool flag = num >= 0;
            if (flag) {
                text = text.Substring(0, num);
            }
            // This is the simple assembly name followed by '&'. For example, "Lib, Version=..."
            // gives "Lib&". The same string is both the manifest resource name and the requested
            // assembly-name prefix.
            return text + '&';
        }

        /// <summary>
        /// This returns resourceAssembly only when it contains a manifest resource with exactly the
        /// requested name. Otherwise it returns null.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
            bool flag = resourceAssembly != null;
            Assembly result;
            if (flag) {
                string[] manifestResourceNames = resourceAssembly.GetManifestResourceNames();
                for (int i = 0; i < manifestResourceNames.Length; i++) {
                    string text = manifestResourceNames[i];
                    bool flag2 = text == args.Name;
                    if (flag2) {
                        result = resourceAssembly;
                        return result;
                    }
                }
                result = null;
            } else {
                result = resourceAssembly;
            }
            return result;
        }
    }
}
