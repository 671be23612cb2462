using System;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Spreadsheet.Expressions;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Spreadsheet
{
	using Text = IxvoTran.Spreadsheet.Expressions.Text;
    /// <summary>
    /// Provides functionality for sorting rows/columns of data.
    /// </summary>
    ///
	internal sealed class DataSorter
	{
        /// <summary>
        /// Creates new instance of DataSorter root object.
        /// </summary>
		public DataSorter()
		{
		}

        /// <summary>
        /// Sorts cells' data based on the target column or row.
        /// </summary>
        /// <param name="worksheet">Parent Worksheet.</param>
        /// <param name="range">Range of cells that need to be sorted.</param>
        /// <param name="options">Provides different properties that change sorting behavior.</param>
        /// <returns>True if sort was successful, False - otherwise.</returns>
		public bool Sort(Worksheet worksheet, CellRef range, SortOptions options)
		{
			// The range must be valid and must belong to this worksheet; otherwise nothing is
			// sorted.
			if (!range.IsValid)
				return false;

			if (!Utilities.SameName(range.SheetRef, worksheet.Name))
				return false;

			bool sortTopToBottom = options.Direction == SortDirection.TopToBottom;
			Dictionary<int, SortKey> sortKeys = new Dictionary<int, SortKey>();

			// Keys outside the range are dropped. For a repeated index only the first key is kept.
			foreach (SortKey key in options.Keys)
			{
				bool valid = false;
				if (sortTopToBottom)
				{
					valid = range.Left <= key.Index &&
						key.Index <= range.Right;
				}
				else
				{
					valid = range.Top <= key.Index &&
						key.Index <= range.Bottom;
				}

				if (valid && !sortKeys.ContainsKey(key.Index))
				{
					sortKeys.Add(key.Index, key);
				}
			}

			if (sortKeys.Count == 0)
				return false;

			// startIndex and endIndex start at opposite bounds and are narrowed by the Min/Max
			// calls below to the occupied span. For example, with columns 2 to 5 and data only in
			// column 3, both become 3. If no stored cell lies in the range they stay crossed and
			// the move loop does nothing.
			int startIndex = sortTopToBottom ? range.Left : range.Top;
			int endIndex = sortTopToBottom ? range.Right : range.Bottom;
			int minEntry = sortTopToBottom ? range.Top : range.Left;
			// maxEntry starts at the first entry and grows to the last occupied entry, so trailing
			// empty rows or columns are left out of the order.
			int maxEntry = sortTopToBottom ? range.Top : range.Left;
			LinkedList<CellStorage> changedCells = new LinkedList<CellStorage>();
			foreach (CellStorage cell in worksheet.CellStorage)
			{
				if (!range.Contains(cell.Column, cell.Row))
					continue;

				int mainElement = sortTopToBottom ? cell.Column : cell.Row;
				int slaveElement = sortTopToBottom ? cell.Row : cell.Column;

				endIndex = Math.Min(endIndex, mainElement);
				startIndex = Math.Max(startIndex, mainElement);
				maxEntry = Math.Max(maxEntry, slaveElement);

				changedCells.AddLast(cell);
			}

			List<int> order = new List<int>();
			// Order holds entry offsets from minEntry, and the comparer sorts those offsets.
			int orderCount = maxEntry - minEntry + 1;
			for (int i = 0; i < orderCount; i++)
				order.Add(i);

			order.Sort(new DataComparer(worksheet, sortKeys, options, minEntry));

			// This inverts the permutation: reverseOrder[old] = new. For example, order [2,0,1]
			// gives reverseOrder [1,2,0].
			List<int> reverseOrder = new List<int>(order);
			for (int i = 0; i < order.Count; i++)
				reverseOrder[order[i]] = i;

			Dictionary<CellStorage, Pair<int, int>> newCellPos =
				new Dictionary<CellStorage, Pair<int, int>>();

			for (int index = endIndex; index <= startIndex; index++)
            {
				for (int entry = minEntry; entry <= maxEntry; entry++)
				{
					int col = options.Direction == SortDirection.TopToBottom ? index : entry;
					int row = options.Direction == SortDirection.TopToBottom ? entry : index;
					CellStorage cell = worksheet.CellStorage[col, row];

					if (cell != null)
                    {
						int origEntryPos = 0, newEntryPos = 0;
						if (sortTopToBottom)
						{
							origEntryPos = cell.Row;
							newEntryPos = reverseOrder[entry - minEntry] + range.Top;
						}
						else
						{
							origEntryPos = cell.Column;
							newEntryPos = reverseOrder[entry - minEntry] + range.Left;
						}

						newCellPos.Add(cell, new Pair<int, int>(origEntryPos, newEntryPos));
					}
				}
			}

			// A failure while applying the sort is undone through change tracking, and false is
			// returned.
			using(var trackChanges = worksheet.TrackChanges())
			{
				try
				{
					ApplySort(worksheet, newCellPos, options.Direction, true);
					
					HashSet<PlainRegion> prepRegions = null;
					HashSet<PlainRegion> appliedRegions = null;
					bool raisedEvent = worksheet.ShouldRaiseCellStyleChanged();
					if (raisedEvent)
					{
						prepRegions = new HashSet<PlainRegion>();
						appliedRegions = new HashSet<PlainRegion>();
					}

					// FromLTRB takes an exclusive right and bottom, hence the +1.
					Rectangle rect = Rectangle.FromLTRB(range.Left, range.Top, range.Right + 1, range.Bottom + 1);
					worksheet.Styles.ApplySort(rect, options.Direction, reverseOrder, minEntry, prepRegions, appliedRegions);
					worksheet.UpdateCells(null, changedCells, null);

					if (raisedEvent)
						worksheet.RaiseCellStyleChanged(prepRegions, appliedRegions);
				}
				catch
				{
					if (trackChanges != null)
						trackChanges.Undo();
					return false;
				}
			}
			
			return true;
		}

        /// <summary>
        /// Moves cells into their new positions.
        /// </summary>
        /// <param name="worksheet">Parent Worksheet that contains cells.</param>
        /// <param name="changedCells">A collection of pairs of cells in their new and old locations.</param>
        /// <param name="direction">Direction of the sort.</param>
        /// <param name="forward">True - from old to new locations. False - otherwise.</param>
		public void ApplySort(
			Worksheet worksheet,
			Dictionary<CellStorage, Pair<int, int>> changedCells,
			SortDirection direction,
			bool forward)
		{
			// Every source slot is cleared before any cell is placed, so a cell moving into a slot
			// whose occupant has not moved yet is not overwritten.
			worksheet.BeginInit();

			foreach (CellStorage cell in changedCells.Keys)
			{
				Pair<int, int> coords = changedCells[cell];
				// forward=false swaps source and target, which reverses an earlier sort.
				int source = forward ? coords.First : coords.Second;
				int target = forward ? coords.Second : coords.First;
				
				if (direction == SortDirection.TopToBottom)
				{
					cell.Row = target;
					worksheet.CellStorage[cell.Column, source] = null;
				}
				else
				{
					cell.Column = target;
					worksheet.CellStorage[source, cell.Row] = null;
				}
			}

			foreach (CellStorage cell in changedCells.Keys)
				worksheet.CellStorage[cell.Column, cell.Row] = cell;

            worksheet.CellStorage.UpdateDimensions();
			worksheet.EndInit();
			worksheet.RaiseCellsSorted(changedCells, direction);
		}
	}

    /// <summary>
    /// A comparer class used to compare cells by Worksheet level SortKeys.
    /// </summary>
    ///
	internal class DataComparer : IComparer<int>
	{
		Worksheet worksheet;
		Dictionary<int, SortKey> keys;
		SortOptions options;
		int minEntry;

		// if no locale is specified, we fall back to the sheet's one
        CultureInfo culture;

        /// <summary>
        /// Constructs a DataComparer object using the specified properties.
        /// </summary>
        /// <param name="worksheet">Parent Worksheet for the cells being compared.</param>
        /// <param name="keys">Collection of keys by which the cells will be sorted.</param>
        /// <param name="options">Provides different properties that change sorting behavior.</param>
        /// <param name="minEntry">Index of the first row/column that's included in the sorting.</param>
		public DataComparer(
			Worksheet worksheet,
			Dictionary<int, SortKey> keys,
			SortOptions options,
			int minEntry)
		{
			this.worksheet = worksheet;
			this.keys = keys;
			this.options = options;
			this.minEntry = minEntry;
            this.culture = options.Locale;
            if (culture == null)
                culture = worksheet.Locale;
		}

        public int Compare(int x, int y)
        {
            // Keys are applied in dictionary order; the first key that separates the two entries
            // decides the result.
            foreach(SortKey key in this.keys.Values)
            {
                object first = null, second = null;
                bool tob = options.Direction == SortDirection.TopToBottom;
                int xColumn = tob ? key.Index : x + minEntry;
                int xRow = tob ? x + minEntry : key.Index;
                int yColumn = tob ? key.Index : y + minEntry;
                int yRow = tob ? y + minEntry : key.Index;
                int orderModifier = key.Order == SortOrder.Ascending ? 1 : -1;

                CellStorage firstCell = worksheet.CellStorage[xColumn, xRow];
                if (firstCell != null)
                    first = firstCell.Value;

                // Empty cells are read as null.
                CellStorage secondCell = worksheet.CellStorage[yColumn, yRow];
                if (secondCell != null)
                    second = secondCell.Value;

                if (Object.Equals(first, second))
                    continue;

                // Empty values go last in both ascending and descending order, because the sign
                // does not follow orderModifier.
                if (first == null)
                    return 1;

                if (second == null)
                    return -1;

                int result;
                if (first is Numeric && second is Numeric)
                {
                    result = ((Numeric)first).Value.CompareTo(((Numeric)second).Value) * orderModifier;
                    if (result == 0)
                        continue;

                    return result;
                }

                // Text is compared as text unless the key asks for numbers. With TreatTextAsNumber
                // set, text is parsed as a number in the sort culture when possible.
                if (first is string || first is Text || second is string || second is Text)
                {
                    if (!key.TreatTextAsNumber)
                    {
                        result = this.CompareText(first, second) * orderModifier;
                        if (result == 0)
                            continue;

                        return result;
                    }
                }

                if (first is IConvertible && second is IConvertible)
                {
                    double? firstNum = null;
                    double? secondNum = null;

                    double val;
                    if (first is string || first is Text)
                    {
                        if (double.TryParse(first.ToString(), NumberStyles.Any, this.culture, out val))
                            firstNum = val;
                    }
                    else if (first is Error)
                    {
                        // Error values sort by their numeric code.
                        firstNum = (double)((Error)first).Code;
                    }
                    else
                    {
                        try
                        {
                            firstNum = ((IConvertible)first).ToDouble(this.culture);
                        }
                        catch { }
                    }

                    if (second is string || second is Text)
                    {
                        if (double.TryParse(second.ToString(), NumberStyles.Any, this.culture, out val))
                            secondNum = val;
                    }
                    else if (second is Error)
                    {
                        secondNum = (double)((Error)second).Code;
                    }
                    else
                    {
                        try
                        {
                            secondNum = ((IConvertible)second).ToDouble(this.culture);
                        }
                        catch { }
                    }

                    // When only one side is numeric, the numeric side goes first in ascending
                    // order and last in descending order.
                    if (firstNum.HasValue || secondNum.HasValue)
                    {
                        if (!firstNum.HasValue)
                            return 1 * orderModifier;

                        if (!secondNum.HasValue)
                            return -1 * orderModifier;

                        result = firstNum.Value.CompareTo(secondNum.Value) * orderModifier;
                        if (result == 0)
                            continue;

                        return result;
                    }
                }

                result = this.CompareText(first, second) * orderModifier;
                if(result == 0)
                    continue;

                return result;
            }

            // Tied entries fall back to their original position, which keeps the sort stable and
            // deterministic.
            return x.CompareTo(y);
        }
		
        int CompareText(object first, object second)
        {
            string firstText = first.ToString();
            string secondText = second.ToString();

            // Text is ordered by the culture's rules; CaseSensitive only chooses whether case is
            // ignored.
            CompareOptions compareOptions =
				(this.options.CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase);

            return this.culture.CompareInfo.Compare(firstText, secondText, compareOptions);
        }
	}
}
