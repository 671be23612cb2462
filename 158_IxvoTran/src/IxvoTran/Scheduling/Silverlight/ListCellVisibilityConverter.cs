using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Converts list view header styles and group types to Visibility.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ListCellVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// Converts a ListViewHeaderStyles or GroupType value to Visibility,
		/// depending on which list element the parameter names.
		/// Returns Visibility.Visible for any other parameter.
		/// </summary>
		/// <param name="value">A ListViewHeaderStyles or GroupType value.</param>
		/// <param name="targetType">Not used.</param>
		/// <param name="parameter">The name of the list element whose visibility is requested.</param>
		/// <param name="culture">Not used.</param>
		/// <returns>Returns the Visibility of the element.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// List Views styles handling
			if ((string)parameter == "IsListHeaderVisible")
			{
				// The cast is unboxed without checking, so a value of any other type makes this
				// throw instead of returning a default.
				ListViewHeaderStyles styles = (ListViewHeaderStyles)value;

				// Either header flag is enough to show the list header area; with neither flag set
				// it collapses.
				if ((styles & ListViewHeaderStyles.Header) == ListViewHeaderStyles.Header
					|| (styles & ListViewHeaderStyles.HeaderPerCell) == ListViewHeaderStyles.HeaderPerCell)
				{
					return Visibility.Visible;
				}

				return Visibility.Collapsed;
			}
			else if ((string)parameter == "IsListMainHeaderVisible")
			{
				ListViewHeaderStyles styles = (ListViewHeaderStyles)value;

				// The main header shows only when Header is set and HeaderPerCell is not, so
				// per-cell headers take its place when both flags are set.
				if ((styles & ListViewHeaderStyles.Header) == ListViewHeaderStyles.Header
					&& (styles & ListViewHeaderStyles.HeaderPerCell) != ListViewHeaderStyles.HeaderPerCell)
				{
					return Visibility.Visible;
				}

				return Visibility.Collapsed;
			}
			else if ((string)parameter == "IsListHeaderPerCellVisible")
			{
				ListViewHeaderStyles styles = (ListViewHeaderStyles)value;

				if ((styles & ListViewHeaderStyles.HeaderPerCell) == ListViewHeaderStyles.HeaderPerCell)
				{
					return Visibility.Visible;
				}

				return Visibility.Collapsed;
			}
			else if ((string)parameter == "IsListFreeSortLinkVisible")
			{
				// The sort link is always collapsed here, whatever the value.
				return Visibility.Collapsed;
			}
			else if ((string)parameter == "IsListHasGroupNameCell")
			{
				GroupType parameters = (GroupType)value;
				// Any grouping other than NoGroup needs a group name cell.
				return parameters == GroupType.NoGroup ? Visibility.Collapsed : Visibility.Visible;
			}

			// Any other parameter, including null, falls through to Visible.
			return Visibility.Visible;
		}

		/// <summary>
		/// Unused.
		/// </summary>
		/// <param name="value">Unused.</param>
		/// <param name="targetType">Unused.</param>
		/// <param name="parameter">Unused.</param>
		/// <param name="culture">Unused.</param>
		/// <returns>Throws exception.</returns>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// These visibilities are one-way, so there is no way back from Visibility to styles or
			// grouping.
			throw new NotSupportedException();
		}
	}
}
