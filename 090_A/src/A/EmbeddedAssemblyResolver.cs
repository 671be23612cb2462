using System;
using System.IO;
using System.Reflection;


namespace A {
    /// <summary>
    /// Hooks the current AppDomain so that an assembly and resources carried inside this one as a
    /// manifest resource can be loaded on demand.
    /// </summary>
    class EmbeddedAssemblyResolver {
        private static readonly System.Reflection.Assembly embeddedAssembly = null;

        /// <summary>
        /// The handlers are attached before Assembly.Load, so the load below reaches
        /// OnAssemblyResolve and is served from the embedded resource.
        /// </summary>
        static EmbeddedAssemblyResolver() {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string name = GetEmbeddedAssemblyName(executingAssembly);
            embeddedAssembly = System.Reflection.Assembly.Load(name);
        }

        /// <summary>
        /// Empty on purpose: calling it only forces the static constructor above to run once.
        /// </summary>
        internal static void Initialize() {
        }

        private static System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string name = GetEmbeddedAssemblyName(executingAssembly);

            // Prefix match, so a full display name with version, culture and key still matches the
            // short "Name&" form.
            if (args.Name.StartsWith(name)) {
                Stream stream = executingAssembly.GetManifestResourceStream(name);
                // The resource stream is decoded by AXQ.QQ before loading; Assembly.Load(byte[])
                // needs the decoded image.
                byte[] bytes = AXQ.QQ(97, stream);
                return System.Reflection.Assembly.Load(bytes);
            }

            return null;
        }

        private static string GetEmbeddedAssemblyName(System.Reflection.Assembly assembly) {
            string text = assembly.FullName;
            int num = text.IndexOf(',');

            if (num >= 0)
                text = text.Substring(0, num);

            return text + '&';
        }

        private static System.Reflection.Assembly OnResourceResolve(object sender, ResolveEventArgs args) {
            if (EmbeddedAssemblyResolver.embeddedAssembly != null) {
                string[] resourceNames =  EmbeddedAssemblyResolver.embeddedAssembly.GetManifestResourceNames();
                foreach (string name in resourceNames) {
                    // Exact, case-sensitive comparison with the requested resource name.
                    if (name == args.Name) {
                        // Answers only for resources the embedded assembly lists, so other
                        // resolvers can handle the rest.
                        return EmbeddedAssemblyResolver.embeddedAssembly;
                    }
                }

                return null;
            }

            return EmbeddedAssemblyResolver.embeddedAssembly;
        }
    }
}
