/*
 * Works out the grid a timetable is drawn on. ComputeLayout resets the per-render state, builds
 * one column per date (or per date and group resource), counts the time cells between the start
 * and end times, and sets the content height and whether cells line up with whole hours. The two
 * item filters keep only items with a non-negative offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using System.Web;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;
using System.Collections;
using Orientation = IxvoTran.Scheduling.Orientation;

namespace Converters
{
	internal partial class TimetableRenderer : TimetableRendererBase
	{
		private void ComputeLayout()
		{
			// Only the horizontal orientation allows editing, and this flag later replaces the
			// computed content height.
			allowEdit = settings.Orientation == Orientation.Horizontal;

			currentIndex = 0;
			hasItems = false;
			hasHeaderItems = false;
			dayCount = 0;
			dateCount = settings.Dates.Count;

			if (!(Calendar.RealGroupType == GroupType.None))
			{
				dayCount = Calendar.GroupResourceCount;
			}

			// With 2 dates and 3 group resources this gives 6 columns; without grouping it is just
			// the date count.
			columnCount = dayCount == 0 ? dateCount : dateCount * dayCount;


			if (dayCount > 0)
			{
				columns = new List<DayColumn>(columnCount);

				// Reverse grouping puts resources in the outer loop, so all dates of one resource
				// sit together; otherwise each date holds every resource side by side.
				if (settings.ReverseGrouping == State.Enabled)
				{
					for (int r = 0; r < dayCount; r++)
					{
						for (int d = 0; d < dateCount; d++)
						{
							columns.Add(new DayColumn()
							{
								Date = settings.Dates[d].Value,
								Resource = GroupResourceAt(r),
							});
						}
					}
				}
				else
				{
					for (int d = 0; d < dateCount; d++)
					{
						for (int r = 0; r < dayCount; r++)
						{
							columns.Add(new DayColumn()
							{
								Date = settings.Dates[d].Value,
								Resource = GroupResourceAt(r),
							});
						}
					}
				}
			}
			else
			{
				columns = new List<DayColumn>(dateCount);
				foreach (TimetableDate d in settings.Dates)
				{
					columns.Add(new DayColumn()
					{
						Date = d.Value,
					});
				}
			}

			TimeSpan spreadSpan = TimeSpans.FromMinutes(settings.RealEndTime - settings.StartTime);
			// Rounds up: a 100-minute span with 30-minute cells gives 3 whole cells plus a partial
			// one, so 4.
			cellCount = (int)(spreadSpan.Ticks / settings.CellTime.Ticks);
			if ((spreadSpan.Ticks % settings.CellTime.Ticks) != 0)
				cellCount++;

			// Shrinks the cell size so the total height fits in a 16-bit value.
			if ((settings.CellSize.Value * cellCount) > Int16.MaxValue)
				settings.CellSize = new Unit(Int16.MaxValue / cellCount, settings.CellSize.Type);

			contentHeight = cellCount * settings.CellSize.Value;

			if (allowEdit)
			{
				double timelineSize = settings.TimelineSize.Value;
				if (timelineSize == 0)
					timelineSize = 40;

				// The timeline size defaults to 40 when it is unset.
				contentHeight = Calendar.Height.Value - timelineSize;
			}

			if (settings.CellTime.TotalMinutes > 0 && settings.CellTime.TotalMinutes <= 60 &&
				(settings.CellTime.TotalMinutes - (long)settings.CellTime.TotalMinutes) == 0 &&
				(settings.StartTime % 60) == 0)
			{
				// 15-minute cells starting at minute 480 over a 600-minute span align; 45-minute
				// cells never do, since 60 is not a multiple of 45.
				cellsAlignToHour = ((60 % settings.CellTime.TotalMinutes) == 0);
				if ((spreadSpan.TotalMinutes % 60) != 0)
					cellsAlignToHour = false;
			}
			else
				cellsAlignToHour = false;
		}

		private ItemCollection<Item> GetItemsByStart(IEnumerable<Item> items)
		{
			return new ItemCollection<Item>(
				items.Cast<Item>()
					.Select(item => new { item = item, timeOffset = item.StartTime.TimeOfDay.TotalMinutes - settings.StartTime })
					.Where(i => i.timeOffset >= 0)
					.Select(i => i.item));
		}

		private ItemCollection<Item> GetItemsByEnd(IEnumerable<Item> items)
		{
			return new ItemCollection<Item>(
				items.Cast<Item>()
					.Select(item => new { item = item, offset = GetMinutesOffset(item) })
					.Where(i => (i.offset >= 0))
					.Select(i => i.item));
		}
	}
}
