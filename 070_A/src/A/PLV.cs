/*
 * Registers resolve handlers so that an assembly kept as a manifest resource, named after this
 * assembly's simple name plus '&', can be loaded from its transformed bytes. The static
 * constructor then loads that assembly, and later resource lookups for names it contains are
 * answered with it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;

namespace A
{
	internal class PLV
	{
		private static readonly Assembly embeddedAssembly;

		static PLV()
		{
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string str = GetResourceName(executingAssembly);
			embeddedAssembly = Assembly.Load(str);
		}

		public PLV()
		{
		}

		/// <summary>
		/// Empty; calling it makes the static constructor run, if it has not run yet, which
		/// registers the handlers.
		/// </summary>
		internal static void K()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string str = GetResourceName(executingAssembly);
			// Matches by prefix, since the requested name carries version and culture after the
			// simple name.
			if (args.Name.StartsWith(str))
			{
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(str);
				byte[] numArray = GLV.QQ(97, manifestResourceStream);
				return Assembly.Load(numArray);
			}
			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string fullName = assembly.FullName;
			int num = fullName.IndexOf(',');
			if (num >= 0)
			{
				fullName = fullName.Substring(0, num);
			}
			// For a full name "App, Culture=neutral" the result is "App&".
			return fullName + '&';
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			if (PLV.embeddedAssembly == null)
			{
				return PLV.embeddedAssembly;
			}
			else
			{
				// Returns the embedded assembly only when it has a resource whose name equals the
				// requested name exactly.
				string[] manifestResourceNames = PLV.embeddedAssembly.GetManifestResourceNames();
				var strs = from resourceName in manifestResourceNames
					where resourceName == args.Name
					select resourceName;
				if (strs.Any<string>())
				{
					return PLV.embeddedAssembly;
				}
			}
			return null;
		}
	}
}
