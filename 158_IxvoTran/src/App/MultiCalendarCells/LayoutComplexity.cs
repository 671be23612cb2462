/*
 * Two layout complexity levels; Simple, as value zero, is the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum LayoutComplexity
	{
		Simple,
		Complex
	};
}
