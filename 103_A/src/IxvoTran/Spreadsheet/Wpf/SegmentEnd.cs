/*
 * Marks one boundary of a half-open column segment, with Start telling a start from an end, as
 * ToString shows in "[pos;" and "pos)". Equals and Clone ignore Tag, and Clone does not copy it.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	internal class SegmentEnd
	{
		public int Pos;
		public bool Start;
		public object Tag;

		public SegmentEnd(int pos, bool start)
		{
			Pos = pos;
			Start = start;
		}

		public override string ToString()
		{
			if (this.Start)
				return "[" + this.Pos + ";";
			return this.Pos + ")";
		}

		public bool Equals(SegmentEnd end)
		{
			return this.Pos == end.Pos && this.Start == end.Start;
		}

		public SegmentEnd Clone()
		{
			return new SegmentEnd(this.Pos, this.Start);
		}
	}
}
