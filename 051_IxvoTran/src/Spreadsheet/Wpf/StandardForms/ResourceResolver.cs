using System;
using System.Reflection;
using System.IO;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// The static constructor registers both resolve handlers once per AppDomain, before the first
	/// member of this type is used.
	/// </summary>
	internal class ResourceResolver
	{
		// Assembly holding the embedded resources
		static readonly Assembly CurrentAssembly;

		/// <summary>
		/// Initializes static members of the <see cref="ResourceResolver" />.
		/// </summary>
		static ResourceResolver()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;

			// Get this assembly
			Assembly assembly = Assembly.GetExecutingAssembly();

			// Find the assembly display name
			string assemblyName = AssemblyDisplayName(assembly);

			// This is the "name&" form built by AssemblyDisplayName, so the load goes through
			// OnAssemblyResolve.
			CurrentAssembly = Assembly.Load(assemblyName);
		}

		/// <summary>
		/// Calling Initialize is enough to run the static constructor; it has no work of its own.
		/// </summary>
		public ResourceResolver() { }

		/// <summary>
		/// Initializes this class.
		/// </summary>
		internal static void Initialize()
		{
		}

		/// <summary>
		/// Resolve event-handler for assemblies.
		/// </summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="args">The event data.</param>
		/// <returns>The assembly.</returns>
		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			// Get this assembly
			Assembly assembly = Assembly.GetExecutingAssembly();

			// Find the assembly display name
			string assemblyName = AssemblyDisplayName(assembly);

			// Is this the assembly being requested
			if (args.Name.StartsWith(assemblyName))
			{
				// The embedded resource is named by the same "name&" string that the request is
				// matched against.
				Stream assemblyStream = assembly.GetManifestResourceStream(assemblyName);
				byte[] assemblyData = NTH.EE(97L, assemblyStream);
				return Assembly.Load(assemblyData);
			}

			return null;
		}

		/// <summary>
		/// Generate assembly display Name.
		/// </summary>
		/// <param name="assembly">The assembly to get display name off.</param>
		/// <returns>The assembly display name.</returns>
		private static string AssemblyDisplayName(Assembly assembly)
		{
			string name = assembly.FullName;
			int index = name.IndexOf(',');
			if (index >= 0)
				name = name.Substring(0, index);

			// Get the assembly display name
			return name + '&';
		}

		/// <summary>
		/// Resource-resolve event-handler for the application resources.
		/// </summary>
		/// <param name="sender">The originator of the event.</param>
		/// <param name="args">The event data.</param>
		/// <returns>The assembly.</returns>
		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// The assembly is returned only when one of its manifest resources has exactly the
			// requested name.
			if (CurrentAssembly != null)
			{
				foreach (string resource in CurrentAssembly.GetManifestResourceNames())
					if (resource == args.Name)
						return CurrentAssembly;

				return null;
			}
			else
				return CurrentAssembly;
		}
	}
}
