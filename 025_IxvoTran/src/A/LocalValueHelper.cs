/*
 * Snapshots, restores and copies the locally set values of dependency properties, index-matched to
 * a property array, and tells whether a property still has its default value.
 */
using System.Windows;

namespace A
{
	internal static class LocalValueHelper
	{
		public static object[] GetLocalValues(DependencyObject one, DependencyProperty[] properties)
		{
			object[] values = new object[properties.Length];
			for (int i = 0, ln = properties.Length; i < ln; i++)
			{
				// ReadLocalValue returns DependencyProperty.UnsetValue where no local value
				// exists, so unset slots are recorded as well.
				values[i] = one.ReadLocalValue(properties[i]);
			}

			return values;
		}

		public static void SetValues(DependencyObject one, DependencyProperty[] properties, object[] values)
		{
			for (int i = 0, ln = properties.Length; i < ln; i++)
			{
				// values must be at least as long as properties and in the same order, as GetLocalValues
				// returns them.
				one.SetValue(properties[i], values[i]);
			}
		}

		public static void CopyLocalValues(DependencyObject one, DependencyObject two, DependencyProperty[] properties)
		{
			for (int i = 0, ln = properties.Length; i < ln; i++)
			{
				// Copies each property's local value from one to two in array order, reading and
				// writing it in the same step.
				two.SetValue(properties[i], one.ReadLocalValue(properties[i]));
			}
		}

		public static void CopyLocalValues(DependencyObject one, DependencyObject two, DependencyProperty property)
		{
			two.SetValue(property, one.ReadLocalValue(property));
		}

		public static bool IsDefaultValue(DependencyObject one, DependencyProperty property)
		{
			ValueSource source = DependencyPropertyHelper.GetValueSource(one, property);

			// Counts as default only when the base source is the metadata default and no
			// expression, coercion or animation applies; a style, inherited or local value gives
			// false.
			if (!source.IsExpression && !source.IsCoerced && !source.IsAnimated &&
				source.BaseValueSource == BaseValueSource.Default)
				return true;
			else
				return false;
		}
	}
}
