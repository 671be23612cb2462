/*
 * Registers resolve handlers on the current AppDomain and loads a companion assembly named after
 * the executing assembly's simple name plus an ampersand. The static constructor hooks both events
 * before calling Assembly.Load, so that load can be served by OnAssemblyResolve. OnAssemblyResolve
 * reads the matching manifest resource, passes it through WUQ.QQ and loads the resulting bytes.
 * OnResourceResolve then answers resource lookups with the loaded assembly when it lists the
 * requested name. EnsureLoaded has an empty body, so calling it only forces the static constructor
 * to run.
 */
namespace A {
	using System;
	using System.Reflection;
	using System.Security;
	using System.IO;

	[SecuritySafeCritical]
	internal class EmbeddedAssemblyLoader {
		/// <summary>
		/// The handlers must be attached before Assembly.Load below, or the resolve event could not
		/// supply the assembly for that load.
		/// </summary>
		static EmbeddedAssemblyLoader() {
			AppDomain.CurrentDomain.ResourceResolve +=
				new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve +=
				new ResolveEventHandler(OnAssemblyResolve);

			Assembly entryAssm = Assembly.GetExecutingAssembly();
			string resName = FetchResourceName(entryAssm);
			resourceAssembly = Assembly.Load(resName);
		}

		internal static void EnsureLoaded() {}

		private static Assembly OnAssemblyResolve(object sender,
			ResolveEventArgs e)
		{
			Assembly entryAssm =
				Assembly.GetExecutingAssembly();
			string resName = FetchResourceName(
				entryAssm);

			// StartsWith is used because e.Name is a full display name, with version and culture
			// after the simple name, while resName holds only the prefix.
			if (e.Name.StartsWith(resName)) {
				Stream s = entryAssm.GetManifestResourceStream(resName);
				byte[] data = WUQ.QQ(97L, s);
				return Assembly.Load(data);
			}

			return null;
		}

		/// <summary>
		/// Cuts FullName at its first comma and appends '&amp;'; for example, "Lib, Version=...,
		/// Culture=neutral" becomes "Lib&amp;". A name without a comma is used whole.
		/// </summary>
		private static string FetchResourceName(Assembly asm) {
			string asmName = asm.FullName;
			int commaIndex = asmName.IndexOf(',');
			if (commaIndex >= 0) {
				asmName = asmName.Substring(0, commaIndex);
			}

			return asmName + '&';
		}

		private static Assembly OnResourceResolve(object sender,
			ResolveEventArgs e)
		{
			if (resourceAssembly != null) {
				foreach (string nm in resourceAssembly.GetManifestResourceNames()) {
					// The comparison is an exact, case-sensitive string match.
					if (nm == e.Name) {
						return resourceAssembly;
					}
				}

				return null;
			}

			// Reached only when resourceAssembly is null, so this returns null.
			return resourceAssembly;
		}

		private static readonly Assembly resourceAssembly;
	}
}
