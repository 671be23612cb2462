using IxvoTran.Scheduling.Silverlight;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System;
using System.ComponentModel;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Used to set up columns scrollbar's the right way when resource view style is set to Lanes.
	/// </summary>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public class ExpanderVisibilityConverter : IValueConverter
	{
		// Constructors
		public ExpanderVisibilityConverter()
			: base()
		{
		}

		// Converter Implementation
		public object Convert(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			// The bound value must be a ResourceViewStyle; other types throw on the cast.
			ResourceViewStyle style = (ResourceViewStyle)value;
			return (style == ResourceViewStyle.Lanes) ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			// Binding is one-way; converting back is not supported.
			throw new System.NotImplementedException();
		}
	}

	/// <summary>
	/// Sets visibility of the column header content.
	/// </summary>
	/// <returns>Visibility of the content of the view columns.</returns>
	public class VisibleConverter : IValueConverter
	{
		public VisibleConverter()
			: base()
		{
		}

		public object Convert(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			// The string parameter "reversed" inverts the result, so true collapses and false
			// shows.
			if (parameter is string)
			{
				if ((string)parameter == "reversed")
					return (bool)value ? Visibility.Collapsed : Visibility.Visible;
			}

			// The value must be a bool; a null or other type throws on the cast.
			return (bool)value ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}

	/// <summary>
	/// When passing TrueIfEven cell presenter is waiting for a bool object.
	/// </summary>
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public class PaddingVisibleConverter : IValueConverter
	{
		// Constructors
		public PaddingVisibleConverter()
			: base()
		{
		}

		// Converter Implementation
		/// <summary>
		/// Sets visibility for the margin of the cell presenter.
		/// </summary>
		/// <returns>Visibility for the cell presenter margin.</returns>
		public object Convert(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			// Without a parameter this behaves like a plain bool-to-visibility converter.
			if (parameter == null)
				return (bool)value ? Visibility.Visible : Visibility.Collapsed;

			// The parameter must be a boxed bool; a string such as "True" from markup throws on
			// this cast.
			bool trueIfEven = (bool)parameter;

			// When the flag is false the margin is always visible regardless of the value.
			if (trueIfEven)
				return (bool)value ? Visibility.Visible : Visibility.Collapsed;
			else
				return Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}
}
