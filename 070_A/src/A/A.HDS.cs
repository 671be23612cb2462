using System;
using System.IO;
using System.Reflection;
using A;

namespace A
{
	/// <summary>
	/// Контейнерен клас за таковите елементи на нашата библиотека,
	/// които зависят от външни библиотеки.
	/// </summary>
	internal class HDS
	{
		private static readonly Assembly resourceAssembly;

		/// <summary>
		/// Подсигурява наличността на първокомпилираната външна библиотека.
		/// </summary>
		static HDS()
		{
			// The handlers are registered before Assembly.Load, so loading the helper name is
			// served by ResolveAssembly.
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

			var currentAssembly = Assembly.GetExecutingAssembly();
			string dynamicAssemblyPrefix = GetDynamicAssemblyName(currentAssembly);
			resourceAssembly = Assembly.Load(dynamicAssemblyPrefix);
		}

		/// <summary>
		/// Подсигурява наличността на този клас и неговите абстрактни класове за рефлекция.
		/// Това веднага зарежда ормежиращите ги класове-обвивки.
		/// Този метод трябва да се обяви в начинащите класове за подсигуряване от
		/// оптимизиращо изтриване!
		/// </summary>
		internal static void ReflectionSupport()
		{
		}


		private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			var assembly = Assembly.GetExecutingAssembly();
			string dynamicAssemblyPrefix = GetDynamicAssemblyName(assembly);

			// The helper name is this assembly's simple name plus '&'. Matching requests are
			// served from the embedded resource of the same name, decoded by CDS.CC.
			if (args.Name.StartsWith(dynamicAssemblyPrefix))
			{
				Stream stream = assembly.GetManifestResourceStream(dynamicAssemblyPrefix);
				byte[] asmData = CDS.CC(97L, stream);

				return Assembly.Load(asmData);
			}

			return null;
		}

		private static string GetDynamicAssemblyName(Assembly asm)
		{
			string name = asm.FullName;
			int pos = name.IndexOf(',');
			if (pos >= 0)
				name = name.Substring(0, pos);

			return name + '&';
		}
		private static Assembly ResolveResource(object sender, ResolveEventArgs args)
		{
			// The helper is returned only when it holds the requested resource. Otherwise null is
			// returned so other handlers can still answer.
			if (resourceAssembly != null)
			{
				var names = resourceAssembly.GetManifestResourceNames();
				foreach (string name in names)
					if (name == args.Name)
						return resourceAssembly;

				return null;
			}

			return resourceAssembly;
		}
	}
}
