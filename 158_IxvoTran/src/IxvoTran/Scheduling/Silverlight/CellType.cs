/*
 * Enumerations shared by the cell classes: cell kinds, render-provider flags, drag-create
 * direction and header kinds.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.Silverlight
{
	internal enum CellType
	{
		Simple,
		WithHeader,
		Today
	}

	/// <summary>
	/// Defines the enumeranted RenderProvider types
	/// </summary>
	[Flags]
	internal enum CellTypes
	{
		None = 0x00,
		Cell = 0x01,
		PaddingDay = 0x02,
		Month = 0x04,
		Year = 0x08,
		Calendar = 0x10,
		/// <summary>
		/// MultiCalendar takes 0x100, between ScheduleColumn (0x80) and ResourceView (0x200), so
		/// each member still owns one distinct bit and members can be combined.
		/// </summary>
		MultiCalendar = 0x100,
		List = 0x20,
		Schedule = 0x40,
		ScheduleColumn = 0x80,
        ResourceView = 0x200,
        ResourceRow = 0x400,
        ListColumn = 0x800,
		/// <summary>
		/// All ORs every non-zero flag together, giving 0xFFF.
		/// </summary>
		All = (Cell | PaddingDay | Month | Year | Calendar | MultiCalendar | List | ScheduleColumn | Schedule | ResourceView | ResourceRow | ListColumn)
	}

	internal enum DragCreateDirection
	{
		No,
		Start,
		End
	}

	internal enum HeaderType
	{
		Header,
		Subheader,
		DayHeader,
		InfoHeader
	}
}
