using IxvoTran.Scheduling;

namespace Converters
{
	/// <summary>
	/// An item of an <see cref="IxvoTran.Scheduling.WebForms.ItemSelection"/>. Occurrences of a
	/// recurrence are made anew each time they are asked for, so an entry stands for every item
	/// with the same id and occurrence index.
	/// </summary>
	internal sealed class SelectionEntry
	{
		internal SelectionEntry(Item item)
		{
			Item = item;
		}

		internal Item Item { get; private set; }

		internal Item TrueItem
		{
			get { return Item; }
		}

		internal bool IsEntryFor(Item item)
		{
			return item == Item || item != null && item.Id == Item.Id && item.OccurrenceIndex == Item.OccurrenceIndex;
		}
	}
}
