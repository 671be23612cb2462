// Stand-in for System.Windows.Application (WPF, not served on net10.0): only GetResourceStream,
// which finds a resource by name among the manifest resources of the loaded assemblies.
using System;
using System.IO;
using System.Windows.Resources;

namespace System.Windows
{
	public class Application
	{
		/// <summary>
		/// Returns the resource that a relative URI names; throws IOException when no loaded
		/// assembly holds it, as WPF does for a missing resource.
		/// </summary>
		public static StreamResourceInfo GetResourceStream(Uri uriResource)
		{
			string name = uriResource.OriginalString.TrimStart('/').Replace('/', '.');
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic)
					continue;
				foreach (string resource in assembly.GetManifestResourceNames())
				{
					if (string.Equals(resource, name, StringComparison.OrdinalIgnoreCase))
						return new StreamResourceInfo(assembly.GetManifestResourceStream(resource), null);
				}
			}
			throw new IOException("Cannot locate resource '" + uriResource.OriginalString + "'.");
		}
	}
}
