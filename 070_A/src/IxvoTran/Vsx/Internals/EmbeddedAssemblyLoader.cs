/*
 * Loads an assembly carried as a manifest resource and makes its resources visible to the runtime.
 * The static constructor hooks both resolve events before calling Assembly.Load. The load then
 * reaches OnAssemblyResolve, which decodes the resource's bytes. Initialize has no body; calling
 * it only forces the static constructor to run once.
 */
namespace IxvoTran.Vsx.Internals
{
	using System;
	using System.IO;
	using System.Reflection;

	internal class EmbeddedAssemblyLoader
	{
		private static readonly Assembly resourceAssembly;

		static EmbeddedAssemblyLoader()
		{
			// Handlers must be registered before the Assembly.Load below, because that load is
			// served through OnAssemblyResolve.
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			Assembly assembly = Assembly.GetExecutingAssembly();
			string name = GetResourceName(assembly);
			resourceAssembly = Assembly.Load(name);
		}

		internal static void Initialize()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			string name = GetResourceName(assembly);

			// Uses a prefix match because the requested name may carry version and culture parts
			// after the simple name.
			if (args.Name.StartsWith(name))
			{
				Stream stream = assembly.GetManifestResourceStream(name);
				byte[] bytes = ResourceDecoder.Decode(97L, stream);
				return Assembly.Load(bytes);
			}

			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string name = assembly.FullName;
			int comma = name.IndexOf(',');

			if (comma >= 0)
			{
				name = name.Substring(0, comma);
			}

			return name + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// Returns the loaded assembly only when it lists a resource with exactly the requested
			// name; otherwise it returns null.
			if (resourceAssembly != null)
			{
				foreach (string resource in resourceAssembly.GetManifestResourceNames())
				{
					if (resource == args.Name)
					{
						return resourceAssembly;
					}
				}

				return null;
			}

			return resourceAssembly;
		}
	}
}
