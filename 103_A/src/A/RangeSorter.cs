/*
 * Sorts the cells of a worksheet range along one direction. A vertical sort reorders rows using
 * keys that name columns, and a horizontal sort reorders columns using keys that name rows. Sort
 * picks the usable keys, finds the occupied part of the range, and orders item offsets with a TXK
 * comparer. It turns that order into a position map and records each cell's old and new index.
 * MoveCells then rewrites cell storage from that record, and Sort passes the same position map to
 * the worksheet styles, all inside one TrackChangesCommand that is undone if any step throws.
 */
namespace A
{
    using IxvoTran.Spreadsheet.Wpf;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal sealed class RangeSorter
    {
        public RangeSorter()
        {
        }

        public bool Sort(Worksheet worksheet, CellRef sr, SortOptions options)
        {
            if (!sr.IsValid)
            {
                return false;
            }
            if (!MVK.EE(sr.SheetRef, worksheet.Name))
            {
                return false;
            }
            // TopToBottom makes lines columns and items rows; any other direction swaps them.
            bool vertical = options.Direction == SortDirection.TopToBottom;
            Dictionary<int, SortKey> dictionary = new Dictionary<int, SortKey>();
            // Keys outside the range's span of lines are dropped, and for a repeated index only
            // the first key is kept. With no key left, the sort does nothing and returns false.
            foreach (SortKey key in options.Keys)
            {
                bool inRange = false;
                if (vertical)
                {
                    inRange = (sr.Left <= key.Index) && (key.Index <= sr.Right);
                }
                else
                {
                    inRange = (sr.Top <= key.Index) && (key.Index <= sr.Bottom);
                }
                if (inRange && !dictionary.ContainsKey(key.Index))
                {
                    dictionary.Add(key.Index, key);
                }
            }
            if (dictionary.Count == 0)
            {
                return false;
            }
            // firstLine and lastLine start inverted (right and left) so the Min/Max scan below
            // shrinks them to the occupied lines. If no cell matches, firstLine stays above
            // lastLine and the move loop never runs. firstItem is fixed at the range start, while
            // lastItem only grows to the last occupied item.
            int lastLine = vertical ? sr.Left : sr.Top;
            int firstLine = vertical ? sr.Right : sr.Bottom;
            int lastItem = vertical ? sr.Top : sr.Left;
            int firstItem = vertical ? sr.Top : sr.Left;
            LinkedList<BNK> list = new LinkedList<BNK>();
            foreach (BNK bnk in worksheet.CellStorage)
            {
                if (sr.ME(bnk.Column, bnk.Row))
                {
                    int line = vertical ? bnk.Column : bnk.Row;
                    int item = vertical ? bnk.Row : bnk.Column;
                    firstLine = Math.Min(firstLine, line);
                    lastLine = Math.Max(lastLine, line);
                    lastItem = Math.Max(lastItem, item);
                    list.AddLast(bnk);
                }
            }
            List<int> source = new List<int>();
            // Offsets 0..itemCount-1 stand for items counted from firstItem; for a vertical sort
            // of rows 2..9 with cells only in rows 2..5, itemCount is 4.
            int itemCount = (lastItem - firstItem) + 1;
            for (int i = 0; i < itemCount; i++)
            {
                source.Add(i);
            }
            source.Sort(new TXK(worksheet, dictionary, options, firstItem));
            // Inverts the sorted order: source[j] is the old offset placed at j, so positions maps
            // old offset to new offset. Sorted [2,0,3,1] gives positions [1,3,0,2].
            List<int> positions = new List<int>(source);
            for (int j = 0; j < source.Count; j++)
            {
                positions[source[j]] = j;
            }
            Dictionary<BNK, Pair<int, int>> cells = new Dictionary<BNK, Pair<int, int>>();
            for (int k = firstLine; k <= lastLine; k++)
            {
                for (int m = firstItem; m <= lastItem; m++)
                {
                    // Visits every slot in the occupied block, looked up directly in storage
                    // rather than taken from the earlier scan.
                    int column = options.Direction == SortDirection.TopToBottom ? k : m;
                    int row = options.Direction == SortDirection.TopToBottom ? m : k;
                    BNK storedCell = worksheet.CellStorage[column, row];
                    if (storedCell != null)
                    {
                        int oldIndex = 0;
                        int newIndex = 0;
                        if (vertical)
                        {
                            oldIndex = storedCell.Row;
                            // firstItem equals sr.Top here, so the new row is the range start plus
                            // the new offset; the column branch works the same way with sr.Left.
                            newIndex = positions[m - firstItem] + sr.Top;
                        }
                        else
                        {
                            oldIndex = storedCell.Column;
                            newIndex = positions[m - firstItem] + sr.Left;
                        }
                        cells.Add(storedCell, new Pair<int, int>(oldIndex, newIndex));
                    }
                }
            }
            using (TrackChangesCommand command = worksheet.XF())
            {
                try
                {
                    // Passing true moves each cell from the first index of its pair to the second.
                    this.MoveCells(worksheet, cells, options.Direction, true);
                    HashSet<ROK> hashSetStyles = null;
                    HashSet<ROK> hashSetDefinitions = null;
                    // The hash sets are allocated only when XS returns true; otherwise Styles.RE
                    // and OS receive nulls and OS is not called.
                    bool trackStyles = worksheet.XS();
                    if (trackStyles)
                    {
                        hashSetStyles = new HashSet<ROK>();
                        hashSetDefinitions = new HashSet<ROK>();
                    }
                    // FromLTRB treats right and bottom as exclusive, hence the +1 on the inclusive
                    // range ends.
                    worksheet.Styles.RE(IntRect.FromLTRB(sr.Left, sr.Top, sr.Right + 1, sr.Bottom + 1), options.Direction, positions, firstItem, hashSetStyles, hashSetDefinitions);
                    worksheet.HT(null, list, null);
                    if (trackStyles)
                    {
                        worksheet.OS(hashSetStyles, hashSetDefinitions);
                    }
                }
                catch
                {
                    // Any exception is swallowed after undoing the command, and Sort reports
                    // failure with false instead of rethrowing.
                    if (command != null)
                    {
                        command.Undo();
                    }
                    return false;
                }
            }
            return true;
        }

        public void MoveCells(Worksheet worksheet, Dictionary<BNK, Pair<int, int>> cells, SortDirection direction, bool undo)
        {
            // Two passes are needed. If a cell were stored at its new slot while old slots were
            // still being cleared, a later cell whose old slot is that same position would erase
            // it. The first pass therefore only updates indexes and clears old slots, and the
            // second places every cell.
            worksheet.BeginInit();
            using (Dictionary<BNK, Pair<int, int>>.KeyCollection.Enumerator enumerator = cells.Keys.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BNK key = enumerator.Current;
                    Pair<int, int> pair = cells[key];
                    // With undo true the move runs from the pair's first index to its second, as
                    // Sort uses it; false reverses the move.
                    int oldIndex = undo ? pair.First : pair.Second;
                    int index = undo ? pair.Second : pair.First;
                    if (direction == SortDirection.TopToBottom)
                    {
                        key.Row = index;
                        worksheet.CellStorage[key.Column, oldIndex] = null;
                    }
                    else
                    {
                        key.Column = index;
                        worksheet.CellStorage[oldIndex, key.Row] = null;
                    }
                }
            }
            using (Dictionary<BNK, Pair<int, int>>.KeyCollection.Enumerator enumerator = cells.Keys.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BNK key = enumerator.Current;
                    worksheet.CellStorage[key.Column, key.Row] = key;
                }
            }
            worksheet.CellStorage.W();
            worksheet.EndInit();
            worksheet.LH(cells, direction);
        }
    }
}
