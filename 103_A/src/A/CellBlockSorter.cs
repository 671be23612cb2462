/*
 * Reorders the cells of a rectangular worksheet block by one or more key columns or key rows. Sort
 * keeps only the keys that fall inside the block and gathers the stored cells the block holds. It
 * sorts line offsets with LineComparer and turns the sorted order into a map from each cell to its
 * old and new row or column. ApplySort then moves the cells in the worksheet's cell storage, and
 * the rest of Sort runs inside a tracked command so a failure undoes its changes. The same move
 * map can be replayed in reverse by calling ApplySort with forward set to false.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace A
{
    using Pair = IxvoTran.Spreadsheet.Wpf.Pair<int, int>;
    using Worksheet = IxvoTran.Spreadsheet.Wpf.Worksheet;
    using CellRef = IxvoTran.Spreadsheet.Wpf.CellRef;
    using SortKey = IxvoTran.Spreadsheet.Wpf.SortKey;
    using SortOrder = IxvoTran.Spreadsheet.Wpf.SortOrder;
    using Utilities = IxvoTran.Spreadsheet.Wpf.Utilities;
    using SortOptions = IxvoTran.Spreadsheet.Wpf.SortOptions;
    using SortDirection = IxvoTran.Spreadsheet.Wpf.SortDirection;
    using TrackChangesCommand = IxvoTran.Spreadsheet.Wpf.TrackChangesCommand;

    /// <summary>
    /// Sorts a rectangular block of cells by key columns (top to bottom) or key rows (left to
    /// right) and records each moved cell so the move can be replayed or reversed through ApplySort.
    /// </summary>
    internal sealed class CellBlockSorter
    {
        public CellBlockSorter()
        {
        }

        /// <summary>
        /// Returns false without changing anything when the range is invalid, names another sheet,
        /// or has no usable key. It also returns false when the tracked part throws, after undoing
        /// through the command. A line is a row when sorting top to bottom and a column when
        /// sorting left to right, and key indices run across lines.
        /// </summary>
        public bool Sort(Worksheet worksheet, CellRef range, SortOptions options)
        {
            if (!range.IsValid)
                return false;
            if (!Utilities.SameName(range.SheetRef, worksheet.Name))
                return false;

            bool topToBottom = options.Direction == SortDirection.TopToBottom;
            var keys = new Dictionary<int, SortKey>();
            // Keys outside the block are dropped, and only the first key seen for an index is
            // kept, so a duplicate index is never compared twice. Top to bottom, a key names a
            // column and must lie between range.Left and range.Right.
            foreach (SortKey key in options.Keys)
            {
                bool inRange = false;

                if (topToBottom)
                    inRange = range.Left <= key.Index && key.Index <= range.Right;
                else
                    inRange = range.Top <= key.Index && key.Index <= range.Bottom;

                if (inRange)
                {
                    if (keys.ContainsKey(key.Index) == false)
                        keys.Add(key.Index, key);
                }
            }

            if (keys.Count == 0)
                return false;

            // firstKey and lastKey start inverted, firstKey at the far edge and lastKey at the
            // near one, so the Min and Max below narrow them to the key span of the cells
            // gathered. With no such cell and a block wider than one key, the key loop further
            // down runs no pass. lastLine grows only to the last line holding a gathered cell,
            // while firstLine stays at the block's first line.
            int lastKey = topToBottom ? range.Left : range.Top;
            int firstKey = topToBottom ? range.Right : range.Bottom;
            int lastLine = topToBottom ? range.Top : range.Left;
            int firstLine = topToBottom ? range.Top : range.Left;
            var affectedCells = new LinkedList<QQV>();
            // Only cells for which range.I holds are gathered; affectedCells keeps them for the
            // worksheet.HM call after the move.
            foreach (QQV cell in worksheet.CellStorage)
            {
                if (!range.I(cell.Column, cell.Row))
                    continue;

                int keyIndex = topToBottom ? cell.Column : cell.Row;
                int lineIndex = topToBottom ? cell.Row : cell.Column;

                firstKey = Math.Min(firstKey, keyIndex);
                lastKey = Math.Max(lastKey, keyIndex);
                lastLine = Math.Max(lastLine, lineIndex);

                affectedCells.AddLast(cell);
            }

            // order starts as the identity list of offsets from firstLine. For example, a block
            // starting at row 5 with cells down to row 8 gives offsets 0, 1, 2, 3 for rows 5 to 8.
            // Trailing lines past lastLine are not sorted at all.
            List<int> order = new List<int>();
            int lineCount = lastLine - firstLine + 1;
            int line;
            for (line = 0; line < lineCount; line++)
            {
                order.Add(line);
            }

            // After sorting, order[i] is the old offset that ends up at position i. The comparer
            // breaks full ties with x.CompareTo(y), so equal lines keep their relative order even
            // though List.Sort is not stable.
            order.Sort(new LineComparer(worksheet, keys, options, firstLine));

            // newPositions inverts order so that newPositions[old] gives the new position.
            // Example: order [2, 0, 1] yields newPositions [1, 2, 0], so old offset 0 moves to
            // position 1.
            List<int> newPositions = new List<int>(order);
            for (int i = 0; i < order.Count; i++)
                newPositions[order[i]] = i;

            // Every stored cell in the key span and line span gets one entry holding absolute from
            // and to rows or columns. A cell whose from equals its to is still recorded, and Add
            // would throw if a cell appeared twice.
            Dictionary<QQV, Pair> moves = new Dictionary<QQV, Pair>();

            for (int keyIndex = firstKey; keyIndex <= lastKey; keyIndex++)
            {
                for (int lineIndex = firstLine; lineIndex <= lastLine; lineIndex++)
                {
                    int column = (options.Direction == SortDirection.TopToBottom) ? keyIndex : lineIndex;
                    int row = (options.Direction == SortDirection.TopToBottom) ? lineIndex : keyIndex;
                    QQV cell = worksheet.CellStorage[column, row];
                    if (cell != null)
                    {
                        int from = 0;
                        int to = 0;
                        if (topToBottom)
                        {
                            from = cell.Row;
                            // The lookup index subtracts firstLine while the result adds
                            // range.Top; both refer to the same origin because firstLine equals
                            // range.Top in this direction.
                            to = newPositions[lineIndex - firstLine] + range.Top;
                        }
                        else
                        {
                            from = cell.Column;
                            to = newPositions[lineIndex - firstLine] + range.Left;
                        }
                        moves.Add(cell, new Pair(from, to));
                    }
                }
            }

            /*
             * Since this is an Undoable operation start a command to record
             * all modifications
             */
            using (TrackChangesCommand command = worksheet.SB())
            {
                // ApplySort runs first, so the style and worksheet calls that follow see cells
                // already at their new positions. Any exception undoes the command and is
                // swallowed, and Sort returns false.
                try {
                    ApplySort(worksheet, moves, options.Direction, true);

                    HashSet<WCV> addedStyles = null;
                    HashSet<WCV> removedStyles = null;
                    // The style sets are created only when worksheet.QY() is true; otherwise LQ
                    // receives null for both and SY is skipped.
                    bool trackStyles = worksheet.QY();
                    if (trackStyles) {
                        addedStyles = new HashSet<WCV>();
                        removedStyles = new HashSet<WCV>();
                    }

                    IntRectangle area = IntRectangle.O(range.Left, range.Top, range.Right+1, range.Bottom+1);
                    worksheet.Styles.LQ(area, options.Direction, newPositions, firstLine, addedStyles, removedStyles);
                    worksheet.HM(null, affectedCells, null);

                    if (trackStyles)
                        worksheet.SY(addedStyles, removedStyles);
                } catch {
                    if (command != null)
                        command.Undo();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves each cell in the map along one axis. With forward true the recorded (from, to)
        /// pair is used; with forward false it is swapped, which reverses an earlier sort. The cell
        /// objects themselves are updated in place.
        /// </summary>
        public void ApplySort(Worksheet worksheet, Dictionary<QQV, Pair> moves, SortDirection direction, bool forward)
        {
            worksheet.BeginInit();
            // Two passes are needed. The first updates each cell's coordinate and clears its old
            // slot, and the second writes every cell into its new slot. In a single pass, swapping
            // rows 5 and 6 would write the first cell into row 6 and then clear row 6 as the
            // second cell's old slot, losing it.
            foreach (QQV cell in moves.Keys)
            {
                Pair move = moves[cell];
                int from = forward ? move.First : move.Second;
                int to = forward ? move.Second : move.First;
                if (direction == SortDirection.TopToBottom)
                {
                    cell.Row = to;
                    worksheet.CellStorage[cell.Column, from] = null;
                }
                else
                {
                    cell.Column = to;
                    worksheet.CellStorage[from, cell.Row] = null;
                }
            }

            foreach (QQV cell in moves.Keys)
                worksheet.CellStorage[cell.Column, cell.Row] = cell;

            worksheet.CellStorage.O();
            worksheet.EndInit();

            worksheet.JU(moves, direction);
        }
    }

    /// <summary>
    /// Compares line offsets by the values in each key's cell, adding offset to turn an offset into
    /// an absolute row or column. The culture comes from the options and falls back to the
    /// worksheet's locale.
    /// </summary>
    internal class LineComparer : IComparer<int>
    {
        public LineComparer(Worksheet worksheet, Dictionary<int, SortKey> keys, SortOptions options, int offset)
        {
            this.worksheet = worksheet;
            this.keys = keys;
            this.options = options;
            this.offset = offset;
            culture = options.Locale;
            if (culture == null)
                culture = worksheet.Locale;
        }

        /// <summary>
        /// The first key whose two values differ decides, and sign flips every result for
        /// descending keys. Numeric pairs compare by value. If either side is text and
        /// TreatTextAsNumber is false, culture-aware text comparison is used. Otherwise convertible
        /// values become doubles, with text parsed in the culture and an Error taken by its Code.
        /// Anything still undecided falls back to text comparison.
        /// </summary>
        public int Compare(int x, int y)
        {
            foreach (SortKey key in keys.Values)
            {
                object first = null;
                object second = null;
                int firstColumn = (options.Direction == SortDirection.TopToBottom) ? key.Index : x + offset;
                int firstRow = (options.Direction == SortDirection.TopToBottom) ? x + offset : key.Index;
                int secondColumn = (options.Direction == SortDirection.TopToBottom) ? key.Index : y + offset;
                int secondRow = (options.Direction == SortDirection.TopToBottom) ? y + offset : key.Index;
                int sign;
                if (key.Order == SortOrder.Ascending)
                    sign = 1;
                else
                    sign = -1;
                QQV firstCell = worksheet.CellStorage[firstColumn, firstRow];
                if (firstCell != null )
                    first = firstCell.Value;

                QQV secondCell = worksheet.CellStorage[secondColumn, secondRow];
                if (secondCell != null)
                    second = secondCell.Value;

                // Two empty cells are equal here, so the key is skipped and the next key decides.
                if (!object.Equals(first, second))
                {
                    // An empty cell returns sign, so empty cells sort after filled ones when
                    // ascending and before them when descending.
                    if (first == null)
                        return sign;
                    else if (second == null)
                        return -1 * sign;

                    double number;
                    if (first is Numeric && second is Numeric )
                    {
                        number = ((Numeric)first).Value;
                        int numericResult = number.CompareTo(((Numeric)second).Value) * sign;
                        if (numericResult == 0)
                            continue;
                        return numericResult;
                    }

                    if ((first is string || first is Text) || (second is string || second is Text))
                    {
                        if (key.TreatTextAsNumber == false)
                        {
                            int textResult = CompareText(first, second) * sign;
                            if (textResult == 0)
                                continue;
                            return textResult;
                        }
                    }

                    if (first is IConvertible && second is IConvertible)
                    {
                        double? firstNumber = null;
                        double? secondNumber = null;
                        double parsed;
                        if (first is string || first is Text)
                        {
                            if (double.TryParse(first.ToString(), System.Globalization.NumberStyles.Any, culture, out parsed))
                                firstNumber = parsed;
                        }
                        else if (first is Error)
                        {
                            firstNumber = ((Error)first).Code;
                        }
                        else
                        {
                            firstNumber = ((IConvertible)first).ToDouble(culture);
                        }

                        if (second is string || second is Text)
                        {
                            if (double.TryParse(second.ToString(), System.Globalization.NumberStyles.Any, culture, out parsed))
                                secondNumber = parsed;
                        }
                        else if (second is Error)
                        {
                            secondNumber = ((Error)second).Code;
                        }
                        else
                        {
                            secondNumber = ((IConvertible)second).ToDouble(culture);
                        }

                        // If neither side gives a number, for example two unparsable strings, the
                        // pair falls through to text comparison. If only one side parsed, the
                        // unparsed side sorts after the number when ascending.
                        if (firstNumber != null || secondNumber != null)
                        {
                            if (firstNumber == null)
                                return sign;
                            else if (secondNumber == null)
                                return -1 * sign;

                            number = (double)firstNumber;
                            int convertedResult = number.CompareTo((double)secondNumber) * sign;
                            if (convertedResult == 0)
                                continue;
                            return convertedResult;
                        }
                    }

                    int result = CompareText(first, second) * sign;
                    if (result != 0)
                        return result;
                }
            }

            // When every key ties, the original offset order decides, which keeps the sort stable
            // and makes Compare(x, x) return zero.
            return x.CompareTo(y);
        }

        /// <summary>
        /// Both values are non-null here because Compare returns before reaching any call when
        /// either value is null.
        /// </summary>
        private int CompareText(object first, object second)
        {
            string firstText = first.ToString();
            string secondText = second.ToString();

            // Text is ordered by the culture's linguistic rules. Only case folding depends on
            // CaseSensitive.
            var opts = options.CaseSensitive ? System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase;
            return culture.CompareInfo.Compare(firstText, secondText, opts);
        }

        private Worksheet worksheet;
        private Dictionary<int, SortKey> keys;
        private SortOptions options;
        private int offset;
        private System.Globalization.CultureInfo culture;
    }
}
