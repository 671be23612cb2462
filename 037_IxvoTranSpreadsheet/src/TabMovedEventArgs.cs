/*
 * Tab event data carrying the index a tab moved from and the index it moved to.
 */
namespace IxvoTran.Spreadsheet
{
	internal class TabMovedEventArgs : TabEventArgs
	{
		public TabMovedEventArgs(Tab tab, int fromIndex, int toIndex)
			: base(tab)
		{
			FromIndex = fromIndex;
			ToIndex = toIndex;
		}

		public int FromIndex { get; private set; }

		public int ToIndex { get; private set; }
	}
}
