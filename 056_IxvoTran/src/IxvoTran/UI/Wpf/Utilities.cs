using System;
using System.Collections;
using System.Reflection;
using System.Windows;

namespace IxvoTran.UI.Wpf
{
	/// <summary>
	/// Reflection helpers of the property grid.
	/// </summary>
	internal static class Utilities
	{
		/// <summary>
		/// Tells whether values of the type are collections the collection editor edits; strings are
		/// not.
		/// </summary>
		internal static bool IsCollection(Type type)
		{
			return type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);
		}

		/// <summary>
		/// Tells whether the property can be set from outside its class.
		/// </summary>
		internal static bool IsPropertyEnabled(PropertyInfo info)
		{
			return info.CanWrite && info.GetSetMethod() != null;
		}

		/// <summary>
		/// Replaces a frozen value of the property (a shared brush, for example) by an editable copy,
		/// so that editing it doesn't throw.
		/// </summary>
		internal static void CloneFrozenObject(PropertyInfo info, object component)
		{
			if (!IsPropertyEnabled(info) || info.GetIndexParameters().Length > 0)
				return;

			Freezable value = info.GetValue(component, null) as Freezable;
			if (value != null && value.IsFrozen)
				info.SetValue(component, value.Clone(), null);
		}
	}
}
