namespace A {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;

	/// <summary>
	/// Represents a region of cells.
	/// The region is represented as a set of disjunct, row-aligned cell rectangles.
	/// To speed-up intersection and inclusion tests the rectangles are sorted by top coordinate,
	/// and cut sections are kept sorted by left coordinate.
	/// </summary>
	/// <remarks>
	/// <para>The area is defined as list of horizontal scan lines. Each scan line covers 
	/// a range of cell rows, and contains a list of column sections.</para>
	/// <para>The Bounds are stored separately from the scan lines.</para>
	/// </remarks>
	internal class CellArea
	{
		private IntRectangle bounds;
		private List<ScanLine> scanLines = new List<ScanLine>();

		/// <summary>
		/// Constructs an empty CellArea instance.
		/// </summary>
		public CellArea()
		{
		}

		public override String ToString()
		{
			StringBuilder b = new StringBuilder();
			foreach (ScanLine l in scanLines)
			{
				for (int i = 0; i < l.Cuts.Count; i += 2)
				{
					// Rows.End and the right cut are exclusive, so 1 is subtracted to print the
					// last row and column that are included.
					b.Append(l.Rows.Start).Append(AMV.K(3262)).Append(l.Rows.End - 1).Append(AMV.K(3262)).Append(l.Cuts[i].Column).Append(AMV.K(3262)).Append(l.Cuts[i + 1].Column - 1);
					if (i != l.Cuts.Count - 2) b.Append(AMV.K(4199));
				}
				b.Append(AMV.K(35239));
			}
			return b.ToString();
		}

		/// <summary>
		/// Makes a deep copy of the instance.
		/// </summary>		
		public CellArea Clone()
		{
			CellArea result = new CellArea();

			result.scanLines = new List<ScanLine>(scanLines.Count);
			for (int i = 0; i < scanLines.Count; i++)
				result.scanLines.Add(scanLines[i].Clone());

			result.Tag = Tag;
			result.Bounds = Bounds;
			result.Data = Data;

			return result;
		}


