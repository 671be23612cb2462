/*
 * Holds an integer interval [Min, Max) with the overlap, containment and splitting tests used by
 * the band-based region code. Min and Max are public mutable fields, so a Range is shared unless
 * it is cloned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf
{
	class Range
	{
		/// <summary>
		/// True on any shared endpoint, including equal starts or equal ends.
		/// </summary>
		public bool Adjacent(Range r)
		{
			if (this.Min == r.Min ||
				this.Min == r.Max ||
				this.Max == r.Min ||
				this.Max == r.Max)
				return true;

			return false;
		}

		/// <summary>
		/// Half-open test: [0,3) and [3,5) do not intersect.
		/// </summary>
		public bool Intersects(Range r)
		{
			if (this.Max <= r.Min || this.Min >= r.Max)
				return false;
			return true;
		}

		public bool Contains(Range r)
		{
			return this.Min <= r.Min && this.Max >= r.Max;
		}

		/// <summary>
		/// Returns null when the ranges do not overlap.
		/// </summary>
		public static Range Intersect(Range r1, Range r2)
		{
			if (r1.Intersects(r2))
				return new Range()
				{
					Min = Math.Max(r1.Min, r2.Min),
					Max = Math.Min(r1.Max, r2.Max)
				};
			return null;
		}

		public Range Clone()
		{
			return new Range() { Min = Min, Max = Max };
		}

		public bool Equals(Range r)
		{
			return r.Min == this.Min && r.Max == this.Max;
		}

		/// <summary>
		/// Cuts this range at r's endpoints that fall inside it: [0,10) split by [3,5) gives [0,3),
		/// [3,5) and [5,10), and split by [8,20) gives [0,8) and [8,10).
		/// </summary>
		public List<Range> SplitBy(Range r)
		{
			var points = new List<int>() { Min, Max, r.Min, r.Max };
			points.Sort();
			points = points.Distinct().Where(a => a >= Min && a <= Max).ToList();
			var result = new List<Range>();
			for (int i = 0; i < points.Count - 1; i++)
			{
				result.Add(new Range() { Min = points[i], Max = points[i + 1] });
			}
			return result;
		}

		public int Min;
		public int Max;
	}
}
