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
		return Compare(x as Item, y as Item);
	}

	#endregion

	/// <summary>
	/// Orders by the timetable's ForcePriority, then by Id, then by occurrence index, then by hash
	/// code as the last tie-break. The Calendar passed in must be able to return a timetable for
	/// both items.
	/// </summary>
	public int Compare(Item x, Item y)
	{
		Item a1 = x;
		Item b1 = y;

		int forcePrior = calendar.GetTimetable(a1).ForcePriority;
		int forcePosto = calendar.GetTimetable(b1).ForcePriority;

		if (forcePrior != forcePosto)
			return forcePrior.CompareTo(forcePosto);

		int idresult = a1.Id.CompareTo(b1.Id);
		if (idresult != 0)
			return idresult;

		int schresult = a1.OccurrenceIndex.CompareTo(b1.OccurrenceIndex);
		if (schresult != 0)
			return schresult;

		int ac = a1.GetHashCode();
		int bc = b1.GetHashCode();
		return ac.CompareTo(bc);
	}
}
