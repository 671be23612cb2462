/*
 * Describes a set of cells as horizontal bands (scan lines), each covering a half-open row range
 * with a sorted list of column positions that pair up as half-open start/end segments. Union,
 * Intersect and Subtract (an intersection with the complement built by ToRegions) assemble new
 * regions from cloned bands and finish with Normalize. Normalize sorts the bands, drops empty
 * ones, merges equal neighbours and recomputes Bounds. The Inflate and Deflate methods return
 * shifted copies when rows or columns are inserted or deleted at a position, leaving their input
 * unchanged, while Offset moves a region in place. Most queries assume bands sorted by start row,
 * which Normalize establishes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class PlainRegion
	{
		/// <summary>
		/// Writes one text line per band and, on it, one tab-separated group per segment, with
		/// inclusive end values: a band covering rows [2,4) with segment [5,8) prints "2 3 5 7".
		/// </summary>
		public override string ToString()
		{
			var builder = new StringBuilder();
			foreach (var line in this.ScanLines)
			{
				for (int i = 0; i < line.SegmentEnds.Count; i += 2)
				{
					builder.Append(line.YRange.Min);
					builder.Append("\t");
					builder.Append(line.YRange.Max - 1);
					builder.Append("\t");
					builder.Append(line.SegmentEnds[i].Pos);
					builder.Append("\t");
					builder.Append(line.SegmentEnds[i + 1].Pos - 1);
					if (i != line.SegmentEnds.Count - 2)
					builder.Append("\t");
				}
				builder.Append("\r\n");
			}

			return builder.ToString();
		}

		/// <summary>
		/// Bands are expected in ascending YRange.Min order; Contains, Intersect, GetYRange and the
		/// loop breaks elsewhere rely on it.
		/// </summary>
		List<ScanLine> scanLines = new List<ScanLine>();
		private Rectangle bounds = Rectangle.Empty;
		private object data = null;
		private object tag;

		/// <summary>
		/// Bands are deep-copied through ScanLine.Clone, while the Tag and Data objects are shared
		/// with the source rather than copied.
		/// </summary>
		public PlainRegion Clone()
		{
			var r = new PlainRegion();
			r.scanLines = new List<ScanLine>(this.scanLines.Count);
			for (int i = 0; i < this.scanLines.Count; i++)
				r.scanLines.Add(this.scanLines[i].Clone());
			r.Tag = this.Tag;
			r.Bounds = this.Bounds;
			r.Data = this.Data;
			return r;
		}

		public bool Contains(int x, int y)
		{
			// The bounds test rejects most points cheaply, so Bounds must be current for this to
			// be correct.
			if (!this.Bounds.Contains(x, y))
				return false;
				
			foreach (ScanLine line in this.scanLines)
			{
				// Bands are sorted, so once a band starts below y no later band can contain it.
				if (line.YRange.Min > y)
					break;

				if (line.YRange.Max > y)
				{
					List<SegmentEnd> ends = line.SegmentEnds;
					for (int i = 0; i < ends.Count; i += 2)
					{
						// Ends come in start/end pairs sorted by position; x is inside when start
						// <= x < end.
						if (line.SegmentEnds[i].Pos > x)
							break;

						if (line.SegmentEnds[i + 1].Pos > x)
							return true;
					}
				}
			}

			return false;
		}

		public void Normalize()
		{
			// Bounds are rebuilt from scratch at the end, so a region left with no bands keeps
			// Rectangle.Empty.
			this.Bounds = Rectangle.Empty;

			foreach (ScanLine line in this.scanLines)
				line.Normalize();

			this.scanLines.Sort((l1, l2) => l1.YRange.Min.CompareTo(l2.YRange.Min));

			// Walking backwards keeps RemoveAt from shifting bands that have not yet been checked.
			for (int i = this.scanLines.Count - 1; i >= 0; i--)
			{
				if (this.scanLines[i].SegmentEnds.Count == 0)
					this.scanLines.RemoveAt(i);
			}

			for (int i = 0; i < this.scanLines.Count - 1; i++)
			{
				ScanLine current = this.scanLines[i];
				ScanLine next = this.scanLines[i + 1];

				// Touching bands with identical segments merge, e.g. [0,2) and [2,5) become [0,5);
				// the i-- re-tests the grown band against its new neighbour.
				if (current.YRange.Max == next.YRange.Min && 
					current.SameSegments(next))
				{
					current.YRange.Max = next.YRange.Max;
					this.scanLines.RemoveAt(i + 1);
					i--;
				}
			}

			foreach (ScanLine line in this.scanLines)
				if (this.Bounds.IsEmpty)
					this.Bounds = line.GetBounds();
				else this.Bounds = Rectangle.Union(this.Bounds, line.GetBounds());
		}

		/// <summary>
		/// Uses Constants.MaxRow as the clamp limit.
		/// </summary>
		public static PlainRegion InflateVertically(PlainRegion region, int left, int right, int row, int count)
		{
			return InflateVertically(region, left, right, row, count, Constants.MaxRow);
		}

		/// <summary>
		/// Models inserting count rows at row, applied only to bands whose segments meet columns
		/// left..right.
		/// </summary>
		public static PlainRegion InflateVertically(PlainRegion region, int left, int right, int row, int count, int maxRow)
		{
			var result = new PlainRegion();

			foreach (var line in region.ScanLines)
			{
				var l = line.Clone();
				result.ScanLines.Add(l);

				if (line.IntersectsWithSegment(left, right))
				{
					// Both edges move only when at or past row, so a band spanning the insert
					// point grows: with row 5 and count 3, [4,7) becomes [4,10) and [6,8) becomes
					// [9,11). Starts clamp to maxRow - 1 and ends to maxRow.
					if (l.YRange.Min >= row)
					{
						l.YRange.Min = Math.Min(l.YRange.Min + count, maxRow - 1);
					}

					if (l.YRange.Max >= row)
					{
						l.YRange.Max = Math.Min(l.YRange.Max + count, maxRow);
					}
				}
			}

			// Bounds shift by the same rule regardless of the column span; Tag is not carried
			// over.
			var rect = region.Bounds;

			int y1 = rect.Top;
			int y2 = rect.Bottom;

			if (y1 >= row)
				y1 = Math.Min(y1 + count, maxRow - 1);
			if (y2 >= row)
				y2 = Math.Min(y2 + count, maxRow);

			result.Bounds = Rectangle.FromLTRB(rect.Left, y1, rect.Right, y2);
			result.Data = region.Data;

			return result;
		}

		/// <summary>
		/// Uses Constants.MaxColumn as the clamp limit.
		/// </summary>
		public static PlainRegion InflateHorizontally(PlainRegion region, int top, int bottom, int column, int count)
		{
			return InflateHorizontally(region, top, bottom, column, count, Constants.MaxColumn);
		}

		public static PlainRegion InflateHorizontally(PlainRegion region, int top, int bottom, int column, int count, int maxColumn)
		{
			var result = new PlainRegion();

			foreach (var line in region.ScanLines)
			{
				var l = line.Clone();
				result.ScanLines.Add(l);

				// Column counterpart of InflateVertically for bands meeting rows top..bottom: with
				// column 3 and count 2, segment [1,4) becomes [1,6) and [5,7) becomes [7,9).
				if (line.IntersectsWithRange(top, bottom))
				{
					for (int i = 0; i < l.SegmentEnds.Count; i += 2)
					{
						int start = l.SegmentEnds[i].Pos;
						int end = l.SegmentEnds[i + 1].Pos;

						if (start >= column)
						{
							start = Math.Min(start + count, maxColumn - 1);
						}

						if (end >= column)
						{
							end = Math.Min(end + count, maxColumn);
						}

						l.SegmentEnds[i].Pos = start;
						l.SegmentEnds[i + 1].Pos = end;
					}
				}
			}

			var rect = region.Bounds;

			int x1 = rect.Left;
			int x2 = rect.Right;

			if (x1 >= column)
				x1 = Math.Min(x1 + count, maxColumn - 1);
			if (x2 >= column)
				x2 = Math.Min(x2 + count, maxColumn);

			result.Bounds = Rectangle.FromLTRB(x1, rect.Top, x2, rect.Bottom);
			result.Data = region.Data;

			return result;
		}

		/// <summary>
		/// Uses Constants.MaxRow as the anchor row.
		/// </summary>
		public static PlainRegion DeflateVertically(PlainRegion region, int left, int right, int row, int count)
		{
			return DeflateVertically(region, left, right, row, count, Constants.MaxRow);
		}

		/// <summary>
		/// Models deleting rows [row, row+count) within bands whose segments meet columns
		/// left..right; other bands are copied unchanged.
		/// </summary>
		public static PlainRegion DeflateVertically(PlainRegion region, int left, int right, int row, int count, int maxRow)
		{
			var result = new PlainRegion();
			foreach (var line in region.ScanLines)
			{
				var l = line.Clone();

				if (l.IntersectsWithSegment(left, right))
				{
					// Bands ending at or above row are unaffected. Otherwise, with row 5 and count
					// 3, [4,10) becomes [4,7) and [6,7) collapses to [5,5) and is dropped.
					if (l.YRange.Max > row)
					{
						if (l.YRange.Min >= row)
						{
							if (l.YRange.Min >= (row + count))
							{
								l.YRange.Min = l.YRange.Min - count;
							}
							else l.YRange.Min = row;
						}

						if (l.YRange.Max > (row + count))
						{
							// A band ending at maxRow keeps its end, so regions reaching the sheet
							// edge stay anchored there.
							if (l.YRange.Max != maxRow)
							l.YRange.Max -= count;
						}
						else l.YRange.Max = row;

						if (l.YRange.Max <= l.YRange.Min)
							continue; // skip empty lines
					}
				}

				result.ScanLines.Add(l);
			}

			var rect = region.Bounds;
			int t = rect.Top;
			int b = rect.Bottom;

			// Bounds follow the same rules; if their height drops to zero or less, the method
			// returns null instead of a region.
			if (t >= row)
			{
				if (t >= (row + count))
				{
					t -= count;
				}
				else t = row;
			}

			if (b > (row + count))
			{
				if (b != maxRow)
				b -= count;
			}
			else if (b > row)
				b = row;

			// region was deflated to nothing
			if (b <= t)
				return null;

			result.Bounds = Rectangle.FromLTRB(rect.Left, t, rect.Right, b);
			result.Data = region.Data;

			return result;
		}

		/// <summary>
		/// Uses Constants.MaxColumn as the anchor column.
		/// </summary>
		public static PlainRegion DeflateHorizontally(PlainRegion region, int top, int bottom, int column, int count)
		{
			return DeflateHorizontally(region, top, bottom, column, count, Constants.MaxColumn);
		}

		public static PlainRegion DeflateHorizontally(PlainRegion region, int top, int bottom, int column, int count, int maxColumn)
		{
			var result = new PlainRegion();
			foreach (var line in region.ScanLines)
			{
				var l = line.Clone();

				// Only bands meeting rows top..bottom lose columns [column, column+count); a band
				// emptied by SubtractSegment is left out of the result.
				if (l.IntersectsWithRange(top, bottom))
				{
					l.SubtractSegment(column, column + count);
					if (l.SegmentEnds.Count == 0)
						continue;

					// Ends past the cut move left by count, except ones sitting at maxColumn.
					for (int i = 0; i < l.SegmentEnds.Count; i++)
					{
						int p = l.SegmentEnds[i].Pos;
						if (p > column && p != maxColumn)
							l.SegmentEnds[i].Pos -= count;
					}

					// Join segments that were separated by the cut
					int j = 1;
					// j steps through end/start pairs only, so an end meeting the next start
					// merges the segments: [1,3) and [6,9) with column 3 and count 3 become [1,3)
					// and [3,6), then [1,6).
					while (j < l.SegmentEnds.Count - 1)
					{
						if (l.SegmentEnds[j].Pos == l.SegmentEnds[j + 1].Pos)
						{
							l.SegmentEnds.RemoveAt(j);
							l.SegmentEnds.RemoveAt(j);
						}
						else j += 2;
					}
				}

				result.ScanLines.Add(l);
			}

			var rect = region.Bounds;
			int l_ = rect.Left;
			int r = rect.Right;

			// Same edge rules as DeflateVertically; returns null when no width is left.
			if (l_ >= column)
			{
				if (l_ >= (column + count))
				{
					l_ -= count;
				}
				else l_ = column;
			}

			if (r > (column + count))
			{
				if (r != maxColumn)
				r -= count;
			}
			else if (r > column)
				r = column;

			// region was deflated to nothing
			if (r <= l_)
				return null;

			result.Bounds = Rectangle.FromLTRB(l_, rect.Top, r, rect.Bottom);
			result.Data = region.Data;

			return result;
		}

		/// <summary>
		/// Bands outside the shared Y range, or meeting no band of the other region, are copied; the
		/// other r1 bands are split at r2 band edges and the overlapping pieces get r2's segments.
		/// Merged segment lists may overlap until Normalize resolves them. Data comes from r1.
		/// </summary>
		public static PlainRegion Union(PlainRegion r1, PlainRegion r2)
		{
			// With no shared rows the two band lists are simply concatenated below.
			Range range = Range.Intersect(r1.GetYRange(), r2.GetYRange());
			if (range != null)
			{
				var result = new PlainRegion();
				for (int i = 0; i < r1.scanLines.Count; i++)
				{
					ScanLine line = r1.scanLines[i];
					// An r1 band is copied as is when it lies outside the shared rows or touches
					// no r2 band vertically.
					if (line.YRange.Max <= range.Min || line.YRange.Min >= range.Max ||
						!r2.scanLines.Any(s => line.YRange.Intersects(s.YRange)))
					{
						result.scanLines.Add(line.Clone());
					}
					else
					{
						for (int j = 0; j < r2.scanLines.Count; j++)
						{
							ScanLine line2 = r2.scanLines[j];

							if (line2.YRange.Max <= range.Min)
								continue;

							if (line2.YRange.Min >= range.Max)
								break;
							
							if (line.YRange.Intersects(line2.YRange))
							{
								// process the segments of line that are not in line2
								List<ScanLine> lines = line.SplitBy(line2);

								foreach (ScanLine l in lines)
								{
									// Pieces of the split that overlap line2's rows gain line2's
									// segments; the other pieces are added unchanged.
									if (l.YRange.Intersects(line2.YRange))
									{
										// intersecting segments, just join segment lists
										l.SegmentEnds.AddRange(line2.CloneSegments());
										// sort segment list since elements from both lists are mixed now
										l.SegmentEnds.Sort((e1, e2) => e1.Pos.CompareTo(e2.Pos));
									}

									result.scanLines.Add(l);
								}
							}
						}
					}
				}

				// r2 bands outside the shared rows, or meeting no r1 band, are copied; a band
				// reaching past the shared range keeps only the parts outside it, since the first
				// loop already merged the inner parts.
				for (int i = 0; i < r2.scanLines.Count; i++)
				{
					ScanLine line = r2.scanLines[i];
					if (line.YRange.Max <= range.Min || line.YRange.Min >= range.Max ||
						!r1.scanLines.Any(s => s.YRange.Intersects(line.YRange)))
					{
						result.scanLines.Add(line.Clone());
					}
					else if (!range.Contains(line.YRange))
					{
						// process the segments that are not in r1

						List<ScanLine> lines = line.SplitBy(range);

						foreach (ScanLine l in lines)
						{
							if (!range.Contains(l.YRange))
							{
								result.scanLines.Add(l);
							}
						}
					}
				}

				result.Data = r1.Data;
				result.Normalize();

				return result;
			}
			else
			{
				var result = new PlainRegion();
				foreach (ScanLine l in r1.scanLines)
					result.scanLines.Add(l.Clone());
				foreach (ScanLine l in r2.scanLines)
					result.scanLines.Add(l.Clone());
				result.Data = r1.Data;
				result.Normalize();
				return result;
			}
		}

		/// <summary>
		/// Moves the region in place, e.g. (dx 2, dy -1) turns rows [3,5) columns [1,4) into rows
		/// [2,4) columns [3,6).
		/// </summary>
		public void Offset(int dx, int dy)
		{
			foreach (var line in this.scanLines)
			{
				line.YRange.Min += dy;
				line.YRange.Max += dy;
				for (int i = 0; i < line.SegmentEnds.Count; i++)
					line.SegmentEnds[i].Pos += dx;
			}

			var bounds = this.Bounds;
			bounds.Offset(dx, dy);
			this.Bounds = bounds;
		}

		/// <summary>
		/// Returns a shifted copy; with a clip rectangle the copy is intersected with it, and null
		/// is returned when nothing is left.
		/// </summary>
		public static PlainRegion OffsetAndClip(PlainRegion r, int dx, int dy, Rectangle? clip)
		{
			var result = new PlainRegion();
			foreach (var line in r.scanLines)
			{
				var l = line.Clone();
				l.YRange.Min += dy;
				l.YRange.Max += dy;
				for (int i = 0; i < l.SegmentEnds.Count; i++)
					l.SegmentEnds[i].Pos += dx;
				result.scanLines.Add(l);
			}

			if (clip.HasValue)
			{
				var c = new PlainRegion();
				c.FromRect(clip.Value);
				result = PlainRegion.Intersect(result, c);
				if (result == null)
					return null;
			}

			result.Tag = r.Tag;
			result.Data = r.Data;
			// Bounds come from the source's bounds shifted by (dx, dy), replacing the ones
			// Intersect computed.
			var b = r.Bounds;
			b.Offset(dx, dy);
			result.Bounds = b;

			return result;
		}

		/// <summary>
		/// Returns null when the row extents do not overlap or no non-empty piece survives.
		/// </summary>
		public static PlainRegion Intersect(PlainRegion r1, PlainRegion r2)
		{
			Range range = Range.Intersect(r1.GetYRange(), r2.GetYRange());
			if (range == null)
				return null;

			var result = new PlainRegion();
			for (int i = 0; i < r1.scanLines.Count; i++)
			{
				ScanLine line = r1.scanLines[i];
				// The continue and break checks skip bands outside the shared rows; they rely on
				// sorted bands.
				if (line.YRange.Max <= range.Min)
					continue;

				if (line.YRange.Min >= range.Max)
					break;

				for (int j = 0; j < r2.scanLines.Count; j++)
				{
					ScanLine line2 = r2.scanLines[j];

					if (line2.YRange.Max <= range.Min)
						continue;

					if (line2.YRange.Min >= range.Max)
						break;

					// process the segments of line that are not in line2
					List<ScanLine> lines = line.SplitBy(line2);

					// Each piece lying within line2's rows keeps only the columns covered by both
					// bands.
					foreach (ScanLine l in lines)
					{
						if (l.YRange.Intersects(line2.YRange))
						{
							l.IntersectSegments(line2);
							if (!l.IsEmpty())
								result.scanLines.Add(l);
						}
					}
				}
			}

			if (result.scanLines.Count == 0)
				return null;

			result.Data = r1.Data;
			result.Normalize();

			return result;
		}

		/// <summary>
		/// Builds the complement: full-width bands (int.MinValue to int.MaxValue) above the first
		/// band, across gaps between bands and below the last band, plus each band's own
		/// complement. It needs at least one band, since it reads scanLines[0], and it leaves
		/// Bounds unset.
		/// </summary>
		PlainRegion ToRegions()
		{
			List<ScanLine> result = new List<ScanLine>();

			ScanLine first = ScanLine.FromRect(Rectangle.FromLTRB(int.MinValue, int.MinValue, int.MaxValue, scanLines[0].YRange.Min));
			result.Add(first);

			foreach (ScanLine line in this.scanLines)
			{
				if (result.Last().YRange.Max != line.YRange.Min)
				{
					ScanLine between = ScanLine.FromRect(Rectangle.FromLTRB(int.MinValue, result.Last().YRange.Max, int.MaxValue, line.YRange.Min));
					result.Add(between);
				}

				result.Add(line.Complement());
			}

			ScanLine last = ScanLine.FromRect(Rectangle.FromLTRB(int.MinValue, this.scanLines.Last().YRange.Max, int.MaxValue, int.MaxValue));
			result.Add(last);

			return new PlainRegion() { scanLines = result };
		}

		/// <summary>
		/// True when the regions touch edge to edge, either horizontally within equal bands or
		/// vertically as single-band regions.
		/// </summary>
		public bool AlignsWith(PlainRegion r2)
		{
			PlainRegion r1 = this;

			var b1 = r1.Bounds;
			var b2 = r2.Bounds;
			// Inflating by one lets regions that only touch get past the bounds test.
			b1.Inflate(1, 1);
			b2.Inflate(1, 1);

			if (!b1.IntersectsWith(b2))
				return false;

			Range range = Range.Intersect(r1.GetYRange(), r2.GetYRange());
			if (range == null)
			{
				// check if regions are adjacent from top/bottom
				if (r1.ScanLines.Count == 1 && r2.ScanLines.Count == 1)
				{
					// For single-band regions, any shared row endpoint (Range.Adjacent) and
					// identical segment positions count as aligned.
					var l1 = r1.ScanLines[0];
					var l2 = r2.ScanLines[0];
					if (!l1.YRange.Adjacent(l2.YRange))
						return false;

					if (l1.SegmentEnds.Count != l2.SegmentEnds.Count)
						return false;

					for (int i = 0; i < l1.SegmentEnds.Count; i++)
					{
						if (l1.SegmentEnds[i].Pos != l2.SegmentEnds[i].Pos)
							return false;
					}

					return true;
				}

				return false;
			}

			for (int i = 0; i < r1.scanLines.Count; i++)
			{
				ScanLine line = r1.scanLines[i];
				if (line.YRange.Max <= range.Min)
					continue;

				if (line.YRange.Min >= range.Max)
					break;

				for (int j = 0; j < r2.scanLines.Count; j++)
				{
					ScanLine line2 = r2.scanLines[j];

					if (line2.YRange.Max <= range.Min)
						continue;

					if (line2.YRange.Min >= range.Max)
						break;

					// Only bands with exactly equal row ranges are compared.
					if (line.YRange.Min == line2.YRange.Min &&
						line.YRange.Max == line2.YRange.Max)
					{
						// check if the edges are not aligned
						int e1 = 0, e2 = 0;
						// Merge-walks both sorted end lists; a position where one band has an end
						// and the other a start means two segments meet, e.g. [2,5) against [5,8).
						while (
							e1 < line.SegmentEnds.Count &&
							e2 < line2.SegmentEnds.Count)
						{
							int p1 = line.SegmentEnds[e1].Pos;
							int p2 = line2.SegmentEnds[e2].Pos;

							if (p1 < p2) e1++;
							else if (p1 > p2) e2++;
							else // equal
							{
								bool s1 = line.SegmentEnds[e1].Start;
								bool s2 = line2.SegmentEnds[e2].Start;
								if (s1 != s2)
									return true;

								e1++;
								e2++;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Compares the bounding rectangle of each pair of vertically overlapping bands, not their
		/// individual segments, so a segment lying in the gap between two segments of the other
		/// band still counts.
		/// </summary>
		public bool IntersectsWith(PlainRegion r2)
		{
			PlainRegion r1 = this;

			if (!r1.Bounds.IntersectsWith(r2.Bounds))
				return false;

			Range range = Range.Intersect(r1.GetYRange(), r2.GetYRange());
			if (range == null)
				return false;

			for (int i = 0; i < r1.scanLines.Count; i++)
			{
				ScanLine line = r1.scanLines[i];
				if (line.YRange.Max <= range.Min)
					continue;

				if (line.YRange.Min >= range.Max)
					break;

				for (int j = 0; j < r2.scanLines.Count; j++)
				{
					ScanLine line2 = r2.scanLines[j];

					if (line2.YRange.Max <= range.Min)
						continue;

					if (line2.YRange.Min >= range.Max)
						break;

					if (line.YRange.Intersects(line2.YRange))
					{
						if (line.GetBounds().IntersectsWith(line2.GetBounds()))
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Computes r1 minus r2 as r1 intersected with r2's complement; r2 must have at least one
		/// band.
		/// </summary>
		public static PlainRegion Subtract(PlainRegion r1, PlainRegion r2)
		{
			var c2 = r2.ToRegions();
			var result = Intersect(r1, c2);
			if (result == null)
				return null;

			result.Normalize();

			return result;
		}

		/// <summary>
		/// Replaces all bands with the single band of rect and sets Bounds to it.
		/// </summary>
		public void FromRect(Rectangle rect)
		{
			this.Bounds = rect;
			this.scanLines.Clear();
			this.scanLines.Add(ScanLine.FromRect(rect));
		}

		/// <summary>
		/// Returns 0 unless the region is one band exactly one row high; otherwise it sums each
		/// segment's overlap with [from, to), e.g. [2,5) and [7,10) with from 4 and to 8 give 1 + 1
		/// = 2.
		/// </summary>
		public int GetLength(int from, int to)
		{
			if (this.scanLines.Count != 1)
				return 0;

			ScanLine line = this.scanLines[0];
			if (line.YRange.Min != line.YRange.Max - 1)
				return 0;

			int result = 0;
			for (int i = 0; i < line.SegmentEnds.Count; i += 2)
			{
				int start = line.SegmentEnds[i].Pos;
				int end = line.SegmentEnds[i + 1].Pos;
				if (end > from && start < to)
					result += Math.Min(end, to) - Math.Max(start, from);
			}

			return result;
		}

		/// <summary>
		/// Reads the first and last band as the vertical extent, so the bands must be sorted;
		/// returns null when there are no bands.
		/// </summary>
		Range GetYRange()
		{
			if (this.ScanLines.Count == 0)
				return null;

			return new Range() { Min = this.ScanLines[0].YRange.Min, Max = this.ScanLines.Last().YRange.Max };
		}

		public Rectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}

		public object Data
		{
			get { return data; }
			set { data = value; }
		}

		public List<ScanLine> ScanLines
		{
			get { return scanLines; }
		}

		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
	}
}
