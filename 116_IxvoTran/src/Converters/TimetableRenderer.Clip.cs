using System;
using System.Web.UI;
using IxvoTran.Scheduling;

namespace Converters
{
	internal partial class TimetableRenderer : TimetableRendererBase
	{
		private DayClip dayClip;

		/// <summary>Sorts the items of a day into all-day and timed items and cuts them to a column.</summary>
		private DayClip dtClip
		{
			get { return dayClip ?? (dayClip = new DayClip(this)); }
		}

		/// <summary>
		/// The timetable grid of the vertical layout: a table of the columns' rows of cells.
		/// </summary>
		private void RenderCalendar(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "mf-scheduler-row");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			RenderDayGrid(writer);
			writer.RenderEndTag();
		}

		/// <summary>The minutes from the timetable's start time to the item's end in its day.</summary>
		private double GetMinutesOffset(Item item)
		{
			return item.EndTime.TimeOfDay.TotalMinutes - settings.StartTime;
		}

		private sealed class DayClip
		{
			private readonly TimetableRenderer owner;

			internal DayClip(TimetableRenderer owner)
			{
				this.owner = owner;
			}

			/// <summary>An all-day item, or one a day long or longer, that falls on the column's day.</summary>
			internal bool IsAllDayItem(Item item, DayColumn column)
			{
				return IsLong(item) && owner.RangesOverlap(item.StartTime, item.EndTime, column.Date, column.Date.AddDays(1));
			}

			/// <summary>A shorter item that overlaps the column's time range.</summary>
			internal bool IsTimedItem(Item item, DayColumn column)
			{
				return !IsLong(item) && owner.RangesOverlap(item.StartTime, item.EndTime, column.StartTime, column.EndTime);
			}

			internal HeaderItem ClipItemForDay(Item item, DayColumn column)
			{
				int index = owner.columns.IndexOf(column);
				if (IsLong(item))
					return owner.BuildGroupedItemCell(item, column.Date, column.Date.AddDays(1), column.Resource, index);
				return owner.BuildItemCell(item, column.StartTime, column.EndTime, column.Resource, index);
			}

			private static bool IsLong(Item item)
			{
				return item.AllDayEvent || item.EndTime - item.StartTime >= TimeSpans.Day;
			}
		}
	}
}
