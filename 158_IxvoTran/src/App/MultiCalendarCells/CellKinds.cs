/*
 * Names the kinds of calendar cell as bit flags, so a single value can combine several kinds.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace App.MultiCalendarCells
{
	[Flags()]
	internal enum CellKinds
	{
		None = 0,
		Cell = 1,
		PaddingDay = 2,
		Month = 4,
		Year = 8,
		Calendar = 16,
		/// <summary>
		/// MultiCalendar sits out of numeric order, but its 256 bit is still distinct.
		/// </summary>
		MultiCalendar = 256,
		List = 32,
		Schedule = 64,
		ScheduleColumn = 128,
		ResourceView = 512,
		ResourceRow = 1024,
		ListColumn = 2048,
		/// <summary>
		/// All combines all twelve named bits, giving 4095.
		/// </summary>
		All = Cell | PaddingDay | Month | Year | Calendar | List | Schedule | ScheduleColumn | ListColumn | MultiCalendar | ResourceView | ResourceRow
	};
}
