/*
 * Kinds of refresh passed to IViewElement.Update; None comes last, with ordinal 12.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	internal enum UpdateType
	{
		RebuildTree,
		UpdateAll,
		UpdateSelection,
		ScrollView,
		Resize,
		RebuildItems,
		UpdateItems,
		UpdateAllItems,
		UpdateItemSelection,
		UpdateItemPosition,
		UpdateUnitCellStyles,
		UpdateItemStyles,
		None
	};
}
