/*
 * Three visibility levels; NotVisible, as value zero, is the default.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum VisibilityState
	{
		NotVisible,
		WholeDay,
		Inside
	};
}
