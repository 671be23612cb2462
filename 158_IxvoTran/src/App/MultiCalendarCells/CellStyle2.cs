/*
 * Three cell styles; Simple, as value zero, is the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum CellStyle2
	{
		Simple,
		WithHeader,
		Today
	};
}
