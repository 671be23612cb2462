namespace Converters
{
	/// <summary>
	/// An <see cref="ItemSpan{TKey, TEnd}"/> with the end of the timetable cell it is placed in.
	/// </summary>
	internal sealed class ItemCell<TSpan, TEnd>
	{
		private readonly TSpan span;
		internal readonly TEnd colEnd;

		internal ItemCell(TSpan span, TEnd colEnd)
		{
			this.span = span;
			this.colEnd = colEnd;
		}

		internal TSpan GetSpan()
		{
			return span;
		}
	}
}