		/// <summary>
		/// Checks if a cell is within the area
		/// </summary>
		/// <param name="column">Requested cell column</param>
		/// <param name="row">Requested cell row</param>
		/// <returns>True if the cell belongs to the area, false otherwise</returns>
		public bool Contains(int column, int row)
		{
			// The bounds test rejects most cells cheaply. It depends on Bounds being up to date,
			// which Normalize or SetRectangle ensure.
			if (!Bounds.QQ(column, row)) return false;

			foreach (ScanLine l in scanLines)
			{
				if (l.Rows.Start > row) break;

				if (l.Rows.End > row)
				{
					for (int i = 0; i < l.Cuts.Count; i += 2)
					{
						// Cuts are sorted by column, so the first section starting right of the
						// column ends the search.
						if (l.Cuts[i].Column > column) break;
						if (l.Cuts[i + 1].Column > column) return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Cleans up the area by sorting all scan lines by Top and Left
		/// and by removing empty scan lines.
		/// </summary>
		public void Normalize()
		{
			// Bounds is cleared and then rebuilt from the remaining lines. If no lines remain it
			// stays IntRectangle.V.
			Bounds = IntRectangle.V;

			foreach (ScanLine l in scanLines)
				l.Flatten();

			// Contains, Intersect and the other scans rely on this ascending order of Rows.Start
			// to break early.
			scanLines.Sort((first, second) => first.Rows.Start.CompareTo(second.Rows.Start));

			for (int i = scanLines.Count - 1; i >= 0; i--)
			{
				if (scanLines[i].Cuts.Count == 0)
					scanLines.RemoveAt(i);
			}

			//Merge adjacent scan lines with identical sections
			for (int i = 0; i < scanLines.Count - 1; ++i)
			{
				ScanLine l1 = scanLines[i];
				ScanLine l2 = scanLines[i + 1];
				//If the bottom of l1 is the top of l2 (sorted ascending by top above)
				//try to merge l2 into l1, removing l2 when that succeeds.
				//i is not incremented in this case, so l1 is compared with the next scan line as well
				if (l1.Rows.End == l2.Rows.Start)
					if (l1.SameCuts(l2))
					{
						l1.Rows.End = l2.Rows.End;
						scanLines.RemoveAt(i + 1);
						// Stepping back keeps l1 in place, so a run of equal lines such as 0..2,
						// 2..4, 4..6 collapses into 0..6 in one pass.
						--i;
					}
			}

			foreach (ScanLine l in scanLines)
			{
				if (Bounds.IsEmpty)
					Bounds = l.GetBounds();
				else
					Bounds = IntRectangle.BQ(Bounds, l.GetBounds());
			}
		}

		/// <summary>
		/// Returns a copy of the area with the rows from the given row on moved down by delta,
		/// for the scan lines overlapping the given columns.
		/// </summary>
		public static CellArea InsertRows(CellArea area, int startColumn, int endColumn, int row, int delta)
		{
			return InsertRows(area, startColumn, endColumn, row, delta, IxvoTran.Spreadsheet.Wpf.Constants.MaxRow);
		}

		public static CellArea InsertRows(CellArea area, int startColumn, int endColumn, int row, int delta, int maxRow)
		{
			CellArea area2 = new CellArea();
			foreach (ScanLine scan in area.ScanLines)
			{
				ScanLine scan2 = scan.Clone();
				area2.ScanLines.Add(scan2);
				if (scan.OverlapsColumns(startColumn, endColumn))
				{
					// Start is clamped to maxRow - 1 and End to maxRow, so a line pushed past the
					// limit still keeps at least one row. Example: with maxRow 100, rows 95..98
					// moved by 10 become 99..100.
					if (scan2.Rows.Start >= row) scan2.Rows.Start = Math.Min(scan2.Rows.Start + delta, maxRow - 1);
					if (scan2.Rows.End >= row) scan2.Rows.End = Math.Min(scan2.Rows.End + delta, maxRow);
				}
			}

			IntRectangle cr = area.Bounds;
			int t = cr.Top;
			int b = cr.Bottom;
			if (t >= row) t = Math.Min(t + delta, maxRow - 1);
			foreach (ScanLine scan in area2.ScanLines) t = Math.Min(t, scan.Rows.Start);
			if (b >= row) b = Math.Min(b + delta, maxRow);

			area2.Bounds = IntRectangle.O(cr.Left, t, cr.Right, b);
			area2.Data = area.Data;
			return area2;
		}

		/// <summary>
		/// Returns a copy of the area with the columns from the given column on moved right by delta,
		/// for the scan lines overlapping the given rows.
		/// </summary>
		public static CellArea InsertColumns(CellArea area, int startRow, int endRow, int column, int delta)
		{
			return InsertColumns(area, startRow, endRow, column, delta, IxvoTran.Spreadsheet.Wpf.Constants.MaxColumn);
		}

		public static CellArea InsertColumns(CellArea area, int startRow, int endRow, int column, int delta, int maxCol)
		{
			CellArea area2 = new CellArea();
			foreach (ScanLine scan in area.ScanLines)
			{
				ScanLine scan2 = scan.Clone();
				area2.ScanLines.Add(scan2);
				if (scan.OverlapsRows(startRow, endRow))
				{
					for (int i = 0; i < scan2.Cuts.Count; i += 2)
					{
						int l = scan2.Cuts[i].Column;
						int r = scan2.Cuts[i + 1].Column;

						if (l >= column) l = Math.Min(l + delta, maxCol - 1);
						if (r >= column) r = Math.Min(r + delta, maxCol);

						scan2.Cuts[i].Column = l;
						scan2.Cuts[i + 1].Column = r;
					}
				}
			}

			IntRectangle cr = area.Bounds;
			int left = cr.Left;
			int right = cr.Right;
			if (left >= column) left = Math.Min(left + delta, maxCol - 1);
			if (right >= column) right = Math.Min(right + delta, maxCol);

			area2.Bounds = IntRectangle.O(left, cr.Top, right, cr.Bottom);
			area2.Data = area.Data;
			return area2;
		}

		/// <summary>
		/// Deletes a row rectangle from the area.
		/// </summary>
		public static CellArea DeleteRows(CellArea area, int startColumn, int endColumn, int row, int count)
		{
			return DeleteRows(area, startColumn, endColumn, row, count, IxvoTran.Spreadsheet.Wpf.Constants.MaxRow);
		}

		public static CellArea DeleteRows(CellArea area, int startColumn, int endColumn, int row, int count, int maxRow)
		{
			CellArea area2 = new CellArea();
			foreach (ScanLine scan in area.ScanLines)
			{
				ScanLine scan2 = scan.Clone();

				if (scan2.OverlapsColumns(startColumn, endColumn))
				{
					if (scan2.Rows.End > row)
					{
						if (scan2.Rows.Start >= row)
						{
							// A line starting inside the deleted rows now starts at row; a line
							// starting below them moves up by count. Example: deleting 5..8, with
							// row 5 and count 3, turns 6..10 into 5..7.
							if (scan2.Rows.Start >= row + count)
								scan2.Rows.Start -= count;
							else
								scan2.Rows.Start = row;
						}

						if (scan2.Rows.End > row + count)
						{
							// An end equal to maxRow is read as reaching to the last row, so it
							// stays there instead of moving up.
							if (scan2.Rows.End != maxRow) //If it's not maxvalue, delete it like any other
								scan2.Rows.End -= count;
						}
						else
							scan2.Rows.End = row;


						//It's zero height means it's empty now, skip it (as a kind of cleaning)
						if (scan2.Rows.End <= scan2.Rows.Start) continue;
					}
				}

				area2.ScanLines.Add(scan2);
			}

			IntRectangle cr = area.Bounds;
			int t = cr.Top;
			int b = cr.Bottom;
			if (t >= row)
			{
				if (t >= row + count)
					t -= count;
				else
					t = row;
			}

			if (b > row + count)
			{
				if (b != maxRow) //If it's not maxvalue, delete it like any other
					b -= count;
			}
			else if (b > row)
				b = row;
			foreach (ScanLine scan in area2.ScanLines) b = Math.Max(b, scan.Rows.End);

			//Bounds invalid now, all deleted
			if (b <= t) return null;

			area2.Bounds = IntRectangle.O(cr.Left, t, cr.Right, b);
			area2.Data = area.Data;
			return area2;
		}

		/// <summary>
		/// Deletes a column rectangle from the area.
		/// </summary>
		public static CellArea DeleteColumns(CellArea area, int startRow, int endRow, int column, int count)
		{
			return DeleteColumns(area, startRow, endRow, column, count, IxvoTran.Spreadsheet.Wpf.Constants.MaxColumn);
		}

		public static CellArea DeleteColumns(CellArea area, int startRow, int endRow, int column, int count, int maxColumn)
		{
			CellArea area2 = new CellArea();

			foreach (ScanLine source in area.ScanLines)
			{
				ScanLine scan = source.Clone();
				if (scan.OverlapsRows(startRow, endRow))
				{
					scan.RemoveColumns(column, column + count);
					if (scan.Cuts.Count == 0) continue;

					//Move the sections to the right of the deleted section to the left
					for (int i = 0; i < scan.Cuts.Count; i++)
					{
						int a = scan.Cuts[i].Column;

						// Cuts at or before column stay. A cut equal to maxColumn marks an open
						// right end and is not moved.
						if (a > column && a != maxColumn)
							scan.Cuts[i].Column -= count;
					}

					/*
					 * Merge sections that now has the same boundaries
					 * e.g. delete col F (5..7)
					 * A  | B  | C  | D  | E  | F  | G  | H
					 * -[2.5]---------------[4.5]---[7.7]-... pre delete F
					 * -[2.4]------[4.4][4.4]-[6.6]-[7.7]-... pre merge
					 * -[2.4]------------[4.6]--------[7.7]-... post merge
					 * */

					for (int i = 1; i < scan.Cuts.Count - 1; )
					{
						// Equal neighbouring right and left cuts mean two sections now touch, so
						// both cuts are removed to join them. i stays in place, so the pair at i
						// is checked again after the removal.
						if (scan.Cuts[i].Column == scan.Cuts[i + 1].Column)
						{
							scan.Cuts.RemoveAt(i);
							scan.Cuts.RemoveAt(i);
						}
						else
							i += 2;
					}
				}

				area2.ScanLines.Add(scan);
			}


			IntRectangle cr = area.Bounds;
			int left = cr.Left;
			int right = cr.Right;
			if (left >= column)
			{
				if (left >= column + count)
					left -= count;
				else
					left = column;
			}

			if (right > column + count)
			{
				if (right != maxColumn) //If it's not maxvalue, delete it like any other
					right -= count;
			}
			else if (right > column)
				right = column;

			//Bounds invalid now, all deleted
			if (right <= left) return null;

			area2.Bounds = IntRectangle.O(left, cr.Top, right, cr.Bottom);
			area2.Data = area.Data;
			return area2;
		}

		/// <summary>
		/// Combines the given two areas into a new one
		/// </summary>
		public static CellArea Union(CellArea first, CellArea second)
		{
			Interval overlap = Interval.Intersect(first.GetRowSpan(), second.GetRowSpan());

			//If the two areas don't share rows, create a new instance with them beside each other
			if (overlap == null)
			{
				CellArea joined = new CellArea();
				foreach (ScanLine l in first.scanLines)
					joined.scanLines.Add(l.Clone());
				foreach (ScanLine l2 in second.scanLines)
					joined.scanLines.Add(l2.Clone());
				joined.Data = first.Data;
				joined.Normalize();
				return joined;
			}

			CellArea result = new CellArea();

			for (int j = 0; j < first.scanLines.Count; j++)
			{
				ScanLine aScan = first.ScanLines[j];

				//Scan lines outside the shared rows are copied as they are
				if (aScan.Rows.End <= overlap.Start || aScan.Rows.Start >= overlap.End)
				{
					result.scanLines.Add(aScan.Clone());
					continue;
				}

				bool split = false;
				for (int k = 0; k < second.scanLines.Count; k++)
				{
					ScanLine scan2 = second.scanLines[k];

					if (scan2.Rows.End <= overlap.Start) continue;

					//No further scan lines of the second area can overlap
					if (scan2.Rows.Start >= overlap.End) break;

					if (!aScan.Rows.Overlaps(scan2.Rows)) continue;

					split = true;

					// The split pieces that overlap scan2 get scan2's sections added. Pieces that
					// fall outside scan2 are still added with only this line's sections, and
					// Normalize merges the duplicates later.
					foreach (ScanLine l in aScan.Split(scan2)) //For each part of the scan line split by scan2
					{
						if (l.Rows.Overlaps(scan2.Rows))
						{
							//Add the sections of scan2
							l.Cuts.AddRange(scan2.CloneCuts());
							l.Cuts.Sort((t, t2) => t.Column.CompareTo(t2.Column));
						}

						//Overlapping sections are merged by Normalize
						result.scanLines.Add(l);
					}
				}

				if (!split)
					result.scanLines.Add(aScan.Clone());
			}

			//Copy the rest of the second area
			for (int j = 0; j < second.scanLines.Count; j++)
			{
				ScanLine l = second.scanLines[j];

				// The parts of the second area sharing rows with the first area were already added
				// through the split above, so only the remaining parts are copied here.
				if (l.Rows.End <= overlap.Start || l.Rows.Start >= overlap.End)
				{
					result.scanLines.Add(l.Clone());
				}
				else
				{
					foreach (ScanLine l2 in l.Split(overlap)) //For each part of the scan line split by the overlap
					{
						//Parts outside the overlap are copied whole, parts inside it only where the first area has no rows
						if (!overlap.Contains(l2.Rows))
							result.scanLines.Add(l2);
						else
							AddUncoveredRows(result.scanLines, l2, first);
					}
				}
			}

			result.Data = first.Data;
			result.Normalize();
			return result;
		}

		private static void AddUncoveredRows(List<ScanLine> target, ScanLine line, CellArea other)
		{
			List<ScanLine> pieces = new List<ScanLine> { line.Clone() };
			foreach (ScanLine o in other.scanLines)
			{
				List<ScanLine> remaining = new List<ScanLine>();
				foreach (ScanLine p in pieces)
				{
					if (!p.Rows.Overlaps(o.Rows)) { remaining.Add(p); continue; }
					foreach (ScanLine q in p.Split(o))
						if (!q.Rows.Overlaps(o.Rows)) remaining.Add(q);
				}
				pieces = remaining;
			}
			target.AddRange(pieces);
		}

		/// <summary>
		/// Displaces the area with the given delta.
		/// </summary>
		public void Offset(int columns, int rows)
		{
			foreach (ScanLine l in scanLines)
			{
				l.Rows.Start += rows;
				l.Rows.End += rows;

				for (int i = 0; i < l.Cuts.Count; i++)
				{
					l.Cuts[i].Column += columns;
				}
			}

			IntRectangle cr = Bounds;
			cr.MQ(columns, rows);
			Bounds = cr;
		}

		/// <summary>
		/// Deep copy of instance, displaced with the given values.
		/// </summary>
		public static CellArea OffsetCopy(CellArea area, int columns, int rows, IntRectangle? maxBounds)
		{
			CellArea result = new CellArea();

			foreach (ScanLine l in area.scanLines)
			{
				ScanLine copy = l.Clone();

				copy.Rows.Start += rows;
				copy.Rows.End += rows;

				for (int i = 0; i < copy.Cuts.Count; i++)
					copy.Cuts[i].Column += columns;

				result.scanLines.Add(copy);
			}

			//Ensure to keep the area inside the maximum bounds given
			if (maxBounds != null)
			{
				CellArea limit = new CellArea();
				limit.SetRectangle(maxBounds.Value);

				// Clipping can remove everything, and then null is returned. Bounds is set
				// afterwards from the unclipped original, so it can be larger than the clipped
				// cells.
				result = Intersect(result, limit);
				if (result == null)
					return null;
			}

			result.Tag = area.Tag;
			result.Data = area.Data;

			IntRectangle odisp = area.Bounds;
			odisp.MQ(columns, rows);
			result.Bounds = odisp;

			return result;
		}

		/// <summary>
		/// Returns the area covered by both first and second, or null if they don't intersect.
		/// </summary>
		public static CellArea Intersect(CellArea first, CellArea second)
		{
			Interval overlap = Interval.Intersect(first.GetRowSpan(), second.GetRowSpan());

			//No overlap, no intersection - early out
			if (overlap == null)
				return null;

			CellArea result = new CellArea();

			//for each scan line in first area
			for (int i = 0; i < first.scanLines.Count; i++)
			{
				ScanLine aScan = first.scanLines[i];

				//clamp against the rows of the other region
				if (aScan.Rows.End <= overlap.Start)
					continue;
				if (aScan.Rows.Start >= overlap.End)
					break;

				//for each scan line in second area
				for (int j = 0; j < second.scanLines.Count; j++)
				{
					ScanLine scan2 = second.scanLines[j];

					//clamp against the rows of the other region
					if (scan2.Rows.End <= overlap.Start)
						continue;
					if (scan2.Rows.Start >= overlap.End)
						break;

					foreach (ScanLine part in aScan.Split(scan2))
					{
						if (part.Rows.Overlaps(scan2.Rows))
						{
							//Keep only the columns covered by both scan lines
							part.IntersectWith(scan2);
							if (!part.IsEmpty())
								result.scanLines.Add(part);
						}
					}
				}
			}

			if (result.scanLines.Count == 0) return null;

			result.Data = first.Data;
			result.Normalize();
			return result;
		}


		/// <summary>
		/// Makes the complement of the area.
		/// </summary>		
		private CellArea Complement()
		{
			List<ScanLine> result = new List<ScanLine>();

			//Add the scan line above the area, spanning all columns
			ScanLine preTop = ScanLine.FromRectangle(IntRectangle.O(Int32.MinValue, Int32.MinValue, Int32.MaxValue, scanLines[0].Rows.Start));
			result.Add(preTop);

			foreach (ScanLine scanLine in scanLines)
			{
				//If there is an empty space between two scan lines, fill it with a full scan line
				if (result.Last().Rows.End != scanLine.Rows.Start)
				{
					ScanLine scan = ScanLine.FromRectangle(IntRectangle.O(Int32.MinValue, result.Last().Rows.End, Int32.MaxValue, scanLine.Rows.Start));
					result.Add(scan);
				}

				//Add the inverted scan line
				result.Add(scanLine.Invert());
			}

			//And then add the last scan line, filling everything below the area
			ScanLine last = ScanLine.FromRectangle(IntRectangle.O(Int32.MinValue, scanLines.Last().Rows.End, Int32.MaxValue, Int32.MaxValue));
			result.Add(last);

			return new CellArea { scanLines = result };
		}

		/// <summary>
		/// Compares the shape of the area with the given area
		/// </summary>
		public bool HasSameShape(CellArea other)
		{
			CellArea self = this;
			IntRectangle td = self.Bounds;
			IntRectangle od = other.Bounds;

			//Inflate both bounds by one, so that touching bounds intersect
			td.NQ(1, 1);
			od.NQ(1, 1);

			if (!td.DQ(od)) return false;

			MCVCheck:
			;
			Interval overlap = Interval.Intersect(self.GetRowSpan(), other.GetRowSpan());

			//The areas don't share rows
			if (overlap == null)
			{
				//Only single scan line areas are compared here
				if (self.scanLines.Count == 1 && other.scanLines.Count == 1)
				{
					ScanLine t = self.scanLines[0];
					ScanLine o = other.scanLines[0];
					// When there are no shared rows, two single lines match only if their rows
					// touch or share an end and their cuts are at identical columns.
					if (!t.Rows.SharesEndpoint(o.Rows)) return false;
					if (t.Cuts.Count != o.Cuts.Count) return false;
					for (int i = 0; i < t.Cuts.Count; i++)
						if (t.Cuts[i].Column != o.Cuts[i].Column) return false;
					return true;
				}
				return false;
			}

			for (int i = 0; i < self.scanLines.Count; i++)
			{
				ScanLine tScan = self.scanLines[i];

				//clamp against the rows of the other region
				if (tScan.Rows.End <= overlap.Start)
					continue;
				if (tScan.Rows.Start >= overlap.End)
					break;

				for (int j = 0; j < other.scanLines.Count; j++)
				{
					ScanLine oScan = other.scanLines[j];

					//clamp against the rows of the other region
					if (oScan.Rows.End <= overlap.Start)
						continue;
					if (oScan.Rows.Start >= overlap.End)
						break;

					//For scan lines with the same rows, compare the cuts
					if (tScan.Rows.Start == oScan.Rows.Start && tScan.Rows.End == oScan.Rows.End)
					{
						for (int t = 0, o = 0; t < tScan.Cuts.Count && o < oScan.Cuts.Count; )
						{
							//If the cuts don't have matching columns,
							//advance the one with the smaller column
							int tV = tScan.Cuts[t].Column;
							int oV = oScan.Cuts[o].Column;
							if (tV < oV)
								++t;
							else if (tV > oV)
								++o;
							else
							{
								// A left cut meeting a right cut at the same column means the
								// sections of the two lines touch there, which counts as a match.
								if (tScan.Cuts[t].IsLeft != oScan.Cuts[o].IsLeft) return true;

								++t;
								++o;
							}
						}
					}
				}
			}


			return false;
		}

		/// <summary>
		/// Checks if the bounds of any scan line of this area intersect
		/// the bounds of a row-overlapping scan line of the given area
		/// </summary>
		public bool Intersects(CellArea other)
		{
			CellArea self = this;

			//If there's no overlap in the bounds, early out
			IntRectangle bounds = self.Bounds;
			if (!bounds.DQ(other.Bounds))
				return false;

			//If there's no overlap in the rows, early out
			Interval overlap = Interval.Intersect(self.GetRowSpan(), other.GetRowSpan());
			if (overlap == null)
				return false;

			//else, for each scan line in the first area
			for (int i = 0; i < self.scanLines.Count; i++)
			{
				ScanLine tScan = self.scanLines[i];

				//clamp against the rows of the other region
				if (tScan.Rows.End <= overlap.Start)
					continue;
				if (tScan.Rows.Start >= overlap.End)
					break;

				for (int j = 0; j < other.scanLines.Count; j++)
				{
					ScanLine oScan = other.scanLines[j];

					//clamp against the rows of the other region
					if (oScan.Rows.End <= overlap.Start)
						continue;
					if (oScan.Rows.Start >= overlap.End)
						break;

					if (tScan.Rows.Overlaps(oScan.Rows))
					{
						//When two rows are overlapping, check if their sections share a column
						ScanLine common = tScan.Clone();
						common.IntersectWith(oScan);

						if (!common.IsEmpty())
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the part of the first area that is not covered by the second one,
		/// or null if nothing remains
		/// </summary>
		public static CellArea Subtract(CellArea area, CellArea other)
		{
			// Subtraction is done as the intersection with the complement, so it returns null in
			// the same cases as Intersect.
			if (other.scanLines.Count == 0) return area.Clone();
			CellArea result = Intersect(area, other.Complement());
			if (result == null) return null;

			result.Normalize();
			return result;
		}

		/// <summary>
		/// Initializes the area to a single rectangle.
		/// </summary>
		/// <remarks>Deletes everything else</remarks>
		public void SetRectangle(IntRectangle rect)
		{
			Bounds = rect;
			scanLines.Clear();
			scanLines.Add(ScanLine.FromRectangle(rect));
		}

		/// <summary>
		/// Returns length of overlap between a single-row <see cref="CellArea"/> and a column range.
		/// </summary>
		public int ColumnOverlap(int startColumn, int endColumn)
		{
			if (scanLines.Count != 1)
				return 0;

			ScanLine vscan = scanLines[0];

			// Rows is half-open, so Start == End - 1 means exactly one row.
			if (vscan.Rows.Start != vscan.Rows.End - 1)
				return 0;

			int result = 0;

			for (int i = 0; i < vscan.Cuts.Count; i += 2)
			{
				int l = vscan.Cuts[i].Column;
				int r = vscan.Cuts[i + 1].Column;

				if (r > startColumn && l < endColumn)
					result += Math.Min(r, endColumn) - Math.Max(l, startColumn);
			}


			return result;
		}

		/// <summary>
		/// Returns the rows spanned by the area.
		/// </summary>
		private Interval GetRowSpan()
		{
			if (scanLines.Count == 0) return null;
			return new Interval { Start = scanLines[0].Rows.Start, End = scanLines.Last().Rows.End };
		}

		/// <summary>
		/// Gets or sets bounding rectangle of the area (upper-left and lower-right coordinates).
		/// Left and top are inclusive, right and bottom are exclusive.
		/// </summary>
		public IntRectangle Bounds
		{
			get { return bounds; }
			set { bounds = value; }
		}


		/// <summary>
		/// Gets or sets user data.
		/// </summary>
		public Object Data { get; set; }

		/// <summary>
		/// Gets the scan lines constituting the area.
		/// </summary>
		public List<ScanLine> ScanLines
		{
			get { return scanLines; }
		}

		/// <summary>
		/// Gets or sets a user object associated with the area.
		/// </summary>
		public object Tag { get; set; }
	}

	/// <summary>
	/// Represents an interval of rows
	/// </summary>
	internal class Interval
	{
		public int Start;
		public int End;

		public Interval()
		{
		}

		/// <summary>
		/// Checks if any end of this interval equals any end of the given one.
		/// </summary>
		public bool SharesEndpoint(Interval other)
		{
			if (Start != other.Start)
				if (Start != other.End)
					if (End != other.Start)
						if (End != other.End)
							return false;
			
			return true;
		}

		public bool Overlaps(Interval other)
		{
			if (End <= other.Start) return false;
			if (Start >= other.End) return false;
			return true;
		}

		public bool Contains(Interval other)
		{
			if (Start > other.Start) return false;
			if (other.End > End) return false;
			return true;
		}

		public static Interval Intersect(Interval first, Interval second)
		{
			if (!first.Overlaps(second)) return null;

			return new Interval { Start = Math.Max(first.Start, second.Start), End = Math.Min(first.End, second.End) };
		}

		/// <summary>
		/// Returns a copy of the object
		/// </summary>
		public Interval Clone()
		{
			return new Interval { Start = Start, End = End };
		}

		/// <summary>
		/// Are the instances equal?
		/// </summary>
		public bool SameAs(Interval other)
		{
			return other.Start == Start && other.End == End;
		}

		/// <summary>
		/// Splits this interval at the ends of the given interval that fall inside it.
		/// The resulting intervals are sorted and disjoint.
		/// </summary>
		public List<Interval> Split(Interval other)
		{
			List<int> sizes = new List<int>{ Start, End, other.Start, other.End };
			sizes.Sort();

			// Only the ends inside this interval are kept, so the parts always cover exactly this
			// interval. Example: 2..10 split by 5..20 gives 2..5 and 5..10; split by 2..10 it
			// gives only 2..10.
			sizes = sizes.Distinct().Where(Includes).ToList();

			List<Interval> result = new List<Interval>();
			for (int i = 0; i < sizes.Count-1; ++i)
				result.Add(new Interval { Start = sizes[i], End = sizes[i + 1] });

			return result;
		}

		private bool Includes(int value)
		{
			if (value < Start) return false;
			if (value > End) return false;

			return true;
		}
	}

	/// <summary>
	/// Represents a cut in the scan line
	/// </summary>
	internal class Cut
	{
		
		public int Column;
		public bool IsLeft;
		public object Tag;

		public Cut(int column, bool isLeft)
		{
			Column = column;
			IsLeft = isLeft;
		}

		public override String ToString()
		{
			if (IsLeft)
				return String.Format(AMV.K(35242), Column);
			else
				return String.Format(AMV.K(35253), Column);
		}

		/// <summary>
		/// Are the instances the same?
		/// </summary>
		public bool SameAs(Cut other)
		{
			return Column == other.Column && IsLeft == other.IsLeft;
		}

		public Cut Clone()
		{
			return new Cut(Column, IsLeft);
		}
	}

	/// <summary>
	/// Represents a range of rows with column sections in it
	/// </summary>
	/// <remarks>
	/// <para>Each section is stored as a pair of cuts: a left cut at its first column
	/// and a right cut at the column after its last one.
	/// For instance, cells ( 0 - 2 ) and ( 5 - 7 ) are coded as ( 0, "true" ), ( 3, "false" ), ( 5, "true" ), ( 8, "false" ).</para>
	/// </remarks>
	internal class ScanLine
	{
		public Interval Rows = new Interval();	//Rows covered by the scan line
		public List<Cut> Cuts = new List<Cut>();

		/// <summary>
		/// Constructs an empty scan line.
		/// </summary>
		public ScanLine()
		{
			
		}

		/// <summary>
		/// Deep copy
		/// </summary>		
		public ScanLine Clone()
		{
			return new ScanLine { Rows = Rows.Clone(), Cuts = CloneCuts() };
		}

		/// <summary>
		/// Returns copies of the scan line split at the given rows
		/// </summary>
		public List<ScanLine> Split(Interval rows)
		{
			// A part may lie outside the given rows, so callers check Overlaps on each part before
			// using it.
			List<Interval> overlapLines = Rows.Split(rows);

			List<ScanLine> result = new List<ScanLine>();
			foreach (Interval overlap in overlapLines)
			{
				ScanLine newLine = new ScanLine();
				newLine.Rows = overlap;

				//The clone is needed to not have two lines share the cuts list
				newLine.Cuts = CloneCuts();

				result.Add(newLine);
			}

			return result;
		}

		/// <summary>
		/// Returns copies of the scan line split at the rows of the given scan line
		/// </summary>
		public List<ScanLine> Split(ScanLine other)
		{
			return Split(other.Rows);
		}

		/// <summary>
		/// Merges overlapping sections in to one section.
		/// </summary>
		public void Flatten()
		{
			// The first pass only measures the deepest nesting. A list that is already disjoint
			// stays at depth 1 and is left untouched.
			int level = 0;
			int maxVal = 0;
			foreach (Cut c in Cuts)
			{
				if (c.IsLeft)
					level++;
				else
					level--;

				maxVal = Math.Max(level, maxVal);
			}

			level = 0;
			if (maxVal > 1)
			{
				List<Cut> result = new List<Cut>();
				foreach (Cut c in Cuts)
				{
					Cut section = c;
					if (section.IsLeft)
					{
						level++;
						// Only the cut that opens depth 1 and the one that closes it are kept, so
						// nested or overlapping sections become one. Example: 0L 2L 5R 8R becomes
						// 0L 8R.
						if (level == 1)
							result.Add(section);
					}
					else
					{
						if (level == 1)
							result.Add(section);
						level--;
					}
				}

				Cuts = result;
			}
		}


		public List<Cut> CloneCuts()
		{
			List<Cut> result = new List<Cut>();
			foreach (Cut section in Cuts)
				result.Add(section.Clone());
			return result;
		}

		/// <summary>
		/// Constructs a scan line that consists of one section.
		/// </summary>
		public static ScanLine FromRectangle(IntRectangle rect)
		{
			return new ScanLine
			{
				Rows = { Start = rect.Top, End = rect.Bottom },
				Cuts = { new Cut(rect.Left, true), new Cut(rect.Right, false) }
			};
		}

		/// <summary>
		/// Returns true if the cuts are equal, else false
		/// </summary>
		public bool SameCuts(ScanLine other)
		{
			int l = Cuts.Count;
			if (other.Cuts.Count != l)
				return false;

			for (int i = 0; i < l; i++)
				if (!Cuts[i].SameAs(other.Cuts[i]))
					return false;
			
			return true;
		}

		/// <summary>
		/// Returns true if the scan line overlaps the given rows
		/// </summary>
		public bool OverlapsRows(int top, int bottom)
		{
			if (Rows.Start >= bottom) return false;
			if (Rows.End <= top) return false;

			return true;
		}

		/// <summary>
		/// Returns true if a section overlaps the given columns
		/// </summary>
		public bool OverlapsColumns(int left, int right)
		{
			for (int i = 0; i < Cuts.Count; i += 2)
			{
				int l = Cuts[i].Column;
				int r = Cuts[i + 1].Column;

				if (l >= right) return false;
				if (r > left) return true;
			}

			return false;
		}

		/// <summary>
		/// Keeps only the given columns.
		/// </summary>
		public void KeepColumns(int left, int right)
		{
			Cut leftCut = new Cut(left, true);
			Cut rightCut = new Cut(right, false);
			IntersectWith(new[] { leftCut, rightCut });
		}

		/// <summary>
		/// Removes the given columns.
		/// </summary>
		public void RemoveColumns(int left, int right)
		{
			// Intersecting with everything except left..right keeps only the columns outside the
			// range. Example: section 0..10 minus 3..5 gives 0..3 and 5..10.
			Cut startCut = new Cut(Int32.MinValue, true);
			Cut leftCut = new Cut(left, false);
			Cut rightCut = new Cut(right, true);
			Cut endCut = new Cut(Int32.MaxValue, false);

			IntersectWith(new[] { startCut, leftCut, rightCut, endCut });
		}

		/// <summary>
		/// Keeps only the columns covered by both scan lines.
		/// </summary>
		public void IntersectWith(ScanLine other)
		{
			IntersectWith(other.CloneCuts());
		}
		/// <summary>
		/// Actually performs the cut
		/// </summary>
		private void IntersectWith(IList<Cut> cuts)
		{
			int level = 0;

			Cuts.AddRange(cuts);
			Cuts.Sort((first, second) => first.Column.CompareTo(second.Column));
			
			//Remove a left and a right cut at the same column,
			//so that the column isn't left twice in the list
			for (int i = 0; i < Cuts.Count - 1; ++i)
			{
				Cut l = Cuts[i];
				Cut r = Cuts[i + 1];
				// A left cut followed by a right cut at one column would make a zero-width
				// section, and a right then left pair means two sections touch there. Dropping
				// both keeps the depth count below from producing empty or split sections. After a
				// removal i steps back so the pair now at i is checked again.
				if (l.Column == r.Column && l.IsLeft == !r.IsLeft)
				{
					Cuts.RemoveAt(i);
					Cuts.RemoveAt(i);
					--i;
				}
			}

			//Compute the depth at each cut and keep only the parts
			//where the depth is 2, i.e. covered by both sets of sections
			List<Cut> result = new List<Cut>();
			// Each input list is flattened and disjoint, so depth never exceeds 2. Example:
			// sections 2..6 and 4..9 give cuts 2L 4L 6R 9R, depth 1,2,1,0, and the result is 4L
			// 6R, cells 4 and 5.
			foreach (Cut section in Cuts)
			{
				if (section.IsLeft)
				{
					level++;
					if (level == 2)
						result.Add(section);
				}
				else
				{
					if (level == 2)
						result.Add(section);
					level--;
				}
			}

			Cuts = result;
		}

		//Is the scan line empty (no sections left)?
		public bool IsEmpty()
		{
			return Cuts.Count == 0;
		}

		/// <summary>
		/// Doesn't affect the actual scanline, it returns a new scanline with the inverted cuts
		/// </summary>
		public ScanLine Invert()
		{
			ScanLine inv = new ScanLine();
			inv.Rows = Rows.Clone();
			inv.Cuts.Add(new Cut(Int32.MinValue, true));
			for (int i = 0; i < Cuts.Count; i++)
			{
				Cut section = Cuts[i];
				// Flipping each cut and framing them with cuts at Int32.MinValue and
				// Int32.MaxValue gives the columns not covered. Example: 3L 6R becomes MinL 3R 6L
				// MaxR. With no cuts the result is one section spanning every column.
				inv.Cuts.Add(new Cut(section.Column, !section.IsLeft));
			}
			inv.Cuts.Add(new Cut(Int32.MaxValue, false));
			return inv;
		}

		/// <summary>
		/// Creates a rectangle out of the scan line
		/// </summary>
		public IntRectangle GetBounds()
		{
			// Assumes Cuts is not empty and sorted; an empty line would throw here.
			return IntRectangle.O(Cuts[0].Column, Rows.Start, Cuts.Last().Column, Rows.End);
		}


	}
}
