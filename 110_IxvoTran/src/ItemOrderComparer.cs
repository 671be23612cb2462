/*
 * Orders items by their timetable's ForcePriority, then by Id, then by OccurrenceIndex, and
 * finally by hash code. The Calendar passed to the constructor is used to look up each item's
 * timetable.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WinForms;

internal class ItemOrderComparer : IComparer, IComparer<Item>
{
	private Calendar calendar;

	public ItemOrderComparer(Calendar Calendar)
	{
		calendar = Calendar;
	}

	#region IComparer Members

	public virtual int Compare(object x, object y)
	{
		// Arguments that are not an Item become null before the typed overload runs.
		return Compare(x as Item, y as Item);
	}

	#endregion

	public int Compare(Item x, Item y)
	{
		Item first = x;
		Item second = y;

		int forcePrior = calendar.GetTimetable(first).ForcePriority;
		int forcePosto = calendar.GetTimetable(second).ForcePriority;

		if (forcePrior != forcePosto)
			return forcePrior.CompareTo(forcePosto);

		int idresult = first.Id.CompareTo(second.Id);
		if (idresult != 0)
			return idresult;

		int schresult = first.OccurrenceIndex.CompareTo(second.OccurrenceIndex);
		if (schresult != 0)
			return schresult;

		// Hash codes are the last tie-break, so distinct items rarely compare equal. Two items
		// that share a hash code still return 0.
		int ac = first.GetHashCode();
		int bc = second.GetHashCode();
		return ac.CompareTo(bc);
	}
}
