namespace Converters
{
	/// <summary>
	/// An item with its duration, which tells all-day from timed items.
	/// </summary>
	internal sealed class TimedItem<TItem, TDiff>
	{
		internal readonly TItem item;
		internal readonly TDiff diff;

		internal TimedItem(TItem item, TDiff diff)
		{
			this.item = item;
			this.diff = diff;
		}
	}
}
