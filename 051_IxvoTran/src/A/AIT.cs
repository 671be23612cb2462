using System;
using System.IO;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Registers assembly and resource resolvers for the whole AppDomain. It then loads a support
    /// assembly that is stored as an encoded manifest resource inside this assembly.
    /// </summary>
    internal class AIT
    {
        static readonly Assembly embeddedResourceAssembly;
        static AIT()
        {
            // The handlers are registered before Assembly.Load runs. That lets the load below be
            // satisfied by ResolveAnyAssembly.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveAnyResource);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAnyAssembly);

            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = GetAssemblyName(thisAssembly);

            embeddedResourceAssembly = Assembly.Load(assemblyName);
        }

        /// <summary>
        /// Deciphers the assembly.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ResolveEventArgs"/> instance containing the event data.</param>
        static Assembly ResolveAnyAssembly(object sender, ResolveEventArgs args)
        {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = GetAssemblyName(thisAssembly);

            // Any requested assembly name starting with this prefix is served from the resource of
            // the same name. CIT.NN decodes that resource into the assembly's bytes.
            if (args.Name.StartsWith(assemblyName))
            {
                //Gets the specified manifest resource from the current assembly.
                Stream stream = thisAssembly.GetManifestResourceStream(assemblyName);
                
                byte[] bytes = CIT.NN(97L, stream);

                return Assembly.Load(bytes);
            }

            return null;
        }

        /// <summary>
        /// Gets the name of the assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        static string GetAssemblyName(Assembly assembly)
        {
            string assemblyName = assembly.FullName;
            int pos = assemblyName.IndexOf(',');
            if (pos >= 0)
            {
                assemblyName = assemblyName.Substring(0, pos);
            }
            // This is the simple name with '&' appended. For "Foo, Version=..." it gives "Foo&",
            // which is used both as the assembly name and as the resource name.
            return assemblyName + '&';
        }
        
        /// <summary>
        /// Finds the assembly that holds the requested resource.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.ResolveEventArgs"/> instance containing the event data.</param>
        static Assembly ResolveAnyResource(object sender, ResolveEventArgs args)
        {
            // Returns the embedded assembly only when it declares a resource with exactly the
            // requested name.
            if (embeddedResourceAssembly != null)
            {
                foreach (string name in embeddedResourceAssembly.GetManifestResourceNames())
                {
                    if (name == args.Name)
                    {
                        return embeddedResourceAssembly;
                    }
                }
            }
            else
            {
                return embeddedResourceAssembly;
            }

            return null;
        }
        
        /// <summary>
        /// This method is empty. Calling it runs the static constructor, which registers the
        /// resolvers.
        /// </summary>
        internal static void Perform() { }
    }
}
