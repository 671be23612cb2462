/*
 * Two focus modes; None, as value zero, is the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum FocusMode
	{
		None,
		FocusFrame
	};
}
