namespace Converters
{
	/// <summary>
	/// An <see cref="ItemKey{TItem, TStart}"/> with the item's end.
	/// </summary>
	internal sealed class ItemSpan<TKey, TEnd>
	{
		private readonly TKey key;
		internal readonly TEnd itemEnd;

		internal ItemSpan(TKey key, TEnd itemEnd)
		{
			this.key = key;
			this.itemEnd = itemEnd;
		}

		internal TKey GetKey()
		{
			return key;
		}
	}
}
