/*
 * Event data for an Item plus one flag, passed in as hideRecurrences and read back through
 * IsDeleted.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Scheduling;

class ItemDeletedEventArgs : ItemEventArgs
{
	bool hideRecurrences;

	public ItemDeletedEventArgs(Item i, bool hideRecurrences)
		: base(i)
	{
		this.hideRecurrences = hideRecurrences;
	}

	public bool IsDeleted
	{
		get { return hideRecurrences; }
	}
}
