using System;

#if SILVERLIGHT
using System.Windows;
using System.Windows.Data;
#else
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
#endif

namespace IxvoTran.Diagramming
{
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class DockToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			Dock dock = (Dock)value;

			if (parameter is string)
			{
				// Convert to Visibilty where "Left" visibility is based on the dock value
				if ((string)parameter == "Left")
				{
					return dock == Dock.Left ? Visibility.Visible : Visibility.Collapsed;
				}
				else if ((string)parameter == "Top")
				{
					return dock == Dock.Top ? Visibility.Visible : Visibility.Collapsed;
				}
				else if ((string)parameter == "Right")
				{
					return dock == Dock.Right ? Visibility.Visible : Visibility.Collapsed;
				}
				else if ((string)parameter == "Bottom")
				{
					return dock == Dock.Bottom ? Visibility.Visible : Visibility.Collapsed;
				}
				else
				{
					return Visibility.Visible;
				}
			}
			else
			{
				return Visibility.Visible;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotSupportedException();
		}
	}
}
