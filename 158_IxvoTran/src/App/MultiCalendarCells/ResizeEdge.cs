/*
 * Names which edge of an item is being resized; No, the default, means none.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum ResizeEdge
	{
		No,
		Start,
		End
	};
}
