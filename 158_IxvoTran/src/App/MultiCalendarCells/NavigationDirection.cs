/*
 * Two navigation directions; ToPrevious, as value zero, is the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum NavigationDirection
	{
		ToPrevious,
		ToNext
	};
}
