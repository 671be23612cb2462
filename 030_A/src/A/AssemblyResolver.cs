/*
 * Registers AppDomain handlers that supply an assembly stored as a manifest resource inside the
 * executing assembly, and the static constructor loads that assembly once. The requested assembly
 * name and the resource name both come from GetMangledAssemblyName. OnAssemblyResolve reads that
 * resource, turns it into bytes through FAY.YY and loads them. OnResourceResolve answers resource
 * requests from the loaded assembly's resource names. Dummy exists so a caller can make the static
 * constructor run before any of this is needed.
 */
using System;
using System.Reflection;
using System.IO;

namespace A
{
    class AssemblyResolver
    {
        // embedded assembly.
        static readonly Assembly Scripting = null;

        static AssemblyResolver()
        {
            // Both handlers are attached before the Assembly.Load call below, so OnAssemblyResolve
            // is already in place when the mangled name is requested.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly thisass = Assembly.GetExecutingAssembly();
            string resourceName = GetMangledAssemblyName(thisass);

            Scripting = Assembly.Load(resourceName);
        }

        /// <summary>
        /// Force the static constructor to run.
        /// </summary>
        internal static void Dummy()
        {
        }

        /// <exclude/>
        static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly thisass = Assembly.GetExecutingAssembly();

            string resourceName = GetMangledAssemblyName(thisass);
            // StartsWith also accepts a full display name that begins with the mangled simple
            // name.
            if (args.Name.StartsWith(resourceName))
            {
                Stream stm = thisass.GetManifestResourceStream(resourceName);
                byte[] data = FAY.YY(97L, stm);
                return Assembly.Load(data);
            }
            return null;
        }

        /// <exclude/>
        static string GetMangledAssemblyName(Assembly thisass)
        {
            string asssemblyName = thisass.FullName;
            // The name is cut at the first comma and '&' is appended, so a full name such as "Lib,
            // Culture=neutral" becomes "Lib&".
            int p = asssemblyName.IndexOf(',');
            if (p >= 0)
                asssemblyName = asssemblyName.Substring(0, p);
            return asssemblyName + '&';
        }

        /// <exclude/>
        static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (AssemblyResolver.Scripting == null)
                return AssemblyResolver.Scripting;
            else
            {
                // A resource request is claimed only when its name exactly matches one of the
                // loaded assembly's resource names; otherwise null lets the normal lookup go on.
                string[] names = AssemblyResolver.Scripting.GetManifestResourceNames();
                foreach (string name in names)
                {
                    if (name == args.Name)
                        return AssemblyResolver.Scripting;
                }
                return null;
            }
        }
    }
}
