// Stand-in for Android.Widget.ListView: a list of rows of one height, hit-tested by position, with
// the checked row of its choice mode.
using Android.Content;

namespace Android.Widget
{
	public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

	public class ListView : Android.Views.View
	{
		public const int InvalidPosition = -1;

		public ListView(Context context) : base(context)
		{
		}

		public ChoiceMode ChoiceMode { get; set; }

		/// <summary>The number of rows (header rows included) and their height in pixels.</summary>
		public int Count { get; set; }
		public int RowHeight { get; set; } = 1;

		public int CheckedItemPosition { get; private set; } = InvalidPosition;

		public int PointToPosition(int x, int y)
		{
			if (x < 0 || x >= Width || y < 0)
				return InvalidPosition;
			int position = y / RowHeight;
			return position < Count ? position : InvalidPosition;
		}

		public void SetItemChecked(int position, bool value)
		{
			if (ChoiceMode == ChoiceMode.None)
				return;
			if (value)
				CheckedItemPosition = position;
			else if (CheckedItemPosition == position)
				CheckedItemPosition = InvalidPosition;
		}
	}
}
