/*
 * Looks up a wrapped object's public properties by name through reflection; a null object or an
 * unknown name gives false from HasProperty and null from GetPropertyValue.
 */
using System.Reflection;
using IxvoTran.Scripting;

namespace ReportLayout2
{
	internal class ObjectPropertyProvider
		: IPropertyAccessor
	{
		private object inner;
		public ObjectPropertyProvider(object inner)
		{
			this.inner = inner;
		}

		public bool HasProperty(string name)
		{
			if (inner == null)
				return false;
			else
			{
				return inner.GetType().GetProperty(name) != null;
			}
		}

		public object GetPropertyValue(string name)
		{
			if (inner == null)
				return null;
			else
			{
				PropertyInfo pi =
					inner.GetType().GetProperty(name);

				if (pi == null)
					return null;
				else
					return pi.GetValue(inner, null);
			}
		}
	}
}
