// Stand-in for Android.Graphics.Region: a set of whole pixels, kept as spans per row. A path is
// taken in by the pixels whose centres it covers under its fill type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Graphics
{
	public class Region : Java.Lang.Object
	{
		public enum Op { Difference, Intersect, Union, Xor, ReverseDifference, Replace }

		// Row y → sorted, disjoint half-open spans [x0, x1).
		SortedDictionary<int, List<(int x0, int x1)>> rows = new SortedDictionary<int, List<(int, int)>>();

		public Region()
		{
		}

		public Region(int left, int top, int right, int bottom)
		{
			Set(left, top, right, bottom);
		}

		public bool IsEmpty => rows.Count == 0;

		public void Set(int left, int top, int right, int bottom)
		{
			rows.Clear();
			if (right > left)
				for (int y = top; y < bottom; y++)
					rows[y] = new List<(int, int)> { (left, right) };
		}

		/// <summary>The bounds of the region (all zero when empty).</summary>
		public (int Left, int Top, int Right, int Bottom) Bounds
		{
			get
			{
				if (IsEmpty)
					return (0, 0, 0, 0);
				return (rows.Values.Min(s => s[0].x0), rows.Keys.First(), rows.Values.Max(s => s[s.Count - 1].x1), rows.Keys.Last() + 1);
			}
		}

		public bool Contains(int x, int y) => rows.TryGetValue(y, out var spans) && spans.Any(s => s.x0 <= x && x < s.x1);

		public bool SetPath(Path path, Region clip)
		{
			rows.Clear();
			var bounds = new RectF();
			path.ComputeBounds(bounds, true);
			var clipBounds = clip.Bounds;
			int top = Math.Max(clipBounds.Top, (int)Math.Floor(bounds.Top));
			int bottom = Math.Min(clipBounds.Bottom, (int)Math.Ceiling(bounds.Bottom));
			bool evenOdd = path.GetFillType() == Path.FillType.EvenOdd || path.GetFillType() == Path.FillType.InverseEvenOdd;
			var crossings = new List<(float x, int dir)>();
			for (int y = top; y < bottom; y++)
			{
				float yc = y + 0.5f;
				crossings.Clear();
				foreach (var c in path.Contours)
				{
					var p = c.Points;
					int n = p.Count / 2;
					for (int i = 0; i < n; i++)
					{
						int j = (i + 1) % n;
						float x1 = p[2 * i], y1 = p[2 * i + 1], x2 = p[2 * j], y2 = p[2 * j + 1];
						if ((y1 <= yc && y2 > yc) || (y2 <= yc && y1 > yc))
							crossings.Add((x1 + (yc - y1) / (y2 - y1) * (x2 - x1), y2 > y1 ? 1 : -1));
					}
				}
				crossings.Sort((a, b) => a.x.CompareTo(b.x));
				var spans = new List<(int, int)>();
				int winding = 0;
				for (int k = 0; k < crossings.Count - 1; k++)
				{
					winding += evenOdd ? 1 : crossings[k].dir;
					bool inside = evenOdd ? winding % 2 != 0 : winding != 0;
					if (!inside)
						continue;
					int x0 = Math.Max(clipBounds.Left, (int)Math.Ceiling(crossings[k].x - 0.5f));
					int x1 = Math.Min(clipBounds.Right, (int)Math.Ceiling(crossings[k + 1].x - 0.5f));
					if (x1 > x0)
						spans.Add((x0, x1));
				}
				spans = Combine(spans, new List<(int, int)>(), (a, b) => a);
				if (spans.Count > 0)
					rows[y] = spans;
			}
			return !IsEmpty;
		}

		/// <summary>Combines this region with another; true when the result is not empty.</summary>
		public bool InvokeOp(Region region, Op op)
		{
			Func<bool, bool, bool> rule;
			switch (op)
			{
				case Op.Difference: rule = (a, b) => a && !b; break;
				case Op.Intersect: rule = (a, b) => a && b; break;
				case Op.Union: rule = (a, b) => a || b; break;
				case Op.Xor: rule = (a, b) => a != b; break;
				case Op.ReverseDifference: rule = (a, b) => b && !a; break;
				default: rule = (a, b) => b; break;
			}
			var result = new SortedDictionary<int, List<(int, int)>>();
			var empty = new List<(int, int)>();
			foreach (int y in rows.Keys.Union(region.rows.Keys))
			{
				var spans = Combine(rows.TryGetValue(y, out var a) ? a : empty, region.rows.TryGetValue(y, out var b) ? b : empty, rule);
				if (spans.Count > 0)
					result[y] = spans;
			}
			rows = result;
			return !IsEmpty;
		}

		static List<(int, int)> Combine(List<(int x0, int x1)> a, List<(int x0, int x1)> b, Func<bool, bool, bool> rule)
		{
			var edges = a.SelectMany(s => new[] { s.x0, s.x1 }).Concat(b.SelectMany(s => new[] { s.x0, s.x1 })).Distinct().OrderBy(x => x).ToList();
			var result = new List<(int, int)>();
			for (int i = 0; i + 1 < edges.Count; i++)
			{
				int x = edges[i];
				if (!rule(a.Any(s => s.x0 <= x && x < s.x1), b.Any(s => s.x0 <= x && x < s.x1)))
					continue;
				if (result.Count > 0 && result[result.Count - 1].Item2 == x)
					result[result.Count - 1] = (result[result.Count - 1].Item1, edges[i + 1]);
				else
					result.Add((x, edges[i + 1]));
			}
			return result;
		}
	}
}
