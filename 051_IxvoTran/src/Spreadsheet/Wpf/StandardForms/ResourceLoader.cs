/*
 * Loads an assembly carried inside this one as a manifest resource and answers resource lookups
 * from it. The static constructor hooks both AppDomain resolve events, then calls Assembly.Load
 * with the prefix name; OnAssemblyResolve answers any request starting with that prefix by reading
 * the same-named resource through ExtractBytes and loading the bytes, so the hooks are added
 * first. LoadAssemblies has an empty body, and calling it forces the static constructor to run.
 */
using System;
using System.Reflection;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class ResourceLoader
	{
		private static readonly Assembly values;

		static ResourceLoader()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			Assembly executing = Assembly.GetExecutingAssembly();
			String prefix = GetAssemblyName(executing);
			values = Assembly.Load(prefix);
		}

		public ResourceLoader()
		{
		}

		internal static void LoadAssemblies()
		{
		}

		private static System.Reflection.Assembly OnAssemblyResolve(Object obj, ResolveEventArgs args)
		{
			Assembly pluggable_assembly = Assembly.GetExecutingAssembly();
			String prefix = GetAssemblyName(pluggable_assembly);
			if (args.Name.StartsWith(prefix))
			{
				System.IO.Stream input = pluggable_assembly.GetManifestResourceStream(prefix);
				byte[] arr = IxvoTran.Common.Wpf.Utils.ExtractBytes(97L, input);
				return Assembly.Load(arr);
			}
			return null;
		}

		private static string GetAssemblyName(Assembly pluggable_assembly)
		{
			string nm = pluggable_assembly.FullName;
			int idx_comma = nm.IndexOf(',');
			if (idx_comma >= 0)
				nm = nm.Substring(0, idx_comma);
			nm = nm + '&';
			return nm;
		}

		private static System.Reflection.Assembly OnResourceResolve(Object obj, ResolveEventArgs args)
		{
			if (values != null)
			{
				foreach (string s in values.GetManifestResourceNames())
				{
					if (s == args.Name)
						return values;
				}
				return null;
			}
			return values;
		}
	}
}
