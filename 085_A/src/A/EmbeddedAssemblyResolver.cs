/*
 * Loads an assembly image held as a manifest resource of the executing assembly and hooks the
 * current AppDomain so that later assembly and resource lookups can be answered from it. The
 * static constructor attaches both resolve handlers and then loads the name built by
 * GetResourceName. OnAssemblyResolve answers that name by passing the resource stream to FDQ.QQ
 * and loading the returned bytes. OnResourceResolve then points resource lookups at the loaded
 * assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace A
{
	internal class EmbeddedAssemblyResolver
	{
        /// <summary>
        /// Has no body; a call only makes the runtime run the static constructor first, which does
        /// all the setup.
        /// </summary>
        internal static void Initialize()
        {
        }

        static EmbeddedAssemblyResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(EmbeddedAssemblyResolver.OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(EmbeddedAssemblyResolver.OnAssemblyResolve);
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // The handlers are attached before this load so that a request for the resource name
            // can be answered by OnAssemblyResolve.
            string text = EmbeddedAssemblyResolver.GetResourceName(executingAssembly);
            EmbeddedAssemblyResolver.resourceAssembly = Assembly.Load(text);
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = EmbeddedAssemblyResolver.GetResourceName(executingAssembly);
			// Any requested name that begins with the resource name is answered from the embedded
			// stream; all other names get null.
			if (args.Name.StartsWith(text))
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
				byte[] buffer = FDQ.QQ(97L, manifestResourceStream);
				return Assembly.Load(buffer);
			}
			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string text = assembly.FullName;
			int num = text.IndexOf(',');
			if (num >= 0)
			{
				text = text.Substring(0, num);
			}
			// Keeps the simple name before the first comma and appends '&', e.g. "App,
			// Culture=neutral" gives "App&".
			return text + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Before the assembly is loaded this returns null; afterwards it returns the loaded
			// assembly only when one of its manifest resource names equals the requested name
			// exactly.
			if (EmbeddedAssemblyResolver.resourceAssembly != null)
			{
				string[] manifestResourceNames = EmbeddedAssemblyResolver.resourceAssembly.GetManifestResourceNames();
				for (int i = 0; i < manifestResourceNames.Length; i++)
				{
					string text = manifestResourceNames[i];
					if (text == args.Name)
					{
						return EmbeddedAssemblyResolver.resourceAssembly;
					}
				}
				return null;
			}
			return EmbeddedAssemblyResolver.resourceAssembly;
		}

		private static readonly Assembly resourceAssembly;
	}
}
