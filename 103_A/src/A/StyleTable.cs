using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
	/// <summary>
	/// Defines a style table.
	/// </summary>
	internal class StyleTable
	{
		private Worksheet worksheet;
		private KOZ cells;
		private KOZ rows;
		private KOZ columns;

		/// <summary>
		/// Constructs a style table.
		/// </summary>
		/// <param name="worksheet">The worksheet owning the styles.</param>
		public StyleTable(Worksheet worksheet)
		{
			this.worksheet = worksheet;
			cells = new KOZ(50);
			rows = new KOZ(50);
			columns = new KOZ(50);
		}

		#region public interface

		/// <summary>
		/// Gets a row style for a given row.
		/// </summary>
		/// <param name="row">The row index.</param>
		/// <returns>The row style.</returns>
		public IRowStyle K(int row)
		{
			return new RowStyle(this, row);
		}

		/// <summary>
		/// Gets a row style for a given row range.
		/// </summary>
		/// <param name="row">The beginning of the row range.</param>
		/// <param name="endRow">The end of the row range.</param>
		/// <returns>The row style.</returns>
		public IRowStyle K(int row, int endRow)
		{
			return new RowStyle(this, row, endRow);
		}

		/// <summary>
		/// Gets a column style for a given column.
		/// </summary>
		/// <param name="column">The column index.</param>
		/// <returns>The column style.</returns>
		public IColumnStyle QA(int column)
		{
			return new ColumnStyle(this, column);
		}

		/// <summary>
		/// Gets a column style for a given column range.
		/// </summary>
		/// <param name="column">The beginning of the column range.</param>
		/// <param name="endColumn">The end of the column range.</param>
		/// <returns>The column style.</returns>
		public IColumnStyle QA(int column, int endColumn)
		{
			return new ColumnStyle(this, column, endColumn);
		}

		/// <summary>
		/// Gets the style for a single cell.
		/// </summary>
		/// <param name="column">The column.</param>
		/// <param name="row">The row.</param>
		/// <returns>The range style.</returns>
		public IStyle AA(int column, int row)
		{
			// A single cell is a 1×1 rectangle at its position.
			LGZ silver = new LGZ(column, row, 1, 1);
			return new RangeStyle(this, silver);
		}

		/// <summary>
		/// Gets the style for a rectangular range.
		/// </summary>
		/// <param name="rect">The range rectangle.</param>
		/// <returns>The range style.</returns>
		public IStyle AA(CellRef rect)
		{
			// CellRef edges are inclusive and LGZ.W edges are exclusive, hence the +1. For
			// example, cells 2 to 4 give 2 to 5.
			LGZ bronze = LGZ.W(rect.Left, rect.Top, rect.Right + 1, rect.Bottom + 1);
			return new RangeStyle(this, bronze);
		}

		#endregion

		#region Query

		/// <summary>
		/// Gets the cell styles intersecting a range.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <returns>An enumerable over the styles.</returns>
		private IEnumerable<TCA> CellStyles(LGZ rect)
		{
			BandRegion clip = new BandRegion();
			clip.HA(rect);
			// The table query is followed by a second filter: an entry is kept only when BandRegion.RA
			// with the range clip gives a non-null result.
			IEnumerable<BandRegion> apple = cells.W(rect).Where(entry => BandRegion.RA(entry, clip) != null);
			return apple.Select(ToCellStyle);
		}

		/// <summary>
		/// Gets the row styles intersecting a range.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <returns>An enumerable over the styles.</returns>
		private IEnumerable<IOZ> RowStyles(LGZ rect)
		{
			BandRegion clip = new BandRegion();
			clip.HA(rect);
			IEnumerable<BandRegion> meat = rows.W(rect).Where(entry => BandRegion.RA(entry, clip) != null);
			return meat.Select(ToRowStyle);
		}

		/// <summary>
		/// Gets the column styles intersecting a range.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <returns>An enumerable over the styles.</returns>
		private IEnumerable<DCA> ColumnStyles(LGZ rect)
		{
			BandRegion clip = new BandRegion();
			clip.HA(rect);
			IEnumerable<BandRegion> cake = columns.W(rect).Where(entry => BandRegion.RA(entry, clip) != null);
			return cake.Select(ToColumnStyle);
		}

		/// <summary>
		/// Gets the cell entries within a range.
		/// </summary>
		/// <param name="left">The left index.</param>
		/// <param name="top">The top index.</param>
		/// <param name="right">The right index.</param>
		/// <param name="bottom">The bottom index.</param>
		/// <returns>An enumerable over the entries.</returns>
		public IEnumerable<BandRegion> OA(int left, int top, int right, int bottom)
		{
			// The arguments are inclusive; the rectangle is built with exclusive right and bottom
			// edges.
			LGZ rect = LGZ.W(left, top, right + 1, bottom + 1);
			return cells.W(rect);
		}

		/// <summary>
		/// Gets the row entries lying within a row range.
		/// </summary>
		/// <param name="start">The first row.</param>
		/// <param name="end">The last row.</param>
		/// <returns>An enumerable over the entries.</returns>
		public IEnumerable<BandRegion> FA(int start, int end)
		{
			if (end < start)
				yield break;

			// A row range is stored as X from start to end + 1, with Y from 0 to 1. JA on the
			// bounds then keeps only the entries that match the range.
			LGZ rect = LGZ.W(start, 0, end + 1, 1);
			IEnumerable<BandRegion> entries = rows.W(rect);
			foreach (BandRegion entry in entries)
			{
				if (entry.Bounds.JA(rect))
					yield return entry;
			}
		}

		/// <summary>
		/// Gets the column entries lying within a column range.
		/// </summary>
		/// <param name="start">The first column.</param>
		/// <param name="end">The last column.</param>
		/// <returns>An enumerable over the entries.</returns>
		public IEnumerable<BandRegion> UA(int start, int end)
		{
			if (end < start)
				yield break;

			LGZ rect = LGZ.W(start, 0, end + 1, 1);
			IEnumerable<BandRegion> entries = columns.W(rect);
			foreach (BandRegion entry in entries)
			{
				if (entry.Bounds.JA(rect))
					yield return entry;
			}
		}

		/// <summary>
		/// Gets a cell style for a given cell.
		/// </summary>
		/// <param name="column">The cell's column.</param>
		/// <param name="row">The cell's row.</param>
		/// <returns>The cell style, if any, null otherwise.</returns>
		public TCA RA(int column, int row)
		{
			BandRegion entry = cells.K(column, row);
			return entry != null ? (TCA)entry.Data : null;
		}

		/// <summary>
		/// Gets a row style for a given row.
		/// </summary>
		/// <param name="row">The row index.</param>
		/// <returns>The row style, if any, null otherwise.</returns>
		public IOZ BA(int row)
		{
			// Row entries are looked up at Y 0, since every header entry spans Y 0 to 1.
			BandRegion entry = rows.K(row, 0);
			return entry != null ? (IOZ)entry.Data : null;
		}

		/// <summary>
		/// Gets a column style for a given column.
		/// </summary>
		/// <param name="column">The column index.</param>
		/// <returns>The column style, if any, null otherwise.</returns>
		public DCA JA(int column)
		{
			BandRegion entry = columns.K(column, 0);
			return entry != null ? (DCA)entry.Data : null;
		}

		#endregion

		#region Apply

		/// <summary>
		/// Applies style on cells and combines entries.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="fn">The style application function.</param>
		/// <param name="removed">The replaced entries.</param>
		/// <param name="added">The new entries.</param>
		public void IA(
			LGZ rect,
			Func<BandRegion, bool> fn,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			Apply(cells, rect, fn, removed, added, true);
		}

		/// <summary>
		/// Applies style on cells and optionally combines entries.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="fn">The style application function.</param>
		/// <param name="removed">The replaced entries.</param>
		/// <param name="added">The new entries.</param>
		/// <param name="merge">True to merge adjacent equal entries, false otherwise.</param>
		public void IA(
			LGZ rect,
			Func<BandRegion, bool> fn,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added,
			bool merge)
		{
			Apply(cells, rect, fn, removed, added, merge);
		}

		/// <summary>
		/// Applies style on rows and combines entries.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="fn">The style application function.</param>
		/// <param name="removed">The replaced entries.</param>
		/// <param name="added">The new entries.</param>
		public void SA(
			LGZ rect,
			Func<BandRegion, bool> fn,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			Apply(rows, rect, fn, removed, added, true);
		}

		/// <summary>
		/// Applies style on rows and optionally combines entries.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="fn">The style application function.</param>
		/// <param name="removed">The replaced entries.</param>
		/// <param name="added">The new entries.</param>
		/// <param name="merge">True to merge adjacent equal entries, false otherwise.</param>
		public void SA(
			LGZ rect,
			Func<BandRegion, bool> fn,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added,
			bool merge)
		{
			Apply(rows, rect, fn, removed, added, merge);
		}

		/// <summary>
		/// Applies style on columns and combines entries.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="fn">The style application function.</param>
		/// <param name="removed">The replaced entries.</param>
		/// <param name="added">The new entries.</param>
		public void HA(
			LGZ rect,
			Func<BandRegion, bool> fn,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			Apply(columns, rect, fn, removed, added, true);
		}

		/// <summary>
		/// Applies style on columns and optionally combines entries.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="fn">The style application function.</param>
		/// <param name="removed">The replaced entries.</param>
		/// <param name="added">The new entries.</param>
		/// <param name="merge">True to merge adjacent equal entries, false otherwise.</param>
		public void HA(
			LGZ rect,
			Func<BandRegion, bool> fn,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added,
			bool merge)
		{
			Apply(columns, rect, fn, removed, added, merge);
		}

		/// <summary>
		/// Splits the entries along a range, applies a function on the parts inside it
		/// and optionally merges adjacent equal entries.
		/// </summary>
		/// <param name="entries">The entries to process.</param>
		/// <param name="rect">The range to apply the style.</param>
		/// <param name="fn">The function to apply on a style.</param>
		/// <param name="removed">The replaced entries.</param>
		/// <param name="added">The new entries.</param>
		/// <param name="merge">True to merge adjacent equal entries, false otherwise.</param>
		private static void Apply(
			KOZ entries,
			LGZ rect,
			Func<BandRegion, bool> fn,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added,
			bool merge)
		{
			// rb starts as the whole target range and shrinks as existing entries claim parts of
			// it; whatever is left after the loop is the part that no entry covered yet.
			BandRegion rb = new BandRegion();
			rb.HA(rect);
			IEnumerable<BandRegion> range = entries.V(rb);

			List<BandRegion> styles = new List<BandRegion>();
			foreach (BandRegion cell in range)
			{
				// Once rb is null, every part of the range has been handled, so the remaining
				// entries need no visit.
				if (rb == null)
					break;

				if (!cell.IA(rb))
					continue;

				// before is the part of the existing entry that is being restyled. The rest of the
				// entry, after, is put back unchanged below, so one style is split in two without
				// losing its outer part.
				BandRegion before = BandRegion.RA(cell, rb);
				if (before == null)
					continue;

				// This part is taken out of rb so the leftover pass below does not apply the style
				// twice to the same area.
				rb = BandRegion.SA(rb, before);

				// The whole old entry is recorded as removed before it is split, so undo can put
				// back the original piece as it was.
				if (removed != null) removed.Add(cell);
				entries.AA(cell);

				// should this entry be applied
				if (fn == null || fn(before))
				{
					// Only parts that stay in the table are kept as merge seeds.
					styles.Add(before);

					if (added != null) added.Add(before);
					entries.QA(before);
				}

				BandRegion after = BandRegion.SA(cell, before);
				if (after != null)
				{
					if (added != null) added.Add(after);
					entries.QA(after);
				}
			}

			// This uncovered remainder has no old data to keep. It is inserted only when fn
			// accepts it, so a null fn never creates new entries here.
			if (rb != null)
			{
				// should this entry be applied
				if (fn != null && fn(rb))
				{
					if (added != null) added.Add(rb);
					entries.QA(rb);
				}
				// The remainder is a merge seed even when it was not inserted. Candidates come
				// from the table, so a seed that is not in it can still be merged into a
				// neighbour.
				styles.Add(rb);
			}

			// Merging is skipped for conditional formats and validations, and before insert and
			// delete, so that the split borders stay in place.
			if (merge)
			{
				// merge same adjacent entries
				BandRegion clone = new BandRegion();
				clone.HA(rect);
				range = entries.V(clone);

				// Each merged result is queued again, so one area can keep growing through a chain
				// of equal neighbours.
				Queue<BandRegion> todo = new Queue<BandRegion>(styles);
				LinkedList<BandRegion> cands = new LinkedList<BandRegion>(range);
				// rem holds candidates that were already absorbed into a combined entry, so a seed
				// that was consumed is not merged a second time.
				HashSet<BandRegion> rem = new HashSet<BandRegion>();
				while (todo.Count > 0)
				{
					BandRegion cc = todo.Dequeue();
					if (!rem.Contains(cc))
					{
						foreach (BandRegion cand in cands)
						{
							// Reference comparison is used here, so an entry is never merged with
							// itself even if its type compares equal by value.
							if ((object)cand == (object)cc)
								continue;

							if (cand.JA(cc) && Object.Equals(cc.Data, cand.Data))
							{
								entries.AA(cand);
								entries.AA(cc);

								BandRegion comb = BandRegion.OA(cand, cc);
								if (added != null)
								{
									// If cand was created in this same operation, it is dropped
									// from added rather than listed as removed. This keeps the
									// undo sets net: the same entry never appears in both.
									if (!added.Remove(cand) && removed != null)
										removed.Add(cand);
									// cc came from this operation, so it only has to leave added.
									added.Remove(cc);
									added.Add(comb);
								}

								entries.QA(comb);
								cands.Remove(cc);
								cands.Remove(cand);

								todo.Enqueue(comb);
								rem.Add(cand);
								// The candidate list changed and cc no longer exists, so the loop
								// stops; the combined entry continues the work from the queue.
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets copies of the cell styles in a range.
		/// </summary>
		/// <param name="rect">The range to get the styles for.</param>
		/// <returns>The copied entries.</returns>
		public List<BandRegion> TA(LGZ rect)
		{
			// get styled cells
			return CopyStyles(cells, rect);
		}

		/// <summary>
		/// Gets copies of the row styles in a range.
		/// </summary>
		/// <param name="rect">The range to get the styles for.</param>
		/// <returns>The copied entries.</returns>
		public List<BandRegion> DA(LGZ rect)
		{
			// get styled rows
			return CopyStyles(rows, rect);
		}

		/// <summary>
		/// Gets copies of the column styles in a range.
		/// </summary>
		/// <param name="rect">The range to get the styles for.</param>
		/// <returns>The copied entries.</returns>
		public List<BandRegion> VA(LGZ rect)
		{
			// get styled columns
			return CopyStyles(columns, rect);
		}

		/// <summary>
		/// Gets copies of the parts of the entries lying within a range.
		/// </summary>
		/// <param name="entries">The entries to get the styles from.</param>
		/// <param name="rect">The range to get the styles for.</param>
		/// <returns>The copied entries.</returns>
		private List<BandRegion> CopyStyles(KOZ entries, LGZ rect)
		{
			// The same shrinking-rb walk as in Apply, but read-only: the table is not changed.
			BandRegion rb = new BandRegion();
			rb.HA(rect);

			List<BandRegion> styles = new List<BandRegion>();
			IEnumerable<BandRegion> range = entries.V(rb);

			foreach (BandRegion cell in range)
			{
				if (rb == null)
					break;

				if (!cell.IA(rb))
					continue;

				BandRegion before = BandRegion.RA(cell, rb);
				if (before == null)
					continue;

				rb = BandRegion.SA(rb, before);

				styles.Add(before);
			}

			// duplicate style entries
			foreach (BandRegion cand in styles)
				cand.Data = ((TCA)cand.Data).Clone();

			return styles;
		}

		/// <summary>
		/// Pastes copied styles at a new location.
		/// </summary>
		/// <param name="source">The source rectangle.</param>
		/// <param name="target">The target rectangle.</param>
		/// <param name="active">The active range.</param>
		/// <param name="styles">The styles.</param>
		/// <param name="removed">The removed entries.</param>
		/// <param name="added">The new entries.</param>
		public void WA(
			LGZ source,
			LGZ target,
			LGZ active,
			List<BandRegion> styles,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			Paste(cells, source, target, active, styles, removed, added);
		}

		/// <summary>
		/// Pastes copied styles at a new location.
		/// </summary>
		/// <param name="entries">The entries to paste into.</param>
		/// <param name="source">The source rectangle.</param>
		/// <param name="target">The target rectangle.</param>
		/// <param name="active">The active range.</param>
		/// <param name="styles">The styles.</param>
		/// <param name="removed">The removed entries.</param>
		/// <param name="added">The new entries.</param>
		private void Paste(
			KOZ entries,
			LGZ source,
			LGZ target,
			LGZ active,
			List<BandRegion> styles,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			// Pasted entries move by the offset between the two corners. For example, source at
			// (2,3) and target at (5,3) give dx = 3 and dy = 0.
			int dx = target.X - source.X;
			int dy = target.Y - source.Y;

			foreach (BandRegion style in styles)
			{
				// active is passed along with the offset. An entry for which UA returns null is
				// skipped.
				BandRegion comb = BandRegion.UA(style, dx, dy, active);

				if (comb != null)
				{
					TCA tmp = comb.Data as TCA;
					if (tmp != null)
						comb.Data = tmp.SN(worksheet);

					if (added != null) added.Add(comb);
					entries.QA(comb);
					comb.Data = ((TCA)comb.Data).Clone();
				}
			}
		}

		/// <summary>
		/// Modifies a range based on a sorting operation.
		/// </summary>
		/// <param name="rect">The range to sort.</param>
		/// <param name="direction">The sorting direction.</param>
		/// <param name="indices">The indices.</param>
		/// <param name="origin">The first index.</param>
		/// <param name="removed">The removed entries.</param>
		/// <param name="added">The new entries.</param>
		public void KA(
			LGZ rect,
			SortDirection direction,
			List<int> indices,
			int origin,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			// An empty or inverted range has nothing to reorder.
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			// create sorting runs
			List<int> runs = new List<int>();

			// A run is a stretch of positions whose target indices go up by one. A new run starts
			// wherever that chain breaks.
			int last = -1;
			for (int i = 0; i < indices.Count; i++)
			{
				int temp = last;
				last = indices[i];

				// run begin
				if (temp == -1)
					runs.Add(origin + i);
				else if (last != temp + 1)
				{
					// run end
					runs.Add(origin + i);
				}
			}

			// The last run ends at the far edge of the sorted range in the sort direction.
			int limit = direction == SortDirection.TopToBottom ? rect.Bottom : rect.Right;
			// For example, indices [0,1,4,5,2,3] with origin 10 give runs [10,12,14]. With limit
			// 16 that becomes [10,12,14,16]: three runs, each two positions long.
			if (runs.Count > 0 && runs[runs.Count - 1] != limit)
			{
				// complete run
				runs.Add(limit);
			}

			Permute(
				rect,
				direction == SortDirection.TopToBottom ? true : false,
				runs,
				indices,
				origin,
				removed,
				added);
		}

		/// <summary>
		/// Moves the cell entries of a range according to sorting runs.
		/// </summary>
		/// <param name="rect">The range to modify.</param>
		/// <param name="vertical">The direction to process.</param>
		/// <param name="runs">The sorting runs.</param>
		/// <param name="indices">The indices.</param>
		/// <param name="origin">The first index.</param>
		/// <param name="removed">The removed entries.</param>
		/// <param name="added">The new entries.</param>
		private void Permute(
			LGZ rect,
			bool vertical,
			List<int> runs,
			List<int> indices,
			int origin,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			// Only cell entries are reordered here. Row and column headers go through
			// PermuteHeaders.
			BandRegion clone = new BandRegion();
			clone.HA(rect);
			IEnumerable<BandRegion> range = cells.V(clone);

			foreach (BandRegion style in range)
			{
				if (!style.IA(clone))
					continue;

				bool modified = false;

				LGZ bounds = style.Bounds;
				// current is whatever is left of the entry after the pieces that moved were cut
				// out of it.
				BandRegion current = style;

				// current run start
				int temp = origin;

				for (int i = 0; i < runs.Count; i++)
				{
					// The entry equal to origin only marks the start, so it opens no run.
					if (runs[i] == origin)
						continue;

					// current run
					LGZ run = vertical ?
						LGZ.W(rect.Left, temp, rect.Right, runs[i]) :
						LGZ.W(temp, rect.Top, runs[i], rect.Bottom);

					// offset of the current run in the target range
					int normal = indices[temp - origin] - (temp - origin);

					// advance run start
					temp = runs[i];

					// skip unmoved run
					if (normal == 0)
						continue;

					if (run.BA(bounds))
					{
						BandRegion ccell = new BandRegion();
						ccell.HA(run);
						BandRegion cur = BandRegion.RA(current, ccell);
						if (cur != null)
						{
							// The original entry is taken out and recorded only once, however many
							// runs cut it.
							if (!modified)
							{
								if (removed != null) removed.Add(style);
								cells.AA(style);
								modified = true;
							}

							int dx = vertical ? 0 : normal;
							int dy = vertical ? normal : 0;

							// The moved piece is shifted only along the sort axis. A null clip is
							// passed here, unlike Paste, which clips to active.
							BandRegion after = BandRegion.UA(cur, dx, dy, null);

							if (added != null) added.Add(after);
							cells.QA(after);

							current = BandRegion.SA(current, cur);
							// Once nothing of the entry is left, the later runs have nothing to
							// move.
							if (current == null)
								break;
						}
					}
				}

				// The parts that did not move go back as one entry. An entry that no moved run
				// touched was never removed and is left alone.
				if (modified && current != null)
				{
					if (added != null) added.Add(current);
					cells.QA(current);
				}
			}
		}

		/// <summary>
		/// Moves the row or column entries of a range according to sorting runs.
		/// </summary>
		/// <param name="entries">The row or column entries.</param>
		/// <param name="rect">The range to modify.</param>
		/// <param name="runs">The sorting runs.</param>
		/// <param name="indices">The indices.</param>
		/// <param name="origin">The first index.</param>
		/// <param name="removed">The removed entries.</param>
		/// <param name="added">The new entries.</param>
		private void PermuteHeaders(
			KOZ entries,
			LGZ rect,
			List<int> runs,
			List<int> indices,
			int origin,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			// Header entries are one-dimensional: the index lies along X and Y always spans 0 to
			// 1. That is why the range is built from the sort range's Top and Bottom.
			BandRegion clone = new BandRegion();
			clone.HA(LGZ.W(rect.Top, 0, rect.Bottom, 1));
			IEnumerable<BandRegion> range = entries.V(clone);

			foreach (BandRegion style in range)
			{
				if (!style.IA(clone))
					continue;

				bool modified = false;

				LGZ bounds = style.Bounds;
				BandRegion current = style;

				// current run start
				int temp = origin;

				for (int i = 0; i < runs.Count; i++)
				{
					if (runs[i] == origin)
						continue;

					// current run
					LGZ run = LGZ.W(temp, 0, runs[i], 1);

					// offset of the current run in the target range
					int normal = indices[temp - origin] - (temp - origin);

					// advance run start
					temp = runs[i];

					// skip unmoved run
					if (normal == 0)
						continue;

					if (run.BA(bounds))
					{
						BandRegion ccell = new BandRegion();
						ccell.HA(run);
						BandRegion cur = BandRegion.RA(current, ccell);
						if (cur != null)
						{
							if (!modified)
							{
								if (removed != null) removed.Add(style);
								entries.AA(style);
								modified = true;
							}

							// Header entries only ever move along X, their index axis.
							BandRegion after = BandRegion.UA(cur, normal, 0, null);

							if (added != null) added.Add(after);
							entries.QA(after);

							current = BandRegion.SA(current, cur);
							if (current == null)
								break;
						}
					}
				}

				if (modified && current != null)
				{
					if (added != null) added.Add(current);
					entries.QA(current);
				}
			}
		}

		/// <summary>
		/// Shifts styles down after rows are inserted.
		/// </summary>
		/// <param name="left">The first affected column.</param>
		/// <param name="right">The column after the last affected one.</param>
		/// <param name="index">The insertion row.</param>
		/// <param name="count">The number of inserted rows.</param>
		/// <param name="removedCells">The removed cell entries.</param>
		/// <param name="addedCells">The new cell entries.</param>
		/// <param name="removedRows">The removed row entries.</param>
		/// <param name="addedRows">The new row entries.</param>
		public void QZ(
			int left,
			int right,
			int index,
			int count,
			HashSet<BandRegion> removedCells,
			HashSet<BandRegion> addedCells,
			HashSet<BandRegion> removedRows,
			HashSet<BandRegion> addedRows)
		{
			// Only an insert across all columns also shifts the row headers. A partial-width
			// insert moves cells alone.
			bool process = (left == 0 && right == MCA.O);

			if (!process)
			{
				// split cells at the borders of the affected columns
				IA(
					LGZ.W(left, 0, right, MCA.J),
					null,
					removedCells,
					addedCells,
					false);
			}

			// get affected cells
			IEnumerable<BandRegion> entries = cells.W(LGZ.W(left, index - 1, right, MCA.J));
			foreach (BandRegion cell in entries)
			{
				LGZ bounds = cell.Bounds;

				// check if the cell is affected
				if (bounds.Right > left && bounds.Left < right && bounds.Bottom >= index)
				{
					// check if affected lines are present
					bool lines = false;
					// An entry whose scan lines all lie outside the affected columns is left in
					// place, even if its bounds overlap them.
					foreach (MGZ dyn in cell.ScanLines)
					{
						if (dyn.ZA(left, right))
						{
							lines = true;
							break;
						}
					}

					// process
					if (lines)
					{
						BandRegion tmp = BandRegion.AA(cell, left, right, index, count);
						if (removedCells != null && addedCells != null)
						{
							// An entry created earlier in this operation, such as by the split
							// above, is dropped from added rather than recorded as removed, so the
							// undo sets stay net.
							if (!addedCells.Remove(cell))
								removedCells.Add(cell);
						}

						cells.AA(cell);

						if (addedCells != null) addedCells.Add(tmp);
						cells.QA(tmp);
					}
				}
			}

			if (process)
			{
				// row heights
				IEnumerable<BandRegion> headers = rows.W(LGZ.W(index - 1, 0, MCA.J, 1));
				foreach (BandRegion entry in headers)
				{
					BandRegion tmp = BandRegion.ZA(entry, 0, 1, index, count, MCA.J);
					if (removedRows != null && addedRows != null)
					{
						if (!addedRows.Remove(entry))
							removedRows.Add(entry);
					}

					rows.AA(entry);

					if (addedRows != null) addedRows.Add(tmp);
					rows.QA(tmp);
				}
			}
		}

		/// <summary>
		/// Shifts styles right after columns are inserted.
		/// </summary>
		/// <param name="top">The first affected row.</param>
		/// <param name="bottom">The row after the last affected one.</param>
		/// <param name="index">The insertion column.</param>
		/// <param name="count">The number of inserted columns.</param>
		/// <param name="removedCells">The removed cell entries.</param>
		/// <param name="addedCells">The new cell entries.</param>
		/// <param name="removedColumns">The removed column entries.</param>
		/// <param name="addedColumns">The new column entries.</param>
		public void AZ(
			int top,
			int bottom,
			int index,
			int count,
			HashSet<BandRegion> removedCells,
			HashSet<BandRegion> addedCells,
			HashSet<BandRegion> removedColumns,
			HashSet<BandRegion> addedColumns)
		{
			// Mirror of the row insert: only an insert across all rows also shifts the column
			// headers.
			bool process = (top == 0 && bottom == MCA.J);

			if (!process)
			{
				// split cells at the borders of the affected rows
				IA(
					LGZ.W(0, top, MCA.O, bottom),
					null,
					removedCells,
					addedCells,
					false);
			}

			// get affected cells
			IEnumerable<BandRegion> entries = cells.W(LGZ.W(index - 1, top, MCA.O, bottom));
			foreach (BandRegion cell in entries)
			{
				LGZ bounds = cell.Bounds;

				// check if the cell is affected
				if (bounds.Bottom > top && bounds.Top < bottom && bounds.Right >= index)
				{
					// check if affected lines are present
					bool lines = false;
					foreach (MGZ dyn in cell.ScanLines)
					{
						if (dyn.AA(top, bottom))
						{
							lines = true;
							break;
						}
					}

					// process
					if (lines)
					{
						BandRegion tmp = BandRegion.ZA(cell, top, bottom, index, count);
						if (removedCells != null && addedCells != null)
						{
							if (!addedCells.Remove(cell))
								removedCells.Add(cell);
						}

						cells.AA(cell);

						if (addedCells != null) addedCells.Add(tmp);
						cells.QA(tmp);
					}
				}
			}

			if (process)
			{
				// column widths
				IEnumerable<BandRegion> headers = columns.W(LGZ.W(index - 1, 0, MCA.O, 1));
				foreach (BandRegion entry in headers)
				{
					BandRegion tmp = BandRegion.ZA(entry, 0, 1, index, count, MCA.O);
					if (removedColumns != null && addedColumns != null)
					{
						if (!addedColumns.Remove(entry))
							removedColumns.Add(entry);
					}

					columns.AA(entry);

					if (addedColumns != null) addedColumns.Add(tmp);
					columns.QA(tmp);
				}
			}
		}

		/// <summary>
		/// Shifts styles up after rows are deleted.
		/// </summary>
		/// <param name="left">The first affected column.</param>
		/// <param name="right">The column after the last affected one.</param>
		/// <param name="index">The first deleted row.</param>
		/// <param name="count">The number of deleted rows.</param>
		/// <param name="removedCells">The removed cell entries.</param>
		/// <param name="addedCells">The new cell entries.</param>
		/// <param name="removedRows">The removed row entries.</param>
		/// <param name="addedRows">The new row entries.</param>
		public void ZZ(
			int left,
			int right,
			int index,
			int count,
			HashSet<BandRegion> removedCells,
			HashSet<BandRegion> addedCells,
			HashSet<BandRegion> removedRows,
			HashSet<BandRegion> addedRows)
		{
			// Only a delete across all columns also shifts the row headers.
			bool process = (left == 0 && right == MCA.O);

			if (!process)
			{
				// split cells at the borders of the affected columns
				IA(
					LGZ.W(left, 0, right, MCA.J),
					null,
					removedCells,
					addedCells,
					false);
			}

			// get affected cells
			IEnumerable<BandRegion> entries = cells.W(LGZ.W(left, index, right, MCA.J));
			foreach (BandRegion cell in entries)
			{
				LGZ bounds = cell.Bounds;

				// check if the cell is affected
				if (bounds.Right > left && bounds.Left < right)
				{
					// An entry must reach past the first deleted row. One that ends exactly at
					// index lies wholly above the deleted rows.
					if (bounds.Bottom > index)
					{
						// check if affected lines are present
						bool lines = false;
						foreach (MGZ dyn in cell.ScanLines)
						{
							if (dyn.ZA(left, right))
							{
								lines = true;
								break;
							}
						}

						// process
						if (lines)
						{
							BandRegion tmp = BandRegion.XA(cell, left, right, index, count);
							if (removedCells != null && addedCells != null)
							{
								if (!addedCells.Remove(cell))
									removedCells.Add(cell);
							}

							cells.AA(cell);

							// XA may return null, or an entry with no scan lines. In either case
							// the cell is removed and nothing is put back in its place.
							if (tmp != null)
							{
								if (tmp.ScanLines.Count > 0)
								{
									if (addedCells != null) addedCells.Add(tmp);
									cells.QA(tmp);
								}
							}
						}
					}
				}
			}

			if (process)
			{
				// row heights
				IEnumerable<BandRegion> headers = rows.W(LGZ.W(index, 0, MCA.J, 1));
				foreach (BandRegion entry in headers)
				{
					BandRegion tmp = BandRegion.GA(entry, 0, 1, index, count, MCA.J);
					if (removedRows != null && addedRows != null)
					{
						if (!addedRows.Remove(entry))
							removedRows.Add(entry);
					}

					rows.AA(entry);

					// A header entry with nothing left after the delete is dropped, the same way
					// as the cells.
					if (tmp != null)
					{
						if (tmp.ScanLines.Count > 0)
						{
							if (addedRows != null) addedRows.Add(tmp);
							rows.QA(tmp);
						}
					}
				}
			}
		}

		/// <summary>
		/// Shifts styles left after columns are deleted.
		/// </summary>
		/// <param name="top">The first affected row.</param>
		/// <param name="bottom">The row after the last affected one.</param>
		/// <param name="index">The first deleted column.</param>
		/// <param name="count">The number of deleted columns.</param>
		/// <param name="removedCells">The removed cell entries.</param>
		/// <param name="addedCells">The new cell entries.</param>
		/// <param name="removedColumns">The removed column entries.</param>
		/// <param name="addedColumns">The new column entries.</param>
		public void XZ(
			int top,
			int bottom,
			int index,
			int count,
			HashSet<BandRegion> removedCells,
			HashSet<BandRegion> addedCells,
			HashSet<BandRegion> removedColumns,
			HashSet<BandRegion> addedColumns)
		{
			// Mirror of the row delete, along columns.
			bool process = (top == 0 && bottom == MCA.J);

			if (!process)
			{
				// split cells at the borders of the affected rows
				IA(
					LGZ.W(0, top, MCA.O, bottom),
					null,
					removedCells,
					addedCells,
					false);
			}

			// get affected cells
			IEnumerable<BandRegion> entries = cells.W(LGZ.W(index, top, MCA.O, bottom));
			foreach (BandRegion cell in entries)
			{
				LGZ bounds = cell.Bounds;

				// check if the cell is affected
				if (bounds.Bottom > top && bounds.Top < bottom)
				{
					if (bounds.Right > index)
					{
						// check if affected lines are present
						bool lines = false;
						foreach (MGZ dyn in cell.ScanLines)
						{
							if (dyn.AA(top, bottom))
							{
								lines = true;
								break;
							}
						}

						// process
						if (lines)
						{
							BandRegion tmp = BandRegion.GA(cell, top, bottom, index, count);
							// The null checks and the added lookup are combined in one condition
							// here, with the same effect as in the other three shift methods.
							if (removedCells != null && addedCells != null && !addedCells.Remove(cell))
								removedCells.Add(cell);

							cells.AA(cell);

							if (tmp != null)
							{
								if (tmp.ScanLines.Count > 0)
								{
									if (addedCells != null)
										addedCells.Add(tmp);
									cells.QA(tmp);
								}
							}
						}
					}
				}
			}

			if (process)
			{
				// column widths
				IEnumerable<BandRegion> headers = columns.W(LGZ.W(index, 0, MCA.O, 1));
				foreach (BandRegion entry in headers)
				{
					BandRegion tmp = BandRegion.GA(entry, 0, 1, index, count, MCA.O);
					if (removedColumns != null && addedColumns != null)
					{
						if (!addedColumns.Remove(entry))
							removedColumns.Add(entry);
					}

					columns.AA(entry);

					if (tmp != null)
					{
						if (tmp.ScanLines.Count > 0)
						{
							if (addedColumns != null)
								addedColumns.Add(tmp);
							columns.QA(tmp);
						}
					}
				}
			}
		}

		/// <summary>
		/// Moves the cell styles of a block to a new location.
		/// </summary>
		/// <param name="left">The left index.</param>
		/// <param name="top">The top index.</param>
		/// <param name="width">The block width.</param>
		/// <param name="height">The block height.</param>
		/// <param name="offx">The target left index.</param>
		/// <param name="offy">The target top index.</param>
		/// <param name="removed">The removed entries.</param>
		/// <param name="added">The new entries.</param>
		public void GZ(
			int left,
			int top,
			int width,
			int height,
			int offx,
			int offy,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			// LGZ's constructor takes position and size. LGZ.W elsewhere takes the edges, right
			// and bottom exclusive.
			LGZ source = new LGZ(left, top, width, height);
			LGZ target = new LGZ(offx, offy, width, height);

			// cut the source and clear the target
			HashSet<BandRegion> rem = new HashSet<BandRegion>();
			// The source is cut first and the parts inside it are collected. Then the target is
			// cleared, so the moved entries do not overlap whatever was there.
			RemoveRange(cells, source, removed, added, rem);
			// When source and target overlap, the source entries were already taken out, so the
			// target clear does not visit them again.
			RemoveRange(cells, target, removed, added, null);

			int dx = offx - left;
			int dy = offy - top;

			// reinsert the source entries at the target
			foreach (BandRegion style in rem)
			{
				// The cut entries are moved in place and reused, not copied. They are recorded as
				// added only after the move, so undo sees them at their new position.
				style.FA(dx, dy);
				cells.QA(style);

				if (added != null) added.Add(style);
			}
		}

		/// <summary>
		/// Moves row styles after rows are moved.
		/// </summary>
		/// <param name="index">The first moved index.</param>
		/// <param name="count">The moved count.</param>
		/// <param name="limit">The target index.</param>
		/// <param name="removed">The removed cell entries.</param>
		/// <param name="added">The new cell entries.</param>
		/// <param name="removedRows">The removed entries for rows.</param>
		/// <param name="addedRows">The new entries for rows.</param>
		public void OZ(
			int index,
			int count,
			int limit,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added,
			HashSet<BandRegion> removedRows,
			HashSet<BandRegion> addedRows)
		{
			// temp, min and max split the span into two blocks that trade places: [temp, min) and
			// [min, max).
			int temp = index < limit ? index : limit;
			// When moving forward, the block ends at limit. When moving back, it ends after the
			// moved rows.
			int max = index < limit ? limit : index + count;
			int min = index < limit ? index + count : index;

			// slide on rows
			List<int> runs = new List<int>();
			runs.Add(temp);
			runs.Add(min);
			runs.Add(max);

			List<int> indices = new List<int>();
			// Worked example: index 2, count 3, limit 8 give temp 2, min 5, max 8. Rows 2–4 get
			// target offsets 3,4,5 and rows 5–7 get 0,1,2. The first run then shifts by +3 and the
			// second by -3.
			for (int i = temp; i < min; i++)
				indices.Add((max - min) + i - temp);
			// Moving back, with index 8, count 2, limit 3: temp 3, min 8, max 10. Rows 3–7 shift
			// by +2 and rows 8–9 shift by -5.
			for (int i = min; i < max; i++)
				indices.Add(i - min);

			// runs already ends at max, so the run list is complete without the end check that KA
			// does.
			Permute(LGZ.W(0, temp, MCA.O, max), true, runs, indices, temp, removed, added);
			PermuteHeaders(rows, LGZ.W(0, temp, MCA.O, max), runs, indices, temp, removedRows, addedRows);
		}

		/// <summary>
		/// Moves column styles after columns are moved.
		/// </summary>
		/// <param name="index">The first moved index.</param>
		/// <param name="count">The moved count.</param>
		/// <param name="limit">The target index.</param>
		/// <param name="removed">The removed cell entries.</param>
		/// <param name="added">The new cell entries.</param>
		/// <param name="removedColumns">The removed entries for columns.</param>
		/// <param name="addedColumns">The new entries for columns.</param>
		public void FZ(
			int index,
			int count,
			int limit,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added,
			HashSet<BandRegion> removedColumns,
			HashSet<BandRegion> addedColumns)
		{
			// Same block swap as for rows, along columns.
			int temp = index < limit ? index : limit;
			int max = index < limit ? limit : index + count;
			int min = index < limit ? index + count : index;

			// slide on columns
			List<int> runs = new List<int>();
			runs.Add(temp);
			runs.Add(min);
			runs.Add(max);

			List<int> indices = new List<int>();
			for (int i = temp; i < min; i++)
				indices.Add((max - min) + i - temp);
			for (int i = min; i < max; i++)
				indices.Add(i - min);

			Permute(LGZ.W(temp, 0, max, MCA.J), false, runs, indices, temp, removed, added);
			PermuteHeaders(columns, LGZ.W(0, temp, MCA.J, max), runs, indices, temp, removedColumns, addedColumns);
		}

		#endregion

		#region CRUD

		/// <summary>
		/// Removes all cell entries.
		/// </summary>
		/// <param name="cc">The collection of removed entries.</param>
		public void UZ(HashSet<BandRegion> cc)
		{
			// The entries are collected for undo before the table is emptied.
			if (cc != null)
				cc.UnionWith(cells.W());
			cells.P();
		}

		/// <summary>
		/// Removes all row entries.
		/// </summary>
		/// <param name="cc">The collection of removed entries.</param>
		public void RZ(HashSet<BandRegion> cc)
		{
			if (cc != null)
				cc.UnionWith(rows.W());
			rows.P();
		}

		/// <summary>
		/// Removes all column entries.
		/// </summary>
		/// <param name="cc">The collection of removed entries.</param>
		public void BZ(HashSet<BandRegion> cc)
		{
			if (cc != null)
				cc.UnionWith(columns.W());
			columns.P();
		}

		/// <summary>
		/// Removes cell entries within a given range.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="removed">The collection of removed entries.</param>
		/// <param name="added">The collection of new entries.</param>
		public void JZ(
			LGZ rect,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			RemoveRange(cells, rect, removed, added, null);
		}

		/// <summary>
		/// Removes row entries within a given range.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="removed">The collection of removed entries.</param>
		/// <param name="added">The collection of new entries.</param>
		public void IZ(
			LGZ rect,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			RemoveRange(rows, rect, removed, added, null);
		}

		/// <summary>
		/// Removes column entries within a given range.
		/// </summary>
		/// <param name="rect">The range.</param>
		/// <param name="removed">The collection of removed entries.</param>
		/// <param name="added">The collection of new entries.</param>
		public void SZ(
			LGZ rect,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added)
		{
			RemoveRange(columns, rect, removed, added, null);
		}

		/// <summary>
		/// Removes entries within a given range, keeping their parts outside the range.
		/// </summary>
		/// <param name="entries">The entries to remove from.</param>
		/// <param name="rect">The range.</param>
		/// <param name="removed">The collection of removed entries.</param>
		/// <param name="added">The collection of new entries.</param>
		/// <param name="cut">Receives the parts lying within the range.</param>
		private void RemoveRange(
			KOZ entries,
			LGZ rect,
			HashSet<BandRegion> removed,
			HashSet<BandRegion> added,
			HashSet<BandRegion> cut)
		{
			BandRegion rb = new BandRegion();
			rb.HA(rect);

			foreach (BandRegion cand in entries.V(rb))
			{
				if (!cand.IA(rb))
					continue;

				// An entry created earlier in the same operation simply leaves added. Only entries
				// that existed before are recorded as removed.
				if (added != null && added.Contains(cand))
					added.Remove(cand);
				else if (removed != null)
					removed.Add(cand);

				entries.AA(cand);

				// cut is filled only when moving. Plain removal throws the inner part away.
				if (cut != null)
				{
					BandRegion inside = BandRegion.RA(cand, rb);
					if (inside != null)
						cut.Add(inside);
				}

				// The part outside the range goes back as a new entry, so removal never touches
				// styles beyond the range.
				BandRegion outside = BandRegion.SA(cand, rb);
				if (outside != null)
				{
					if (added != null) added.Add(outside);
					entries.QA(outside);
				}
			}
		}

		/// <summary>
		/// Gets all cell entries.
		/// </summary>
		/// <returns>An enumerable over the entries.</returns>
		public IEnumerable<BandRegion> OA()
		{
			return cells.W();
		}

		/// <summary>
		/// Sets new cell entries.
		/// </summary>
		/// <param name="s">The new entries.</param>
		public void YZ(List<BandRegion> s)
		{
			// Replaces the whole table, as when undo or redo restores a saved state. The entries
			// are inserted as given, with no merging.
			cells.P();
			foreach (BandRegion y in s)
				cells.QA(y);
		}

		/// <summary>
		/// Adds cell entries.
		/// </summary>
		/// <param name="s">The new entries.</param>
		public void NZ(IEnumerable<BandRegion> s)
		{
			foreach (BandRegion y in s)
				cells.QA(y);
		}

		/// <summary>
		/// Removes cell entries.
		/// </summary>
		/// <param name="s">The entries to remove.</param>
		public void TZ(IEnumerable<BandRegion> s)
		{
			foreach (BandRegion y in s)
				cells.AA(y);
		}

		/// <summary>
		/// Gets all row entries.
		/// </summary>
		/// <returns>An enumerable over the entries.</returns>
		public IEnumerable<BandRegion> FA()
		{
			return rows.W();
		}

		/// <summary>
		/// Sets new row entries.
		/// </summary>
		/// <param name="s">The new entries.</param>
		public void VZ(List<BandRegion> s)
		{
			rows.P();
			foreach (BandRegion y in s)
				rows.QA(y);
		}

		/// <summary>
		/// Adds row entries.
		/// </summary>
		/// <param name="s">The new entries.</param>
		public void EZ(IEnumerable<BandRegion> s)
		{
			foreach (BandRegion y in s)
				rows.QA(y);
		}

		/// <summary>
		/// Removes row entries.
		/// </summary>
		/// <param name="s">The entries to remove.</param>
		public void WZ(IEnumerable<BandRegion> s)
		{
			foreach (BandRegion y in s)
				rows.AA(y);
		}

		/// <summary>
		/// Gets all column entries.
		/// </summary>
		/// <returns>An enumerable over the entries.</returns>
		public IEnumerable<BandRegion> UA()
		{
			return columns.W();
		}

		/// <summary>
		/// Sets new column entries.
		/// </summary>
		/// <param name="s">The new entries.</param>
		public void PZ(List<BandRegion> s)
		{
			columns.P();
			foreach (BandRegion y in s)
				columns.QA(y);
		}

		/// <summary>
		/// Adds column entries.
		/// </summary>
		/// <param name="s">The new entries.</param>
		public void KZ(IEnumerable<BandRegion> s)
		{
			foreach (BandRegion y in s)
				columns.QA(y);
		}

		/// <summary>
		/// Removes column entries.
		/// </summary>
		/// <param name="s">The entries to remove.</param>
		public void MZ(IEnumerable<BandRegion> s)
		{
			foreach (BandRegion y in s)
				columns.AA(y);
		}

		#endregion

		#region UR

		/// <summary>
		/// Determines if undo for cell styles is required.
		/// </summary>
		private bool IsCellUndoRequired()
		{
			return worksheet.YL();
		}

		/// <summary>
		/// Records an undo object for cell styles.
		/// </summary>
		/// <param name="removed">Removed entries.</param>
		/// <param name="added">New entries.</param>
		private void RecordCellUndo(ICollection<BandRegion> removed, ICollection<BandRegion> added)
		{
			// Undo is skipped when nothing changed. Both sets must be non-null here, so callers
			// only record when undo was required.
			if (removed.Count == 0 && added.Count == 0)
				return;

			worksheet.HL(removed, added);
		}

		/// <summary>
		/// Determines if undo for row styles is required.
		/// </summary>
		private bool IsRowUndoRequired()
		{
			return worksheet.PL();
		}

		/// <summary>
		/// Records an undo object for row styles.
		/// </summary>
		/// <param name="removed">Removed entries.</param>
		/// <param name="added">New entries.</param>
		private void RecordRowUndo(ICollection<BandRegion> removed, ICollection<BandRegion> added)
		{
			if (removed.Count == 0 && added.Count == 0)
				return;

			worksheet.EL(removed, added);
		}

		/// <summary>
		/// Notifies the worksheet that row styles have changed.
		/// </summary>
		private void RowsChanged()
		{
			worksheet.KL();
		}

		/// <summary>
		/// Determines if undo for column styles is required.
		/// </summary>
		private bool IsColumnUndoRequired()
		{
			return worksheet.DL();
		}

		/// <summary>
		/// Records an undo object for column styles.
		/// </summary>
		/// <param name="removed">Removed entries.</param>
		/// <param name="added">New entries.</param>
		private void RecordColumnUndo(ICollection<BandRegion> removed, ICollection<BandRegion> added)
		{
			if (removed.Count == 0 && added.Count == 0)
				return;

			worksheet.NL(removed, added);
		}

		/// <summary>
		/// Notifies the worksheet that column styles have changed.
		/// </summary>
		private void ColumnsChanged()
		{
			worksheet.VL();
		}

		/// <summary>
		/// Gets the cell style of an entry.
		/// </summary>
		private static TCA ToCellStyle(BandRegion entry)
		{
			return (TCA)entry.Data;
		}

		/// <summary>
		/// Gets the row style of an entry.
		/// </summary>
		private static IOZ ToRowStyle(BandRegion entry)
		{
			return (IOZ)entry.Data;
		}

		/// <summary>
		/// Gets the column style of an entry.
		/// </summary>
		private static DCA ToColumnStyle(BandRegion entry)
		{
			return (DCA)entry.Data;
		}

		#endregion

		#region conditional formats

		/// <summary>
		/// Base class for all conditional format collections.
		/// </summary>
		private abstract class ConditionalFormatCollectionBase : IConditionalFormatCollection
		{
			private StyleTable styles;
			private StyleBase owner;
			private LGZ rect;

			/// <summary>
			/// Applies the style on the range.
			/// </summary>
			/// <param name="fn">The style application function.</param>
			/// <param name="removed">Replaced entries.</param>
			/// <param name="added">New entries.</param>
			protected abstract void ApplyStyle(
				Func<BandRegion, bool> fn,
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added);

			/// <summary>
			/// Creates a modifiable copy of the given style.
			/// </summary>
			/// <param name="sheet">The sheet to which the styles belong.</param>
			/// <param name="style">The style entry.</param>
			/// <returns>The copied style.</returns>
			protected abstract TCA Map(
				Worksheet sheet,
				TCA style);

			/// <summary>
			/// Gets the styles in the range.
			/// </summary>
			/// <returns>An enumerable over the styles.</returns>
			protected abstract IEnumerable ConvertedRange();

			/// <summary>
			/// Determines if undo is required.
			/// </summary>
			protected abstract bool IsConditionalFormatUndoRequired();

			/// <summary>
			/// Makes an undo object.
			/// </summary>
			/// <param name="removed">Removed entries.</param>
			/// <param name="added">New entries.</param>
			protected abstract void ConditionalFormatUndo(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added);

			/// <summary>
			/// Performs additional actions after an application of styles in the range.
			/// </summary>
			protected abstract void PostApplyStyle();

			/// <summary>
			/// Constructs a conditional format collection.
			/// </summary>
			/// <param name="styles">The style table.</param>
			/// <param name="owner">The range.</param>
			/// <param name="rect">The rectangle of the range.</param>
			protected ConditionalFormatCollectionBase(StyleTable styles, StyleBase owner, LGZ rect)
			{
				this.styles = styles;
				this.owner = owner;
				this.rect = rect;
			}

			/// <summary>
			/// Enumerates the conditional formats shared by the range.
			/// </summary>
			public IEnumerator<IConditionalFormat> GetEnumerator()
			{
				// Formats are returned only when exactly one style in the range has any. If none
				// do, or if two or more do, KCA.Instance is returned.
				IEnumerable pineapple = ConvertedRange();
				PCA result = null;
				foreach (TCA ver in pineapple)
				{
					PCA tmp = ver.ConditionalFormats;
					if (tmp.Count != 0)
					{
						// The first non-empty collection is kept, and a second one ends the scan.
						// Collections are not compared for equality.
						if (result == null)
							result = tmp;
						else
							return KCA.Instance;
					}
				}

				if (result == null)
					return KCA.Instance;
				return result.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			/// <summary>
			/// Creates and adds a new conditional format.
			/// </summary>
			/// <returns>The created format.</returns>
			public IConditionalFormat Add()
			{
				// The new format is owned by the range style that created this collection.
				WCA format = new WCA(owner.Worksheet, owner);

				Add(format);
				return format;
			}

			/// <summary>
			/// Adds a conditional format.
			/// </summary>
			/// <param name="type">The format type.</param>
			/// <param name="op">The comparison operator.</param>
			/// <param name="first">The first operand.</param>
			/// <param name="second">The second operand.</param>
			/// <returns>The added format.</returns>
			public IConditionalFormat Add(ConditionalFormatType type, ComparisonOperator op, string first, string second)
			{
				WCA format = new WCA(owner.Worksheet, owner);

				format.Type = type;
				format.Operator = op;
				format.First = first;
				format.Second = second;

				Add(format);

				return format;
			}

			/// <summary>
			/// Undo sets are allocated only when undo is recorded. Otherwise Apply receives nulls
			/// and skips all bookkeeping.
			/// </summary>
			private void Add(IConditionalFormat format)
			{
				HashSet<BandRegion> removed = null;
				HashSet<BandRegion> added = null;
				bool undo = this.IsConditionalFormatUndoRequired();
				if (undo)
				{
					removed = new HashSet<BandRegion>();
					added = new HashSet<BandRegion>();
				}

				this.ApplyStyle(delegate(BandRegion style)
				{
					// Map builds a new style object instead of changing the old entry's data,
					// which the removed set still references for undo.
					TCA s = this.Map(styles.worksheet, (TCA)style.Data);
					s.ConditionalFormats.OA(format);
					style.Data = s;
					// Adding never drops a style, so every piece in the range is kept.
					return true;
				},
				removed,
				added);
				this.PostApplyStyle();

				if (undo)
					this.ConditionalFormatUndo(removed, added);
			}

			/// <summary>
			/// Removes the specified conditional format.
			/// </summary>
			/// <param name="format">The format to remove.</param>
			public void Remove(IConditionalFormat format)
			{
				HashSet<BandRegion> removed = null;
				HashSet<BandRegion> added = null;
				bool undo = this.IsConditionalFormatUndoRequired();
				if (undo)
				{
					removed = new HashSet<BandRegion>();
					added = new HashSet<BandRegion>();
				}

				this.ApplyStyle(delegate(BandRegion style)
				{
					TCA s = this.Map(styles.worksheet, (TCA)style.Data);
					s.ConditionalFormats.Remove(format);
					style.Data = s;
					// A style left with nothing that HN reports is dropped from the table, rather
					// than kept as an entry with no effect.
					if (s.HN()) return false;

					return true;
				},
				removed,
				added);
				this.PostApplyStyle();

				if (undo)
					this.ConditionalFormatUndo(removed, added);
			}

			/// <summary>
			/// Removes all conditional formats.
			/// </summary>
			public void Clear()
			{
				HashSet<BandRegion> removed = null;
				HashSet<BandRegion> added = null;
				bool undo = this.IsConditionalFormatUndoRequired();
				if (undo)
				{
					removed = new HashSet<BandRegion>();
					added = new HashSet<BandRegion>();
				}

				this.ApplyStyle(delegate(BandRegion style)
				{
					TCA s = this.Map(styles.worksheet, (TCA)style.Data);
					s.ConditionalFormats.Clear();
					style.Data = s;
					if (s.HN()) return false;

					return true;
				},
				removed,
				added);
				this.PostApplyStyle();

				if (undo)
					this.ConditionalFormatUndo(removed, added);
			}

			/// <summary>
			/// Determines if more than one style in the range has conditional formats.
			/// </summary>
			public bool HasMixedConditions
			{
				get
				{
					// Uses the same rule as GetEnumerator. A second style with non-empty formats
					// counts as mixed, even if the formats are identical.
					IEnumerable cells = ConvertedRange();

					PCA cfc = null;
					foreach (TCA c in cells)
					{
						PCA tmp = c.ConditionalFormats;
						if (tmp.Count != 0)
						{
							if (cfc == null)
								cfc = tmp;
							else return true;
						}
					}

					return false;
				}
			}

			/// <summary>
			/// Gets the style table.
			/// </summary>
			protected StyleTable Styles
			{
				get { return styles; }
			}

			/// <summary>
			/// Gets the range rectangle.
			/// </summary>
			protected LGZ Rect
			{
				get { return rect; }
			}
		}

		/// <summary>
		/// Conditional format collection for a cell range.
		/// </summary>
		private class RangeConditionalFormats : ConditionalFormatCollectionBase
		{
			public RangeConditionalFormats(StyleTable styles, StyleBase range, LGZ rect)
				: base(styles, range, rect)
			{
			}

			protected override void ApplyStyle(
				Func<BandRegion, bool> fn,
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				// Merging is off, so conditional format changes leave the surrounding entry
				// borders as they are.
				Styles.IA(Rect, fn, removed, added, false);
			}

			protected override TCA Map(
				Worksheet sheet,
				TCA style)
			{
				return new TCA(sheet, (IStyle)style);
			}

			/// <summary>
			/// All reads go through CellStyles, which keeps only entries for which BandRegion.RA with the
			/// range gives a non-null result.
			/// </summary>
			protected override IEnumerable ConvertedRange()
			{
				return Styles.CellStyles(Rect);
			}

			protected override bool IsConditionalFormatUndoRequired()
			{
				return Styles.IsCellUndoRequired();
			}

			protected override void ConditionalFormatUndo(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.RecordCellUndo(removed, added);
			}

			protected override void PostApplyStyle()
			{
			}
		}

		/// <summary>
		/// Conditional format collection for rows.
		/// </summary>
		private class RowConditionalFormats : ConditionalFormatCollectionBase
		{
			public RowConditionalFormats(StyleTable styles, StyleBase range, LGZ rect)
				: base(styles, range, rect)
			{
			}

			protected override void ApplyStyle(
				Func<BandRegion, bool> fn,
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.SA(Rect, fn, removed, added, false);
			}

			protected override TCA Map(
				Worksheet sheet,
				TCA style)
			{
				// Row and column styles derive from TCA, so the same delegate works on all three
				// tables.
				return new IOZ(sheet, (IStyle)style);
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.RowStyles(Rect);
			}

			protected override bool IsConditionalFormatUndoRequired()
			{
				return Styles.IsRowUndoRequired();
			}

			protected override void ConditionalFormatUndo(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.RecordRowUndo(removed, added);
			}

			protected override void PostApplyStyle()
			{
				Styles.RowsChanged();
			}
		}

		/// <summary>
		/// Conditional format collection for columns.
		/// </summary>
		private class ColumnConditionalFormats : ConditionalFormatCollectionBase
		{
			public ColumnConditionalFormats(StyleTable styles, StyleBase range, LGZ rect)
				: base(styles, range, rect)
			{
			}

			protected override void ApplyStyle(
				Func<BandRegion, bool> fn,
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.HA(Rect, fn, removed, added, false);
			}

			protected override TCA Map(
				Worksheet sheet,
				TCA style)
			{
				return new DCA(sheet, (IStyle)style);
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.ColumnStyles(Rect);
			}

			protected override bool IsConditionalFormatUndoRequired()
			{
				return Styles.IsColumnUndoRequired();
			}

			protected override void ConditionalFormatUndo(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.RecordColumnUndo(removed, added);
			}

			protected override void PostApplyStyle()
			{
				Styles.ColumnsChanged();
			}
		}

		#endregion

		#region styles

		/// <summary>
		/// Base class for the styles of a range.
		/// </summary>
		private abstract class StyleBase : IStyle
		{
			private StyleTable styles;
			private LGZ rect;
			private int id;
			private int index;

			/// <summary>
			/// Applies the style on the range.
			/// </summary>
			protected abstract void ApplyStyle(Func<BandRegion, bool> fn, HashSet<BandRegion> removed, HashSet<BandRegion> added);

			/// <summary>
			/// Creates a modifiable copy of the given style.
			/// </summary>
			protected abstract TCA Map(Worksheet sheet, TCA style);

			/// <summary>
			/// Gets the styles in the range.
			/// </summary>
			protected abstract IEnumerable ConvertedRange();

			/// <summary>
			/// Removes the entries within the range.
			/// </summary>
			protected abstract void Replace(HashSet<BandRegion> removed, HashSet<BandRegion> added);

			/// <summary>
			/// Removes all entries.
			/// </summary>
			protected abstract void Clear(HashSet<BandRegion> removed);

			/// <summary>
			/// Determines if undo is required.
			/// </summary>
			protected abstract bool IsUndoRequired();

			/// <summary>
			/// Makes an undo object.
			/// </summary>
			protected abstract void Undo(HashSet<BandRegion> removed, HashSet<BandRegion> added);

			/// <summary>
			/// Performs additional actions after an application of styles in the range.
			/// </summary>
			protected abstract void PostApplyStyle();

			public abstract IValidation Validation { get; }

			public abstract IConditionalFormatCollection ConditionalFormats { get; }

			/// <summary>
			/// Determines if the style range covers all cells.
			/// </summary>
			protected abstract bool IsFullCover { get; }

			/// <summary>
			/// Gets the default style.
			/// </summary>
			protected abstract TCA DefaultStyle { get; }

			protected StyleBase(StyleTable styles, LGZ rect)
			{
				this.styles = styles;
				this.rect = rect;
			}

			/// <summary>
			/// Restores all styling values to their default state.
			/// </summary>
			public void Reset()
			{
				HashSet<BandRegion> removed = null;
				HashSet<BandRegion> added = null;
				bool undo = IsUndoRequired();
				if (undo)
				{
					removed = new HashSet<BandRegion>();
					added = new HashSet<BandRegion>();
				}

				// A reset of the whole sheet empties the table outright. A partial reset cuts only
				// the range out of the entries, keeping their outer parts.
				if (IsFullCover)
					Clear(removed);
				else
					Replace(removed, added);
				// Rows and columns notify the worksheet even when nothing changed.
				PostApplyStyle();

				if (undo)
					Undo(removed, added);
			}

			/// <summary>
			/// Restores the validation of the range to its default state.
			/// </summary>
			public void ResetValidation()
			{
				SetStyleProperty<IValidation>((style, v) => style.ResetValidation(), null);
			}

			/// <summary>
			/// Restores the conditional formats of the range to their default state.
			/// </summary>
			public void ResetConditionalFormats()
			{
				SetStyleProperty<IConditionalFormatCollection>((style, v) => style.ResetConditionalFormats(), null);
			}

			/// <summary>
			/// Gets a property of the range.
			/// </summary>
			/// <typeparam name="T">The type of the property.</typeparam>
			/// <param name="fn">The getter function.</param>
			/// <returns>The value shared by all styles in the range, or the default value otherwise.</returns>
			protected T GetStyleProperty<T>(Func<TCA, T> fn)
			{
				T result = default(T);
				foreach (TCA style in ConvertedRange())
				{
					T value = fn(style);
					// A style without its own value takes the value of the default style, so
					// explicit values and inherited ones compare equal.
					if (value == null)
						value = fn(DefaultStyle);

					if (result == null)
						result = value;
					else if (!object.Equals(result, value))
						return default(T);
				}

				// A range with no entries reports the default style's value.
				if (result == null)
					result = fn(DefaultStyle);
				return result;
			}

			/// <summary>
			/// Sets a property of the range.
			/// </summary>
			/// <typeparam name="T">The type of the property.</typeparam>
			/// <param name="fn">The setter function.</param>
			/// <param name="value">The property value.</param>
			protected void SetStyleProperty<T>(Action<TCA, T> fn, T value)
			{
				HashSet<BandRegion> removed = null;
				HashSet<BandRegion> added = null;
				bool undo = IsUndoRequired();
				if (undo)
				{
					removed = new HashSet<BandRegion>();
					added = new HashSet<BandRegion>();
				}

				// The setter is called on a new copy of each piece. That includes the uncovered
				// remainder, so the whole range gets the value.
				ApplyStyle(delegate(BandRegion entry)
				{
					TCA style = Map(styles.worksheet, (TCA)entry.Data);
					fn(style, value);
					entry.Data = style;
					// Setting a value back to the default can make HN true, which drops the piece
					// from the table instead of storing an entry with no effect.
					if (style.HN()) return false;

					return true;
				},
				removed,
				added);
				PostApplyStyle();

				if (undo)
					Undo(removed, added);
			}

			/// <summary>
			/// Modifies the styles in the range.
			/// </summary>
			/// <param name="fn">Modifies a style and returns whether it has changed.</param>
			protected void IV(Func<TCA, bool> fn)
			{
				HashSet<BandRegion> removed = null;
				HashSet<BandRegion> added = null;
				bool undo = IsUndoRequired();
				if (undo)
				{
					removed = new HashSet<BandRegion>();
					added = new HashSet<BandRegion>();
				}

				bool changed = false;
				ApplyStyle(delegate(BandRegion entry)
				{
					TCA style = Map(styles.worksheet, (TCA)entry.Data);
					// changed is set by the delegate while Apply runs, so it is complete by the
					// time undo is decided.
					if (fn(style))
						changed = true;
					entry.Data = style;
					if (style.HN()) return false;

					return true;
				},
				removed,
				added);
				PostApplyStyle();

				// The table was still rewritten, but undo is recorded only when fn reported a
				// change. An operation with no effect therefore adds nothing to the undo history.
				if (undo && changed)
					Undo(removed, added);
			}

			public int Id
			{
				get { return id; }
				set { id = value; }
			}

			public int Index
			{
				get { return index; }
				set { index = value; }
			}

			public Brush Background
			{
				get { return GetStyleProperty<Brush>(style => style.Background); }
				set { SetStyleProperty<Brush>((style, v) => style.Background = v, value); }
			}

			public Brush BorderLeftBrush
			{
				get { return GetStyleProperty<Brush>(style => style.BorderLeftBrush); }
				set { SetStyleProperty<Brush>((style, v) => style.BorderLeftBrush = v, value); }
			}

			public Measure BorderLeftSize
			{
				get { return GetStyleProperty<Measure>(style => style.BorderLeftSize); }
				set { SetStyleProperty<Measure>((style, v) => style.BorderLeftSize = v, value); }
			}

			public DashStyle BorderLeftStyle
			{
				get { return GetStyleProperty<DashStyle>(style => style.BorderLeftStyle); }
				set { SetStyleProperty<DashStyle>((style, v) => style.BorderLeftStyle = v, value); }
			}

			public Brush BorderTopBrush
			{
				get { return GetStyleProperty<Brush>(style => style.BorderTopBrush); }
				set { SetStyleProperty<Brush>((style, v) => style.BorderTopBrush = v, value); }
			}

			public Measure BorderTopSize
			{
				get { return GetStyleProperty<Measure>(style => style.BorderTopSize); }
				set { SetStyleProperty<Measure>((style, v) => style.BorderTopSize = v, value); }
			}

			public DashStyle BorderTopStyle
			{
				get { return GetStyleProperty<DashStyle>(style => style.BorderTopStyle); }
				set { SetStyleProperty<DashStyle>((style, v) => style.BorderTopStyle = v, value); }
			}

			public Brush BorderRightBrush
			{
				get { return GetStyleProperty<Brush>(style => style.BorderRightBrush); }
				set { SetStyleProperty<Brush>((style, v) => style.BorderRightBrush = v, value); }
			}

			public Measure BorderRightSize
			{
				get { return GetStyleProperty<Measure>(style => style.BorderRightSize); }
				set { SetStyleProperty<Measure>((style, v) => style.BorderRightSize = v, value); }
			}

			public DashStyle BorderRightStyle
			{
				get { return GetStyleProperty<DashStyle>(style => style.BorderRightStyle); }
				set { SetStyleProperty<DashStyle>((style, v) => style.BorderRightStyle = v, value); }
			}

			public Brush BorderBottomBrush
			{
				get { return GetStyleProperty<Brush>(style => style.BorderBottomBrush); }
				set { SetStyleProperty<Brush>((style, v) => style.BorderBottomBrush = v, value); }
			}

			public Measure BorderBottomSize
			{
				get { return GetStyleProperty<Measure>(style => style.BorderBottomSize); }
				set { SetStyleProperty<Measure>((style, v) => style.BorderBottomSize = v, value); }
			}

			public DashStyle BorderBottomStyle
			{
				get { return GetStyleProperty<DashStyle>(style => style.BorderBottomStyle); }
				set { SetStyleProperty<DashStyle>((style, v) => style.BorderBottomStyle = v, value); }
			}

			public Brush PrimaryDiagonalBrush
			{
				get { return GetStyleProperty<Brush>(style => style.PrimaryDiagonalBrush); }
				set { SetStyleProperty<Brush>((style, v) => style.PrimaryDiagonalBrush = v, value); }
			}

			public Measure PrimaryDiagonalSize
			{
				get { return GetStyleProperty<Measure>(style => style.PrimaryDiagonalSize); }
				set { SetStyleProperty<Measure>((style, v) => style.PrimaryDiagonalSize = v, value); }
			}

			public DashStyle PrimaryDiagonalStyle
			{
				get { return GetStyleProperty<DashStyle>(style => style.PrimaryDiagonalStyle); }
				set { SetStyleProperty<DashStyle>((style, v) => style.PrimaryDiagonalStyle = v, value); }
			}

			public Brush SecondaryDiagonalBrush
			{
				get { return GetStyleProperty<Brush>(style => style.SecondaryDiagonalBrush); }
				set { SetStyleProperty<Brush>((style, v) => style.SecondaryDiagonalBrush = v, value); }
			}

			public Measure SecondaryDiagonalSize
			{
				get { return GetStyleProperty<Measure>(style => style.SecondaryDiagonalSize); }
				set { SetStyleProperty<Measure>((style, v) => style.SecondaryDiagonalSize = v, value); }
			}

			public DashStyle SecondaryDiagonalStyle
			{
				get { return GetStyleProperty<DashStyle>(style => style.SecondaryDiagonalStyle); }
				set { SetStyleProperty<DashStyle>((style, v) => style.SecondaryDiagonalStyle = v, value); }
			}

			public string Format
			{
				get { return GetStyleProperty<string>(style => style.Format); }
				set { SetStyleProperty<string>((style, v) => style.Format = v, value); }
			}

			public string FontName
			{
				get { return GetStyleProperty<string>(style => style.FontName); }
				set { SetStyleProperty<string>((style, v) => style.FontName = v, value); }
			}

			public double? FontSize
			{
				get { return GetStyleProperty<double?>(style => style.FontSize); }
				set { SetStyleProperty<double?>((style, v) => style.FontSize = v, value); }
			}

			public bool? FontBold
			{
				get { return GetStyleProperty<bool?>(style => style.FontBold); }
				set { SetStyleProperty<bool?>((style, v) => style.FontBold = v, value); }
			}

			public bool? FontItalic
			{
				get { return GetStyleProperty<bool?>(style => style.FontItalic); }
				set { SetStyleProperty<bool?>((style, v) => style.FontItalic = v, value); }
			}

			public bool? FontUnderline
			{
				get { return GetStyleProperty<bool?>(style => style.FontUnderline); }
				set { SetStyleProperty<bool?>((style, v) => style.FontUnderline = v, value); }
			}

			public bool? FontStrikeout
			{
				get { return GetStyleProperty<bool?>(style => style.FontStrikeout); }
				set { SetStyleProperty<bool?>((style, v) => style.FontStrikeout = v, value); }
			}

			public Brush TextBrush
			{
				get { return GetStyleProperty<Brush>(style => style.TextBrush); }
				set { SetStyleProperty<Brush>((style, v) => style.TextBrush = v, value); }
			}

			public HorizontalAlignment? HorizontalAlignment
			{
				get { return GetStyleProperty<HorizontalAlignment?>(style => style.HorizontalAlignment); }
				set { SetStyleProperty<HorizontalAlignment?>((style, v) => style.HorizontalAlignment = v, value); }
			}

			public VerticalAlignment? VerticalAlignment
			{
				get { return GetStyleProperty<VerticalAlignment?>(style => style.VerticalAlignment); }
				set { SetStyleProperty<VerticalAlignment?>((style, v) => style.VerticalAlignment = v, value); }
			}

			public bool? WrapText
			{
				get { return GetStyleProperty<bool?>(style => style.WrapText); }
				set { SetStyleProperty<bool?>((style, v) => style.WrapText = v, value); }
			}

			public Measure Indent
			{
				get { return GetStyleProperty<Measure>(style => style.Indent); }
				set { SetStyleProperty<Measure>((style, v) => style.Indent = v, value); }
			}

			public Measure PaddingLeft
			{
				get { return GetStyleProperty<Measure>(style => style.PaddingLeft); }
				set { SetStyleProperty<Measure>((style, v) => style.PaddingLeft = v, value); }
			}

			public Measure PaddingTop
			{
				get { return GetStyleProperty<Measure>(style => style.PaddingTop); }
				set { SetStyleProperty<Measure>((style, v) => style.PaddingTop = v, value); }
			}

			public Measure PaddingRight
			{
				get { return GetStyleProperty<Measure>(style => style.PaddingRight); }
				set { SetStyleProperty<Measure>((style, v) => style.PaddingRight = v, value); }
			}

			public Measure PaddingBottom
			{
				get { return GetStyleProperty<Measure>(style => style.PaddingBottom); }
				set { SetStyleProperty<Measure>((style, v) => style.PaddingBottom = v, value); }
			}

			/// <summary>
			/// Gets the worksheet to which the range belongs.
			/// </summary>
			public Worksheet Worksheet
			{
				get { return styles.worksheet; }
			}

			/// <summary>
			/// Gets the style table.
			/// </summary>
			protected StyleTable Styles
			{
				get { return styles; }
			}

			/// <summary>
			/// Gets the range rectangle.
			/// </summary>
			protected LGZ Rect
			{
				get { return rect; }
			}
		}

		/// <summary>
		/// Defines the style of a cell range.
		/// </summary>
		private class RangeStyle : StyleBase
		{
			public RangeStyle(StyleTable styles, LGZ rect)
				: base(styles, rect)
			{
			}

			protected override void ApplyStyle(Func<BandRegion, bool> fn, HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.IA(Rect, fn, removed, added);
			}

			protected override TCA Map(Worksheet sheet, TCA style)
			{
				return new TCA(sheet, (IStyle)style);
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.CellStyles(Rect);
			}

			protected override void Replace(HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.JZ(Rect, removed, added);
			}

			protected override void Clear(HashSet<BandRegion> removed)
			{
				Styles.UZ(removed);
			}

			protected override bool IsUndoRequired()
			{
				return Styles.IsCellUndoRequired();
			}

			protected override void Undo(HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.RecordCellUndo(removed, added);
			}

			protected override void PostApplyStyle()
			{
			}

			public override IValidation Validation
			{
				get { return new RangeValidation(Styles, this, Rect); }
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get { return new RangeConditionalFormats(Styles, this, Rect); }
			}

			protected override bool IsFullCover
			{
				get
				{
					// Width and height are compared with MCA.O and MCA.J, the same bounds the
					// insert and delete code uses for all columns and all rows.
					return Rect.X == 0 && Rect.Y == 0 && Rect.Width == MCA.O && Rect.Height == MCA.J;
				}
			}

			protected override TCA DefaultStyle
			{
				get { return TCA.BG; }
			}
		}

		/// <summary>
		/// Defines a row style.
		/// </summary>
		private class RowStyle : StyleBase, IRowStyle
		{
			/// <summary>
			/// Constructs a row style.
			/// </summary>
			/// <param name="styles">The style table.</param>
			/// <param name="row">The row index.</param>
			public RowStyle(
				StyleTable styles,
				int row) :
				base(styles, LGZ.W(row, 0, row + 1, 1))
			{
			}

			/// <summary>
			/// Constructs a row style.
			/// </summary>
			/// <param name="styles">The style table.</param>
			/// <param name="row">The beginning of the row range.</param>
			/// <param name="endRow">The end of the row range.</param>
			public RowStyle(
				StyleTable styles,
				int row,
				int endRow) :
				base(styles, LGZ.W(row, 0, endRow + 1, 1))
			{
			}

			protected override void ApplyStyle(
				Func<BandRegion, bool> fn,
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.SA(Rect, fn, removed, added);
			}

			protected override TCA Map(Worksheet sheet, TCA style)
			{
				return new IOZ(sheet, (IStyle)style);
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.RowStyles(Rect);
			}

			protected override void Replace(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.IZ(Rect, removed, added);
			}

			protected override void Clear(
				HashSet<BandRegion> removed)
			{
				Styles.RZ(removed);
			}

			protected override bool IsUndoRequired()
			{
				return Styles.IsRowUndoRequired();
			}

			protected override void Undo(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.RecordRowUndo(removed, added);
			}

			protected override void PostApplyStyle()
			{
				Styles.RowsChanged();
			}

			/// <summary>
			/// Groups the cells in the row into an outline.
			/// </summary>
			/// <returns><c>true</c> if a row was outlined, <c>false</c> otherwise.</returns>
			public bool Group()
			{
				bool added = false;
				// added is captured by the delegate. It reports whether any piece in the range was
				// grouped.
				IV(delegate(TCA style)
				{
					IOZ iioz = (IOZ)style;
					if (iioz.Group())
					{
						added = true;
						return true;
					}

					return false;
				});

				return added;
			}

			/// <summary>
			/// Ungroups the cells in the row from an outline.
			/// </summary>
			/// <returns><c>true</c> if an outline has been removed, <c>false</c> otherwise.</returns>
			public bool Ungroup()
			{
				bool removed = false;
				IV(delegate(TCA style)
				{
					IOZ iioz = (IOZ)style;
					if (iioz.Ungroup())
					{
						removed = true;
						return true;
					}

					return false;
				});

				return removed;
			}

			/// <summary>
			/// Gets or sets the row height.
			/// </summary>
			public Measure Height
			{
				get { return GetStyleProperty<Measure>(sh => ((IOZ)sh).Height); }
				set { SetStyleProperty<Measure>((sh, v) => ((IOZ)sh).Height = v, value); }
			}

			/// <summary>
			/// Gets or sets whether the row is hidden.
			/// </summary>
			public bool? IsHidden
			{
				get { return GetStyleProperty<bool?>(sh => ((IOZ)sh).IsHidden); }
				set { SetStyleProperty<bool?>((sh, v) => ((IOZ)sh).IsHidden = v, value); }
			}

			/// <summary>
			/// Gets or sets the row outline level.
			/// </summary>
			public int? OutlineLevel
			{
				get { return GetStyleProperty<int?>(sh => ((IOZ)sh).OutlineLevel); }
				set { SetStyleProperty<int?>((sh, v) => ((IOZ)sh).OutlineLevel = v, value); }
			}

			public override IValidation Validation
			{
				get { return new RowValidation(Styles, this, Rect); }
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get { return new RowConditionalFormats(Styles, this, Rect); }
			}

			/// <summary>
			/// Determines if the style range covers all rows.
			/// </summary>
			protected override bool IsFullCover
			{
				get
				{
					// The whole row axis lies along X, so this compares Left and Right with MCA.J.
					return Rect.Left == 0 && Rect.Right == MCA.J;
				}
			}

			/// <summary>
			/// Gets the default style for a row.
			/// </summary>
			protected override TCA DefaultStyle
			{
				get { return IOZ.BG; }
			}
		}

		/// <summary>
		/// Defines a column style.
		/// </summary>
		private class ColumnStyle : StyleBase, IColumnStyle
		{
			/// <summary>
			/// Constructs a column style.
			/// </summary>
			/// <param name="styles">The style table.</param>
			/// <param name="column">The column index.</param>
			public ColumnStyle(
				StyleTable styles,
				int column) :
				base(styles, LGZ.W(column, 0, column + 1, 1))
			{
			}

			/// <summary>
			/// Constructs a column style.
			/// </summary>
			/// <param name="styles">The style table.</param>
			/// <param name="column">The column index.</param>
			/// <param name="endColumn">The end of the column range.</param>
			public ColumnStyle(
				StyleTable styles,
				int column,
				int endColumn) :
				base(styles, LGZ.W(column, 0, endColumn + 1, 1))
			{
			}

			protected override void ApplyStyle(
				Func<BandRegion, bool> fn,
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.HA(Rect, fn, removed, added);
			}

			protected override TCA Map(
				Worksheet sheet,
				TCA style)
			{
				return new DCA(sheet, (IStyle)style);
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.ColumnStyles(Rect);
			}

			protected override void Replace(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.SZ(Rect, removed, added);
			}

			protected override void Clear(
				HashSet<BandRegion> removed)
			{
				Styles.BZ(removed);
			}

			protected override bool IsUndoRequired()
			{
				return Styles.IsColumnUndoRequired();
			}

			protected override void Undo(
				HashSet<BandRegion> removed,
				HashSet<BandRegion> added)
			{
				Styles.RecordColumnUndo(removed, added);
			}

			protected override void PostApplyStyle()
			{
				Styles.ColumnsChanged();
			}

			/// <summary>
			/// Groups the cells in the column into an outline.
			/// </summary>
			/// <returns><c>true</c> if a column was outlined, <c>false</c> otherwise.</returns>
			public bool Group()
			{
				bool added = false;
				IV(delegate(TCA style)
				{
					DCA idca = (DCA)style;
					if (idca.Group())
					{
						added = true;
						return true;
					}

					return false;
				});

				return added;
			}

			/// <summary>
			/// Ungroups the cells in the column from an outline.
			/// </summary>
			/// <returns><c>true</c> if an outline has been removed, <c>false</c> otherwise.</returns>
			public bool Ungroup()
			{
				bool removed = false;
				IV(delegate(TCA style)
				{
					DCA idca = (DCA)style;
					if (idca.Ungroup())
					{
						removed = true;
						return true;
					}

					return false;
				});

				return removed;
			}

			/// <summary>
			/// Gets or sets the column width.
			/// </summary>
			public Measure Width
			{
				get { return this.GetStyleProperty<Measure>(sh => ((DCA)sh).Width); }
				set { this.SetStyleProperty<Measure>((sh, v) => ((DCA)sh).Width = v, value); }
			}

			/// <summary>
			/// Gets or sets whether the column is hidden.
			/// </summary>
			public bool? IsHidden
			{
				get { return this.GetStyleProperty<bool?>(sh => ((DCA)sh).IsHidden); }
				set { this.SetStyleProperty<bool?>((sh, v) => ((DCA)sh).IsHidden = v, value); }
			}

			/// <summary>
			/// Gets or sets the column outline level.
			/// </summary>
			public int? OutlineLevel
			{
				get { return this.GetStyleProperty<int?>(sh => ((DCA)sh).OutlineLevel); }
				set { this.SetStyleProperty<int?>((sh, v) => ((DCA)sh).OutlineLevel = v, value); }
			}

			public override IValidation Validation
			{
				get { return new ColumnValidation(Styles, this, Rect); }
			}

			public override IConditionalFormatCollection ConditionalFormats
			{
				get { return new ColumnConditionalFormats(Styles, this, Rect); }
			}

			/// <summary>
			/// Determines if the style range covers all columns.
			/// </summary>
			protected override bool IsFullCover
			{
				get
				{
					// Columns use MCA.O as their full extent along X.
					return Rect.Left == 0 && Rect.Right == MCA.O;
				}
			}

			/// <summary>
			/// Gets the default style for a column.
			/// </summary>
			protected override TCA DefaultStyle
			{
				get { return DCA.BG; }
			}
		}

		#endregion

		#region validations

		/// <summary>
		/// Base class for all validations.
		/// </summary>
		private abstract class ValidationBase : IValidation
		{
			private StyleTable styles;
			private StyleBase owner;
			private LGZ rect;

			/// <summary>
			/// Gets the styles in the range.
			/// </summary>
			/// <returns>An enumerable over the styles.</returns>
			protected abstract IEnumerable ConvertedRange();

			/// <summary>
			/// Determines if undo for the validation is required.
			/// </summary>
			protected abstract bool IsValidationUndoRequired();

			/// <summary>
			/// Makes a validation undo object.
			/// </summary>
			/// <param name="removed">Removed entries.</param>
			/// <param name="added">New entries.</param>
			protected abstract void ValidationUndo(HashSet<BandRegion> removed, HashSet<BandRegion> added);

			/// <summary>
			/// Applies the style on the range.
			/// </summary>
			protected abstract void ApplyStyle(Func<BandRegion, bool> fn, HashSet<BandRegion> removed, HashSet<BandRegion> added);

			/// <summary>
			/// Creates a modifiable copy of the given style.
			/// </summary>
			protected abstract TCA Map(Worksheet sheet, TCA style);

			/// <summary>
			/// Constructs a validation.
			/// </summary>
			/// <param name="styles">The table of all styles.</param>
			/// <param name="owner">The style of the validated range.</param>
			/// <param name="rect">The range of the validation.</param>
			protected ValidationBase(
				StyleTable styles,
				StyleBase owner,
				LGZ rect
			)
			{
				this.styles = styles;
				this.owner = owner;
				this.rect = rect;
			}

			/// <summary>
			/// Restores the validation to its initial state.
			/// </summary>
			public void Reset()
			{
				owner.ResetValidation();
			}

			/// <summary>
			/// Gets a property of the range.
			/// </summary>
			/// <typeparam name="T">The type of the property.</typeparam>
			/// <param name="fn">The getter function.</param>
			/// <returns>Either the value of the property, if it is shared by all validations,
			/// or the default value otherwise.</returns>
			protected T GetStyleProperty<T>(Func<IValidation, T> fn)
			{
				IEnumerable cells = ConvertedRange();
				// first marks the first style that has a validation. Styles without one are
				// ignored, not treated as the default.
				bool first = false;

				// The result starts with RUZ.UZ's value, which is what a range with no validations
				// reports.
				T result = fn(RUZ.UZ);
				foreach (TCA c in cells)
				{
					if (c.Validation != null)
					{
						T prop = fn(c.Validation);
						if (!first)
						{
							result = prop;
							first = true;
						}
						else if (!object.Equals(result, prop))
							return default(T);
					}
				}

				return result;
			}

			/// <summary>
			/// Sets a property of the range.
			/// </summary>
			/// <typeparam name="T">The type of the property.</typeparam>
			/// <param name="fn">The setter function.</param>
			/// <param name="desc">The undo description.</param>
			/// <param name="value">The property value.</param>
			protected void SetStyleProperty<T>(Func<IValidation, T, T> fn, string desc, T value)
			{
				HashSet<BandRegion> removed = null;
				HashSet<BandRegion> added = null;
				bool undo = this.IsValidationUndoRequired();
				if (undo)
				{
					removed = new HashSet<BandRegion>();
					added = new HashSet<BandRegion>();
				}

				// Validations are written through the table of the range and recorded on its undo.
				this.ApplyStyle(
					delegate(BandRegion style)
					{
						TCA cse = ((TCA)style.Data);
						TCA s = this.Map(styles.worksheet, cse);
						IValidation val = s.Validation;
						// A piece without a validation gets a new one bound to the new style, so
						// the setter always has a target.
						if (val == null)
						{
							val = new RUZ(styles.worksheet, (IStyle)s);
							s.Validation = val;
						}

						// fn returns the old value, but this method does not use it. desc is not
						// passed on either.
						fn(val, value);
						style.Data = s;
						// If the change makes HN true, the piece is dropped, as with the other
						// style setters.
						if (s.HN()) return false;

						return true;
					},
					removed,
					added);

				if (undo)
					this.ValidationUndo(removed, added);
			}

			/// <summary>
			/// Gets the worksheet to which the range belongs.
			/// </summary>
			public Worksheet Worksheet
			{
				get { return styles.worksheet; }
			}

			public ValidationType Type
			{
				get
				{
					// Each property reads the value shared by all validations in the range, or
					// default(T) when they differ.
					return this.GetStyleProperty<ValidationType>((IValidation format) => { return format.Type; });
				}
				set
				{
					// Each setter writes the value to every piece of the range, creating a
					// validation where none exists.
					this.SetStyleProperty<ValidationType>(
						(IValidation format, ValidationType v) => { ValidationType o = format.Type; format.Type = v; return o; },
						ERZ.U(15644),
						value);
				}
			}

			public ComparisonOperator Operator
			{
				get
				{
					return this.GetStyleProperty<ComparisonOperator>((IValidation format) => { return format.Operator; });
				}
				set
				{
					this.SetStyleProperty<ComparisonOperator>(
						(IValidation format, ComparisonOperator v) => { ComparisonOperator o = format.Operator; format.Operator = v; return o; },
						ERZ.U(18432),
						value);
				}
			}

			public string First
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.First; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.First; format.First = v; return o; },
						ERZ.U(18449),
						value);
				}
			}

			public string FirstInvariant
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.FirstInvariant; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.FirstInvariant; format.FirstInvariant = v; return o; },
						ERZ.U(44478),
						value);
				}
			}

			public string Second
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.Second; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.Second; format.Second = v; return o; },
						ERZ.U(18460),
						value);
				}
			}

			public string SecondInvariant
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.SecondInvariant; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.SecondInvariant; format.SecondInvariant = v; return o; },
						ERZ.U(44507),
						value);
				}
			}

			public bool AllowBlankCells
			{
				get
				{
					// Both false and "mixed" read as false, because default(bool) is false.
					return this.GetStyleProperty<bool>((IValidation format) => {
						return format.AllowBlankCells;
					});
				}
				set
				{
					this.SetStyleProperty<bool>(
						(IValidation format, bool v) =>
						{
							bool o = format.AllowBlankCells;
							format.AllowBlankCells = v;
							return o;
						},
						ERZ.U(44538),
						value);
				}
			}

			public bool ShowError
			{
				get
				{
					return this.GetStyleProperty<bool>((IValidation format) => { return format.ShowError; });
				}
				set
				{
					this.SetStyleProperty<bool>(
						(IValidation format, bool v) => { bool o = format.ShowError; format.ShowError = v; return o; },
						ERZ.U(44569),
						value);
				}
			}

			public bool ShowInputMessage
			{
				get
				{
					return this.GetStyleProperty<bool>((IValidation format) => { return format.ShowInputMessage; });
				}
				set
				{
					this.SetStyleProperty<bool>(
						(IValidation format, bool v) => { bool o = format.ShowInputMessage; format.ShowInputMessage = v; return o; },
						ERZ.U(44588),
						value);
				}
			}

			public bool ShowDropdownList
			{
				get
				{
					return this.GetStyleProperty<bool>((IValidation format) => { return format.ShowDropdownList; });
				}
				set
				{
					this.SetStyleProperty<bool>(
						(IValidation format, bool v) => { bool o = format.ShowDropdownList; format.ShowDropdownList = v; return o; },
						ERZ.U(44621),
						value);
				}
			}

			public bool SortListEntries
			{
				get
				{
					return this.GetStyleProperty<bool>((IValidation format) => { return format.SortListEntries; });
				}
				set
				{
					this.SetStyleProperty<bool>(
						(IValidation format, bool v) => { bool o = format.SortListEntries; format.SortListEntries = v; return o; },
						ERZ.U(44654),
						value);
				}
			}

			public ValidationErrorAction ErrorAction
			{
				get
				{
					return this.GetStyleProperty<ValidationErrorAction>((IValidation format) => { return format.ErrorAction; });
				}
				set
				{
					this.SetStyleProperty<ValidationErrorAction>(
						(IValidation format, ValidationErrorAction v) => { ValidationErrorAction o = format.ErrorAction; format.ErrorAction = v; return o; },
						ERZ.U(44685),
						value);
				}
			}

			public string ErrorTitle
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.ErrorTitle; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.ErrorTitle; format.ErrorTitle = v; return o; },
						ERZ.U(44708),
						value);
				}
			}

			public string ErrorMessage
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.ErrorMessage; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.ErrorMessage; format.ErrorMessage = v; return o; },
						ERZ.U(44729),
						value);
				}
			}

			public string InputTitle
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.InputTitle; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.InputTitle; format.InputTitle = v; return o; },
						ERZ.U(44754),
						value);
				}
			}

			public string InputMessage
			{
				get
				{
					return this.GetStyleProperty<string>((IValidation format) => { return format.InputMessage; });
				}
				set
				{
					this.SetStyleProperty<string>(
						(IValidation format, string v) => { string o = format.InputMessage; format.InputMessage = v; return o; },
						ERZ.U(44775),
						value);
				}
			}

			public int OriginColumn
			{
				get
				{
					// For the int properties, a mixed range and a shared zero both read as 0.
					return this.GetStyleProperty<int>((IValidation format) => { return format.OriginColumn; });
				}
				set
				{
					this.SetStyleProperty<int>(
						(IValidation format, int v) => { int o = format.OriginColumn; format.OriginColumn = v; return o; },
						ERZ.U(44800),
						value);
				}
			}

			public int OriginRow
			{
				get
				{
					return this.GetStyleProperty<int>((IValidation format) => { return format.OriginRow; });
				}
				set
				{
					this.SetStyleProperty<int>(
						(IValidation format, int v) => { int o = format.OriginRow; format.OriginRow = v; return o; },
						ERZ.U(44825),
						value);
				}
			}

			/// <summary>
			/// Gets the style table.
			/// </summary>
			protected StyleTable Styles
			{
				get { return styles; }
			}

			/// <summary>
			/// Gets the range rectangle.
			/// </summary>
			protected LGZ Rect
			{
				get { return rect; }
			}
		}

		/// <summary>
		/// A validation for a cell range.
		/// </summary>
		private class RangeValidation : ValidationBase
		{
			public RangeValidation(
				StyleTable styles,
				StyleBase range,
				LGZ rect)
				: base(styles, range, rect)
			{
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.CellStyles(Rect);
			}

			protected override bool IsValidationUndoRequired()
			{
				return Styles.IsCellUndoRequired();
			}

			protected override void ValidationUndo(HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.RecordCellUndo(removed, added);
			}

			protected override void ApplyStyle(Func<BandRegion, bool> fn, HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.IA(Rect, fn, removed, added, false);
			}

			protected override TCA Map(Worksheet sheet, TCA style)
			{
				return new TCA(sheet, (IStyle)style);
			}
		}

		/// <summary>
		/// A validation for rows.
		/// </summary>
		private class RowValidation : ValidationBase
		{
			public RowValidation(
				StyleTable styles,
				StyleBase range,
				LGZ rect)
				: base(styles, range, rect)
			{
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.RowStyles(Rect);
			}

			protected override bool IsValidationUndoRequired()
			{
				return Styles.IsRowUndoRequired();
			}

			protected override void ValidationUndo(HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.RecordRowUndo(removed, added);
			}

			protected override void ApplyStyle(Func<BandRegion, bool> fn, HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.SA(Rect, fn, removed, added, false);
			}

			protected override TCA Map(Worksheet sheet, TCA style)
			{
				return new IOZ(sheet, (IStyle)style);
			}
		}

		/// <summary>
		/// A validation for columns.
		/// </summary>
		private class ColumnValidation : ValidationBase
		{
			public ColumnValidation(
				StyleTable styles,
				StyleBase range,
				LGZ rect)
				: base(styles, range, rect)
			{
			}

			protected override IEnumerable ConvertedRange()
			{
				return Styles.ColumnStyles(Rect);
			}

			protected override bool IsValidationUndoRequired()
			{
				return Styles.IsColumnUndoRequired();
			}

			protected override void ValidationUndo(HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.RecordColumnUndo(removed, added);
			}

			protected override void ApplyStyle(Func<BandRegion, bool> fn, HashSet<BandRegion> removed, HashSet<BandRegion> added)
			{
				Styles.HA(Rect, fn, removed, added, false);
			}

			protected override TCA Map(Worksheet sheet, TCA style)
			{
				return new DCA(sheet, (IStyle)style);
			}
		}

		#endregion
	}
}
