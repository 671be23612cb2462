/*
 * One side of a column run: a position and whether the run starts or ends there. IsSameAs compares
 * both fields, and Clone copies both but not Tag.
 */
namespace A
{
	internal class Edge
	{
		public int Position;

		public bool IsStart;

		public object Tag;

		public Edge(int position, bool isStart)
		{
			this.Position = position;
			this.IsStart = isStart;
		}

		public override string ToString()
		{
			if (IsStart)
			{
				return string.Format(GZM.O(34994), Position);
			}
			return string.Format(GZM.O(35005), Position);
		}

		public bool IsSameAs(Edge other)
		{
			return other.Position == this.Position && other.IsStart == this.IsStart;
		}

		public Edge Clone()
		{
			return new Edge(this.Position, this.IsStart);
		}
	}
}
