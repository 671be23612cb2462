using System;
using System.Reflection;
using System.IO;

namespace A
{
	internal class CMS
	{
		internal static void V() 
		{

		}
		static readonly Assembly innerAssembly;
		static CMS()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			Assembly assembly = Assembly.GetExecutingAssembly();
			string prefix = GetPrefix(assembly);
			// Both handlers are registered first because this load raises AssemblyResolve, which
			// must already be hooked to supply the bytes.
			innerAssembly = Assembly.Load(prefix);
		}


		// Called when the app starts and tries to resolve the inner(along with us) assembly 
		static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly currentAssembly = Assembly.GetExecutingAssembly();
			string prefix = GetPrefix(currentAssembly);

			// Any other assembly name returns null so other resolvers or the default probing can
			// handle it.
			if (args.Name.StartsWith(prefix))
			{
				Stream stream = currentAssembly.GetManifestResourceStream(prefix);
				byte[] ba = FUS.CC(97, stream);
				return Assembly.Load(ba);
			}
			return null;
		}

		static string GetPrefix(Assembly asm)
		{
			string fullName = asm.FullName;
			int comaIndex = fullName.IndexOf(',');
			if (comaIndex >= 0)
			{
				fullName = fullName.Substring(0, comaIndex);
			}
			// The simple name is cut at the first comma, so a full name starting "Lib, Version="
			// yields "Lib&".
			return fullName + (char)38;//&
		}

		// Called during the running of the app 
		static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (innerAssembly != null)
			{
				foreach (string s in innerAssembly.GetManifestResourceNames())
				{
					// The inner assembly is returned only when it owns a resource of exactly this
					// name.
					if (s == args.Name)
						return innerAssembly;
				}
				return null;
			}
			return innerAssembly;
		}
	}
}
