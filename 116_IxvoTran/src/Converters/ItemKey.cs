namespace Converters
{
	/// <summary>
	/// An item with its start, as the timetable's item queries order them.
	/// </summary>
	internal sealed class ItemKey<TItem, TStart>
	{
		internal readonly TItem item;
		internal readonly TStart itemStart;

		internal ItemKey(TItem item, TStart itemStart)
		{
			this.item = item;
			this.itemStart = itemStart;
		}
	}
}
