using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace A
{
    internal sealed class CellSorter
    {
        public CellSorter()
            : base()
        {

        }

        /// <summary>
        /// Sorts the rows or columns contained in the specified range according to the provided sort options.
        /// </summary>
        /// <param name="worksheet">The worksheet that contains the range of cells that will be sorted.</param>
        /// <param name="range">A CellRef instance that defines the range of cells that will be sorted.</param>
        /// <param name="options">The sort options.</param>
        /// <returns>True if row or column were not equal and they were moved; false otherwise.</returns>    
        public bool Sort(Worksheet worksheet, CellRef range, SortOptions options)
        {
            if (!range.IsValid)
            {
                return false;
            }

            // Only a range on this worksheet is sorted; any other range returns false with nothing
            // changed.
            if (!UUZ.XA(range.SheetRef, worksheet.Name))
            {
                return false;
            }

            bool sortRow = options.Direction == SortDirection.TopToBottom;

            Dictionary<int, SortKey> keys = new Dictionary<int, SortKey>();
            // Keys outside the sorted span are ignored, and for a repeated index only the first
            // key is kept.
            foreach (SortKey key in options.Keys)
            {
                bool inRange = false;
                if (sortRow)
                {
                    inRange = range.Left <= key.Index && key.Index <= range.Right;
                }
                else
                {
                    inRange = range.Top <= key.Index && key.Index <= range.Bottom;
                }

                if (inRange && !keys.ContainsKey(key.Index))
                {
                    keys.Add(key.Index, key);
                }
            }

            if (keys.Count == 0)
            {
                return false;
            }

            // The bounds start inverted (max at the low edge, min at the high edge) so the first
            // cell found widens them. If the range holds no cells, the swap loop below visits no
            // line unless the range is one line wide.
            int maxLine = sortRow ? range.Left : range.Top;
            int minLine = sortRow ? range.Right : range.Bottom;
            // lastIndex only grows past the range's first row or column when cells exist, so
            // trailing empty rows or columns beyond the last occupied one are not reordered.
            int lastIndex = sortRow ? range.Top : range.Left;
            int firstIndex = sortRow ? range.Top : range.Left;

            LinkedList<WPA> movedCells = new LinkedList<WPA>();
            foreach (WPA cell in worksheet.CellStorage)
            {
                if (range.UA(cell.Column, cell.Row))
                {
                    int line = sortRow ? cell.Column : cell.Row;
                    int index = sortRow ? cell.Row : cell.Column;
                    minLine = Math.Min(minLine, line);
                    maxLine = Math.Max(maxLine, line);
                    lastIndex = Math.Max(lastIndex, index);
                    LinkedListNode<WPA> node = movedCells.AddLast(cell);
                }
            }

            // order holds zero-based offsets from firstIndex; the comparer adds the offset back to
            // reach sheet indices.
            List<int> order = new List<int>();
            int rowCount = lastIndex - firstIndex + 1;
            for (int i = 0; i < rowCount; i++)
            {
                order.Add(i);
            }

            // sort all rows/columns
            order.Sort(new SortComparer(worksheet, keys, options, firstIndex));

            // positions is the inverse of order. Sorted order [2,0,1] gives positions[2]=0,
            // positions[0]=1, positions[1]=2, so the line at offset 0 moves to slot 1.
            List<int> positions = new List<int>(order);
            for (int i = 0; i < order.Count; i++)
            {
                positions[order[i]] = i;
            }

            // Swap the cells
            Dictionary<WPA, Pair<int, int>> moves = new Dictionary<WPA, Pair<int, int>>();
            // Every moved cell is recorded with its old and new position before any cell moves, so
            // all lookups here see the unsorted layout.
            for (int i = minLine; i <= maxLine; i++)
            {
                for (int j = firstIndex; j <= lastIndex; j++)
                {
                    // if we are sorting rows => i is the column and j is the row
                    // if we are sorting columns => i is the row and j is the column
                    int column = options.Direction == SortDirection.TopToBottom ? i : j;
                    int row = options.Direction == SortDirection.TopToBottom ? j : i;

                    // cells with value of null are skipped
                    WPA cell = worksheet.CellStorage[column, row];
                    if (cell == null)
                    {
                        continue;
                    }

                    int oldPos = 0, newPos = 0;
                    if (sortRow)
                    {
                        oldPos = cell.Row;
                        // The new position is measured from range.Top, not firstIndex. Both start
                        // at the range's top, so they agree.
                        newPos = positions[j - firstIndex] + range.Top;
                    }
                    else
                    {
                        oldPos = cell.Column;
                        newPos = positions[j - firstIndex] + range.Left;
                    }

                    // Each cell is added once because it sits at a single column and row.
                    moves.Add(cell, new Pair<int, int>(oldPos, newPos));
                }
            }

            // All changes below are grouped in one tracked command so the sort undoes as a single
            // step.
            TrackChangesCommand changes = worksheet.QT();
            try
            {
                // perform the swapping
                this.MoveCells(worksheet, moves, options.Direction, true);
                HashSet<BandRegion> styles = null;
                HashSet<BandRegion> formats = null;
                // Styles and formats are collected only when the sheet has conditional formats;
                // otherwise null sets are passed on.
                bool hasConditionalFormats = worksheet.YL();
                if (hasConditionalFormats)
                {
                    styles = new HashSet<BandRegion>();
                    formats = new HashSet<BandRegion>();
                }

                // The bounds are exclusive on the right and bottom, hence the +1.
                LGZ bounds = LGZ.W(range.Left, range.Top, range.Right + 1, range.Bottom + 1);
                worksheet.Styles.KA(bounds, options.Direction, positions, firstIndex, styles, formats);

                // Update formulas
                worksheet.LP(null, movedCells, null);

                // Update conditional formats                
                if (hasConditionalFormats)
                {
                    worksheet.HL(styles, formats);
                }
            }
            catch
            {
                // Any failure is undone, and the method then returns false.
                if (changes != null)
                {
                    changes.Undo();
                }
                return false;
            }
            finally
            {
                if (changes != null)
                {
                    ((IDisposable)changes).Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// With forward false each move runs from its new position back to its old one, reversing
        /// an earlier sort.
        /// </summary>
        public void MoveCells(Worksheet worksheet, Dictionary<WPA, Pair<int, int>> moves, SortDirection direction, bool forward)
        {
            // because we are moving the cells in subsequent order, we must move
            // the previous one out of the way so the next move doesn't overwrite
            // it; in order to do this we call BeginInit/EndInit on the worksheet
            worksheet.BeginInit();
            // The first pass only clears old slots and the second pass places cells. Doing both at
            // once could erase a cell already moved into a slot that is cleared later.
            foreach (WPA cell in moves.Keys)
            {
                Pair<int, int> rowCol = moves[cell];
                int oldPos = forward ? rowCol.First : rowCol.Second;
                int newPos = forward ? rowCol.Second : rowCol.First;

                if (direction == SortDirection.TopToBottom)
                {
                    cell.Row = newPos;
                    worksheet.CellStorage[cell.Column, oldPos] = null;
                }
                else
                {
                    cell.Column = newPos;
                    worksheet.CellStorage[oldPos, cell.Row] = null;
                }
            }

            // Swap the cells complete
            foreach (WPA cell in moves.Keys)
            {
                worksheet.CellStorage[cell.Column, cell.Row] = cell;
            }

            // Dimensions are recomputed because clearing slots never shrinks them.
            worksheet.CellStorage.UpdateDimensions();
            worksheet.EndInit();
            // The move map goes out after EndInit, so the notified code sees the final layout.
            worksheet.KC(moves, direction);
        }

    }

    internal class SortComparer : IComparer<int>
    {
        private Worksheet worksheet;
        private Dictionary<int, SortKey> keys;
        private SortOptions options;
        private int offset;
        private CultureInfo culture;

        public SortComparer(Worksheet worksheet, Dictionary<int, SortKey> keys, SortOptions options, int offset)
            : base()
        {
            this.worksheet = worksheet;
            this.keys = keys;
            this.options = options;
            this.offset = offset;
            // The sort's locale wins, and the worksheet locale is used only when none is set.
            this.culture = options.Locale;
            if (this.culture == null)
            {
                this.culture = worksheet.Locale;
            }
        }

        /// <summary>
        /// Compares the specified rows or columns.
        /// </summary>
        /// <param name="x">The index of first row or column to compare.</param>
        /// <param name="y">The index of second row or column to compare.</param>
        /// <returns>
        /// If using top to bottom direction, the return value is a signed integer that indicates the 
        /// relationship of x to y in the sorting criteria, as follows: Value Condition Less than zero,
        /// x is less than y. Zero x equals y. Greater than zero x is greater than y.
        /// If using top to bottom direction, the return value is a signed integer that indicates the 
        /// relationship of x to y in the sorting criteria, as follows: Value Condition Less than zero,
        /// x is greater than y. Zero x equals y. Greater than zero x is less than y.             
        /// </returns>
        public int Compare(int x, int y)
        {
            // Keys are tried in turn. A tie moves on to the next key, and the first difference
            // decides.
            foreach (SortKey key in keys.Values)
            {
                object value1 = null, value2 = null;
                bool topToBottom = options.Direction == SortDirection.TopToBottom;
                int column1 = topToBottom ? key.Index : x + offset;
                int row1 = topToBottom ? x + offset : key.Index;
                int column2 = topToBottom ? key.Index : y + offset;
                int row2 = topToBottom ? y + offset : key.Index;

                int sign = key.Order == SortOrder.Ascending ? 1 : -1;

                WPA cell1 = worksheet.CellStorage[column1, row1];
                if (cell1 != null)
                {
                    value1 = cell1.Value;
                }

                WPA cell2 = worksheet.CellStorage[column2, row2];
                if (cell2 != null)
                {
                    value2 = cell2.Value;
                }

                // Equal values, including two empty cells, count as a tie for this key.
                if (!object.Equals(value1, value2))
                {
                    // An empty cell sorts after any value in ascending order and before any value
                    // in descending order.
                    if (value1 == null)
                    {
                        return sign;
                    }
                    if (value2 == null)
                    {
                        return -1 * sign;
                    }

                    if (value1 is Numeric && value2 is Numeric)
                    {
                        int numericResult = ((Numeric)value1).Value.CompareTo(((Numeric)value2).Value) * sign;
                        if (numericResult == 0)
                        {
                            continue;
                        }
                        return numericResult;
                    }

                    if (value1 is string || value1 is Text
                        || value2 is string || value2 is Text)
                    {
                        // With TreatTextAsNumber set, text falls through to numeric parsing below.
                        if (!key.TreatTextAsNumber)
                        {
                            int textResult = this.CompareAsText(value1, value2) * sign;
                            if (textResult == 0)
                            {
                                continue;
                            }
                            return textResult;
                        }
                    }

                    if (value1 is IConvertible && value2 is IConvertible)
                    {
                        double? number1 = null, number2 = null;
                        // Text that does not parse stays without a number. Errors compare by their
                        // code.
                        if (value1 is string || value1 is Text)
                        {

                            double result;
                            if (Double.TryParse(value1.ToString(), NumberStyles.Any, culture, out result))
                            {
                                number1 = result;
                            }
                        }
                        else if (value1 is Error)
                        {
                            number1 = ((Error)value1).Code;
                        }
                        else
                        {
                            number1 = ((IConvertible)value1).ToDouble(culture);
                        }

                        if (value2 is string || value2 is Text)
                        {
                            double result;
                            if (Double.TryParse(value2.ToString(), NumberStyles.Any, culture, out result))
                            {
                                number2 = result;
                            }
                        }
                        else if (value2 is Error)
                        {
                            number2 = ((Error)value2).Code;
                        }
                        else
                        {
                            number2 = ((IConvertible)value2).ToDouble(culture);
                        }

                        // When only one side is numeric, the non-numeric side sorts after it in
                        // ascending order. When neither is numeric, text comparison decides.
                        if (number1.HasValue || number2.HasValue)
                        {
                            if (!number1.HasValue)
                            {
                                return sign;
                            }
                            if (!number2.HasValue)
                            {
                                return -1 * sign;
                            }

                            int result = number1.Value.CompareTo(number2.Value) * sign;
                            if (result == 0)
                            {
                                continue;
                            }
                            return result;
                        }
                    }

                    int fallbackResult = this.CompareAsText(value1, value2) * sign;
                    if (fallbackResult != 0)
                    {
                        return fallbackResult;
                    }
                }
            }

            // When all keys tie, the original position decides, so equal lines keep their relative
            // order.
            return x.CompareTo(y);
        }

        private int CompareAsText(object first, object second)
        {
            string text1 = first.ToString();
            string text2 = second.ToString();
            // Text is ordered by the culture's rules. CaseSensitive only chooses whether case is
            // ignored.
            return culture.CompareInfo.Compare(text1, text2,
                options.CaseSensitive ?
                CompareOptions.None
                : CompareOptions.IgnoreCase);
        }
    }
}
