/*
 * Event arguments pairing an Item, held by the base class, with an integer index.
 */
using IxvoTran.Scheduling;

internal class ItemIndexEventArgs : ItemEventArgs
{
	public ItemIndexEventArgs(Item item, int index)
		: base(item)
	{
		this.index = index;
	}

	private int index;

	public int Index
	{
		get { return index; }
	}
}
