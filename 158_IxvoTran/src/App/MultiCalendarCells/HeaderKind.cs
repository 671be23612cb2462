/*
 * Four header kinds; Header, as value zero, is the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum HeaderKind
	{
		Header,
		Subheader,
		DayHeader,
		InfoHeader
	};
}
