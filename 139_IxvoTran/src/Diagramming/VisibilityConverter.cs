/*
 * Converts a Boolean binding value to Visible or Collapsed; non-Boolean values, including null,
 * are returned unchanged.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Globalization;
using System.Windows.Data;
using System.IO.IsolatedStorage;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Converts a boolean value to the Visibility enumeration value.
	/// </summary>
	public class VisibilityConverter : IValueConverter
	{
		public Object Convert(Object value, Type targetType, Object parameter, CultureInfo l)
		{
			if (value is Boolean)
			{
				Boolean visible = (Boolean)value;

				if (parameter != null)
				{
					// A parameter of "~", "!" or "-" inverts the value, so true with "!" gives
					// Collapsed; any other parameter is ignored.
					if (parameter.ToString() == "~" ||
						parameter.ToString() == "!" ||
						parameter.ToString() == "-")
						visible = !visible;
				}

		        return visible ? Visibility.Visible : Visibility.Collapsed;
			}
			else return value;
		}

		public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo l)
		{
			// Writing back through a two-way binding throws here.
			throw new NotSupportedException();
		}
	}
}
