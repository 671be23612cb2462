/*
 * Lets the runtime find an assembly, and resources inside it, that is stored as a manifest
 * resource of the executing assembly. The static constructor hooks both AppDomain resolve events
 * and then loads that assembly by name. OnAssemblyResolve serves that load, and OnResourceResolve
 * then answers resource lookups from the loaded assembly.
 */
using System;
using System.Reflection;

/// <exclude/>
namespace A {
internal class EmbeddedAssemblyLoader {
	private static readonly Assembly resourceAssembly;
	static EmbeddedAssemblyLoader () {
		AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
		AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
		Assembly executingAssembly = Assembly.GetExecutingAssembly ();
		string zip = GetResourceName (executingAssembly);
		resourceAssembly = Assembly.Load (zip);
	}

	/// <summary>
	/// Calling this only forces the static constructor to run, which installs the handlers.
	/// </summary>
	internal static void Initialize () {}

	private static Assembly OnAssemblyResolve (object sender, ResolveEventArgs args) {
		Assembly executingAssembly = Assembly.GetExecutingAssembly ();
		string zip = GetResourceName (executingAssembly);
		if (args.Name.StartsWith (zip)) {
			System.IO.Stream stream = executingAssembly.GetManifestResourceStream (zip);
			byte[] buffer = ZHY.YY (97, stream);
			return Assembly.Load (buffer);
		}

		return null;
	}

	/// <summary>
	/// For example, a full name of "Lib, Culture=neutral" becomes "Lib&amp;". A name with no comma
	/// just gets '&amp;' appended.
	/// </summary>
	private static string GetResourceName (Assembly assembly) {
		string name = assembly.FullName;
		int comma = name.IndexOf (',');
		if (comma >= 0)
			name = name.Substring (0, comma);

		return name + '&';
	}

	private static Assembly OnResourceResolve (object sender, ResolveEventArgs args) {
		if (resourceAssembly != null) {
			string[] names = resourceAssembly.GetManifestResourceNames ();
			foreach (string name in names) {
				if (name == args.Name)
					return resourceAssembly;
			}

			return null;
		}

		return resourceAssembly;
	}
}
}
