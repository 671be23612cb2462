/*
 * Supplies an assembly from a manifest resource of this assembly and answers resource lookups from
 * it. The static constructor hooks both AppDomain events before calling Assembly.Load, because
 * that load can only succeed through ResolveAssembly. Initialize does nothing itself; calling it
 * just forces the static constructor to run.
 */
using System;
using System.Reflection;
using System.IO;

namespace IxvoTran.Scheduling.Wpf.Outlook
{
	///<summary>
	///Loads the dlls embedded in the assembly on demand.
	///</summary>
	internal class AssemblyResolver
	{
		private static readonly Assembly resourceAssembly;

		static AssemblyResolver()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

			Assembly exec = Assembly.GetExecutingAssembly();
			string resName = GetAssemblyName(exec);
			resourceAssembly = Assembly.Load(resName);
		}

		public AssemblyResolver()
		{
		}

		internal static void Initialize()
		{
		}

		private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			Assembly exec = Assembly.GetExecutingAssembly();
			string name = GetAssemblyName(exec);

			if (args.Name.StartsWith(name))
			{
				Stream stream = exec.GetManifestResourceStream(name);
				byte[] data = ZEA.AA(97L, stream);
				return Assembly.Load(data);
			}

			return null;
		}

		private static string GetAssemblyName(Assembly exec)
		{
			string name = exec.FullName;
			int idx = name.IndexOf(',');
			if (idx >= 0)
				name = name.Substring(0, idx);

			return name + '&';
		}

		private static Assembly ResolveResource(object sender, ResolveEventArgs args)
		{
			if (resourceAssembly != null)
			{
				foreach (string name in resourceAssembly.GetManifestResourceNames())
					if (name == args.Name)
						return resourceAssembly;

				return null;
			}

			return resourceAssembly;
		}
	}
}
