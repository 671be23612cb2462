/*
 * Orders item presenters by a chain of tie-breakers and returns at the first one that differs. The
 * order is: always-on-top flag, then list-view lane and forced priority when free drag is on, then
 * item priority, then creation time when item order is kept, then start time, end time and finally
 * hash code. Lane, forced priority and creation time come from the calendar's attached item data,
 * so the result depends on the calendar's view and settings at the moment of comparison.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections;

namespace IxvoTran.Scheduling.Silverlight
{
	internal class ItemPriorityComparer : IComparer<FrameworkElement>
	{
		private Calendar calendar;

		public ItemPriorityComparer(Calendar calendar)
		{
			this.calendar = calendar;
		}

		/// <summary>
		/// Both arguments must be ItemPresenter instances. An always-on-top item sorts after one
		/// that is not.
		/// </summary>
		public virtual int Compare(FrameworkElement x, FrameworkElement y)
		{
			Item item1 = ((x as ItemPresenter).Item);
			Item item2 = ((y as ItemPresenter).Item);

			// an always-on-top item takes precedence over other items
			if (item1.AlwaysOnTop && !item2.AlwaysOnTop)
				return 1;
			else
				if (!item1.AlwaysOnTop && item2.AlwaysOnTop)
					return -1;

			// Lanes sort ascending. Within a lane, a higher ForcePriority sorts first because the
			// comparison is negated.
			if (calendar.CurrentView == CalendarView.List && calendar.ListViewSettings.FreeDrag)
			{
				ItemAttachedData data1 = calendar.GetItemData(item1);
				ItemAttachedData data2 = calendar.GetItemData(item2);
				
				int lane1 = data1.ListLane;
				int lane2 = data2.ListLane;
				if (lane1 != lane2)
					return lane1.CompareTo(lane2);
				
				int priority1 = data1.ForcePriority;
				int priority2 = data2.ForcePriority;
				if (priority1 != priority2)
					return -priority1.CompareTo(priority2);
			}
			
			// A higher Priority sorts first. For example, priorities 2 and 5 give -(-1) = 1, which
			// places the first item after the second.
			int p1 = item1.Priority;
			int p2 = item2.Priority;
			if (p1 != p2)
				return -p1.CompareTo(p2);
	
			// Newer creation times sort first. This step is skipped unless both items have a
			// creation time.
			if (calendar.KeepItemOrder)
			{
				ItemAttachedData data1 = calendar.GetItemData(item1);
				ItemAttachedData data2 = calendar.GetItemData(item2);
				if (data1.CreationTime != null && data2.CreationTime != null)
				{
					if (data1.CreationTime.Value != data2.CreationTime.Value)
						return -data1.CreationTime.Value.Ticks.CompareTo(data2.CreationTime.Value.Ticks);
				}
			}

			DateTime start1 = item1.StartTime;
			DateTime start2 = item2.StartTime;
			if (start1 > start2)
				return 1;
			if (start2 > start1)
				return -1;

			// For equal starts, the longer item sorts first. For example, ends at 11:00 and 10:00
			// give -1 for the first item.
			DateTime end1 = item1.EndTime;
			DateTime end2 = item2.EndTime;
			if (end1 > end2)
				return -1;
			if (end2 > end1)
				return 1;

			int hash1 = item1.GetHashCode();
			int hash2 = item2.GetHashCode();
			return hash1.CompareTo(hash2);
		}
	}
}
