/*
 * Stores an irregular set of spreadsheet cells as a list of row bands (ScanLine), each a half-open
 * row span with sorted start and end column edges, plus a cached Bounds and carried Data and Tag.
 * Union, Intersect and Subtract cut bands at each other's row boundaries, combine edge lists per
 * piece and then call Normalize, which fuses overlapping runs, sorts bands, merges identical
 * touching bands and rebuilds Bounds. The InsertRows, InsertColumns, DeleteRows and DeleteColumns
 * methods return shifted copies for sheet edits, clamped to a maximum row or column. Most walks
 * assume bands are in ascending Span.Start order, the order Normalize leaves them in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	internal class CellRegion
	{
		/// <summary>
		/// Cached rectangle around the bands; Normalize, SetRectangle and the edit methods set it,
		/// but changing ScanLines directly does not update it.
		/// </summary>
		private A.KOM bounds;

		/// <summary>
		/// Opaque payload passed by reference to the regions that Clone, the edit methods and the
		/// set operations return; for two-region operations it comes from the first operand.
		/// </summary>
		private object data;

		/// <summary>
		/// Unlike Data, only Clone and OffsetAndClip carry this into a new region.
		/// </summary>
		private object tag;

		/// <summary>
		/// Row bands, expected in ascending Span.Start order; Contains, Intersect, IntersectsWith
		/// and GetRowSpan rely on that order to stop early or to read the first and last band.
		/// </summary>
		private List<ScanLine> scanLines = new List<ScanLine>();

		public KOM Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				bounds = value;
			}
		}

		public object Data
		{
			get
			{
				return data;
			}
			set
			{
				data = value;
			}
		}

		/// <summary>
		/// Returns the live list, so callers that add bands should call Normalize afterwards to
		/// restore order and Bounds.
		/// </summary>
		public List<ScanLine> ScanLines => scanLines;

		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}

		public CellRegion()
		{
		}

		/// <summary>
		/// Writes one group per band and one entry per run: band start, last row, run left and last
		/// column, with the - 1 turning exclusive ends into inclusive ones. The separators come
		/// from GZM.O.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (ScanLine current in this.scanLines)
			{
				for (int i = 0; i < current.Edges.Count; i += 2)
				{
					stringBuilder.Append(current.Span.Start).Append(GZM.O(3262)).Append(current.Span.End - 1).Append(GZM.O(3262))
						.Append(current.Edges[i].Position)
						.Append(GZM.O(3262))
						.Append(current.Edges[i + 1].Position - 1);
					// Only the last run of a band skips the run separator.
					if (i != current.Edges.Count - 2)
					{
						stringBuilder.Append(GZM.O(4199));
					}
				}
				stringBuilder.Append(GZM.O(34991));
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Deep copy of bands and edges; Bounds is copied as a value, and Data and Tag become
		/// shared references.
		/// </summary>
		public CellRegion Clone()
		{
			CellRegion region = new CellRegion();
			region.scanLines = new List<ScanLine>(this.scanLines.Count);
			for (int i = 0; i < this.scanLines.Count; i++)
			{
				region.scanLines.Add(this.scanLines[i].Clone());
			}
			region.Tag = this.Tag;
			region.Bounds = this.Bounds;
			region.Data = this.Data;
			return region;
		}

		/// <summary>
		/// Tests one cell against half-open runs: Start &lt;= row &lt; End and left &lt;= column
		/// &lt; right. The VV check on Bounds comes first and can reject without walking any band.
		/// Example: a band [2,5) with edges 1,4 contains column 3, row 4, but not column 4.
		/// </summary>
		public bool Contains(int column, int row)
		{
			if (!this.Bounds.VV(column, row))
			{
				return false;
			}
			foreach (ScanLine current in this.scanLines)
			{
				// Bands are sorted, so once a band starts after the row, no later band can hold
				// it.
				if (current.Span.Start > row)
				{
					break;
				}
				if (current.Span.End > row)
				{
					List<Edge> edges = current.Edges;
					for (int i = 0; i < edges.Count; i += 2)
					{
						// Runs are sorted left to right, so a run that starts past the column ends
						// the search in this band.
						if (current.Edges[i].Position > column)
						{
							break;
						}
						if (current.Edges[i + 1].Position > column)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Restores the order and shape the other methods rely on. Example: bands [0,2) and [2,5),
		/// both with edges 1,4, become one band [0,5).
		/// </summary>
		public void Normalize()
		{
			// Bounds is reset to KOM.V first. The final loop assigns the first band's GetBounds
			// while Bounds.IsEmpty holds and folds later bands in with KOM.QV.
			this.Bounds = KOM.V;
			foreach (ScanLine current in this.scanLines)
			{
				current.MergeOverlaps();
			}
			this.scanLines.Sort((ScanLine first, ScanLine second) => first.Span.Start.CompareTo(second.Span.Start));
			// Runs backwards so that RemoveAt does not skip the band after a removed one.
			for (int i = this.scanLines.Count - 1; i >= 0; i--)
			{
				if (this.scanLines[i].Edges.Count == 0)
				{
					this.scanLines.RemoveAt(i);
				}
			}
			for (int j = 0; j < this.scanLines.Count - 1; j++)
			{
				ScanLine line = this.scanLines[j];
				ScanLine next = this.scanLines[j + 1];
				// A merge needs touching rows and edges equal in both position and kind. The j--
				// keeps the merged band at the same index, so it is tested against the following
				// band too.
				if (line.Span.End == next.Span.Start && line.HasSameEdges(next))
				{
					line.Span.End = next.Span.End;
					this.scanLines.RemoveAt(j + 1);
					j--;
				}
			}
			foreach (ScanLine current in this.scanLines)
			{
				if (this.Bounds.IsEmpty)
				{
					this.Bounds = current.GetBounds();
				}
				else
				{
					this.Bounds = KOM.QV(this.Bounds, current.GetBounds());
				}
			}
		}

		public static CellRegion InsertRows(CellRegion region, int startColumn, int endColumn, int row, int count)
		{
			return CellRegion.InsertRows(region, startColumn, endColumn, row, count, Constants.MaxRow);
		}

		/// <summary>
		/// Inserts count rows at row, but only bands with a run overlapping columns [startColumn,
		/// endColumn) move; other bands are copied unchanged. A band edge at or after row moves
		/// down by count, clamped to maxRow - 1 for starts and maxRow for ends. Example: with row 3
		/// and count 2, band [5,8) becomes [7,10), and band [2,6) becomes [2,8), stretching across
		/// the new rows.
		/// </summary>
		public static CellRegion InsertRows(CellRegion region, int startColumn, int endColumn, int row, int count, int maxRow)
		{
			CellRegion result = new CellRegion();
			foreach (ScanLine current in region.ScanLines)
			{
				ScanLine line = current.Clone();
				result.ScanLines.Add(line);
				if (current.OverlapsColumns(startColumn, endColumn))
				{
					if (line.Span.Start >= row)
					{
						line.Span.Start = Math.Min(line.Span.Start + count, maxRow - 1);
					}
					if (line.Span.End >= row)
					{
						line.Span.End = Math.Min(line.Span.End + count, maxRow);
					}
				}
			}
			KOM bounds = region.Bounds;
			int top = bounds.Top;
			int bottom = bounds.Bottom;
			if (top >= row)
			{
				top = Math.Min(top + count, maxRow - 1);
			}
			// Bands outside the column range did not move, so top is lowered to the smallest band
			// start.
			foreach (ScanLine current in result.ScanLines)
			{
				top = Math.Min(top, current.Span.Start);
			}
			if (bottom >= row)
			{
				bottom = Math.Min(bottom + count, maxRow);
			}
			// Left and Right are kept as they were; Data is carried over but Tag is not.
			result.Bounds = KOM.U(bounds.Left, top, bounds.Right, bottom);
			result.Data = region.Data;
			return result;
		}

		public static CellRegion InsertColumns(CellRegion region, int startRow, int endRow, int column, int count)
		{
			return CellRegion.InsertColumns(region, startRow, endRow, column, count, Constants.MaxColumn);
		}

		/// <summary>
		/// Column counterpart of InsertRows. In bands overlapping rows [startRow, endRow), each
		/// edge at or after column shifts right by count, with left edges clamped to maxColumn - 1
		/// and right edges to maxColumn. Example: with column 2 and count 3, run [1,4) becomes
		/// [1,7) and run [5,6) becomes [8,9).
		/// </summary>
		public static CellRegion InsertColumns(CellRegion region, int startRow, int endRow, int column, int count, int maxColumn)
		{
			CellRegion result = new CellRegion();
			foreach (ScanLine current in region.ScanLines)
			{
				ScanLine line = current.Clone();
				result.ScanLines.Add(line);
				if (current.OverlapsRows(startRow, endRow))
				{
					for (int i = 0; i < line.Edges.Count; i += 2)
					{
						int left = line.Edges[i].Position;
						int right = line.Edges[i + 1].Position;
						if (left >= column)
						{
							left = Math.Min(left + count, maxColumn - 1);
						}
						if (right >= column)
						{
							right = Math.Min(right + count, maxColumn);
						}
						line.Edges[i].Position = left;
						line.Edges[i + 1].Position = right;
					}
				}
			}
			KOM bounds = region.Bounds;
			int boundsLeft = bounds.Left;
			int boundsRight = bounds.Right;
			if (boundsLeft >= column)
			{
				boundsLeft = Math.Min(boundsLeft + count, maxColumn - 1);
			}
			if (boundsRight >= column)
			{
				boundsRight = Math.Min(boundsRight + count, maxColumn);
			}
			result.Bounds = KOM.U(boundsLeft, bounds.Top, boundsRight, bounds.Bottom);
			result.Data = region.Data;
			return result;
		}

		public static CellRegion DeleteRows(CellRegion region, int startColumn, int endColumn, int row, int count)
		{
			return CellRegion.DeleteRows(region, startColumn, endColumn, row, count, Constants.MaxRow);
		}

		/// <summary>
		/// Removes rows [row, row + count) from bands that have a run overlapping [startColumn,
		/// endColumn). Bands ending at or before row, or outside the column range, are copied as
		/// they are. Returns null when the adjusted bounds have no height. Example: with row 3 and
		/// count 2, band [4,10) becomes [3,8), band [3,5) vanishes, and band [1,4) becomes [1,3).
		/// </summary>
		public static CellRegion DeleteRows(CellRegion region, int startColumn, int endColumn, int row, int count, int maxRow)
		{
			CellRegion result = new CellRegion();
			foreach (ScanLine current in region.ScanLines)
			{
				ScanLine line = current.Clone();
				if (line.OverlapsColumns(startColumn, endColumn) && line.Span.End > row)
				{
					if (line.Span.Start >= row)
					{
						// A start inside the deleted rows snaps to row; a start past them moves up
						// by count.
						if (line.Span.Start >= row + count)
						{
							line.Span.Start -= count;
						}
						else
						{
							line.Span.Start = row;
						}
					}
					if (line.Span.End > row + count)
					{
						// An end equal to maxRow stays there, so a band reaching maxRow keeps
						// reaching it.
						if (line.Span.End != maxRow)
						{
							line.Span.End -= count;
						}
					}
					else
					{
						line.Span.End = row;
					}
					// A band whose rows were all deleted is dropped instead of added.
					if (line.Span.End <= line.Span.Start)
					{
						continue;
					}
				}
				result.ScanLines.Add(line);
			}
			KOM bounds = region.Bounds;
			int top = bounds.Top;
			int bottom = bounds.Bottom;
			if (top >= row)
			{
				if (top >= row + count)
				{
					top -= count;
				}
				else
				{
					top = row;
				}
			}
			if (bottom > row + count)
			{
				if (bottom != maxRow)
				{
					bottom -= count;
				}
			}
			else if (bottom > row)
			{
				bottom = row;
			}
			// Unmoved bands outside the column range can end after the adjusted bottom, so bottom
			// grows to cover them.
			foreach (ScanLine current in result.ScanLines)
			{
				bottom = Math.Max(bottom, current.Span.End);
			}
			if (bottom <= top)
			{
				return null;
			}
			result.Bounds = KOM.U(bounds.Left, top, bounds.Right, bottom);
			result.Data = region.Data;
			return result;
		}

		public static CellRegion DeleteColumns(CellRegion region, int startRow, int endRow, int column, int count)
		{
			return CellRegion.DeleteColumns(region, startRow, endRow, column, count, Constants.MaxColumn);
		}

		/// <summary>
		/// Column counterpart of DeleteRows for bands overlapping rows [startRow, endRow). The
		/// deleted columns are cut out of each run, edges right of column shift left by count
		/// unless they sit at maxColumn, and a band with no runs left is dropped. Returns null when
		/// the bounds lose all width.
		/// </summary>
		public static CellRegion DeleteColumns(CellRegion region, int startRow, int endRow, int column, int count, int maxColumn)
		{
			CellRegion result = new CellRegion();
			foreach (ScanLine current in region.ScanLines)
			{
				ScanLine line = current.Clone();
				if (line.OverlapsRows(startRow, endRow))
				{
					line.ExcludeColumns(column, column + count);
					if (line.Edges.Count == 0)
					{
						continue;
					}
					for (int i = 0; i < line.Edges.Count; i++)
					{
						int position = line.Edges[i].Position;
						// An edge exactly at column is a run ending at the cut, so it keeps its
						// place.
						if (position > column && position != maxColumn)
						{
							line.Edges[i].Position -= count;
						}
					}
					// Runs that met across the removed columns now have an end and a start at the
					// same position, and removing both joins them. Example: column 3 and count 3
					// on edges 1,3,6,9 give 1,3,3,6 after the shift, then 1,6.
					int j = 1;
					while (j < line.Edges.Count - 1)
					{
						if (line.Edges[j].Position == line.Edges[j + 1].Position)
						{
							line.Edges.RemoveAt(j);
							line.Edges.RemoveAt(j);
						}
						else
						{
							j += 2;
						}
					}
				}
				result.ScanLines.Add(line);
			}
			KOM bounds = region.Bounds;
			int boundsLeft = bounds.Left;
			int boundsRight = bounds.Right;
			if (boundsLeft >= column)
			{
				if (boundsLeft >= column + count)
				{
					boundsLeft -= count;
				}
				else
				{
					boundsLeft = column;
				}
			}
			if (boundsRight > column + count)
			{
				if (boundsRight != maxColumn)
				{
					boundsRight -= count;
				}
			}
			else if (boundsRight > column)
			{
				boundsRight = column;
			}
			if (boundsRight <= boundsLeft)
			{
				return null;
			}
			result.Bounds = KOM.U(boundsLeft, bounds.Top, boundsRight, bounds.Bottom);
			result.Data = region.Data;
			return result;
		}

		/// <summary>
		/// Combines both cell sets. With no shared rows, the bands are pooled and normalized.
		/// Otherwise each band of the first region inside the shared rows is cut at every
		/// overlapping band of the second, and those pieces also receive the second band's edges,
		/// so they may hold overlapping runs until Normalize fuses them. Data comes from the first
		/// region.
		/// </summary>
		public static CellRegion Union(CellRegion first, CellRegion second)
		{
			Span common = Span.Intersect(first.GetRowSpan(), second.GetRowSpan());
			if (common == null)
			{
				CellRegion combined = new CellRegion();
				foreach (ScanLine current in first.scanLines)
				{
					combined.scanLines.Add(current.Clone());
				}
				foreach (ScanLine current in second.scanLines)
				{
					combined.scanLines.Add(current.Clone());
				}
				combined.Data = first.Data;
				combined.Normalize();
				return combined;
			}
			CellRegion result = new CellRegion();
			int i = 0;
			while (i < first.scanLines.Count)
			{
				ScanLine line = first.scanLines[i];
				if (line.Span.End <= common.Start || line.Span.Start >= common.End)
				{
					result.scanLines.Add(line.Clone());
				}
				else
				{
					for (int j = 0; j < second.scanLines.Count; j++)
					{
						ScanLine other = second.scanLines[j];
						if (other.Span.End > common.Start)
						{
							if (other.Span.Start >= common.End)
							{
								break;
							}
							if (line.Span.Overlaps(other.Span))
							{
								foreach (ScanLine piece in line.Split(other))
								{
									if (piece.Span.Overlaps(other.Span))
									{
										piece.Edges.AddRange(other.CloneEdges());
										// Edges are put in position order because the depth
										// counting in MergeOverlaps reads them in list order.
										piece.Edges.Sort((Edge left, Edge right) => left.Position.CompareTo(right.Position));
										result.scanLines.Add(piece);
									}
								}
							}
						}
					}
					// Adds the rows of this band that no band of the second region covers; those
					// pieces keep only this band's edges.
					result.scanLines.AddRange(CellRegion.SplitOutside(line, second.scanLines));
				}
				i++;
			}
			// Bands of the second region, or their pieces, outside the shared row span are added
			// here, and so are parts inside that span that no band of the first overlaps. The
			// overlapping parts were merged above.
			for (int k = 0; k < second.scanLines.Count; k++)
			{
				ScanLine secondLine = second.scanLines[k];
				if (secondLine.Span.End <= common.Start || secondLine.Span.Start >= common.End)
				{
					result.scanLines.Add(secondLine.Clone());
				}
				else if (!common.Contains(secondLine.Span))
				{
					foreach (ScanLine piece in secondLine.Split(common))
					{
						if (!common.Contains(piece.Span))
						{
							result.scanLines.Add(piece);
						}
						else
						{
							result.scanLines.AddRange(CellRegion.SplitOutside(piece, first.scanLines));
						}
					}
				}
				else
				{
					result.scanLines.AddRange(CellRegion.SplitOutside(secondLine, first.scanLines));
				}
			}
			result.Data = first.Data;
			result.Normalize();
			return result;
		}

		/// <summary>
		/// Moves every band and edge in place. Bounds returns a copy of the KOM value, so the copy
		/// shifted through WV has to be assigned back.
		/// </summary>
		public void Offset(int columnOffset, int rowOffset)
		{
			foreach (ScanLine current in this.scanLines)
			{
				current.Span.Start += rowOffset;
				current.Span.End += rowOffset;
				for (int i = 0; i < current.Edges.Count; i++)
				{
					current.Edges[i].Position += columnOffset;
				}
			}
			A.KOM rect = this.Bounds;
			rect.WV(columnOffset, rowOffset);
			this.Bounds = rect;
		}

		/// <summary>
		/// Returns a shifted copy, clipped to clip when it has a value, or null when clipping
		/// leaves nothing. The result's Bounds are the input's Bounds shifted, not the clipped
		/// extent, and Tag and Data come from the input.
		/// </summary>
		public static CellRegion OffsetAndClip(CellRegion region, int columnOffset, int rowOffset, KOM? clip)
		{
			CellRegion result = new CellRegion();
			foreach (ScanLine current in region.scanLines)
			{
				ScanLine line = current.Clone();
				line.Span.Start += rowOffset;
				line.Span.End += rowOffset;
				for (int i = 0; i < line.Edges.Count; i++)
				{
					line.Edges[i].Position += columnOffset;
				}
				result.scanLines.Add(line);
			}
			if (clip.HasValue)
			{
				CellRegion clipRegion = new CellRegion();
				clipRegion.SetRectangle(clip.Value);
				// Intersect also normalizes the shifted bands.
				result = CellRegion.Intersect(result, clipRegion);
				if (result == null)
				{
					return null;
				}
			}
			result.Tag = region.Tag;
			result.Data = region.Data;
			KOM bounds = region.Bounds;
			bounds.WV(columnOffset, rowOffset);
			result.Bounds = bounds;
			return result;
		}

		/// <summary>
		/// Returns the cells in both regions, or null when the row spans are disjoint or no band
		/// pair shares a column. Each band of the first region is cut at the row span of every band
		/// of the second, and only pieces inside that band's rows keep the columns covered by both
		/// edge lists. Example: band [0,4) with run [1,5) and band [2,6) with run [3,8) give band
		/// [2,4) with run [3,5).
		/// </summary>
		public static CellRegion Intersect(CellRegion first, CellRegion second)
		{
			Span common = Span.Intersect(first.GetRowSpan(), second.GetRowSpan());
			if (common == null)
			{
				return null;
			}
			CellRegion result = new CellRegion();
			for (int i = 0; i < first.scanLines.Count; i++)
			{
				ScanLine line = first.scanLines[i];
				// Bands wholly above the shared rows are skipped, and the loop stops at the first
				// band below them, which needs bands in Start order.
				if (line.Span.End > common.Start)
				{
					if (line.Span.Start >= common.End)
					{
						break;
					}
					for (int j = 0; j < second.scanLines.Count; j++)
					{
						ScanLine other = second.scanLines[j];
						if (other.Span.End > common.Start)
						{
							if (other.Span.Start >= common.End)
							{
								break;
							}
							foreach (ScanLine piece in line.Split(other))
							{
								if (piece.Span.Overlaps(other.Span))
								{
									piece.Intersect(other);
									if (!piece.IsEmpty())
									{
										result.scanLines.Add(piece);
									}
								}
							}
						}
					}
				}
			}
			if (result.scanLines.Count == 0)
			{
				return null;
			}
			result.Data = first.Data;
			result.Normalize();
			return result;
		}

		/// <summary>
		/// Builds the cells outside this region, reaching out to int.MinValue and int.MaxValue: a
		/// full-width band above the first band, full-width bands for row gaps between bands, each
		/// band inverted, and a full-width band below the last. It needs at least one band because
		/// it reads scanLines[0], and it leaves Bounds unset.
		/// </summary>
		private CellRegion Complement()
		{
			List<ScanLine> list = new List<ScanLine>();
			ScanLine head = ScanLine.FromRectangle(KOM.U(int.MinValue, int.MinValue, int.MaxValue, this.scanLines[0].Span.Start));
			list.Add(head);
			foreach (ScanLine current in this.scanLines)
			{
				if (list.Last<ScanLine>().Span.End != current.Span.Start)
				{
					ScanLine gap = ScanLine.FromRectangle(KOM.U(int.MinValue, list.Last<ScanLine>().Span.End, int.MaxValue, current.Span.Start));
					list.Add(gap);
				}
				list.Add(current.Invert());
			}
			ScanLine tail = ScanLine.FromRectangle(KOM.U(int.MinValue, this.scanLines.Last<ScanLine>().Span.End, int.MaxValue, int.MaxValue));
			list.Add(tail);
			return new CellRegion
			{
				scanLines = list
			};
		}

		/// <summary>
		/// Checks first whether copies of both Bounds, after RV(1, 1), pass XV. With no shared
		/// rows, only two single-band regions can qualify, and they must share a row endpoint and
		/// have identical edge positions. Example: band [0,3) and band [3,5), each with edges 1,4,
		/// give true.
		/// </summary>
		public bool IsAdjacentTo(CellRegion other)
		{
			CellRegion region = this;
			KOM bounds = region.Bounds;
			KOM otherBounds = other.Bounds;
			bounds.RV(1, 1);
			otherBounds.RV(1, 1);
			if (!bounds.XV(otherBounds))
			{
				return false;
			}
			Span common = Span.Intersect(region.GetRowSpan(), other.GetRowSpan());
			if (common == null)
			{
				if (region.scanLines.Count == 1 && other.scanLines.Count == 1)
				{
					ScanLine line = region.scanLines[0];
					ScanLine otherLine = other.scanLines[0];
					if (!line.Span.SharesEndpoint(otherLine.Span))
					{
						return false;
					}
					if (line.Edges.Count != otherLine.Edges.Count)
					{
						return false;
					}
					for (int i = 0; i < line.Edges.Count; i++)
					{
						if (line.Edges[i].Position != otherLine.Edges[i].Position)
						{
							return false;
						}
					}
					return true;
				}
				return false;
			}
			for (int j = 0; j < region.scanLines.Count; j++)
			{
				ScanLine line = region.scanLines[j];
				if (line.Span.End > common.Start)
				{
					if (line.Span.Start >= common.End)
					{
						break;
					}
					for (int k = 0; k < other.scanLines.Count; k++)
					{
						ScanLine otherLine = other.scanLines[k];
						if (otherLine.Span.End > common.Start)
						{
							if (otherLine.Span.Start >= common.End)
							{
								break;
							}
							// Inside the shared rows, only bands with identical row spans are
							// compared. Their sorted edges are walked like a merge, and at an
							// equal position an end edge on one side with a start edge on the
							// other means two runs meet there, as run [1,4) beside run [4,7) does.
							if (line.Span.Start == otherLine.Span.Start && line.Span.End == otherLine.Span.End)
							{
								int l = 0;
								int m = 0;
								while (l < line.Edges.Count && m < otherLine.Edges.Count)
								{
									int position = line.Edges[l].Position;
									int otherPosition = otherLine.Edges[m].Position;
									if (position < otherPosition)
									{
										l++;
									}
									else if (position > otherPosition)
									{
										m++;
									}
									else
									{
										if (line.Edges[l].IsStart != otherLine.Edges[m].IsStart)
										{
											return true;
										}
										l++;
										m++;
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Follows the same walk as Intersect but stops at the first band pair with a non-empty
		/// column intersection. It works on a clone, so neither region changes. The XV check on
		/// Bounds and the row-span test can reject before any band is read.
		/// </summary>
		public bool IntersectsWith(CellRegion other)
		{
			CellRegion region = this;
			KOM bounds = region.Bounds;
			if (!bounds.XV(other.Bounds))
			{
				return false;
			}
			Span common = Span.Intersect(region.GetRowSpan(), other.GetRowSpan());
			if (common == null)
			{
				return false;
			}
			for (int i = 0; i < region.scanLines.Count; i++)
			{
				ScanLine line = region.scanLines[i];
				if (line.Span.End > common.Start)
				{
					if (line.Span.Start >= common.End)
					{
						break;
					}
					for (int j = 0; j < other.scanLines.Count; j++)
					{
						ScanLine otherLine = other.scanLines[j];
						if (otherLine.Span.End > common.Start)
						{
							if (otherLine.Span.Start >= common.End)
							{
								break;
							}
							if (line.Span.Overlaps(otherLine.Span))
							{
								ScanLine piece = line.Clone();
								piece.Intersect(otherLine);
								if (!piece.IsEmpty())
								{
									return true;
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Computes first minus second as first intersected with the complement of second. An empty
		/// second returns a clone, which also keeps Complement from reading a first band that does
		/// not exist. Null means nothing is left.
		/// </summary>
		public static CellRegion Subtract(CellRegion first, CellRegion second)
		{
			if (second.scanLines.Count == 0)
			{
				return first.Clone();
			}
			CellRegion result = CellRegion.Intersect(first, second.Complement());
			if (result == null)
			{
				return null;
			}
			result.Normalize();
			return result;
		}

		/// <summary>
		/// Replaces all bands with one band: Top and Bottom of rectangle become its row span, and
		/// Left and Right become its one run.
		/// </summary>
		public void SetRectangle(A.KOM rectangle)
		{
			this.Bounds = rectangle;
			this.scanLines.Clear();
			this.scanLines.Add(ScanLine.FromRectangle(rectangle));
		}

		/// <summary>
		/// Counts the columns in [start, end) that the region covers, but only for a region of
		/// exactly one band that is one row tall; any other shape gives 0. Example: runs [2,5) and
		/// [8,12) with start 4 and end 10 give 1 + 2 = 3.
		/// </summary>
		public int GetCoveredLength(int start, int end)
		{
			if (this.scanLines.Count != 1)
			{
				return 0;
			}
			ScanLine line = this.scanLines[0];
			if (line.Span.Start != line.Span.End - 1)
			{
				return 0;
			}
			int length = 0;
			for (int i = 0; i < line.Edges.Count; i += 2)
			{
				int left = line.Edges[i].Position;
				int right = line.Edges[i + 1].Position;
				if (right > start && left < end)
				{
					length += Math.Min(right, end) - Math.Max(left, start);
				}
			}
			return length;
		}

		// Returns the pieces of the line whose rows overlap none of the given lines.
		private static List<ScanLine> SplitOutside(ScanLine line, List<ScanLine> lines)
		{
			// Each band of lines trims the remaining pieces in turn: a piece is cut at that band's
			// rows, and only the parts outside those rows survive.
			List<ScanLine> rest = new List<ScanLine> { line.Clone() };
			foreach (ScanLine other in lines)
			{
				List<ScanLine> next = new List<ScanLine>();
				foreach (ScanLine piece in rest)
				{
					if (!piece.Span.Overlaps(other.Span))
					{
						next.Add(piece);
						continue;
					}
					foreach (ScanLine part in piece.Split(other))
					{
						if (!part.Span.Overlaps(other.Span))
						{
							next.Add(part);
						}
					}
				}
				rest = next;
			}
			return rest;
		}

		/// <summary>
		/// Runs from the first band's start to the last band's end, gaps included, so it relies on
		/// Start order. Null for a region with no bands.
		/// </summary>
		private Span GetRowSpan()
		{
			if (this.scanLines.Count == 0)
			{
				return null;
			}
			return new Span
			{
				Start = this.scanLines[0].Span.Start,
				End = this.scanLines.Last<ScanLine>().Span.End
			};
		}
	}
}
