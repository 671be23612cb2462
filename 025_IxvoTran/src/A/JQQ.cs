/*
 * Resolves type names during deserialization in three steps. It first tries an already-loaded
 * assembly, then Assembly.Load, and then Utilities.GetLoadedType using the simple assembly name,
 * where one specific name is swapped for another.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using IxvoTran.Common.Wpf;

namespace A
{
	internal sealed class JQQ : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			Assembly assembly = Utilities.GetLoadedAssembly(assemblyName);
			if (assembly != null)
			{
				return assembly.GetType(typeName, false);
			}
			// Load failures are swallowed so that the name-based fallback below still runs.
			try
			{
				assembly = Assembly.Load(assemblyName);
				if (assembly != null)
				{
					return assembly.GetType(typeName, false);
				}
			}
			catch (Exception)
			{
			}
			// The simple name is the text before the first comma of the full assembly name.
			string text = assemblyName.Split(new char[]
			{
				','
			})[0];
			if (text == EZQ.K(38568))
			{
				text = EZQ.K(38589);
			}
			return Utilities.GetLoadedType(typeName, text);
		}
	}
}
