/*
 * Orders calendar item presenters by a chain of tie-breakers: the always-on-top flag, then in list
 * view with free dragging the lane and forced priority, then item priority, optional creation
 * time, start time, end time and finally hash code. Items that compare greater land later in an
 * ascending sort.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using FrameworkElement = System.Windows.FrameworkElement;

internal class ItemOrderComparer : IComparer<FrameworkElement>
{
	public ItemOrderComparer(Calendar calendar)
	{
		cal = calendar;
	}

	public virtual int Compare(FrameworkElement left, FrameworkElement right)
	{
		Item itemLeft = (left as ItemPresenter).Item;
		Item itemRight = (right as ItemPresenter).Item;

		// An always-on-top item sorts after any item that is not, whatever the remaining keys.
		if (itemLeft.AlwaysOnTop)
		{
			if (!itemRight.AlwaysOnTop)
			{
				return 1;
			}
		}

		if (!itemLeft.AlwaysOnTop && itemRight.AlwaysOnTop)
		{
			return -1;
		}

		if (cal.CurrentView == CalendarView.List && cal.ListViewSettings.FreeDrag)
		{
			ItemLayoutState leftData = cal.GetViewData(itemLeft);
			ItemLayoutState rightData = cal.GetViewData(itemRight);

			int leftLane = leftData.ListLane;
			int rightLane = rightData.ListLane;

			if (leftLane != rightLane)
			{
				return leftLane.CompareTo(rightLane);
			}

			int leftFP = leftData.ForcePriority;
			int rightFP = rightData.ForcePriority;

			if (leftFP != rightFP)
			{
				// Negated so a higher forced priority sorts first; for example 5 against 2 yields
				// -1.
				return -leftFP.CompareTo(rightFP);
			}
		}

		int priorityLeft = itemLeft.Priority;
		int priorityRight = itemRight.Priority;

		if (priorityLeft != priorityRight)
		{
			return -priorityLeft.CompareTo(priorityRight);
		}

		if (cal.KeepItemOrder)
		{
			ItemLayoutState leftData = cal.GetViewData(itemLeft);
			ItemLayoutState rightData = cal.GetViewData(itemRight);

			// The newer creation time sorts first; this key is skipped when either time is
			// missing.
			if (leftData.CreationTime != null && rightData.CreationTime != null &&
				leftData.CreationTime != rightData.CreationTime)
			{
				return -leftData.CreationTime.Value.Ticks.CompareTo(rightData.CreationTime.Value.Ticks);
			}
		}

		DateTime startLeft = itemLeft.StartTime, startRight = itemRight.StartTime;

		if (startLeft > startRight)
		{
			return 1;
		}

		if (startRight > startLeft)
		{
			return -1;
		}

		DateTime endLeft = itemLeft.EndTime, endRight = itemRight.EndTime;

		// With equal starts, the later end, meaning the longer item, sorts first.
		if (endLeft > endRight)
		{
			return -1;
		}

		if (endRight > endLeft)
		{
			return 1;
		}

		// A last resort so distinct items rarely tie; equal hash codes still return 0.
		int leftHashCode = itemLeft.GetHashCode();
		int rightHashCode = itemRight.GetHashCode();

		return leftHashCode.CompareTo(rightHashCode);
	}

	private Calendar cal;
}
