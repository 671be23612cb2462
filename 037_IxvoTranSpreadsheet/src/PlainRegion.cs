/*
 * Represents a set of integer cells as bands: each ScanLine holds a half-open row range [Min, Max)
 * and a sorted list of SegmentEnd values that alternate start and end, each pair a half-open
 * column span. Union, Intersect and Subtract (through Complement) split bands at each other's row
 * edges and combine their ends by counting overlap. They then call Normalize to sort bands, drop
 * empty ones, merge equal neighbours and rebuild Bounds. Inflate and Deflate methods build shifted
 * copies past an insertion or deletion point, while Offset moves a region in place. Most
 * operations rely on bands sorted by row and ends sorted by position, which Normalize restores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Bounds is stored apart from the bands; Normalize rebuilds it from them, while the inflate
	/// and deflate methods derive it from the source Bounds instead.
	/// </summary>
	internal class PlainRegion
	{
		/// <summary>
		/// Writes one text line per band with inclusive coordinates (top,bottom,left,right per
		/// segment), so a band [2,4) with segment [1,3) prints as 2,3,1,2.
		/// </summary>
		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			foreach (var line in this.scanLines)
			{
				for (int i = 0; i < line.SegmentEnds.Count; i += 2)
				{
					sb.Append(line.YRange.Min);
					sb.Append(",");
					sb.Append(line.YRange.Max - 1);
					sb.Append(",");
					sb.Append(line.SegmentEnds[i].Pos);
					sb.Append(",");
					sb.Append(line.SegmentEnds[i + 1].Pos - 1);
					if (i != line.SegmentEnds.Count - 2)
						sb.Append(" ");
				}

				sb.Append("\r\n");
			}

			return sb.ToString();
		}

		public PlainRegion Clone()
		{
			var clone = new PlainRegion();
			clone.scanLines = new List<ScanLine>(this.scanLines.Count);
			for (int i = 0; i < this.scanLines.Count; i++)
				clone.scanLines.Add(this.scanLines[i].Clone());

			// Tag and Data are shared by reference; only the bands are deep copied.
			clone.Tag = this.Tag;
			clone.Bounds = this.Bounds;
			clone.Data = this.Data;

			return clone;
		}

		public bool Contains(int x, int y)
		{
			// Bounds is a fast reject, correct only while it covers every band, as Normalize makes
			// it.
			if (!this.Bounds.Contains(x, y))
				return false;

			foreach (var line in this.scanLines)
			{
				// Bands are sorted by top row, so once a band starts below y no later band can
				// hold it.
				if (line.YRange.Min > y)
					break;

				if (line.YRange.Max > y)
				{
					var segs = line.SegmentEnds;
					for (int i = 0; i < segs.Count; i += 2)
					{
						// Segments are sorted too, so a start past x ends the search on this band;
						// with half-open spans an end equal to x does not count.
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
			// Reset so the final loop rebuilds Bounds from the surviving bands only.
			this.Bounds = Rectangle.Empty;
			foreach (var line in this.scanLines)
				line.Normalize();

			// Sorting by top row puts mergeable bands next to each other, since the merge loop
			// only compares neighbours.
			this.scanLines.Sort((l1, l2) => 
				l1.YRange.Min.CompareTo(l2.YRange.Min));

			// Removed back to front so indexes not yet visited stay valid; empty bands would also
			// break GetBounds.
			for (int i = this.scanLines.Count - 1; i >= 0; i--)
			{
				if (this.scanLines[i].SegmentEnds.Count == 0)
					this.scanLines.RemoveAt(i);
			}

			var tmp = new List<ScanLine>();
			if (this.scanLines.Count > 0)
				tmp.Add(this.scanLines[0]);

			// f is the band being grown and s the candidate after it. For [0,2) and [2,4) that
			// both have segment [1,5), the first band's Max becomes 4, the second is skipped, and
			// one band [0,4) remains.
			int f = 0;
			int s = 1;
			while (f < this.scanLines.Count - 1 && s < this.scanLines.Count)
			{
				var first = this.scanLines[f];
				var second = this.scanLines[s];

				if (first.YRange.Max == second.YRange.Min &&
					first.SameSegments(second))
				{
					// This grows the band object already held in tmp, so the merged range shows up
					// there.
					first.YRange.Max = second.YRange.Max;
					s++;
				}
				else
				{
					f = s;
					s = f + 1;

					if (f < this.scanLines.Count)
						tmp.Add(this.scanLines[f]);
				}
			}

			this.scanLines = tmp;

			foreach (var line in this.scanLines)
			{
				if (this.Bounds.IsEmpty)
					this.Bounds = line.GetBounds();
				else
					this.Bounds = Rectangle.Union(this.Bounds, line.GetBounds());
			}
		}

		public static PlainRegion InflateVertically(PlainRegion region, int left, int right, int row, int count)
		{
			return InflateVertically(region, left, right, row, count, Constants.MaxRow);
		}

		/// <summary>
		/// Returns a copy with count rows inserted before row, shifting only bands with a segment
		/// overlapping columns [left, right). Edges at or past row move down by count, clamped so a
		/// top stays below maxRow and a bottom is at most maxRow. With row 5 and count 2, [3,8)
		/// becomes [3,10), [6,8) becomes [8,10), and [2,4) stays.
		/// </summary>
		public static PlainRegion InflateVertically(PlainRegion region, int left, int right, int row, int count, int maxRow)
		{
			var result = new PlainRegion();
			foreach (var line in region.ScanLines)
			{
				// Every band is copied, shifted or not, so the result shares no band objects with
				// region.
				var tmp = line.Clone();
				result.ScanLines.Add(tmp);

				if (line.IntersectsWithSegment(left, right))
				{
					if (tmp.YRange.Min >= row)
						tmp.YRange.Min = Math.Min(tmp.YRange.Min + count, maxRow - 1);

					if (tmp.YRange.Max >= row)
						tmp.YRange.Max = Math.Min(tmp.YRange.Max + count, maxRow);
				}
			}

			// The new Bounds is the source Bounds shifted by the same rules, not a union of the
			// bands.
			var tmpBounds = region.Bounds;
			var top = tmpBounds.Top;
			var bottom = tmpBounds.Bottom;

			if (top >= row)
				top = Math.Min(top + count, maxRow - 1);

			// Bands outside [left, right) stay, so the top is kept above them.
			foreach (var line in result.ScanLines)
				top = Math.Min(top, line.YRange.Min);

			if (bottom >= row)
				bottom = Math.Min(bottom + count, maxRow);

			result.Bounds = Rectangle.FromLTRB(tmpBounds.Left, top, tmpBounds.Right, bottom);
			result.Data = region.Data;
			return result;
		}

		public static PlainRegion InflateHorizontally(PlainRegion region, int top, int bottom, int column, int count)
		{
			return InflateHorizontally(region, top, bottom, column, count, Constants.MaxColumn);
		}

		/// <summary>
		/// Returns a copy with count columns inserted before column, on bands whose rows overlap
		/// [top, bottom). Ends at or past column move right by count, clamped to maxColumn. With
		/// column 3 and count 2, [1,4) grows to [1,6) and [3,5) moves to [5,7).
		/// </summary>
		public static PlainRegion InflateHorizontally(PlainRegion region, int top, int bottom, int column, int count, int maxColumn)
		{
			var result = new PlainRegion();
			foreach (var line in region.ScanLines)
			{
				var tmp = line.Clone();
				result.ScanLines.Add(tmp);

				if (line.IntersectsWithRange(top, bottom))
				{
					for (int i = 0; i < tmp.SegmentEnds.Count; i += 2)
					{
						var p1 = tmp.SegmentEnds[i].Pos;
						var p2 = tmp.SegmentEnds[i + 1].Pos;

						// Clamping a start to maxColumn - 1 and an end to maxColumn leaves a
						// segment pushed to the edge at least one column wide.
						if (p1 >= column)
							p1 = Math.Min(p1 + count, maxColumn - 1);

						if (p2 >= column)
							p2 = Math.Min(p2 + count, maxColumn);

						tmp.SegmentEnds[i].Pos = p1;
						tmp.SegmentEnds[i + 1].Pos = p2;
					}
				}
			}

			var tmpBounds = region.Bounds;
			var left = tmpBounds.Left;
			var right = tmpBounds.Right;

			if (left >= column)
				left = Math.Min(left + count, maxColumn - 1);

			if (right >= column)
				right = Math.Min(right + count, maxColumn);

			result.Bounds = Rectangle.FromLTRB(left, tmpBounds.Top, right, tmpBounds.Bottom);
			result.Data = region.Data;
			return result;
		}

		public static PlainRegion DeflateVertically(PlainRegion region, int left, int right, int row, int count)
		{
			return DeflateVertically(region, left, right, row, count, Constants.MaxRow);
		}

		/// <summary>
		/// Returns a copy with rows [row, row + count) deleted, on bands with a segment overlapping
		/// columns [left, right), or null when the bounds lose all height.
		/// </summary>
		public static PlainRegion DeflateVertically(PlainRegion region, int left, int right, int row, int count, int maxRow)
		{
			var result = new PlainRegion();
			foreach (var line in region.ScanLines)
			{
				var tmp = line.Clone();
				if (tmp.IntersectsWithSegment(left, right))
				{
					// Bands ending at or above row are untouched. A top inside the deleted rows
					// snaps to row; a top below them moves up by count.
					if (tmp.YRange.Max > row)
					{
						if (tmp.YRange.Min >= row)
						{
							if (tmp.YRange.Min >= row + count)
								tmp.YRange.Min = tmp.YRange.Min - count;
							else
								tmp.YRange.Min = row;
						}

						// A bottom at maxRow stays there, so a band reaching the last row still
						// does. With row 5 and count 3, [6,12) becomes [5,9), [2,7) becomes [2,5),
						// and [6,8) collapses to [5,5) and is dropped.
						if (tmp.YRange.Max > row + count)
						{
							if (tmp.YRange.Max != maxRow)
								tmp.YRange.Max -= count;
						}
						else
						{
							tmp.YRange.Max = row;
						}

						// continue skips the Add below, leaving out a band whose rows were all
						// deleted.
						if (tmp.YRange.Max <= tmp.YRange.Min)
							continue;
					}
				}
				
				result.ScanLines.Add(tmp);
			}

			var tmpBounds = region.Bounds;
			int top = tmpBounds.Top;
			int bottom = tmpBounds.Bottom;

			if (top >= row)
			{
				if (top >= row + count)
					top -= count;
				else
					top = row;
			}

			if (bottom > row + count)
			{
				if (bottom != maxRow)
					bottom -= count;
			}
			else if (bottom > row)
			{
				bottom = row;
			}

			// Bands outside [left, right) stay, so the bottom is kept below them.
			foreach (var line in result.ScanLines)
				bottom = Math.Max(bottom, line.YRange.Max);

			// Null signals that the region vanished, so callers need a null check.
			if (bottom <= top)
				return null;

			result.Bounds = Rectangle.FromLTRB(tmpBounds.Left, top, tmpBounds.Right, bottom);
			result.Data = region.Data;
			return result;
		}

		public static PlainRegion DeflateHorizontally(PlainRegion region, int top, int bottom, int column, int count)
		{
			return DeflateHorizontally(region, top, bottom, column, count, Constants.MaxColumn);
		}

		/// <summary>
		/// Returns a copy with columns [column, column + count) deleted on bands whose rows overlap
		/// [top, bottom), or null when the bounds lose all width.
		/// </summary>
		public static PlainRegion DeflateHorizontally(PlainRegion region, int top, int bottom, int column, int count, int maxColumn)
		{
			var result = new PlainRegion();
			foreach (var line in region.ScanLines)
			{
				var tmp = line.Clone();
				if (tmp.IntersectsWithRange(top, bottom))
				{
					// Cutting out the deleted columns first leaves every end outside them, so the
					// shift below cannot land an end inside the gap.
					tmp.SubtractSegment(column, column + count);
					// continue skips the Add, dropping a band whose segments lay wholly in the
					// deleted columns.
					if (tmp.SegmentEnds.Count == 0)
						continue;

					int i;
					for (i = 0; i < tmp.SegmentEnds.Count; i++)
					{
						int pos = tmp.SegmentEnds[i].Pos;
						// Ends at or left of column stay; ends at maxColumn stay so segments
						// reaching the last column still do.
						if (pos > column && pos != maxColumn)
							tmp.SegmentEnds[i].Pos -= count;
					}

					// l stays on odd indexes, which hold ends, and l + 1 is the next start; where
					// they meet after the shift both are removed to join the segments. With column
					// 3 and count 2, [1,8) is cut to [1,3) and [5,8), shifted to [1,3) and [3,6),
					// then joined to [1,6).
					int l = 1;
					while (l < tmp.SegmentEnds.Count - 1)
					{
						if (tmp.SegmentEnds[l].Pos == tmp.SegmentEnds[l + 1].Pos)
						{
							tmp.SegmentEnds.RemoveAt(l);
							tmp.SegmentEnds.RemoveAt(l);
						}
						else
						{
							l += 2;
						}
					}
				}

				result.ScanLines.Add(tmp);
			}

			var tmpBounds = region.Bounds;
			var left = tmpBounds.Left;
			var right = tmpBounds.Right;

			if (left >= column)
			{
				if (left >= column + count)
					left -= count;
				else
					left = column;
			}

			if (right > column + count)
			{
				if (right != maxColumn)
					right -= count;
			}
			else if (right > column)
			{
				right = column;
			}

			if (right <= left)
				return null;

			result.Bounds = Rectangle.FromLTRB(left, tmpBounds.Top, right, tmpBounds.Bottom);
			result.Data = region.Data;
			return result;
		}

		/// <summary>
		/// When the row spans do not overlap, the lines are simply concatenated. Otherwise bands of
		/// r1 inside the shared rows are split at each r2 band's edges and given r2's segments,
		/// which Normalize then merges. The rows of r2 that no r1 band covers are added
		/// separately.
		/// </summary>
		public static PlainRegion Union(PlainRegion r1, PlainRegion r2)
		{
			// The overlap of both regions' whole row spans, read from first top and last bottom,
			// so both need their bands sorted.
			var rangeIntersect = Range.Intersect(r1.ComputeRange(), r2.ComputeRange());
			if (rangeIntersect == null)
			{
				var tmp = new PlainRegion();

				foreach (var line in r1.scanLines)
					tmp.scanLines.Add(line.Clone());

				foreach (var line in r2.scanLines)
					tmp.scanLines.Add(line.Clone());

				tmp.Data = r1.Data;
				tmp.Normalize();

				return tmp;
			}

			var result = new PlainRegion();

			for (int i = 0; i < r1.scanLines.Count; i++)
			{
				var line1 = r1.scanLines[i];
				// Bands wholly outside the shared span cannot meet any r2 band, so they are copied
				// unchanged.
				if (line1.YRange.Max <= rangeIntersect.Min ||
					line1.YRange.Min >= rangeIntersect.Max)
				{
					result.scanLines.Add(line1.Clone());
					continue;
				}

				for (int j = 0; j < r2.scanLines.Count; j++)
				{
					var line2 = r2.scanLines[j];
					// These checks assume r2's bands are sorted by row: skip those above the span,
					// stop at the first below it.
					if (line2.YRange.Max <= rangeIntersect.Min)
						continue;

					if (line2.YRange.Min >= rangeIntersect.Max)
						break;

					if (!line1.YRange.Intersects(line2.YRange))
						continue;

					// Splitting at line2's edges gives up to three pieces; only those on line2's
					// rows take its segments.
					var parts = line1.SplitBy(line2);
					foreach (var part in parts)
					{
						if (part.YRange.Intersects(line2.YRange))
						{
							// The part now holds two possibly overlapping sets of ends; once
							// sorted, ScanLine.Normalize inside Normalize collapses overlaps into
							// single spans.
							part.SegmentEnds.AddRange(line2.CloneSegments());
							part.SegmentEnds.Sort((e1, e2) => 
								e1.Pos.CompareTo(e2.Pos));
							result.scanLines.Add(part);
						}
					}
				}

				// Rows of line1 that no r2 band covers keep line1's segments alone; the loop above
				// only added covered pieces.
				result.scanLines.AddRange(UncoveredParts(line1, r2));
			}

			for (int i = 0; i < r2.scanLines.Count; i++)
			{
				var line2 = r2.scanLines[i];
				if (line2.YRange.Max <= rangeIntersect.Min ||
					line2.YRange.Min >= rangeIntersect.Max)
				{
					result.scanLines.Add(line2.Clone());
					continue;
				}

				// Rows of r2 inside the shared span that an r1 band covers were already added to
				// r1's split parts in the loop above; the uncovered rows are added here.
				if (rangeIntersect.Contains(line2.YRange))
				{
					result.scanLines.AddRange(UncoveredParts(line2, r1));
					continue;
				}

				// A band crossing the shared span's edge is cut there; pieces outside lie outside
				// r1's rows and go in whole.
				var parts = line2.SplitBy(rangeIntersect);
				foreach (var line in parts)
				{
					if (rangeIntersect.Contains(line.YRange))
					{
						result.scanLines.AddRange(UncoveredParts(line, r1));
						continue;
					}

					result.scanLines.Add(line);
				}
			}

			result.Data = r1.Data;
			result.Normalize();

			return result;
		}

		/// <summary>
		/// Returns the pieces of line's rows covered by no band of r, each with line's full
		/// segments. For [0,10) against bands [2,4) and [6,7), the pieces go [0,2),[4,10) and then
		/// [0,2),[4,6),[7,10).
		/// </summary>
		private static List<ScanLine> UncoveredParts(ScanLine line, PlainRegion r)
		{
			var parts = new List<ScanLine>() { line.Clone() };
			foreach (var other in r.scanLines)
			{
				if (!other.YRange.Intersects(line.YRange))
					continue;

				var rest = new List<ScanLine>();
				foreach (var part in parts)
				{
					foreach (var piece in part.SplitBy(other))
					{
						if (!piece.YRange.Intersects(other.YRange))
							rest.Add(piece);
					}
				}

				parts = rest;
			}

			return parts;
		}

		/// <summary>
		/// Every band and Bounds move by the same amounts, so sort order is kept.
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

			var rect = this.Bounds;
			rect.Offset(dx, dy);
			this.Bounds = rect;
		}

		/// <summary>
		/// Shifts a copy of r and, when clip is given, keeps only the part inside it; null when
		/// clipping leaves nothing.
		/// </summary>
		public static PlainRegion OffsetAndClip(PlainRegion r, int dx, int dy, Rectangle? clip)
		{
			var result = new PlainRegion();
			foreach (var sl in r.scanLines)
			{
				var line = sl.Clone();
				line.YRange.Min += dy;
				line.YRange.Max += dy;

				for (int i = 0; i < line.SegmentEnds.Count; i++)
					line.SegmentEnds[i].Pos += dx;

				result.scanLines.Add(line);
			}

			if (clip != null)
			{
				var clipRegion = new PlainRegion();
				clipRegion.FromRect(clip.Value);

				// Intersect builds a fresh region, so Tag and Data are set again below.
				result = Intersect(result, clipRegion);
				if (result == null)
					return null;
			}

			result.Tag = r.Tag;
			result.Data = r.Data;

			// Bounds is the source bounds shifted, not the clipped shape, so it can be larger than
			// the bands.
			var tmpBounds = r.Bounds;
			tmpBounds.Offset(dx, dy);
			result.Bounds = tmpBounds;

			return result;
		}

		/// <summary>
		/// Returns the cells in both regions, or null when none are shared. Each r1 band in the
		/// shared span is split at every r2 band's rows, and the piece on those rows keeps only the
		/// columns both bands cover.
		/// </summary>
		public static PlainRegion Intersect(PlainRegion r1, PlainRegion r2)
		{
			var rangeIntersect = Range.Intersect(r1.ComputeRange(), r2.ComputeRange());
			if (rangeIntersect == null)
				return null;

			var result = new PlainRegion();

			for (int i = 0; i < r1.scanLines.Count; i++)
			{
				var line = r1.scanLines[i];
				if (line.YRange.Max <= rangeIntersect.Min)
					continue;

				if (line.YRange.Min >= rangeIntersect.Max)
					break;

				for (int j = 0; j < r2.scanLines.Count; j++)
				{
					var line2 = r2.scanLines[j];
					if (line2.YRange.Max <= rangeIntersect.Min)
						continue;

					if (line2.YRange.Min >= rangeIntersect.Max)
						break;

					var parts = line.SplitBy(line2);
					foreach (var part in parts)
					{
						if (part.YRange.Intersects(line2.YRange))
						{
							part.IntersectSegments(line2);

							if (!part.IsEmpty())
								result.scanLines.Add(part);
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
		/// Returns every cell not in this region, bounded by Int32 limits: full-width bands fill
		/// rows above the first band, between bands and below the last, and each band becomes its
		/// column complement. Bounds is not set and the result is not normalized. Needs at least
		/// one band, since it reads the first and last.
		/// </summary>
		private PlainRegion Complement()
		{
			var scanLines = new List<ScanLine>();  
			var middleline = ScanLine.FromRect(Rectangle.FromLTRB(Int32.MinValue, Int32.MinValue, Int32.MaxValue, 
				this.scanLines[0].YRange.Min));     

			scanLines.Add(middleline);
			
			foreach (var line in this.scanLines)    
			{ 
				// A row gap between bands gets a full-width band so those rows count as outside.
				if (scanLines.Last().YRange.Max != line.YRange.Min) { 
					
					var intermediateLine = ScanLine.FromRect(Rectangle.FromLTRB(Int32.MinValue, 
						scanLines.Last().YRange.Max, Int32.MaxValue, line.YRange.Min));   

					scanLines.Add(intermediateLine); 
				} 
				scanLines.Add(line.Complement()); 
			}

			var endline = ScanLine.FromRect(Rectangle.FromLTRB(Int32.MinValue, this.scanLines.Last().YRange.Max, 
				Int32.MaxValue, Int32.MaxValue)); 

			scanLines.Add(endline);
			var result = new PlainRegion { scanLines = scanLines };
			
			return result; 

		}

		/// <summary>
		/// Tells whether the regions sit flush: two stacked single-band regions with identical
		/// columns, or bands with identical rows where a segment of one ends at the column where
		/// one of the other starts.
		/// </summary>
		public bool AlignsWith(PlainRegion r2)
		{
			var r1 = this;

			var bounds1 = r1.Bounds;
			var bounds2 = r2.Bounds;

			// Enlarge areas by one unit to test if they even touch
			bounds1.Inflate(1, 1);
			bounds2.Inflate(1, 1);

			if (!bounds1.IntersectsWith(bounds2))
				return false;

			var intersect = Range.Intersect(r1.ComputeRange(), r2.ComputeRange());
			if (intersect == null)
			{
				// With no shared rows only the single-band case is tested; Adjacent here means the
				// bands share a row edge.
				if (r1.scanLines.Count == 1 && r2.scanLines.Count == 1)
				{
					var line1 = r1.scanLines[0];
					var line2 = r2.scanLines[0];

					if (!line1.YRange.Adjacent(line2.YRange))
						return false;

					if (line1.SegmentEnds.Count != line2.SegmentEnds.Count)
						return false;

					for (int x = 0; x < line1.SegmentEnds.Count; x++)
					{
						if (line1.SegmentEnds[x].Pos != line2.SegmentEnds[x].Pos)
							return false;
					}

					return true;
				}

				return false;
			}

			for (int i = 0; i < r1.scanLines.Count; i++)
			{
				var line1 = r1.scanLines[i];
				if (line1.YRange.Max <= intersect.Min)
					continue;

				if (line1.YRange.Min >= intersect.Max)
					break;

				for (int j = 0; j < r2.scanLines.Count; j++)
				{
					var line2 = r2.scanLines[j];
					if (line2.YRange.Max <= intersect.Min)
						continue;

					if (line2.YRange.Min >= intersect.Max)
						break;

					if (line1.YRange.Min != line2.YRange.Min ||
						line1.YRange.Max != line2.YRange.Max)
						continue;

					int p1 = 0, p2 = 0;
					// Both end lists are sorted, so they are walked like a merge. Equal positions
					// with different Start flags mean one segment stops where the other begins: r1
					// [1,3) and r2 [3,5) meet at 3 and return true. Equal ends with the same flag
					// are passed over.
					while (p1 < line1.SegmentEnds.Count && p2 < line2.SegmentEnds.Count)
					{
						int pos1 = line1.SegmentEnds[p1].Pos;
						int pos2 = line2.SegmentEnds[p2].Pos;

						if (pos1 < pos2)
							p1++;
						else if (pos1 > pos2)
							p2++;
						else 
						{
							if (line1.SegmentEnds[p1].Start != line2.SegmentEnds[p2].Start)
								return true;

							p1++;
							p2++;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks Bounds, then row spans, then the columns of each overlapping band pair, stopping
		/// at the first shared cell.
		/// </summary>
		public bool IntersectsWith(PlainRegion r2)
		{
			var r1 = this;
			if (!r1.Bounds.IntersectsWith(r2.Bounds))
				return false;

			var intersect = Range.Intersect(r1.ComputeRange(), r2.ComputeRange());
			if (intersect == null)
				return false;

			for (int i = 0; i < r1.scanLines.Count; i++)
			{
				var line1 = r1.scanLines[i];
				if (line1.YRange.Max <= intersect.Min)
					continue;

				if (line1.YRange.Min >= intersect.Max)
					break;

                for (int j = 0; j < r2.scanLines.Count; j++)
				{
					var line2 = r2.scanLines[j];
					if (line2.YRange.Max <= intersect.Min)
						continue;

					if (line2.YRange.Min >= intersect.Max)
						break;

					if (!line1.YRange.Intersects(line2.YRange))
						continue;

					// The clone keeps line1 intact; only columns matter here, as row overlap was
					// checked above.
					var common = line1.Clone();
					common.IntersectSegments(line2);
					if (!common.IsEmpty())
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Intersects r1 with r2's complement; an empty r2 returns a copy of r1 since Complement
		/// needs a band, and null means nothing is left.
		/// </summary>
		public static PlainRegion Subtract(PlainRegion r1, PlainRegion r2)
		{
			if (r2.scanLines.Count == 0)
				return r1.Clone();

			var result = Intersect(r1, r2.Complement());
			if (result == null)
				return null;

			result.Normalize();
			return result;
		}

		public void FromRect(Rectangle rect)
		{
			this.Bounds = rect;
			this.scanLines.Clear();
			this.scanLines.Add(ScanLine.FromRect(rect));
		}

		/// <summary>
		/// Counts cells of a single one-row band inside columns [from, to); any other shape gives
		/// 0. With segments [2,5) and [7,10), from 4 and to 8 gives 1 + 1 = 2.
		/// </summary>
		public int GetLength(int from, int to)
		{
			if (this.scanLines.Count != 1)
				return 0;

			var line = this.scanLines[0];
			if (line.YRange.Min != line.YRange.Max - 1)
				return 0;

			int result = 0;
			for (int i = 0; i < line.SegmentEnds.Count; i += 2)
			{
				int pos = line.SegmentEnds[i].Pos;
				int posNext = line.SegmentEnds[i + 1].Pos;
				if (posNext > from && pos < to)
					result += Math.Min(posNext, to) - Math.Max(pos, from);
			}

			return result;
		}

		/// <summary>
		/// Equals the true row span only while bands are sorted and do not overlap; null for an
		/// empty region.
		/// </summary>
		private Range ComputeRange()
		{
			if (this.scanLines.Count == 0)
				return null;

			var r = new Range();
			r.Min = this.scanLines[0].YRange.Min;
			r.Max = this.scanLines.Last().YRange.Max;

			return r;
		}

		public Rectangle Bounds
		{
			get => this.bounds; 
			set => this.bounds = value; 
		}
		private Rectangle bounds;

		public object Data
		{
			get => this.data; 
			set => this.data = value;
		}
		private object data;

		public List<ScanLine> ScanLines
		{
			get => this.scanLines; 
		}
		// The ends of the segments of the scan lines must be sorted in
		// ascending order, e.g. list[0] <= list[1] <= list[2], etc.
		private List<ScanLine> scanLines = new List<ScanLine>();

		public object Tag
		{
			get => this.tag; 
			set => this.tag = value; 
		}
		private object tag;
	} // PlainRegion

	internal class Range
	{
		public int Min;
		public int Max;

		/// <summary>
		/// True when any endpoint is shared, including equal starts; callers use it on
		/// non-overlapping ranges, where it means they touch.
		/// </summary>
		public bool Adjacent(Range r)
		{
			return this.Min == r.Min ||
				this.Min == r.Max ||
				this.Max == r.Min ||
				this.Max == r.Max;
		}

		/// <summary>
		/// [0,2) and [2,4) do not intersect because both are half-open.
		/// </summary>
		public bool Intersects(Range r)
		{
			if (this.Max <= r.Min)
				return false;

			if (this.Min >= r.Max)
				return false;

			return true;
		}

		public bool Contains(Range r)
		{
			return this.Min <= r.Min && r.Max <= this.Max;
		}

		public static Range Intersect(Range r1, Range r2)
		{
			if (!r1.Intersects(r2))
				return null;

			var range = new Range();
			range.Min = Math.Max(r1.Min, r2.Min);
			range.Max = Math.Min(r1.Max, r2.Max);

			return range;
		}

		public Range Clone()
		{
			var t = new Range();
			t.Min = this.Min;
			t.Max = this.Max;

			return t;
		}

		public bool Equals(Range r)
		{
			return r.Min == this.Min && r.Max == this.Max;
		}

		/// <summary>
		/// Cuts this range at r's edges that fall inside it, giving consecutive pieces that cover
		/// it exactly. For [0,10) and r [3,5): [0,3), [3,5), [5,10); for r [8,15), 15 lies outside,
		/// giving [0,8), [8,10).
		/// </summary>
		public List<Range> SplitBy(Range r)
		{
			var temp = new List<int>() { this.Min, this.Max, r.Min, r.Max };
			temp.Sort();
			// Distinct keeps sorted order and drops repeated edges, so no zero-width piece is
			// made.
			var array = temp.Distinct().Where(x => x >= this.Min && x <= this.Max);
			var result = new List<Range>();
			int? first = null;
			foreach (int v in array)
			{
				if (!first.HasValue)
					first = v;
				else
				{
					result.Add(new Range() { Min = first.Value, Max = v });
					first = v;
				}
			}

			return result;
		}
	}

	internal class SegmentEnd
	{
		public int Pos;
		public bool Start;
		public object Tag;

		public override string ToString()
		{
			if (this.Start)
				return $"[{this.Pos}";
			else
				return $"{this.Pos}]";
		}

		/// <summary>
		/// Tag is ignored here and not copied by Clone.
		/// </summary>
		public bool Equals(SegmentEnd end)
		{
			return this.Pos == end.Pos && this.Start == end.Start;
		}

		public SegmentEnd Clone()
		{
			return new SegmentEnd(this.Pos, this.Start);
		}

		public SegmentEnd(int pos, bool start)
		{
			this.Pos = pos;
			this.Start = start;
		}
	}

	internal class ScanLine
	{
		public ScanLine Clone()
		{
			return new ScanLine()
			{
				YRange = this.YRange.Clone(),
				SegmentEnds = this.CloneSegments()
			};
		}

		public List<ScanLine> SplitBy(Range r)
		{
			var tmp = this.YRange.SplitBy(r);
			var lines = new List<ScanLine>();
			foreach (var sr in tmp)
			{
				var line = new ScanLine();
				line.YRange = sr;
				line.SegmentEnds = this.CloneSegments();
				lines.Add(line);
			}

			return lines;
		}

		public List<ScanLine> SplitBy(ScanLine s)
		{
			return this.SplitBy(s.YRange);
		}

		/// <summary>
		/// Relies on sorted ends. If no segments overlap the list stays as is, touching ones
		/// included; otherwise only ends where the open count goes 0 to 1 or 1 to 0 are kept, so
		/// [1, [3, 5], 7] gives [1,7).
		/// </summary>
		public void Normalize()
		{
			int max = 0;
			int current = 0;
			foreach (var se in this.SegmentEnds)
			{
				if (se.Start)
					current++;
				else
					current--;

				max = Math.Max(current, max);
			}

			current = 0;
            if (max > 1)
			{
				// Remove overlapping segments
                var normalize = new List<SegmentEnd>();
                foreach (var se in this.SegmentEnds)
				{
					if (se.Start)
					{
						current++;
                        if (current == 1)
                            normalize.Add(se);
                    }
					else
					{
                        if (current == 1)
                            normalize.Add(se);

                        current--;
					}
                }

                this.SegmentEnds = normalize;
            }
        }

		public List<SegmentEnd> CloneSegments()
		{
			var segments = new List<SegmentEnd>();
			foreach (var se in this.SegmentEnds)
				segments.Add(se.Clone());

			return segments;
		}

		public static ScanLine FromRect(Rectangle rect)
		{
			return new ScanLine()
			{
				YRange = { Min = rect.Top, Max = rect.Bottom },
				SegmentEnds =
				{
					new SegmentEnd(rect.Left, true), 
					new SegmentEnd(rect.Right, false)
				}
			};
		}

		public bool SameSegments(ScanLine line)
		{
			if (line.SegmentEnds.Count != this.SegmentEnds.Count)
				return false;

			for (int i = 0; i < this.SegmentEnds.Count; i++)
			{
				if (!this.SegmentEnds[i].Equals(line.SegmentEnds[i]))
					return false;
			}

			return true;
		}

		public bool IntersectsWithRange(int top, int bottom)
		{
			if (this.YRange.Min >= bottom)
				return false;

			if (this.YRange.Max <= top)
				return false;

			return true;
		}

		/// <summary>
		/// Since segments are sorted, the first start at or past right ends the search.
		/// </summary>
		public bool IntersectsWithSegment(int left, int right)
		{
			for (int i = 0; i < this.SegmentEnds.Count; i += 2)
			{
				int start = this.SegmentEnds[i].Pos;
				int end = this.SegmentEnds[i + 1].Pos;
				if (start >= right)
					return false;

				if (end > left)
					return true;
			}

			return false;
		}

		public void IntersectSegment(int left, int right)
		{
			var start = new SegmentEnd(left, true);
			var end = new SegmentEnd(right, false);

			this.IntersectSegments(new[] { start, end });
		}

		/// <summary>
		/// Intersects with [Int32.MinValue, left) and [right, Int32.MaxValue), keeping only columns
		/// outside [left, right).
		/// </summary>
		public void SubtractSegment(int left, int right)
		{
			var min = new SegmentEnd(Int32.MinValue, true);
            var lend = new SegmentEnd(left, false);
			var rstart = new SegmentEnd(right, true);
            var max = new SegmentEnd(Int32.MaxValue, false);

            this.IntersectSegments(new[] { min, lend, rstart, max });
        }

		public void IntersectSegments(ScanLine line)
		{
			this.IntersectSegments(line.CloneSegments());
		}

		/// <summary>
		/// Merges both end sets and keeps columns where the count of open segments is 2, covered by
		/// both; each set must be free of overlaps. For [1,5) and [3,8), sorted ends [1, [3, 5], 8]
		/// reach 2 between 3 and 5, giving [3,5).
		/// </summary>
		private void IntersectSegments(IList<SegmentEnd> ends)
		{
			int interior = 0;
			this.SegmentEnds.AddRange(ends);
			this.SegmentEnds.Sort((e1, e2) =>
				e1.Pos.CompareTo(e2.Pos)); 

			for (int i = 0; i < this.SegmentEnds.Count - 1; i++)
            {
                var current = this.SegmentEnds[i];
                var next = this.SegmentEnds[i + 1];

                // The sort compares positions only, so an end and a start at one position may come
                // in either order; cancelling the pair joins touching spans and avoids a
                // zero-width segment, as with [1,3) meeting [3,6).
                if (current.Pos == next.Pos && current.Start == !next.Start)
				{
					this.SegmentEnds.RemoveAt(i);
					this.SegmentEnds.RemoveAt(i);
					// Steps back so the entry now at i is compared with its new neighbour.
					i--;
				}
			}
			
			var cleaned = new List<SegmentEnd>();
            foreach (var se in this.SegmentEnds)
            {
                if (se.Start)
                {
                    interior++;
                    if (interior == 2)
						cleaned.Add(se);
				}
                else
				{
                    if (interior == 2)
						cleaned.Add(se);

                    interior--;
                }
			}

			this.SegmentEnds = cleaned;
        }

		public bool IsEmpty()
		{
			return this.SegmentEnds.Count == 0;
		}

		/// <summary>
		/// Flips each Start flag and wraps the list in Int32.MinValue and Int32.MaxValue so gaps
		/// become segments: [2,5) becomes [Int32.MinValue,2) and [5,Int32.MaxValue).
		/// </summary>
		public ScanLine Complement()
		{
			var result = new ScanLine(); 
			result.YRange = this.YRange.Clone();

			result.SegmentEnds.Add(new SegmentEnd(Int32.MinValue, true));

			for (int i = 0; i < this.SegmentEnds.Count; i++)
			{
				var end = this.SegmentEnds[i];
				result.SegmentEnds.Add(new SegmentEnd(end.Pos, !end.Start));
			}

			result.SegmentEnds.Add(new SegmentEnd(Int32.MaxValue, false));

			return result;
		}

		/// <summary>
		/// Needs at least one segment; the first start and last end are the outer edges because
		/// ends are sorted.
		/// </summary>
		public Rectangle GetBounds()
		{
			int left = this.SegmentEnds[0].Pos;
			int right = this.SegmentEnds.Last().Pos;

			return Rectangle.FromLTRB(left, this.YRange.Min, right, this.YRange.Max);
		}

		public Range YRange = new Range();

		// The ends of the segments must be sorted in
		// ascending order, e.g. SegmentEnds[0] <= SegmentEnds[1], etc.
		public List<SegmentEnd> SegmentEnds = new List<SegmentEnd>();
	}
}
