/*
 * Maps the AlignmentY media enum to the VerticalAlignment layout enum for WPF bindings, and maps
 * it back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Converts a vertical text alignment to VerticalAlignment.
	/// </summary>
	public class AlignmentYToVerticalAlignmentConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is AlignmentY)
			{
				switch ((AlignmentY)value)
				{
					case AlignmentY.Top: return VerticalAlignment.Top;
					case AlignmentY.Center: return VerticalAlignment.Center;
					case AlignmentY.Bottom: return VerticalAlignment.Bottom;
					// An AlignmentY value outside the three named members falls back to Center.
					default: return VerticalAlignment.Center;
				}
			}
			// Null or any other type returns UnsetValue, so the binding uses its fallback or
			// default value.
			return DependencyProperty.UnsetValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is VerticalAlignment)
			{
				switch((VerticalAlignment)value)
				{
					case VerticalAlignment.Top: return AlignmentY.Top;
					case VerticalAlignment.Center: return AlignmentY.Center;
					case VerticalAlignment.Bottom: return AlignmentY.Bottom;
					// AlignmentY has no stretch member, so Stretch becomes Center and does not
					// round-trip.
					case VerticalAlignment.Stretch: return AlignmentY.Center;
				}
			}
			// Reached by values of other types, or by VerticalAlignment values outside the four
			// cases.
			return DependencyProperty.UnsetValue;
		}
	}
}
