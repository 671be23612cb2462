/*
 * Fills worksheet cells with repeated values, number and date series, text sequences and trend
 * fits, then copies source styles over the filled area. The public Fill walks each row or column
 * of a range: it extends the line's first data block, steps from the line's first value up to a
 * stop value, or refits the whole line with a least-squares trend. AutoFill repeats a source range
 * into a separate target range. Both wrap their work in BeginInit/EndInit and a change-tracking
 * command that is undone if anything throws. Series filling splits each source line into runs of
 * like values through GetDataProvider, and a CompositeProvider sends each target offset to the
 * provider of the run that offset cycles onto.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet
{
	using Text = IxvoTran.Spreadsheet.Expressions.Text;
    /// <summary>
    /// Holds no instance state; each fill works only on the worksheet passed in, while the name
    /// tables and root constants below are static.
    /// </summary>
    internal sealed class DataFiller
    {
        public DataFiller() { }

        /// <summary>
        /// Fills each line of range, one line per row when direction is Across and one per column
        /// otherwise; cells are indexed as Cells[column, row]. Copy extends the first data block,
        /// Date or a non-trend fill steps from the first cell until stop is reached, and a trend
        /// fill rewrites every cell of the line from a fit. An invalid range is ignored, and any
        /// exception undoes the tracked changes and is swallowed, so callers see no error.
        /// </summary>
        public void Fill(
            Worksheet worksheet,
            CellRef range,
            FillType type,
            FillDirection direction,
            FillDate date,
            double step,
            double? stop,
            bool trend)
        {
            if (!range.IsValid)
                return;

            // BeginInit comes before tracking starts, and EndInit runs after the using block
            // disposes the command, on success and on failure alike because the catch swallows
            // exceptions.
            worksheet.BeginInit();
            using (var command = worksheet.TrackChanges())
            {
                try
                {
                    if (type == FillType.Copy)
                    {
                        // i walks the lines: rows for Across, columns for any other direction.
                        int start = range.Top;
                        int end = range.Bottom;
                        if (direction != FillDirection.Across)
                        {
                            start = range.Left;
                            end = range.Right;
                        }

                        for (int i = start; i <= end; i++)
                        {
                            // rangeStart and roweEnd bound the cells inside one line, along the
                            // axis opposite to i.
                            int rangeStart = range.Left;
                            int roweEnd = range.Right;
                            if (direction != FillDirection.Across)
                            {
                                rangeStart = range.Top;
                                roweEnd = range.Bottom;
                            }

                            // Find the end of the first block of data in the range;
                            // the remaining cells are filled from that block.
                            int rangeValues = -1; // index of the last cell of the source block
                            // Leading empty cells do not end the block, so the source still starts
                            // at rangeStart; a line holding A, B, empty, empty ends its block at
                            // B, and the two empty cells become the target.
                            for (int j = rangeStart; j <= roweEnd; j++)
                            {
                                Cell cell = direction == FillDirection.Across ?
                                    worksheet.Cells[j, i] :
                                    worksheet.Cells[i, j];
                                object cellData = cell.Data;
                                if (cellData == null)
                                {
                                    if (rangeValues != -1)
                                    {
                                        rangeValues = j - 1;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A non-empty cell extends the block; if no empty cell
                                    // follows, rangeValues ends at the last non-empty cell.
                                    rangeValues = j;
                                }
                            }

                            // Lines with no data at all are left untouched.
                            if (rangeValues != -1)
                            {
                                CellRef source = direction == FillDirection.Across ?
                                    new CellRef(rangeStart, i, rangeValues, i, range.SheetRef) :
                                    new CellRef(i, rangeStart, i, rangeValues, range.SheetRef);

                                CellRef dest = direction == FillDirection.Across ?
                                    new CellRef(rangeValues + 1, i, roweEnd, i, range.SheetRef) :
                                    new CellRef(i, rangeValues + 1, i, roweEnd, range.SheetRef);

                                // copyOnly is false here, so the block is extended through the
                                // series providers rather than repeated verbatim, and no change
                                // events are raised.
                                Fill(
                                    worksheet,
                                    source,
                                    dest,
                                    direction == FillDirection.Across ? Direction.Right : Direction.Down,
                                    false,
                                    false);
                            }
                        }
                    }
                    else if (type == FillType.Date || trend == false)
                    {
                        // This branch also handles Linear and Growth when trend is false; only the
                        // first cell of each line seeds the series.
                        int start = range.Top;
                        int end = range.Bottom;
                        if (direction != FillDirection.Across)
                        {
                            start = range.Left;
                            end = range.Right;
                        }

                        for (int i = start; i <= end; i++)
                        {
                            int rangeStart = range.Left;
                            int roweEnd = range.Right;
                            if (direction != FillDirection.Across)
                            {
                                rangeStart = range.Top;
                                roweEnd = range.Bottom;
                            }

                            // Only the line's first cell is read; a line whose first cell is
                            // empty, non-numeric or Logical is skipped.
                            CellStorage sourceStorage =
                                direction == FillDirection.Across ?
                                worksheet.CellStorage[rangeStart, i] :
                                worksheet.CellStorage[i, rangeStart];
                            if (sourceStorage != null)
                            {
                                object sourceValue = sourceStorage.Value;
                                if (sourceValue != null &&
                                    sourceValue is Numeric &&
                                    !(sourceValue is Logical))
                                {
                                    // The seed is read two ways, as a DateTime for date steps and
                                    // as a double for Linear and Growth, both converted with the
                                    // worksheet's locale.
                                    var originDate = ((IConvertible)sourceValue).ToDateTime(worksheet.Locale);
                                    var originValue = ((IConvertible)sourceValue).ToDouble(worksheet.Locale);

                                    // offset counts how many steps the cell at j lies past the
                                    // seed, starting at 1 for the cell right after it.
                                    int offset = 1;
                                    DateTime newDate = originDate;
                                    double value = originValue;

                                    for (int j = rangeStart + 1; j <= roweEnd; j++)
                                    {
                                        switch (type)
                                        {
                                            case FillType.Date:
                                                switch (date)
                                                {
                                                    // Day, Month and Year recompute from the seed with
                                                    // step*offset, so no error builds up from one cell
                                                    // to the next; Month and Year truncate to whole
                                                    // units, so a step of 1.5 adds 1, 3 and 4 months
                                                    // ((int)1.5, (int)3.0, (int)4.5).
                                                    case FillDate.Day:
                                                        newDate = originDate.AddDays(step * offset);
                                                        break;
                                                    case FillDate.Weekday:
                                                        // Weekday steps build on the previous cell's date,
                                                        // then move forward one day at a time until
                                                        // DateTimeUtilities.IsWeekend no longer holds.
                                                        newDate = newDate.AddDays(step);
                                                        while (DateTimeUtilities.IsWeekend(newDate))
                                                            newDate = newDate.AddDays(1);
                                                        break;
                                                    case FillDate.Month:
                                                        newDate = originDate.AddMonths((int)(step * offset));
                                                        break;
                                                    case FillDate.Year:
                                                        newDate = originDate.AddYears((int)(step * offset));
                                                        break;
                                                }
                                                // Dates are written back as a day count from
                                                // Date.Epoch, the same scale on which the stop value
                                                // is compared.
                                                value = (newDate - Date.Epoch).TotalDays;
                                                break;
                                            case FillType.Linear:
                                                // Linear adds step to the previous value: seed 5
                                                // with step 2 gives 7, 9, 11.
                                                value += step;
                                                break;
                                            case FillType.Growth:
                                                // Growth multiplies the previous value: seed 3 with
                                                // step 2 gives 6, 12, 24.
                                                value = value * step;
                                                break;
                                        }

                                        // The line ends at the first value that reaches or passes
                                        // stop, and that value is not written; with seed 5, step 2
                                        // and stop 10, the cells get 7 and 9 and the loop stops at
                                        // 11.
                                        if (IsStepInRange(value, step, stop))
                                            break;

                                        // The new value takes the seed's exact type; a seed type
                                        // outside GetNumericInstance's list yields null, and that
                                        // null is stored as the cell's data.
                                        var fillValue = GetNumericInstance(value, sourceValue.GetType());
                                        if (direction == FillDirection.Across)
                                            worksheet.Cells[j, i].Data = fillValue;
                                        else
                                            worksheet.Cells[i, j].Data = fillValue;
                                        offset++;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Trend branch: Linear or Growth with trend set fits all numeric cells of
                        // a line and rewrites the whole line from the fit.
                        int start = range.Top;
                        int end = range.Bottom;
                        if (direction != FillDirection.Across)
                        {
                            start = range.Left;
                            end = range.Right;
                        }

                        for (int i = start; i <= end; i++)
                        {
                            int rangeStart = range.Left;
                            int roweEnd = range.Right;
                            if (direction != FillDirection.Across)
                            {
                                rangeStart = range.Top;
                                roweEnd = range.Bottom;
                            }

                            // xs holds positions relative to rangeStart and ys the values; empty,
                            // non-numeric and Logical cells are left out but keep their positions,
                            // so gaps do not shift x.
                            List<double> xs = new List<double>();
                            List<double> ys = new List<double>();
                            for (int j = rangeStart; j <= roweEnd; j++)
                            {
                                CellStorage cellStorage =
                                    direction == FillDirection.Across ? 
                                    worksheet.CellStorage[j, i] :
                                    worksheet.CellStorage[i, j];

                                if (cellStorage != null && cellStorage.Data is Numeric && !(cellStorage.Data is Logical))
                                {
                                    xs.Add(j - rangeStart);
                                    ys.Add(((Numeric)cellStorage.Data).Value);
                                }
                            }

                            // For Growth, a line that holds any zero or negative value is skipped
                            // entirely.
                            bool hasZeros = false;
                            if (type == FillType.Growth)
                            {
                                foreach (var y in ys)
                                {
                                    if (y <= 0)
                                    {
                                        hasZeros = true;
                                        break;
                                    }
                                }
                            }

                            if (xs.Count > 0 && !hasZeros)
                            {
                                // A single point gets a partner one position further and one unit
                                // higher, so the fit has two points; a lone 4 at x=0 adds the
                                // point (1, 5).
                                if (xs.Count == 1)
                                {
                                    xs.Add(xs[0] + 1);
                                    ys.Add(ys[0] + 1);
                                }

                                // The third argument asks LeastSquares for a Growth fit when the
                                // fill type is Growth.
                                var fit = new LeastSquares(xs, ys, type == FillType.Growth, true);

                                // Every cell of the line, the original values included, is
                                // overwritten with the fitted value as a Number, whatever the
                                // source type was.
                                for (int j = rangeStart; j <= roweEnd; j++)
                                {
                                    if (direction == FillDirection.Across)
                                        worksheet.Cells[j, i].Data = new Number(fit.Solve(j - rangeStart));
                                    else
                                        worksheet.Cells[i, j].Data = new Number(fit.Solve(j - rangeStart));
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // The command is checked for null before undoing everything written so far.
                    if (command != null)
                        command.Undo();
                }
            }
            worksheet.EndInit();
        }

        /// <summary>
        /// Overload with change events turned off.
        /// </summary>
        public bool AutoFill(
            Worksheet worksheet,
            CellRef sourceRange,
            CellRef targetRange,
            Direction direction,
            bool copyOnly)
        {
            return AutoFill(
                worksheet,
                sourceRange,
                targetRange,
                direction,
                copyOnly,
                false);
        }

        /// <summary>
        /// Repeats sourceRange into targetRange in the given direction, extending series unless
        /// copyOnly is set, and copies styles. Returns false with nothing changed when the ranges
        /// overlap, and false after undoing tracked changes if the fill throws; otherwise it
        /// returns true. raiseEvents lets the worksheet veto each cell change.
        /// </summary>
        public bool AutoFill(
            Worksheet worksheet,
            CellRef sourceRange,
            CellRef targetRange,
            Direction direction,
            bool copyOnly,
            bool raiseEvents)
        {
            if (targetRange.IntersectsWith(sourceRange))
                return false;

            var result = true;

            worksheet.BeginInit();

            using (var command = worksheet.TrackChanges())
            {
                try
                {
                    result = Fill(worksheet, sourceRange, targetRange, direction, copyOnly, raiseEvents);
                }
                catch
                {
                    result = false;
                    if (command != null)
                        command.Undo();
                }
            }
            worksheet.EndInit();

            return result;
        }

        /// <summary>
        /// Does the cell and style work for AutoFill and for the Copy branch above, with no change
        /// tracking of its own. For each source line, up to as many lines as the target holds, it
        /// builds one provider from the line's values. It then asks that provider for each target
        /// cell by its offset from the source start, counted as if the target sat right next to the
        /// source. Positive offsets run right or down past the source, and -1, -2 and onward run
        /// left or up from it.
        /// </summary>
        private bool Fill(
            Worksheet worksheet,
            CellRef sourceRange,
            CellRef targetRange,
            Direction direction,
            bool copyOnly,
            bool raiseEvents)
        {
            // Checked here as well because the Copy branch of the public Fill calls this method
            // directly.
            if (targetRange.IntersectsWith(sourceRange))
                return false;

            switch (direction)
            {
                // Left: source rows map to target rows, and target cells are visited from right to
                // left with negative offsets.
                case Direction.Left:
                    {
                        for (int i = sourceRange.Top; i <= sourceRange.Bottom; i++)
                        {
                            // Source rows beyond the target's height are not filled.
                            if (i - sourceRange.Top >= targetRange.Height)
                                break;

                            // A formula cell is kept as its CellStorage, so GetDataProvider gives
                            // each formula a run of its own and SetData receives the storage.
                            // Other cells contribute their Value, and cells with no storage stay
                            // null.
                            var sourceValues = new object[sourceRange.Width];
                            for (int j = sourceRange.Left; j <= sourceRange.Right; j++)
                            {
                                var cs = worksheet.CellStorage[j, i];
                                if (cs != null && Utilities.IsFormula(cs.Data))
                                    sourceValues[j - sourceRange.Left] = cs;
                                else if (cs != null)
                                    sourceValues[j - sourceRange.Left] = cs.Value;
                            }

                            // copyOnly uses Identity, which returns each source value unchanged.
                            var dataProvider = copyOnly ? (IDataProvider)Identity.Instance : GetDataProvider(sourceValues);

                            for (int j = targetRange.Right; j >= targetRange.Left; j--)
                            {
                                // index is -1 for the rightmost target cell and falls going left,
                                // and actual maps it back onto the source cyclically from its last
                                // cell. With width 3, indexes -1, -2, -3 and -4 read source
                                // positions 2, 1, 0 and 2. Adding the width back is needed because
                                // the C# remainder keeps the dividend's sign.
                                int index = j - targetRange.Right - 1;
                                int actual = (index + 1) % sourceRange.Width + sourceRange.Width - 1;
                                var newData = dataProvider.Get(sourceValues[actual], index);

                                // rowIndex is the target row paired with source row i.
                                int rowIndex = targetRange.Top + (i - sourceRange.Top);
                                var cell = worksheet.Cells[j, rowIndex];
                                var goodChange = true;

                                // With events on, the worksheet can reject a single cell's change
                                // while the other cells still proceed.
                                if (raiseEvents)
                                    goodChange = worksheet.ConfirmCellChanging(cell, newData);

                                if (goodChange)
                                {
                                    // A null from the provider, as for an empty source cell or a
                                    // run with no provider, clears the target cell; otherwise the
                                    // data goes in with index as its column offset.
                                    if (newData != null)
                                        cell.SetData(newData, j - targetRange.Right - 1, 0);
                                    else
                                        cell.Clear();
                                }
                            }
                        }
                    }
                    break;
                // Up mirrors Left on columns: target rows run from bottom to top with negative
                // offsets, and the same modular mapping picks the source rows.
                case Direction.Up:
                    {
                        for (int i = sourceRange.Left; i <= sourceRange.Right; i++)
                        {
                            if (i - sourceRange.Left >= targetRange.Width)
                                break;

                            var sourceValues = new object[sourceRange.Height];
                            for (int j = sourceRange.Top; j <= sourceRange.Bottom; j++)
                            {
                                var cs = worksheet.CellStorage[i, j];
                                if (cs != null && Utilities.IsFormula(cs.Data))
                                    sourceValues[j - sourceRange.Top] = cs;
                                else if (cs != null)
                                    sourceValues[j - sourceRange.Top] = cs.Value;
                            }

                            var dataProvider = copyOnly ? (IDataProvider)Identity.Instance : GetDataProvider(sourceValues);

                            for (int j = targetRange.Bottom; j >= targetRange.Top; j--)
                            {
                                int index = j - targetRange.Bottom - 1;
                                int actual = (index + 1) % sourceRange.Height + sourceRange.Height - 1;
                                var newData = dataProvider.Get(sourceValues[actual], index);

                                // rowIndex holds the target column paired with source column i.
                                int rowIndex = targetRange.Left + (i - sourceRange.Left);
                                var cell = worksheet.Cells[rowIndex, j];
                                var goodChange = true;

                                if (raiseEvents)
                                    goodChange = worksheet.ConfirmCellChanging(cell, newData);

                                if (goodChange)
                                {
                                    if (newData != null)
                                        cell.SetData(newData, 0, j - targetRange.Bottom - 1);
                                    else
                                        cell.Clear();
                                }
                            }
                        }
                    }
                    break;
                // Right: target columns run left to right, and index starts at the source width,
                // so the first target cell continues the series. A source 3 wide with a target 5
                // wide gives indexes 3 to 7 and source positions 0, 1, 2, 0, 1.
                case Direction.Right:
                    {
                        for (int i = sourceRange.Top; i <= sourceRange.Bottom; i++)
                        {
                            if (i - sourceRange.Top >= targetRange.Height)
                                break;

                            var sourceValues = new object[sourceRange.Width];
                            for (int j = sourceRange.Left; j <= sourceRange.Right; j++)
                            {
                                var cs = worksheet.CellStorage[j, i];
                                if (cs != null && Utilities.IsFormula(cs.Data))
                                    sourceValues[j - sourceRange.Left] = cs;
                                else if (cs != null)
                                    sourceValues[j - sourceRange.Left] = cs.Value;
                            }

                            var dataProvider = copyOnly ? (IDataProvider)Identity.Instance : GetDataProvider(sourceValues);

                            for (int j = targetRange.Left; j <= targetRange.Right; j++)
                            {
                                int index = j - targetRange.Left + sourceRange.Width;
                                var newData = dataProvider.Get(sourceValues[index % sourceRange.Width], index);

                                int rowIndex = targetRange.Top + (i - sourceRange.Top);
                                var cell = worksheet.Cells[j, rowIndex];
                                var goodChange = true;

                                if (raiseEvents)
                                    goodChange = worksheet.ConfirmCellChanging(cell, newData);

                                if (goodChange)
                                {
                                    // The offset passed with the data is the cell's 1-based
                                    // position within the target.
                                    if (newData != null)
                                        cell.SetData(newData, j - targetRange.Left + 1, 0);
                                    else
                                        cell.Clear();
                                }
                            }
                        }
                    }
                    break;
                // Down mirrors Right on columns, counting index from the source height.
                case Direction.Down:
                    {
                        for (int i = sourceRange.Left; i <= sourceRange.Right; i++)
                        {
                            if (i - sourceRange.Left >= targetRange.Width)
                                break;

                            var sourceValues = new object[sourceRange.Height];
                            for (int j = sourceRange.Top; j <= sourceRange.Bottom; j++)
                            {
                                var cs = worksheet.CellStorage[i, j];
                                if (cs != null && Utilities.IsFormula(cs.Data))
                                    sourceValues[j - sourceRange.Top] = cs;
                                else if (cs != null)
                                    sourceValues[j - sourceRange.Top] = cs.Value;
                            }

                            var dataProvider = copyOnly ? (IDataProvider)Identity.Instance : GetDataProvider(sourceValues);

                            for (int j = targetRange.Top; j <= targetRange.Bottom; j++)
                            {
                                int index = j - targetRange.Top + sourceRange.Height;
                                var newData = dataProvider.Get(sourceValues[index % sourceRange.Height], index);

                                int rowIndex = targetRange.Left + (i - sourceRange.Left);
                                var cell = worksheet.Cells[rowIndex, j];
                                var goodChange = true;

                                if (raiseEvents)
                                    goodChange = worksheet.ConfirmCellChanging(cell, newData);

                                if (goodChange)
                                {
                                    if (newData != null)
                                        cell.SetData(newData, 0, j - targetRange.Top + 1);
                                    else
                                        cell.Clear();
                                }
                            }
                        }
                    }
                    break;
            }

            // Styles are copied for the whole target whether or not each cell change was accepted;
            // the rectangles use exclusive right and bottom edges, hence the +1.
            var sourceRect = Rectangle.FromLTRB(
                sourceRange.Left, sourceRange.Top, sourceRange.Right + 1, sourceRange.Bottom + 1);
            var sourceStyles = worksheet.Styles.CopyCellStyles(sourceRect);

            HashSet<PlainRegion> oldRegions = null;
            HashSet<PlainRegion> newRegions = null;
            // Region sets are collected only when a style-changed event will be raised; otherwise
            // null is passed through.
            bool changed = worksheet.ShouldRaiseCellStyleChanged();
            if (changed)
            {
                oldRegions = new HashSet<PlainRegion>();
                newRegions = new HashSet<PlainRegion>();
            }

            var targetRect = Rectangle.FromLTRB(
                targetRange.Left, targetRange.Top, targetRange.Right + 1, targetRange.Bottom + 1);
            // Target styles are cleared before source styles are tiled over them, and the affected
            // regions are recorded when the sets exist.
            worksheet.Styles.ClearCellStyle(targetRect, oldRegions, newRegions);

            int width = sourceRange.Width;
            int height = sourceRange.Height;

            // Compute tiling offset so that the source tiles start before
            // the target, and their right or bottom edges are aligned to
            // that of the target.
            int left = targetRect.X >= sourceRect.X ?
                targetRect.Left : targetRect.Right -
                    width * (int)Math.Ceiling(targetRect.Width / (double)width);

            // When the target lies before the source, tiling starts far enough back for whole
            // tiles to end exactly at the target's far edge. Source columns 10 to 12 (width 3)
            // with target columns 3 to 9 give targetRect.Right 10 and ceil(7/3)=3, so left = 10 -
            // 9 = 1 and tiles start at 1, 4 and 7. top is worked out the same way vertically.
            int top = targetRect.Y >= sourceRect.Y ?
                targetRect.Top : targetRect.Bottom -
                    height * (int)Math.Ceiling(targetRect.Height / (double)height);

            // Each source-sized tile is pasted with targetRect passed alongside, because the first
            // tile can start before the target.
            for (int x = left; x <= targetRange.Right; x += width)
            {
                for (int y = top; y <= targetRange.Bottom; y += height)
                {
                    var cur = new Rectangle(x, y, width, height);
                    worksheet.Styles.PasteCellStyles(
                        sourceRect, cur, targetRect, sourceStyles, oldRegions, newRegions);
                }
            }

            // A single event covers both the cleared and the pasted regions.
            if (changed)
                worksheet.RaiseCellStyleChanged(oldRegions, newRegions);

            // Returned whenever no exception occurs, even if some cell changes were vetoed.
            return true;
        }

        /// <summary>
        /// Returns true once value has reached or passed stop in the direction of step, which tells
        /// the caller to stop. A null stop never stops the fill, and a step of zero or below uses
        /// the at-or-below test, so step -1 with stop 2 stops at value 2.
        /// </summary>
        private static bool IsStepInRange(double value, double step, double? stop)
        {
            if (stop == null)
                return false;

            if (step > 0)
            {
                if (value >= stop.Value)
                    return true;
            }
            else
            {
                if (value <= stop.Value)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps value in the listed Numeric type that matches instanceType exactly; any other type
        /// gives null.
        /// </summary>
        private static Numeric GetNumericInstance(double value, Type instanceType)
        {
            if (instanceType == Types.Number)
                return new Number(value);
            if (instanceType == Types.Currency)
                return new Currency(value);
            if (instanceType == Types.Percent)
                return new Percent(value);
            if (instanceType == Types.Time)
                return new Time(value);
            if (instanceType == Types.Date)
                return new Date(value);
            return null;
        }

        /// <summary>
        /// Splits one source line into runs and returns a CompositeProvider holding one slot per
        /// source position, each slot carrying its run's provider. Number, Percent and Currency
        /// share one Numeric run type, and empty cells after numeric values stay in that run. A new
        /// run starts at a type change, at each formula, at each empty cell outside a numeric run,
        /// and at text whose root differs. For example, [Q1, Q2, 5, 7, formula] gives the runs
        /// Q1..Q2, 5..7 and the formula alone.
        /// </summary>
        private static IDataProvider GetDataProvider(object[] values)
        {
            if (values == null)
                return null;

            IDataProvider[] subproviders = new IDataProvider[values.Length];

            if (values.Length == 0)
                return null;

            IDataProvider provider;
            int rangeStart = -1; // start offset of the range of values with same data type
            string root = null; // root of a series of text values
            var textIndices = new List<int>(); // indices of a series of text values
            Type rootType = null;
            for (int i = 0; i < values.Length; i++)
            {
                // Expand the range if a null value is encountered
                // and last range is not for empty cells.
                // Start new range if numeric range is different from destination.
                // Start new range if source is formula.
                object sourceValue = values[i];
                bool partitionRange = false;

                // An empty cell outside a numeric run opens a run whose type is null, and
                // GetValuesProvider gives that run no provider.
                if (sourceValue == null && rootType != Types.Numeric)
                    partitionRange = true;

                Type curType = null;
                string curRoot = null;
                int? index = null;

                if (sourceValue != null)
                {
                    curType = sourceValue.GetType();

                    // Merge floating point types
                    if (curType == Types.Number ||
                        curType == Types.Percent ||
                        curType == Types.Currency)
                    {
                        curType = Types.Numeric;
                    }
                }
                else if (rootType == Types.Numeric)
                {
                    curType = Types.Numeric;
                }

                // A run with null type is never extended, so the first value and whatever follows
                // an empty-cell run open a new run.
                if (rootType == null)
                    partitionRange = true;

                if (rootType != curType)
                    partitionRange = true;

                if (curType == typeof(CellStorage)) // formula
                    partitionRange = true;

                // Text is parsed into a root and an index, and the run continues only while the
                // root matches. Item1 and Item2 stay together, but Item9 and Item10 split because
                // the digit count is part of the root.
                if (curType == Types.Text)
                {
                    index = ExtractNumeric(((Text)sourceValue).Value, root, out curRoot);
                    if (root == null || root != curRoot)
                        partitionRange = true;
                }

                if (partitionRange)
                {
                    // Closing a run builds its provider once and shares it across all of the run's
                    // slots; textIndices is cleared for the new run before the current index is
                    // added.
                    if (rangeStart != -1)
                    {
                        provider = GetValuesProvider(rootType, values, rangeStart, i - 1, root, textIndices);
                        for (int j = rangeStart; j <= i - 1; j++)
                            subproviders[j] = provider;
                    }
                    rangeStart = i;
                    rootType = curType;
                    root = curRoot;
                    textIndices.Clear();
                }

                if (index != null)
                    textIndices.Add(index.Value);
            }

            // The last run is closed after the loop.
            provider = GetValuesProvider(rootType, values, rangeStart, values.Length - 1, root, textIndices);
            for (int j = rangeStart; j <= values.Length - 1; j++)
                subproviders[j] = provider;

            return new CompositeProvider(subproviders);
        }

        /// <summary>
        /// Builds the provider for values[from..to] according to the run type. Logical,
        /// FormattedText and formula runs copy unchanged, and any other type, empty-cell runs
        /// included, gets null.
        /// </summary>
        private static IDataProvider GetValuesProvider(
            Type dataType, 
            object[] values, 
            int from, 
            int to, 
            string root, 
            List<int> indices)
        {
            if (dataType == Types.Numeric)
            {
                int count = 0;
                for (int i = from; i <= to; i++)
                {
                    if (values[i] != null)
                        count++;
                }

                // One value - copy
                if (count == 1)
                {
                    // A lone number in a one-cell source is copied, while a lone number inside a
                    // wider source counts up by 1; the source [Total, 5] fills Total, 6, Total, 7.
                    if (values.Length == 1)
                        return Identity.Instance;
                    return new Increment(values, from, to, 1);
                }

                // Multiple values, fit line
                var li = new LineEstimate(values, from, to, count);
                // When fit.M is not an integer, GetSimpleStep looks for a constant whole step
                // between consecutive non-empty values across the entire source line, not only
                // this run, and a non-zero whole step makes an Increment instead. For [1, empty,
                // 2] that step is 1.
                if (!li.IsIntegerSequence)
                {
                    double step = GetSimpleStep(values);

                    // Non-linear sequences might be fit by the line, so we need to 
                    // check if they were not badly approximated i.e. result in integer values
                    if (NumberUtilities.IsInteger(step) && !NumberUtilities.IsZero(step))
                        return new Increment(values, from, to, step);
                }
                return li;
            }

            if (dataType == Types.Text)
            {
                // Text with no recognized root copies unchanged.
                if (root == null)
                    return Identity.Instance;

                // A step of zero, or uneven gaps between the extracted indices, also copies
                // unchanged.
                int step = GetSequenceStep(indices);

                if (step != 0)
                    return new StringIncrement(indices, root, from, to, step);
                return Identity.Instance;
            }

            if (dataType == Types.Date)
            {
                TimeSpan increment;
                int dmonths, dyears;
                var dateValues = new object[to - from + 1];
                // Only this run's slice is checked for a common date step.
                Array.Copy(values, from, dateValues, 0, dateValues.Length);

                // Dates with no common step copy unchanged.
                if (GetDateStep(dateValues, out increment, out dmonths, out dyears))
                    return new DateIncrement(values, from, to, increment, dmonths, dyears);
                return Identity.Instance;
            }

            if (dataType == Types.Time)
            {
                TimeSpan increment;
                var timeValues = new object[to - from + 1];
                Array.Copy(values, from, timeValues, 0, timeValues.Length);

                if (GetTimeStep(timeValues, out increment))
                    return new TimeIncrement(values, from, to, increment);
                return Identity.Instance;
            }

            // Formulas are handed back as their storage, unchanged.
            if (dataType == typeof(CellStorage))
                return Identity.Instance;

            if (dataType == Types.Logical || dataType == typeof(FormattedText))
                return Identity.Instance;

            return null;
        }

        /// <summary>
        /// Returns the common difference of consecutive indices, 1 when fewer than two exist, and 0
        /// when the differences vary. [1, 3, 5] gives 2, [1, 2, 4] gives 0, and [2, 2] gives 0,
        /// which makes repeated texts copy.
        /// </summary>
        private static int GetSequenceStep(IList<int> indices)
        {
            if (indices == null || indices.Count < 2)
                return 1;

            int step = indices[1] - indices[0];

            for (int i = 2; i < indices.Count; i++)
            {
                if (indices[i] - indices[i - 1] != step)
                    return 0;
            }
            return step;
        }

        /// <summary>
        /// Returns the first difference between consecutive non-empty values when every later
        /// difference matches it within NumberUtilities.Epsilon. It returns 0 when the differences
        /// disagree or a non-empty value is not Numeric, and 1 with fewer than two values; [2, 4,
        /// empty, 6] gives 2.
        /// </summary>
        private static double GetSimpleStep(IEnumerable<object> values)
        {
            double? prev = null;
            double? step = null;
            foreach (object val in values)
            {
                if (val == null)
                    continue;

                if (!(val is Numeric))
                    return 0;

                double d = ((Numeric)val).Value;
                if (prev != null)
                {
                    double diff = (d - prev.Value);
                    if (step == null)
                    {
                        step = diff;
                    }
                    else if (Math.Abs(step.Value - diff) > NumberUtilities.Epsilon)
                        return 0;
                }

                prev = d;
            }

            if (step == null)
                return 1;
            return step.Value;
        }

        /// <summary>
        /// Finds one step shared by every consecutive pair of dates; with fewer than three dates it
        /// always succeeds, a single date stepping by one day. Any non-Date value makes it assume
        /// one day.
        /// </summary>
        private static bool GetDateStep(
            object[] values, out TimeSpan d, out int dmonths, out int dyears)
        {
            bool hasNonDates = false;
            foreach (object val in values)
            {
                if (!(val is Date))
                {
                    hasNonDates = true;
                    break;
                }
            }

            if (hasNonDates)
            {
                // Assume a date increment
                d = TimeSpan.FromDays(1);
                dmonths = 0;
                dyears = 0;
                return true;
            }

            if (values.Length < 3)
            {
                if (values.Length == 2)
                {
                    GetDateStep(
                        ((Date)values[0]).ToDateTime(),
                        ((Date)values[1]).ToDateTime(),
                        out d, out dmonths, out dyears);
                }
                else
                {
                    // One value - copy
                    d = TimeSpan.FromDays(1);
                    dmonths = 0;
                    dyears = 0;
                }
                return true;
            }

            var first = ((Date)values[0]).ToDateTime();
            var second = ((Date)values[1]).ToDateTime();
            GetDateStep(first, second, out d, out dmonths, out dyears);
            for (int i = 2; i < values.Length; i++)
            {
                var third = ((Date)values[i]).ToDateTime();
                TimeSpan next;
                int tmpDm, tmpDy;
                GetDateStep(second, third, out next, out tmpDm, out tmpDy);
                // Each pair must match in all three parts; otherwise the outputs are zeroed and
                // false makes the run copy.
                if (d != next || dmonths != tmpDm || dyears != tmpDy)
                {
                    d = TimeSpan.Zero;
                    dmonths = 0;
                    dyears = 0;
                    return false;
                }
                second = third;
            }

            return true;
        }

        /// <summary>
        /// Works the same way for times: one time steps by an hour, two step by their difference,
        /// and more need equal differences or return false with a zero step.
        /// </summary>
        private static bool GetTimeStep(object[] values, out TimeSpan d)
        {
            if (values.Length < 3)
            {
                if (values.Length == 2)
                {
                    d = ((Time)values[1]).ToTimeSpan() - ((Time)values[0]).ToTimeSpan();
                }
                else
                {
                    // One value - copy
                    d = TimeSpan.FromHours(1);
                }
                return true;
            }

            var first = ((Time)values[0]).ToTimeSpan();
            var second = ((Time)values[1]).ToTimeSpan();
            var step = second - first;
            for (int i = 2; i < values.Length; i++)
            {
                var third = ((Time)values[i]).ToTimeSpan();
                var next = third - second;
                if (step != next)
                {
                    d = TimeSpan.Zero;
                    return false;
                }
                second = third;
            }

            d = step;
            return true;
        }

        /// <summary>
        /// Sorts the gap between two dates into one unit. Same day and same month give a whole-year
        /// count, the same day in another month gives a whole-month count across years, and any
        /// other day gives the exact TimeSpan. The 15th of a month to the 15th two months later
        /// gives dmonths 2, and the 31st to the 28th of the next month gives 28 days. Identical
        /// dates give all zeros, which DateIncrement turns into a repeat of the origin.
        /// </summary>
        private static void GetDateStep(DateTime first, DateTime second, out TimeSpan d, out int dmonths, out int dyears)
        {
            d = TimeSpan.Zero;
            dmonths = 0;
            dyears = 0;
            if (first.Day == second.Day)
            {
                if (first.Month == second.Month)
                {
                    dyears = second.Year - first.Year;
                    return;
                }
                else
                {
                    // Each side is counted as year*12 plus month-1, so the 15th of November to the
                    // 15th of the next February gives 3.
                    dmonths = (second.Month - 1) + second.Year * 12 - ((first.Month - 1) + first.Year * 12);
                }
                return;
            }

            d = second - first;
        }

        /// <summary>
        /// Localized day and month names, indexed from Sunday and from January; ExtractNumeric
        /// returns positions in these arrays, and StringIncrement reads names back from them.
        /// </summary>
        private static string[] shortWeekDays = { LocalizedStrings.Sun, LocalizedStrings.Mon, LocalizedStrings.Tue, LocalizedStrings.Wed, LocalizedStrings.Thu, LocalizedStrings.Fri, LocalizedStrings.Sat };
        private static string[] longWeekDays = { LocalizedStrings.Sunday, LocalizedStrings.Monday, LocalizedStrings.Tuesday, LocalizedStrings.Wednesday, LocalizedStrings.Thursday, LocalizedStrings.Friday, LocalizedStrings.Saturday };
        private static string[] shortMonths = { LocalizedStrings.JAN, LocalizedStrings.FEB, LocalizedStrings.MAR, LocalizedStrings.APR, LocalizedStrings.MAY, LocalizedStrings.JUN, LocalizedStrings.JUL, LocalizedStrings.AUG, LocalizedStrings.SEP, LocalizedStrings.OCT, LocalizedStrings.NOV, LocalizedStrings.DEC };
        private static string[] longMonths = { LocalizedStrings.January, LocalizedStrings.February, LocalizedStrings.March, LocalizedStrings.April, LocalizedStrings.May, LocalizedStrings.June, LocalizedStrings.July, LocalizedStrings.August, LocalizedStrings.September, LocalizedStrings.October, LocalizedStrings.November, LocalizedStrings.December };

        /// <summary>
        /// Marker roots for a day or month name series, which tell StringIncrement which table to
        /// read; they are compared by value and never passed to String.Format.
        /// </summary>
        private const string ShortDayRoot = "{d}:\u200B";
        private const string LongDayRoot = "{D}:\u200B";
        private const string ShortMonthRoot = "{m}:\u200B";
        private const string LongMonthRoot = "{M}:\u200B";

        /// <summary>
        /// Splits text into a root and an integer index, trying trailing digits first, then leading
        /// digits, then a day or month name matched without regard to case. The count of trailing
        /// digits is built into the root as zeros, so Item007 and Item7 get different roots. Empty
        /// text, or text that matches nothing, returns null with a null root.
        /// </summary>
        private static System.Nullable<int> ExtractNumeric(string s, string previousRoot, out string root)
        {
            if (String.IsNullOrEmpty(s))
            {
                root = null;
                return null;
            }

            if (char.IsDigit(s[s.Length - 1]))
            {
                int digits = 1;
                int numPos = s.Length - 2;
                // numPos stops on the last non-digit before the trailing digits, or at -1 when the
                // whole text is digits.
                for (; numPos >= 0 && char.IsDigit(s[numPos]); numPos--)
                    digits++;

                root = 
                    s.Substring(0, numPos + 1) + 
                    HardcodedStrings.VariablePlaceholder + 
                    new String('0', digits) + 
                    HardcodedStrings.VariablePlaceholderEnd;
                return Int32.Parse(
                    s.Substring(numPos + 1), 
                    NumberFormatInfo.InvariantInfo);
            }
            if (char.IsDigit(s[0]))
            {
                int numEnd = 1;
                for (; numEnd < s.Length && char.IsDigit(s[numEnd]); numEnd++) { }

                // With leading digits, the root is the placeholder followed by the rest of the
                // text, with no zero width and no closing part.
                root = HardcodedStrings.VariablePlaceholder + s.Substring(numEnd);
                return int.Parse(s.Substring(0, numEnd), NumberFormatInfo.InvariantInfo);
            }
            else
            {
                int index;
                if ((index = Utilities.FindIgnoreCase(shortWeekDays, s)) != -1)
                {
                    root = ShortDayRoot;
                    return index;
                }
                else if ((index = Utilities.FindIgnoreCase(longWeekDays, s)) != -1)
                {
                    root = LongDayRoot;
                    return index;
                }
                else if (String.Compare(s, LocalizedStrings.May, true) == 0)
                {
                    // May is checked before the month tables so that the previous root decides
                    // whether the run continues as short or long month names; it yields 4, the
                    // fifth position in both tables.
                    root = previousRoot == LongMonthRoot ? LongMonthRoot : ShortMonthRoot;
                    return 4;
                }
                else if ((index = Utilities.FindIgnoreCase(shortMonths, s)) != -1)
                {
                    root = ShortMonthRoot;
                    return index;
                }
                else if ((index = Utilities.FindIgnoreCase(longMonths, s)) != -1)
                {
                    root = LongMonthRoot;
                    return index;
                }
            }
            root = null;
            return null;
        }

        /// <summary>
        /// Produces a target cell's value from the source value at the cyclic source position and a
        /// signed offset; From and To give the source positions a provider covers, which
        /// CompositeProvider uses to rebase offsets.
        /// </summary>
        internal interface IDataProvider
        {
            object Get(object sourceValue, int offset);
            int From { get; }
            int To { get; }
        }

        /// <summary>
        /// Holds one slot per source position, and the slots of one run share a provider.
        /// </summary>
        internal class CompositeProvider : IDataProvider
        {
            private IList<IDataProvider> subproviders;

            public CompositeProvider(IList<IDataProvider> subproviders)
            {
                this.subproviders = subproviders;
            }

            public object Get(object sourceValue, int offset)
            {
                // Retrieve the subprovider
                int index = 0;
                // A positive offset picks slot offset % count; a negative one counts back from the
                // last slot, so -1 picks the last.
                if (offset >= 0)
                {
                    index = offset % subproviders.Count;
                }
                else
                {
                    index = (offset + 1) % subproviders.Count + subproviders.Count - 1;
                }

                var provider = subproviders[index];
                if (provider == null)
                    return null;

                // Offsets are rebased into the run as the position within the run plus one run
                // length per completed cycle. With slots [A, 1, 2] and a numeric run over 1..2,
                // offset 4 picks slot 1 with subindex 1 - 1 + 1*2 = 2, and offset 5 gives 3,
                // carrying on the run's own numbering of 0 and 1.
                int spread = provider.To - provider.From + 1;
                int multiplier, subindex;
                if (offset >= 0)
                {
                    multiplier = offset / subproviders.Count;
                    subindex = (offset % subproviders.Count) - provider.From + multiplier * spread;
                    return provider.Get(sourceValue, subindex);
                }

                // Negative offsets are rebased from the run's end so they count back from its
                // first value. With the same slots, offset -1 gives -1, offset -2 gives -2, and
                // offset -3 reaches the text slot.
                int i = (offset + 1) / subproviders.Count;
                int ii = (((offset + 1) % subproviders.Count) + subproviders.Count - 1) - provider.To + i * spread - 1;
                return provider.Get(sourceValue, ii);
            }

            public int From
            {
                get { return 0; }
            }

            public int To
            {
                get { return subproviders.Count - 1; }
            }
        }

        /// <summary>
        /// Returns the source value whatever the offset; one shared instance is created on first
        /// use.
        /// </summary>
        internal class Identity : IDataProvider
        {
            private static Identity singletonInstance;

            private Identity() { }

            public object Get(object sourceValue, int offset)
            {
                return sourceValue;
            }

            public static Identity Instance
            {
                get
                {
                    if (singletonInstance == null)
                        singletonInstance = new Identity();
                    return singletonInstance;
                }
            }

            public int From
            {
                get { return 0; }
            }

            public int To
            {
                get { return 0; }
            }
        }

        /// <summary>
        /// Counts up from the first non-empty value of a run by a fixed step per non-empty cell,
        /// leaves empty positions empty and keeps Number, Percent or Currency.
        /// </summary>
        internal class Increment : IDataProvider
        {
            private double initial;
            /// <summary>
            /// range ends as the number of non-empty values in the run.
            /// </summary>
            private int from, to, range;
            /// <summary>
            /// offsets maps each absolute source position to the rank of the last non-empty value
            /// at or before it, so [1, empty, 2] gives 0, 0, 1.
            /// </summary>
            private int[] offsets;
            private double increment;

            public Increment(object[] values, int from, int to, double increment)
            {
                this.offsets = new int[values.Length];

                for (int i = from; i <= to; i++)
                {
                    var val = values[i];
                    if (val != null)
                    {
                        range++;
                        if (range == 1) // first val
                        {
                            initial = (((Numeric)val).Value);
                        }
                    }
                    offsets[i] = range - 1;
                }

                this.from = from;
                this.to = to;
                this.increment = increment;
            }

            public object Get(object sourceValue, int offset)
            {
                if (sourceValue == null)
                    return null;

                // jumps is the run length, and a full cycle advances by range steps, one per
                // non-empty value.
                int jumps = to - from + 1;

                int subindex = 0, mult = 0;
                if (offset >= 0)
                {
                    // For [1, empty, 2] with step 1, offset 3 gives subindex 0 and mult 1, so 1 +
                    // 1*1*2 + 0 = 3; offset 5 gives 1 + 2 + 1 = 4.
                    subindex = offsets[from + offset % jumps];
                    mult = offset / jumps;
                }
                else
                {
                    // For negative offsets, subindex is measured from the end of offsets, so
                    // offset -1 gives subindex -1 and the value initial - increment.
                    subindex = -1 * ((offsets[offsets.Length - 1]) - offsets[offsets.Length - Math.Abs((offset + 1) % jumps) - 1] + 1);
                    mult = (offset + 1) / jumps;
                }

                double value = initial + increment * mult * range + increment * subindex;
                var valueType = sourceValue.GetType();
                if (valueType == Types.Number) 
                    return new Number(value);
                if (valueType == Types.Percent) 
                    return new Percent(value);
                if (valueType == Types.Currency) 
                    return new Currency(value);
                // Any other source type gives null, which clears the target cell.
                return null;
            }

            public int From
            {
                get { return from; }
            }

            public int To
            {
                get { return to; }
            }
        }

        /// <summary>
        /// Continues a text series from the run's first index, adding increment per offset. Day and
        /// month roots read names from the tables, and other roots are formatted with the index.
        /// </summary>
        internal class StringIncrement : IDataProvider
        {
            private int initial;
            private string root;
            private int from, to;
            private int increment;

            public StringIncrement(List<int> values, string root, int from, int to, int increment)
            {
                this.initial = values[0];
                this.root = root;
                this.from = from;
                this.to = to;
                this.increment = increment;
            }

            public object Get(object sourceValue, int offset)
            {
                if (sourceValue == null)
                    return null;

                int value = initial + offset * increment;

                string[] sequence = null;
                if (root == ShortDayRoot)
                    sequence = shortWeekDays;
                if (root == LongDayRoot)
                    sequence = longWeekDays;
                if (root == ShortMonthRoot)
                    sequence = shortMonths;
                if (root == LongMonthRoot)
                    sequence = longMonths;

                if (sequence != null)
                {
                    // Negative indexes wrap around, so -1 over the seven day names becomes 6, the
                    // last name; the name then takes the letter case that StringUtilities finds in
                    // the source text.
                    if (value < 0)
                        value = (value % sequence.Length) + sequence.Length;
                    return new Text(
                        StringUtilities.ToCase(
                            sequence[value % sequence.Length],
                            StringUtilities.FindCase(((Text)sourceValue).Value)));
                }

                // Formatted series use the absolute index, so counting below zero climbs back up:
                // initial 1 with increment 1 at offset -3 gives 2.
                value = Math.Abs(value);
                return new Text(String.Format(root, value));
            }

            public int From
            {
                get { return from; }
            }

            public int To
            {
                get { return to; }
            }
        }

        /// <summary>
        /// Fits a run's non-empty values against their positions from the run start and reads the
        /// fit at the requested offset, keeping the source's Number, Percent or Currency type.
        /// </summary>
        internal class LineEstimate : IDataProvider
        {
            private LeastSquares fit;
            private int start, end;

            public LineEstimate(object[] values, int from, int to, int count)
            {
                // count must equal the run's non-empty values, as counted in GetValuesProvider, or
                // the arrays would not match the loop.
                var xs = new double[count];
                var ys = new double[count];
                int j = 0;
                for (int i = from; i <= to; i++)
                {
                    if (values[i] != null)
                    {
                        xs[j] = i - from;
                        ys[j] = ((Numeric)values[i]).Value;
                        j++;
                    }
                }
                fit = new LeastSquares(xs, ys);
                start = from;
                end = to;
            }

            public object Get(object sourceValue, int offset)
            {
                if (sourceValue == null)
                    return null;

                double value = fit.Solve(offset);
                var valueType = sourceValue.GetType();
                if (valueType == Types.Number) 
                    return new Number(value);
                if (valueType == Types.Percent) 
                    return new Percent(value);
                if (valueType == Types.Currency) 
                    return new Currency(value);
                return null;
            }

            public int From
            {
                get { return start; }
            }

            public int To
            {
                get { return end; }
            }

            /// <summary>
            /// Reports whether fit.M is an integer, which GetValuesProvider uses to choose between
            /// this fit and an Increment.
            /// </summary>
            public bool IsIntegerSequence
            {
                get { return NumberUtilities.IsInteger(fit.M); }
            }
        }

        /// <summary>
        /// Steps from the run's first date in one of three units, checked in order: the TimeSpan if
        /// it is non-zero, else months, else years. offset multiplies the unit, so offset -1 steps
        /// back once; sourceValue is ignored.
        /// </summary>
        internal class DateIncrement : IDataProvider
        {
            private int start, end;
            private DateTime origin;
            private TimeSpan d;
            private int dmonths;
            private int dyears;


            public DateIncrement(object[] values, int from, int to, TimeSpan d, int dmonths, int dyears)
            {
                this.origin = ((Date)values[from]).ToDateTime();
                this.start = from;
                this.end = to;
                this.d = d;
                this.dmonths = dmonths;
                this.dyears = dyears;
            }

            public object Get(object sourceValue, int offset)
            {
                DateTime date;
                if (d != TimeSpan.Zero)
                {
                    date = origin.AddTicks(d.Ticks * offset);
                }
                else if (dmonths != 0)
                {
                    // AddMonths clamps to the last day of a shorter month, and each result is
                    // computed from the origin so the clamping does not carry over: the 31st plus
                    // one month can land on the 30th, and plus two months returns to the 31st
                    // where that day exists.
                    date = origin.AddMonths(dmonths * offset);
                }
                else
                {
                    date = origin.AddYears(dyears * offset);
                }

                return new Date(date);
            }

            public int From
            {
                get { return start; }
            }

            public int To
            {
                get { return end; }
            }
        }

        /// <summary>
        /// Steps from the run's first time by increment per offset, ignoring sourceValue.
        /// </summary>
        internal class TimeIncrement : IDataProvider
        {
            private int start, end;
            private TimeSpan origin;
            private TimeSpan increment;

            public TimeIncrement(object[] values, int from, int to, TimeSpan increment)
            {
                // The origin is taken from the value at the from index.
                this.origin = ((Time)values[from]).ToTimeSpan();
                this.start = from;
                this.end = to;
                this.increment = increment;
            }

            public object Get(object sourceValue, int offset)
            {
                // offset multiplies the step, so an origin of 09:00 with a 30-minute step gives
                // 10:30 at offset 3.
                return new Time(origin.Add(new TimeSpan(offset * increment.Ticks)));
            }

            public int From
            {
                get { return start; }
            }

            public int To
            {
                get { return end; }
            }
        }
    }
}
