/*
 * A half-open row interval [Start, End) with overlap, containment and intersection tests, used to
 * cut bands at each other's row boundaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
	internal class Span
	{
		public int Start;

		public int End;

		public Span()
		{
		}

		public bool SharesEndpoint(Span other)
		{
			return this.Start == other.Start || this.Start == other.End || this.End == other.Start || this.End == other.End;
		}

		/// <summary>
		/// Touching spans such as [0,3) and [3,5) do not overlap.
		/// </summary>
		public bool Overlaps(Span other)
		{
			return this.End > other.Start && this.Start < other.End;
		}

		public bool Contains(Span other)
		{
			return this.Start <= other.Start && other.End <= this.End;
		}

		/// <summary>
		/// Null when the spans share no row, which callers use to detect disjoint regions.
		/// </summary>
		public static Span Intersect(Span first, Span second)
		{
			if (!first.Overlaps(second))
			{
				return null;
			}
			return new Span
			{
				Start = Math.Max(first.Start, second.Start),
				End = Math.Min(first.End, second.End)
			};
		}

		public Span Clone()
		{
			return new Span
			{
				Start = this.Start,
				End = this.End
			};
		}

		public bool IsSameAs(Span other)
		{
			return other.Start == this.Start && other.End == this.End;
		}

		/// <summary>
		/// Cuts this span at the other span's ends that lie inside it, dropping duplicate points.
		/// Example: [2,10) split by [5,7) gives [2,5), [5,7), [7,10); split by [0,4) it gives
		/// [2,4), [4,10).
		/// </summary>
		public List<Span> Split(Span other)
		{
			List<int> list = new List<int>
			{
				this.Start,
				this.End,
				other.Start,
				other.End
			};
			list.Sort();
			list = (from point in list.Distinct()
			where point >= this.Start && point <= this.End
			select point).ToList<int>();
			List<Span> spans = new List<Span>();
			for (int i = 0; i < list.Count - 1; i++)
			{
				spans.Add(new Span
				{
					Start = list[i],
					End = list[i + 1]
				});
			}
			return spans;
		}
	}
}
