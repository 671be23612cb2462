/*
 * Loads an assembly that is stored as a manifest resource of this assembly and makes its resources
 * reachable. The static constructor registers both AppDomain resolve handlers first and then calls
 * Assembly.Load with a name that no file on disk satisfies. OnAssemblyResolve answers that load by
 * reading the resource bytes through Vsx.ResourceReader. The loaded assembly is kept in
 * scriptAssembly, which OnResourceResolve then searches.
 */
using System;
using System.IO;
using System.Reflection;

namespace IxvoTran {
    internal class Script {
        private static readonly Assembly scriptAssembly;

        static Script() {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            Assembly asm = Assembly.GetExecutingAssembly();
            string res_name = GetAssemblyResName(asm);
            scriptAssembly = Assembly.Load(res_name);
        }

        /// <summary>
        /// Calling this empty method only forces the static constructor to run.
        /// </summary>
        internal static void Init() {
            // nop
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            Assembly asm = Assembly.GetExecutingAssembly();
            string res_name = GetAssemblyResName(asm);
            // args.Name is a full display name, so a prefix match on the resource name is used.
            if (args.Name.StartsWith(res_name)) {
                Stream resource = asm.GetManifestResourceStream(res_name);
                var data = Vsx.ResourceReader.ReadAsByteArray(97L, resource);
                return Assembly.Load(data);
            }

            return null;
        }

        private static string GetAssemblyResName(Assembly asm) {
            string name = asm.FullName;
            int idx = name.IndexOf(',');
            if (idx >= 0)
                name = name.Substring(0, idx);
            // For example, "IxvoTran.Vsx, Version=..." gives "IxvoTran.Vsx&".
            return name + '&';
        }

        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
            // While the load in the static constructor is still running, scriptAssembly is null,
            // so requests made then get null.
            if (scriptAssembly != null) {
                foreach (string name in scriptAssembly.GetManifestResourceNames()) {
                    if (name == args.Name)
                        return scriptAssembly;
                }
            }

            return null;
        }
    }
}
