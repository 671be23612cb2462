using System;
using System.Reflection;
using System.IO;

namespace A
{
	internal class RAP
	{
		private static readonly Assembly embeddedAssembly;

		/// <summary>
		/// The handlers are hooked before Assembly.Load, so the load below can be served by
		/// AssemblyResolve from the manifest resource.
		/// </summary>
		static RAP()
		{
			AppDomain.CurrentDomain.ResourceResolve += ResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string embeddedName = GetEmbeddedAssemblyName(executingAssembly);
			embeddedAssembly = Assembly.Load(embeddedName);
		}

		/// <summary>
		/// Calling this runs the static constructor once, which installs both resolve handlers.
		/// </summary>
		internal static void P()
		{ }

		private static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string embeddedName = GetEmbeddedAssemblyName(executingAssembly);
			if (args.Name.StartsWith(embeddedName))
			{
				Stream stream = executingAssembly.GetManifestResourceStream(embeddedName);
				byte[] data = UAP.NN(97L, stream);
				return Assembly.Load(data);
			}
			return null;
		}

		/// <summary>
		/// Takes the simple name and appends '&amp;'. For example, "Foo, Version=…" gives
		/// "Foo&amp;".
		/// </summary>
		private static string GetEmbeddedAssemblyName(Assembly assembly)
		{
			string name = assembly.FullName;
			var index = name.IndexOf(',');
			if (index >= 0)
			{
				name = name.Substring(0, index);
			}
			return name + '&';
		}

		/// <summary>
		/// Returns null when no embedded assembly is loaded or when it has no resource of that
		/// name.
		/// </summary>
		private static Assembly ResourceResolve(object sender, ResolveEventArgs args)
		{
			if (embeddedAssembly != null)
			{
				foreach (string name in embeddedAssembly.GetManifestResourceNames())
				{
					if (name == args.Name)
					{
						return embeddedAssembly;
					}
				}
				return null;
			}
			return embeddedAssembly;
		}
	}
}
