/*
 * Fills worksheet cells from a source range, either along each line of the range itself (DoFill)
 * or from a source block into a destination range (Fill). FillCore reads each source row or column
 * into an object array. GetProvider splits that array into runs of compatible items and gives each
 * run a FillProvider for numbers, patterned text, dates, times or plain copies, combined in a
 * CompositeProvider that turns a destination step into a step local to one run. After writing
 * values, FillCore repeats the source's style regions across the destination in source-sized
 * tiles, and a failure undoes the tracked changes.
 */
using IxvoTran.Spreadsheet.Wpf;
using Expressions = IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace A
{
    internal sealed class CellRangeFiller
    {
        /// <summary>
        /// Day names in long and short form. ParseText returns the index of a matching entry as the
        /// text's shift, and FormattedTextProvider maps a shifted index back into the same array
        /// with value % 7, so a week wraps around.
        /// </summary>
        static string[] ShortDayNames = new string[] { ERZ.U(20432), ERZ.U(20439), ERZ.U(20446), ERZ.U(20453), ERZ.U(20460), ERZ.U(20467), ERZ.U(20474) };
        static string[] DayNames = new string[] { ERZ.U(20481), ERZ.U(20494), ERZ.U(20507), ERZ.U(20522), ERZ.U(20541), ERZ.U(20558), ERZ.U(20571) };
        /// <summary>
        /// Twelve month names in short and long form, used the same way as the day arrays. Both
        /// arrays hold ERZ.U(20616) at index 4. ParseText searches ShortMonthNames first, so that
        /// text resolves to ShortMonthFormat unless an earlier check in ParseText matches it.
        /// </summary>
        static string[] ShortMonthNames = new string[] { ERZ.U(20588), ERZ.U(20595), ERZ.U(20602), ERZ.U(20609), ERZ.U(20616), ERZ.U(20623), ERZ.U(20630), ERZ.U(20637), ERZ.U(20644), ERZ.U(20651), ERZ.U(20658), ERZ.U(20665) };
        static string[] MonthNames = new string[] { ERZ.U(20672), ERZ.U(20687), ERZ.U(20704), ERZ.U(20715), ERZ.U(20616), ERZ.U(20726), ERZ.U(20735), ERZ.U(20744), ERZ.U(20757), ERZ.U(20776), ERZ.U(20791), ERZ.U(20808) };
        /// <summary>
        /// These four formats act as keys. ParseText returns one of them when text matched a name
        /// array, and FormattedTextProvider compares its format with each to choose the array. A
        /// format equal to none of them is treated as a String.Format pattern.
        /// </summary>
        static string ShortDayFormat = ERZ.U(20825);
        static string DayFormat = ERZ.U(20842);
        static string ShortMonthFormat = ERZ.U(20857);
        static string MonthFormat = ERZ.U(20878);


        /// <summary>
        /// Works line by line over the source range itself. For AutoFill, each line's first block
        /// of filled cells is extended to the end of the line through FillCore. For Date fills, or
        /// any non-trend fill, the line's first cell seeds a series written into the following
        /// cells: step counts days, months or years for dates, is added for Linear and is
        /// multiplied for Growth, and the series can end early at stopValue. For a trend fill, the
        /// line's numeric cells define a fit that rewrites every cell of the line.
        /// </summary>
        public void DoFill(Worksheet worksheet, CellRef source, FillType fillType, FillDirection fillDir, 
            FillDate fillDateType, double step, double? stopValue, bool trend)
        {
            // Returning here, before BeginInit, keeps every BeginInit paired with the EndInit at
            // the end of the method.
            if (!source.IsValid)
                return;

            worksheet.BeginInit();

            // The command from worksheet.QT() records the edits made in this block so the catch
            // can undo them. The exception is not rethrown, and EndInit still runs afterwards.
            using (TrackChangesCommand command = worksheet.QT())
            {
                try
                {
                    if (fillType == FillType.AutoFill)
                    {
                        // For Across, the outer loop walks rows from Top to Bottom and the inner
                        // loop walks columns; for any other direction the roles swap. Cells are
                        // indexed [column, row] throughout.
                        int start = source.Top;
                        int end = source.Bottom;

                        if (fillDir != FillDirection.Across)
                        {
                            start = source.Left;
                            end = source.Right;
                        }

                        for (int outer = start; outer <= end; outer++)
                        {
                            int from = source.Left;
                            int to = source.Right;

                            if (fillDir != FillDirection.Across)
                            {
                                from = source.Top;
                                to = source.Bottom;
                            }

                            // n ends as the last filled cell of the first block of data: leading
                            // blanks are skipped, and the first blank after data stops the scan.
                            // Example: a line of five cells holding blank, 4, 6, blank, 9 leaves n
                            // at the third cell. The source then covers the first three cells, and
                            // cells four and five are refilled, overwriting the 9.
                            int n = -1;
                            for (int inner = from; inner <= to; inner++)
                            {
                                object value = fillDir == FillDirection.Across
                                    ? worksheet.Cells[inner, outer].Data
                                    : worksheet.Cells[outer, inner].Data;

                                if (value == null)
                                {
                                    if (n != -1)
                                    {
                                        n = inner - 1;
                                        break;
                                    }
                                    continue;
                                }

                                n = inner;
                            }

                            // A line with no data leaves n at -1 and is skipped.
                            if (n != -1)
                            {
                                CellRef src = fillDir == FillDirection.Across
                                    ? new CellRef(from, outer, n, outer, source.SheetRef)
                                    : new CellRef(outer, from, outer, n, source.SheetRef);

                                CellRef dest = fillDir == FillDirection.Across
                                    ? new CellRef(n + 1, outer, to, outer, source.SheetRef)
                                    : new CellRef(outer, n + 1, outer, to, source.SheetRef);

                                // YLA.I and YLA.V are the FillCore cases that walk the destination
                                // forward along columns or rows. The boolean result is not used
                                // here; a throw inside FillCore still reaches the catch below.
                                bool result = FillCore(worksheet, src, dest, fillDir == FillDirection.Across ? YLA.I : YLA.V, false, false);
                            }
                        }
                    }
                    else
                    {
                        // A Date fill always runs through this seeded series, even when trend is
                        // set; only non-Date fill types reach the trend branch.
                        if (fillType == FillType.Date || !trend)
                        {
                            int start = source.Top;
                            int end = source.Bottom;

                            if (fillDir != FillDirection.Across)
                            {
                                start = source.Left;
                                end = source.Right;
                            }

                            for (int outer = start; outer <= end; outer++)
                            {
                                int from = source.Left;
                                int to = source.Right;

                                if (fillDir != FillDirection.Across)
                                {
                                    from = source.Top;
                                    to = source.Bottom;
                                }

                                // The series seed is the first cell of the line, taken from
                                // CellStorage, which can yield null. Lines without a stored first
                                // cell are left unchanged.
                                WPA cell = fillDir == FillDirection.Across
                                    ? worksheet.CellStorage[from, outer]
                                    : worksheet.CellStorage[outer, from];

                                if (cell != null)
                                {
                                    object seedValue = cell.Value;

                                    // Only a Numeric seed that is not Logical starts a series;
                                    // text, empty or Logical seeds leave the line unchanged.
                                    if (seedValue != null && seedValue is Expressions.Numeric && !(seedValue is Expressions.Logical))
                                    {
                                        // The seed is read both ways with the worksheet's locale:
                                        // as a DateTime for Date fills and as a double for Linear
                                        // and Growth.
                                        DateTime seedDate = ((IConvertible)seedValue).ToDateTime(worksheet.Locale);
                                        double seedDouble = ((IConvertible)seedValue).ToDouble(worksheet.Locale);

                                        // iteration counts how many cells past the seed are being
                                        // written, starting at 1 for the cell at x = from + 1.
                                        // Day, Month and Year fills multiply step by it.
                                        int iteration = 1;
                                        DateTime loopDate = seedDate;
                                        double loopDouble = seedDouble;
                                        int x = from + 1;
                                        while (x <= to)
                                        {
                                            switch (fillType)
                                            {
                                                case FillType.Date:
                                                    switch (fillDateType)
                                                    {
                                                        // Day dates are computed from the seed each time
                                                        // with AddDays(step * iteration). With step 0.5 the
                                                        // cells get seed + 0.5, + 1.0 and + 1.5 days.
                                                        case FillDate.Day:
                                                            loopDate = seedDate.AddDays(step * iteration);
                                                            break;
                                                        // Weekday accumulates from the previously written
                                                        // date: step days are added, then the date moves
                                                        // forward one day at a time while JLA.V(loopDate)
                                                        // holds. Any such skip carries into every later
                                                        // cell.
                                                        case FillDate.Weekday:
                                                            loopDate = loopDate.AddDays(step);
                                                            while (JLA.V(loopDate))
                                                                loopDate = loopDate.AddDays(1);
                                                            break;
                                                        // Month and Year offsets are computed from the seed
                                                        // and truncated to int: step 1.5 gives 1 month for
                                                        // the first cell and 3 for the second. Working from
                                                        // the seed keeps AddMonths clamping from carrying
                                                        // forward. From a seed on day 31, +1 month clamps to
                                                        // the end of a shorter month, while +2 from the seed
                                                        // returns to day 31 when that month has 31 days.
                                                        case FillDate.Month:
                                                            loopDate = seedDate.AddMonths((int)(step * iteration));
                                                            break;
                                                        case FillDate.Year:
                                                            loopDate = seedDate.AddYears((int)(step * iteration));
                                                            break;
                                                    }
                                                    // The date becomes a day count measured from
                                                    // Expressions.Date.K, so the stop test and
                                                    // CreateNumeric below see dates and plain numbers
                                                    // alike as doubles.
                                                    loopDouble = (loopDate - Expressions.Date.K).TotalDays;
                                                    break;
                                                case FillType.Linear:
                                                    // Linear and Growth build on the previous value:
                                                    // seed 2 with step 3 gives 5, 8, 11 for Linear and
                                                    // 6, 18, 54 for Growth.
                                                    loopDouble += step;
                                                    break;
                                                case FillType.Growth:
                                                    loopDouble *= step;
                                                    break;
                                            }

                                            // The stop test runs before the write, so the first
                                            // value that reaches stopValue ends the line and is
                                            // itself not written.
                                            if (ExceedsStop(loopDouble, step, stopValue))
                                                break;

                                            // CreateNumeric keeps the seed's type, so a Currency
                                            // seed yields Currency cells and a Date seed yields
                                            // Date cells.
                                            Expressions.Numeric numeric = CreateNumeric(loopDouble, seedValue.GetType());
                                            Cell loopCell = fillDir == FillDirection.Across
                                                ? worksheet.Cells[x, outer]
                                                : worksheet.Cells[outer, x];

                                            loopCell.Data = numeric;

                                            x++;
                                            iteration++;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            int start = source.Top;
                            int end = source.Bottom;

                            if (fillDir != FillDirection.Across)
                            {
                                start = source.Left;
                                end = source.Right;
                            }

                            for (int outer = start; outer <= end; outer++)
                            {
                                int from = source.Left;
                                int to = source.Right;

                                if (fillDir != FillDirection.Across)
                                {
                                    from = source.Top;
                                    to = source.Bottom;
                                }

                                // x holds each value's offset from the line start and y holds its
                                // number. Missing, non-Numeric and Logical cells are skipped, so
                                // gaps keep their x positions rather than closing up. Example: 3,
                                // blank, 7 gives the points (0, 3) and (2, 7).
                                List<double> xValues = new List<double>();
                                List<double> yValues = new List<double>();
                                for (int inner = from; inner <= to; inner++)
                                {
                                    WPA cell = fillDir == FillDirection.Across 
                                        ? worksheet.CellStorage[inner, outer]
                                        : worksheet.CellStorage[outer, inner];

                                    if (cell == null)
                                        continue;
                                    if (cell.Data is Expressions.Numeric == false || cell.Data is Expressions.Logical == true)
                                        continue;

                                    xValues.Add(inner - from);
                                    yValues.Add(((Expressions.Numeric)cell.Data).Value);
                                }

                                bool containsZero = false;
                                // A Growth fit needs every y above zero. containsZero is set by
                                // any zero or negative value, and then the line is left unchanged.
                                if (fillType == FillType.Growth)
                                {
                                    foreach (double yValue in yValues)
                                    {
                                        if (yValue <= 0.0)
                                        {
                                            containsZero = true;
                                            break;
                                        }
                                    }
                                }

                                if (xValues.Count > 0 && !containsZero)
                                {
                                    if (xValues.Count == 1)
                                    {
                                        // With a single point, a second one is added one step
                                        // further and one unit higher so that two points exist: a
                                        // lone 5 at offset 0 gives (0, 5) and (1, 6).
                                        xValues.Add(xValues[0] + 1);
                                        yValues.Add(yValues[0] + 1);
                                    }

                                    // The AXZ is built from these points with the Growth flag and
                                    // true. Every cell from..to, including the original data
                                    // cells, is then rewritten as an Expressions.Number from
                                    // trendLine.I at its offset, so types such as Currency are
                                    // replaced by Number.
                                    AXZ trendLine = new AXZ(xValues, yValues, fillType == FillType.Growth, true);
                                    for (int x = from; x <= to; x++)
                                    {
                                        Cell loopCell = fillDir == FillDirection.Across 
                                            ? worksheet.Cells[x, outer] 
                                            : worksheet.Cells[outer, x];

                                        loopCell.Data = new Expressions.Number(trendLine.I(x - from));
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Undoing the command rolls back every cell already written by this call;
                    // EndInit below still runs because the exception is swallowed here.
                    if (command != null) command.Undo();
                }
            }

            worksheet.EndInit();
        }


        /// <summary>
        /// Same as the six-argument Fill with patchMerged false, so worksheet.IC is never
        /// consulted.
        /// </summary>
        public bool Fill(Worksheet worksheet, CellRef source, CellRef destination, 
                                  YLA fillDir, bool forceOverwrite)
        {
            return Fill(worksheet, source, destination, fillDir, forceOverwrite, false);
        }


        /// <summary>
        /// Returns false without touching the sheet when destination.BA(source) holds, and false
        /// after undoing every change when FillCore throws; otherwise it returns FillCore's result.
        /// </summary>
        public bool Fill(Worksheet worksheet, CellRef source, CellRef destination, 
                                  YLA fillDir, bool forceOverwrite, bool patchMerged)
        {
            if (destination.BA(source))
                return false;

            bool result = true;
            worksheet.BeginInit();

            using (TrackChangesCommand command = worksheet.QT())
            {
                try
                {
                    result = FillCore(worksheet, source, destination, 
                        fillDir, forceOverwrite, patchMerged);
                }
                catch
                {
                    result = false;
                    if (command != null)
                    {
                        command.Undo();
                    }
                }
            }

            worksheet.EndInit();

            return result;
        }


        /// <summary>
        /// Fills destination from source in one of four directions. YLA.U and YLA.I pair each
        /// source row with a destination row and fill its columns right to left or left to right;
        /// YLA.J and YLA.V pair columns and fill rows bottom up or top down. Each source line
        /// becomes a sequence whose provider yields each destination value from the source item at
        /// the cycling position and a step counted from the source. Returns false only for the
        /// destination.BA(source) guard.
        /// </summary>
        bool FillCore(Worksheet worksheet, CellRef source, CellRef destination, 
            YLA fillDir, bool forceOverwrite, bool patchMerged)
        {
            // Repeated here because DoFill calls FillCore directly and so bypasses the check in
            // Fill.
            if (destination.BA(source))
                return false;

            switch (fillDir)
            {
                case YLA.U:
                    {
                        for (int i = source.Top; i <= source.Bottom; i++)
                        {
                            // Source rows past the destination's height are dropped. Each
                            // remaining row writes to the destination row at the same offset from
                            // its top.
                            if (i - source.Top >= destination.Height) break;

                            // The sequence has one slot per source column. A cell for which
                            // UUZ.W(cell.Data) holds is stored as the WPA cell itself, any other
                            // stored cell as its Value, and a cell absent from CellStorage stays
                            // null. The other three cases build their sequences the same way.
                            object[] sequence = new object[source.Width];
                            for (int j = source.Left; j <= source.Right; j++)
                            {
                                WPA cell = worksheet.CellStorage[j, i];
                                if (cell != null && UUZ.W(cell.Data))
                                    sequence[j - source.Left] = cell;
                                else if (cell != null)
                                    sequence[j - source.Left] = cell.Value;
                            }

                            // forceOverwrite bypasses pattern detection: ForwardProvider hands
                            // back each source item unchanged, giving a plain repeating copy.
                            FillProvider provider = forceOverwrite ? ForwardProvider.Instance : GetProvider(sequence);

                            for (int j = destination.Right; j >= destination.Left; j--)
                            {
                                // Walking right to left, n is -1 for the rightmost destination
                                // cell, -2 for the next, and so on. Since C# % keeps the
                                // dividend's sign, index cycles backwards from the source's last
                                // item: with width 3, n = -1, -2, -3, -4 give index 2, 1, 0, 2.
                                int n = (j - destination.Right - 1);
                                int index = (n + 1) % source.Width + source.Width - 1;
                                object fillValue = provider.GetItem(sequence[index], n);

                                int offset = destination.Top + (i - source.Top);
                                Cell cell = worksheet.Cells[j, offset];
                                bool fill = true;
                                // With patchMerged, worksheet.IC decides per cell whether it is
                                // written; a false result leaves the cell as it was.
                                if (patchMerged)
                                    fill = worksheet.IC(cell, fillValue);

                                if (fill)
                                {
                                    // A null value, from a blank source slot or a run with no
                                    // provider, clears the destination cell rather than leaving
                                    // its old content.
                                    if (fillValue != null)
                                        cell.SetData(fillValue, j - destination.Right - 1, 0);
                                    else
                                        cell.Clear();
                                }
                            }
                        }

                        break;
                    }
                // Mirror of YLA.U on columns: each source column fills the destination column at
                // the same offset, walking up from destination.Bottom with negative steps.
                case YLA.J:
                    {
                        for (int i = source.Left; i <= source.Right; i++)
                        {
                            if (i - source.Left >= destination.Width) break;

                            object[] sequence = new object[source.Height];
                            for (int j = source.Top; j <= source.Bottom; j++)
                            {
                                WPA cell = worksheet.CellStorage[i, j];
                                if (cell != null && UUZ.W(cell.Data))
                                    sequence[j - source.Top] = cell;
                                else if (cell != null)
                                    sequence[j - source.Top] = cell.Value;
                            }

                            FillProvider provider = forceOverwrite ? ForwardProvider.Instance : GetProvider(sequence);

                            for (int j = destination.Bottom; j >= destination.Top; j--)
                            {
                                int n = (j - destination.Bottom - 1);
                                int index = (n + 1) % source.Height + source.Height - 1;
                                object fillValue = provider.GetItem(sequence[index], n);

                                int offset = destination.Left + (i - source.Left);
                                Cell cell = worksheet.Cells[offset, j];
                                bool fill = true;
                                if (patchMerged)
                                    fill = worksheet.IC(cell, fillValue);

                                if (fill)
                                {
                                    if (fillValue != null)
                                        cell.SetData(fillValue, 0, j - destination.Bottom - 1);
                                    else
                                        cell.Clear();
                                }
                            }
                        }

                        break;
                    }
                // Forward counterpart of YLA.U: destination columns are walked left to right.
                case YLA.I:
                    {
                        for (int i = source.Top; i <= source.Bottom; i++)
                        {
                            if (i - source.Top >= destination.Height) break;

                            object[] sequence = new object[source.Width];
                            for (int j = source.Left; j <= source.Right; j++)
                            {
                                WPA cell = worksheet.CellStorage[j, i];
                                if (cell != null && UUZ.W(cell.Data))
                                    sequence[j - source.Left] = cell;
                                else if (cell != null)
                                    sequence[j - source.Left] = cell.Value;
                            }

                            FillProvider provider = forceOverwrite ? ForwardProvider.Instance : GetProvider(sequence);

                            for (int j = destination.Left; j <= destination.Right; j++)
                            {
                                // Steps continue after the source, which occupies steps 0 to width
                                // - 1, so the first destination cell gets step width and takes
                                // source slot 0. With width 2, destination cells get steps 2, 3, 4
                                // and slots 0, 1, 0.
                                int n = (j - destination.Left) + source.Width;
                                object fillValue = provider.GetItem(sequence[n % source.Width], n);

                                int offset = destination.Top + (i - source.Top);
                                Cell cell = worksheet.Cells[j, offset];
                                bool fill = true;
                                if (patchMerged)
                                    fill = worksheet.IC(cell, fillValue);

                                if (fill)
                                {
                                    // SetData receives the distance as a positive column count
                                    // starting at 1, where YLA.U passes a negative count.
                                    if (fillValue != null)
                                        cell.SetData(fillValue, j - destination.Left + 1, 0);
                                    else
                                        cell.Clear();
                                }
                            }
                        }

                        break;
                    }
                // Forward counterpart of YLA.J: destination rows are walked top to bottom with
                // steps starting at the source height.
                case YLA.V:
                    {
                        for (int i = source.Left; i <= source.Right; i++)
                        {
                            if (i - source.Left >= destination.Width) break;

                            object[] sequence = new object[source.Height];
                            for (int j = source.Top; j <= source.Bottom; j++)
                            {
                                WPA cell = worksheet.CellStorage[i, j];
                                if (cell != null && UUZ.W(cell.Data))
                                    sequence[j - source.Top] = cell;
                                else if (cell != null)
                                    sequence[j - source.Top] = cell.Value;
                            }

                            FillProvider provider = forceOverwrite ? ForwardProvider.Instance : GetProvider(sequence);

                            for (int j = destination.Top; j <= destination.Bottom; j++)
                            {
                                int n = (j - destination.Top) + source.Height;
                                object fillValue = provider.GetItem(sequence[n % source.Height], n);

                                int offset = destination.Left + (i - source.Left);
                                Cell cell = worksheet.Cells[offset, j];
                                bool fill = true;
                                if (patchMerged)
                                    fill = worksheet.IC(cell, fillValue);

                                if (fill)
                                {
                                    if (fillValue != null)
                                        cell.SetData(fillValue, 0, j - destination.Top + 1);
                                    else
                                        cell.Clear();
                                }
                            }
                        }

                        break;
                    }
            }

            // update styles
            LGZ format = LGZ.W(source.Left, source.Top,
                source.Right + 1, source.Bottom + 1);
            // The style regions touching the source rectangle are collected once and reused for
            // every tile below.
            List<BandRegion> formats = worksheet.Styles.TA(format);

            HashSet<BandRegion> oldFormats = null;
            HashSet<BandRegion> newFormats = null;
            // The old and new region sets exist only while worksheet.YL() is true. Otherwise null
            // is passed to JZ and WA, and worksheet.HL is called only in the tracked case.
            bool trackChanges = worksheet.YL();
            if (trackChanges)
            {
                oldFormats = new HashSet<BandRegion>();
                newFormats = new HashSet<BandRegion>();
            }

            LGZ fillRect = LGZ.W(destination.Left, destination.Top,
                destination.Right + 1, destination.Bottom + 1);
            // worksheet.Styles.JZ works on the whole destination rectangle before any tile is
            // applied.
            worksheet.Styles.JZ(fillRect, oldFormats, newFormats);

            int fillWidth = source.Width;
            int fillHeight = source.Height;

            // A destination at or after the source starts tiling at its own left edge; one before
            // it is tiled back from its right edge in whole source widths. Example: source width 3
            // and a 5-wide destination before it give Math.Ceiling(5 / 3.0) = 2, so tiling starts
            // 6 columns back from fillRect.Right, one column before the destination's left edge.
            int startLeftPos = fillRect.X >= format.X ?
                fillRect.Left :
                fillRect.Right - fillWidth * (int)Math.Ceiling((double)fillRect.Width / (double)fillWidth);
            int startTopPos = fillRect.Y >= format.Y ?
                fillRect.Top :
                fillRect.Bottom - fillHeight * (int)Math.Ceiling((double)fillRect.Height / (double)fillHeight);

            // Each tile is a source-sized rectangle. WA receives it together with the source
            // rectangle, the destination rectangle and the collected regions.
            for (int i = startLeftPos; i <= destination.Right; i += fillWidth)
            {
                for (int j = startTopPos; j <= destination.Bottom; j += fillHeight)
                {
                    LGZ rect = new LGZ(i, j, fillWidth, fillHeight);

                    worksheet.Styles.WA(format, rect, fillRect, formats, oldFormats, newFormats);
                }
            }

            if (trackChanges)
                worksheet.HL(oldFormats, newFormats);

            return true;
        }


        /// <summary>
        /// Never stops without a stopValue. A positive step stops at values at or above stopValue;
        /// a zero or negative step stops at values at or below it. Example: Linear from 1 with step
        /// 2 and stop 9 writes 3, 5, 7 and stops at 9.
        /// </summary>
        static bool ExceedsStop(double loopDouble, double step, double? stopValue)
        {
            if (stopValue == null)
                return false;

            if (step > 0.0)
            {
                if (loopDouble >= stopValue.Value)
                    return true;
            }
            else
            {
                if (loopDouble <= stopValue.Value)
                    return true;
            }

            return false;
        }


        /// <summary>
        /// Maps the new double onto a fresh value of the seed's exact type; any type not among
        /// these five gives null.
        /// </summary>
        static Expressions.Numeric CreateNumeric(double newDouble, Type valueType)
        {
            if (valueType == typeof(Expressions.Number))
                return new Expressions.Number(newDouble);

            if (valueType == typeof(Expressions.Currency))
                return new Expressions.Currency(newDouble);

            if (valueType == typeof(Expressions.Percent))
                return new Expressions.Percent(newDouble);

            if (valueType == typeof(Expressions.Time))
                return new Expressions.Time(newDouble);

            if (valueType == typeof(Expressions.Date))
                return new IxvoTran.Spreadsheet.Wpf.Expressions.Date(newDouble);

            return null;
        }


        /// <summary>
        /// Splits the sequence into consecutive runs of compatible items and returns a
        /// CompositeProvider holding, for each slot, the provider of the run it belongs to. A new
        /// run starts at the first item, at a change of type, at every WPA cell, at a null outside
        /// a numeric run, and at text whose parsed format differs from the run's or is missing.
        /// Returns null for a null or empty sequence.
        /// </summary>
        static FillProvider GetProvider(object[] sequence)
        {
            if (sequence == null)
                return null;

            FillProvider[] providers = new FillProvider[sequence.Length];

            if (sequence.Length == 0)
                return null;

            FillProvider current;
            int firstIndex = -1;
            string sequenceFormat = null;
            List<int> shifts = new List<int>();

            Type firstType = null;
            for (int index = 0; index < sequence.Length; index++)
            {
                object item = sequence[index];
                bool needsRefresh = false;
                if (item == null)
                {
                    // A null extends a numeric (YXZ.U) run; after anything else it starts a run of
                    // its own whose type stays null.
                    if (firstType != YXZ.U)
                        needsRefresh = true;
                }

                Type currentType = null;
                string currentFormat = null;
                int? shift = null;
                if (item != null)
                {
                    currentType = item.GetType();
                    // Number, Percent and Currency collapse into YXZ.U, so mixed numeric formats
                    // share one run and one progression.
                    if (currentType == typeof(Expressions.Number) ||
                        currentType == typeof(Expressions.Percent) ||
                        currentType == typeof(Expressions.Currency))
                        currentType = YXZ.U;
                }
                else if (firstType == YXZ.U)
                    currentType = YXZ.U;

                if (firstType == null)
                    needsRefresh = true;

                if (firstType != currentType)
                    needsRefresh = true;

                // Every WPA item starts its own run.
                if (currentType == typeof(WPA))
                    needsRefresh = true;

                if (currentType == YXZ.QA)
                {
                    // Text items of type YXZ.QA are parsed into a number or name index plus a
                    // format. Text that parses to a different format, or to none, starts a new
                    // run, so 'a1' and 'a2' share a run while a following 'b1' does not.
                    shift = ParseText(((Expressions.Text)item).Value, sequenceFormat, out currentFormat);
                    if (sequenceFormat == null || sequenceFormat != currentFormat)
                        needsRefresh = true;
                }

                if (needsRefresh)
                {
                    // Closes the previous run: its provider is built from firstType, the run's
                    // bounds, its format and its collected shifts, then assigned to each of its
                    // slots.
                    if (firstIndex != -1)
                    {
                        current = GetProvider(firstType, sequence, firstIndex, index - 1, sequenceFormat, shifts);

                        for (int i = firstIndex; i <= (index - 1); i++)
                            providers[i] = current;
                    }

                    firstIndex = index;
                    firstType = currentType;
                    sequenceFormat = currentFormat;

                    // shifts is cleared before the current item's shift is added below, so it
                    // holds exactly the parsed values of the run being built.
                    shifts.Clear();
                }

                if (shift != null)
                    shifts.Add(shift.Value);
            }

            // The last run is never closed inside the loop, so it is finished here.
            current = GetProvider(firstType, sequence, firstIndex, sequence.Length - 1, sequenceFormat, shifts);
            for (int index = firstIndex; index <= sequence.Length - 1; index++)
                providers[index] = current;

            return new CompositeProvider(providers);
        }


        /// <summary>
        /// Chooses the provider for the run from..to of the given type. Number runs get a fitted or
        /// constant-step progression, patterned text gets a FormattedTextProvider, and Date and
        /// Time runs get a provider built from their regular shift. WPA, YXZ.W and FormattedText
        /// items get a plain copy.
        /// </summary>
        static FillProvider GetProvider(Type type, object[] sequence,
            int from, int to, string format, List<int> shifts)
        {
            if (type == YXZ.U)
            {
                int notEmpty = 0;
                for (int index = from; index <= to; index++)
                {
                    if (sequence[index] != null)
                        notEmpty++;
                }

                // A run with one value is copied when it is the whole sequence; inside a longer
                // sequence it rises by 1 each time the source repeats. Example: a source of 5 then
                // blank, filled rightwards, continues 6, blank, 7, blank.
                if (notEmpty == 1)
                {
                    if (sequence.Length == 1)
                        return ForwardProvider.Instance;
                    return new ConstantProvider(sequence, from, to, 1);
                }

                IntegerSequenceProvider provider = 
                    new IntegerSequenceProvider(sequence, from, to, notEmpty);

                // When TGZ.P fails on the fit's M value, a steady difference between the
                // sequence's numeric values is tried. A step that passes TGZ.P and fails TGZ.K
                // yields a ConstantProvider; otherwise the fitted provider is kept.
                if (!provider.IsIntegerSequence)
                {
                    double step = GetDoubleShift(sequence);
                    if (TGZ.P(step))
                    {
                        if (!TGZ.K(step))
                            return new ConstantProvider(sequence, from, to, step);
                    }
                }
                return provider;
            }

            // Text with no recognised number or name is copied. Otherwise the run advances by the
            // common difference of its parsed values, and a zero difference, from repeated or
            // uneven values, falls back to copying.
            if (type == YXZ.QA)
                if (format == null)
                    return ForwardProvider.Instance;
                else
                {
                    // calc factor for 2+ shift
                    int shiftFactor = GetShiftFactor(shifts);

                    if (shiftFactor != 0)
                        return new FormattedTextProvider(shifts, format, from, to, shiftFactor);

                    return ForwardProvider.Instance;
                }

            if (type == typeof(Expressions.Date))
            {
                TimeSpan diff;
                int mDiff, yDiff;

                // A Date run holds only Date items, because a null or any other type starts a new
                // run, so GetDateShift sees only Dates. Slicing makes index 0 the run's first
                // date, which DateProvider uses as its start.
                object[] run = Slice(sequence, from, to);

                if (GetDateShift(run, out diff, out mDiff, out yDiff))
                    return new DateProvider(run, from, to, diff, mDiff, yDiff);

                return ForwardProvider.Instance;
            }

            if (type == typeof(Expressions.Time))
            {
                TimeSpan diff;

                // Time runs are sliced for the same reason; an irregular shift falls back to
                // copying.
                object[] run = Slice(sequence, from, to);

                if (GetTimeShift(run, out diff))
                    return new TimeProvider(run, from, to, diff);

                return ForwardProvider.Instance;
            }

            if (type == typeof(WPA))
                return ForwardProvider.Instance;

            if (type == YXZ.W || type == typeof(FormattedText))
                return ForwardProvider.Instance;

            // A type matching none of these checks gives null. CompositeProvider then yields null
            // for those slots, and FillCore clears the matching cells.
            return null;
        }

        // Copies the cells from..to, so a run's shift is read from its own values.
        static object[] Slice(object[] sequence, int from, int to)
        {
            object[] run = new object[to - from + 1];
            Array.Copy(sequence, from, run, 0, run.Length);
            return run;
        }


        /// <summary>
        /// Returns the common difference of the parsed values, 1 when there are fewer than two, and
        /// 0 when the differences vary. Example: 1, 3, 5 gives 2; 1, 3, 4 gives 0.
        /// </summary>
        static int GetShiftFactor(IList<int> numbers)
        {
            if (numbers == null || numbers.Count < 2)
                return 1;

            int shift = numbers[1] - numbers[0];
            for (int i = 2; i < numbers.Count; i++)
            {
                if (numbers[i] - numbers[i - 1] != shift)
                    return 0;
            }
            return shift;
        }


        /// <summary>
        /// Returns the constant difference between successive non-null numeric values, skipping
        /// nulls so that a gap does not count as a step. Returns 1.0 when fewer than two values
        /// exist, and 0.0 for any non-numeric item or for differences further apart than TGZ.O.
        /// Example: 2, blank, 5, 8 gives 3.
        /// </summary>
        static double GetDoubleShift(IEnumerable items)
        {
            double? value = null;
            double? step = null;
            foreach (object item in items)
            {
                if (item == null)
                    continue;

                Expressions.Numeric numeric = item as Expressions.Numeric;
                if (numeric == null)
                    return 0.0;

                double newValue = numeric.Value;
                if (value != null)
                {
                    double newStep = newValue - value.Value;
                    if (step == null)
                        step = newStep;
                    else if (Math.Abs(step.Value - newStep) > TGZ.O)
                        return 0.0;
                }

                value = newValue;
            }

            if (step == null)
                return 1.0;
            return step.Value;
        }


        static bool GetDateShift(object[] items, out TimeSpan shift, out int mShift, out int yShift)
        {
            // With fewer than three dates no consistency check is possible: two dates give their
            // pair shift, and one or none gives one day. True is returned in both cases.
            if (items.Length < 3)
            {
                if (items.Length == 2)
                {
                    GetDateShift(((Expressions.Date)items[0]).YX(), ((Expressions.Date)items[1]).YX(),
                        out shift, out mShift, out yShift);
                }
                else
                {
                    shift = TimeSpan.FromDays(1.0);
                    mShift = 0;
                    yShift = 0;
                }

                return true;
            }

            DateTime first = ((Expressions.Date)items[0]).YX();
            DateTime second = ((Expressions.Date)items[1]).YX();

            GetDateShift(first, second, out shift, out mShift, out yShift);
            // Each later pair must reproduce the first pair's shift exactly, in days, months and
            // years. A mismatch zeroes the outputs and returns false, and the caller then copies
            // instead.
            for (int i = 2; i < items.Length; i++)
            {
                DateTime work = ((Expressions.Date)items[i]).YX();
                TimeSpan tShift;
                int tMShift, tYShift;

                GetDateShift(second, work, out tShift, out tMShift, out tYShift);

                if (shift != tShift || mShift != tMShift || yShift != tYShift)
                {
                    shift = TimeSpan.Zero;
                    mShift = 0;
                    yShift = 0;

                    return false;
                }

                second = work;
            }

            return true;
        }


        static bool GetTimeShift(object[] items, out TimeSpan shift)
        {
            // Same shape as GetDateShift: two times give their difference, fewer give one hour,
            // and longer runs need equal consecutive differences.
            if (items.Length < 3)
            {
                if (items.Length == 2)
                    shift = ((Expressions.Time)items[1]).VX() - ((Expressions.Time)items[0]).VX();
                else
                    shift = TimeSpan.FromHours(1.0);

                return true;
            }

            TimeSpan firstValue = ((Expressions.Time)items[0]).VX();
            TimeSpan secondValue = ((Expressions.Time)items[1]).VX();

            TimeSpan firstShift = secondValue - firstValue;
            for (int i = 2; i < items.Length; i++)
            {
                TimeSpan work = ((Expressions.Time)items[i]).VX();
                TimeSpan shiftWork = work - secondValue;

                if (firstShift != shiftWork)
                {
                    shift = TimeSpan.Zero;

                    return false;
                }

                secondValue = work;
            }

            shift = firstShift;
            return true;
        }


        /// <summary>
        /// Classifies the step between two dates: the same day and month gives a year shift, the
        /// same day of another month a whole-month shift, and anything else an exact TimeSpan.
        /// Months are counted as Year * 12 + Month - 1, so the 15th of one month to the 15th two
        /// months later gives mShift 2 even across a year end. Identical dates give all zeros.
        /// </summary>
        static void GetDateShift(DateTime first, DateTime second, 
            out TimeSpan shift, out int mShift, out int yShift)
        {
            shift = TimeSpan.Zero;
            mShift = 0;
            yShift = 0;

            if (first.Day == second.Day)
            {
                if (first.Month == second.Month)
                {
                    yShift = second.Year - first.Year;
                    return;
                }

                mShift = (second.Month - 1) + (second.Year * 12) - ((first.Month - 1) + (first.Year * 12));
                return;
            }

            shift = second - first;
        }


        /// <summary>
        /// Splits text into a number or name index plus a format that can recreate the text with
        /// another value. Trailing digits are tried first, then leading digits, then day names, one
        /// fixed text, then month names. Text matching none of these, or empty text, gives null and
        /// a null format.
        /// </summary>
        static int? ParseText(string text, string format, out string patchedFormat)
        {
            if (String.IsNullOrEmpty(text))
            {
                patchedFormat = null;
                return null;
            }

            // any digits in suffix
            if (Char.IsDigit(text[text.Length - 1]))
            {
                // len counts the trailing digits and pos ends just before them. For 'Item12', len
                // is 2 and pos is 3, so the prefix is 'Item' and the number is 12.
                int len = 1;
                int pos = text.Length - 2;
                while ((pos >= 0) && (Char.IsDigit(text[pos])))
                {
                    len++;
                    pos--;
                }

                // The format joins the prefix with len zero characters placed between two ERZ.U
                // pieces. FormattedTextProvider later passes it to String.Format with the shifted
                // number.
                patchedFormat = text.Substring(0, pos + 1) + ERZ.U(20422) + 
                    new string('0', len) + ERZ.U(20429);

                string ending = text.Substring(pos + 1);
                // A digit run too long for Int32 makes Int32.Parse throw, which the catch in Fill
                // or DoFill turns into an undo of the fill.
                return Int32.Parse(ending, CultureInfo.InvariantCulture);
            }

            // any digits in prefix?
            if (Char.IsDigit(text[0]))
            {
                // Leading digits are used only when the text does not end in a digit; the format
                // is ERZ.U(2945) followed by the rest of the text.
                int len = 1;
                while ((len < text.Length) && (Char.IsDigit(text[len])))
                    len++;

                patchedFormat = ERZ.U(2945) + text.Substring(len);

                string beggining = text.Substring(0, len);
                return Int32.Parse(beggining, CultureInfo.InvariantCulture);
            }

            int index;

            // Any result other than -1 from UUZ.HA becomes the shift and selects the matching
            // format.
            if ((index = UUZ.HA(ShortDayNames, text)) != -1)
            {
                patchedFormat = ShortDayFormat;
                return index;
            }

            if ((index = UUZ.HA(DayNames, text)) != -1)
            {
                patchedFormat = DayFormat;
                return index;
            }

            // One fixed text, compared case-insensitively, returns index 4 and keeps the format of
            // the run being built, falling back to ShortMonthFormat. It therefore continues a
            // short or a long month run without starting a new one.
            if (String.Compare(text, ERZ.U(1103), true) == 0)
            {
                patchedFormat = format;
                if (patchedFormat == null)
                    patchedFormat = ShortMonthFormat;
                return 4;
            }

            if ((index = UUZ.HA(ShortMonthNames, text)) != -1)
            {
                patchedFormat = ShortMonthFormat;
                return index;
            }

            if ((index = UUZ.HA(MonthNames, text)) != -1)
            {
                patchedFormat = MonthFormat;
                return index;
            }

            patchedFormat = null;
            return null;
        }


        /// <summary>
        /// Combines one provider per sequence slot. GetItem picks the slot for a global step with
        /// the same cycling rule as FillCore, then converts the step into one local to that slot's
        /// run, so each run progresses on its own while the source repeats.
        /// </summary>
        internal class CompositeProvider : FillProvider
        {
            IList<FillProvider> providers;

            public CompositeProvider(IList<FillProvider> providers)
            {
                this.providers = providers;
            }

            public object GetItem(object seed, int step)
            {
                int index = 0;
                if (step >= 0)
                    index = step % providers.Count;
                else
                    index = (step + 1) % providers.Count + providers.Count - 1;

                FillProvider provider = providers[index];

                if (provider == null)
                    return null;

                // Local steps count within the run, and each full repetition of the source adds
                // the run's width. Example: with numbers in slots 0 and 1 and text in slot 2, step
                // 3 is slot 0 with times 1, giving local 0 - 0 + 2 = 2, and step 4 gives local 3.
                // Going left, step -2 is slot 1 with local 1 - 1 + 0 - 1 = -1, step -3 gives -2
                // and step -5 gives -3, continuing before the run's first item.
                int providerWidth = (provider.To - provider.From + 1);
                if (step >= 0)
                {
                    int times = step / providers.Count;
                    int mod = step % providers.Count;
                    int offset = mod - provider.From + (times * providerWidth);

                    return provider.GetItem(seed, offset);
                }
                else
                {
                    // For negative steps, step + 1 is used so that -1 maps to the last slot. C#
                    // division and % truncate toward zero, which keeps times at 0 for the first
                    // pass leftwards.
                    int times = (step + 1) / providers.Count;
                    int mod = (step + 1) % providers.Count + providers.Count - 1;
                    int offset = mod - provider.To + (times * providerWidth) - 1;

                    return provider.GetItem(seed, offset);
                }
            }


            public int From
            {
                get
                {
                    return 0;
                }
            }


            public int To
            {
                get
                {
                    return (providers.Count - 1);
                }
            }
        }

        /// <summary>
        /// Returns its seed, so every step yields the source item at the slot unchanged. One shared
        /// instance is created on first use. From and To are fixed at 0, so the local step
        /// CompositeProvider computes is ignored.
        /// </summary>
        internal class ForwardProvider : FillProvider
        {
            static ForwardProvider instance = null;

            ForwardProvider()
            {
            }


            public object GetItem(object seed, int step)
            {
                return seed;
            }


            public static ForwardProvider Instance
            {
                get
                {
                    if (instance == null)
                        instance = new ForwardProvider();

                    return instance;
                }
            }


            public int From
            {
                get
                {
                    return 0;
                }
            }


            public int To
            {
                get
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Numeric progression with a fixed step per non-empty item. firstValue is the run's first
        /// number, and offsets gives each slot the ordinal of the last non-empty item at or before
        /// it, so a blank slot shares its predecessor's ordinal.
        /// </summary>
        internal class ConstantProvider : FillProvider
        {
            readonly double firstValue;
            readonly int from;
            readonly int to;
            int count;
            int[] offsets;
            readonly double step;

            public ConstantProvider(object[] sequence, int from, int to, double step)
            {
                // offsets spans the whole sequence, but only the slots from..to are set.
                offsets = new int[sequence.Length];
                for (int index = from; index <= to; index++)
                {
                    object item = sequence[index];
                    if (item != null)
                    {
                        count++;

                        if (count == 1)
                            firstValue = ((Expressions.Numeric)item).Value;
                    }

                    offsets[index] = count - 1;
                }

                this.from = from;
                this.to = to;

                this.step = step;
            }


            /// <summary>
            /// The value is firstValue + step * (full repetitions * count + ordinal). Example: the
            /// run 5, blank with step 1 has count 1 and offsets 0, 0; local step 2 gives times 1
            /// and ordinal 0, so 6, and local step 4 gives 7. A null seed returns null, keeping
            /// blank slots blank. The result takes the seed's type among Number, Percent and
            /// Currency.
            /// </summary>
            public object GetItem(object seed, int step)
            {
                if (seed == null)
                    return null;

                int nonEmptyWidth = to - from + 1;

                int offset;
                int times;
                if (step >= 0)
                {
                    offset = offsets[from + step % nonEmptyWidth];
                    times = step / nonEmptyWidth;
                }
                else
                {
                    // Leftward steps measure the ordinal back from the last slot of offsets. For
                    // the same run, local step -2 gives offset -1 and times 0, so 4, and step -4
                    // gives offset -1 and times -1, so 3.
                    offset = -(offsets[offsets.Length - 1] -
                        offsets[offsets.Length - (Math.Abs((step + 1) % nonEmptyWidth)) - 1] + 1);
                    times = (step + 1) / nonEmptyWidth;
                }

                double item = firstValue + (this.step * times * count) + (this.step * offset);

                Type type = seed.GetType();

                if (type == typeof(Expressions.Number))
                    return new Expressions.Number(item);
                else if (type == typeof(Expressions.Percent))
                    return new Expressions.Percent(item);
                else if (type == typeof(Expressions.Currency))
                    return new Expressions.Currency(item);

                return null;
            }


            public int From
            {
                get
                {
                    return from;
                }
            }


            public int To
            {
                get
                {
                    return to;
                }
            }
        }

        /// <summary>
        /// Rebuilds patterned text: start is the run's first parsed value, and step is the common
        /// difference from GetShiftFactor.
        /// </summary>
        internal class FormattedTextProvider : FillProvider
        {
            int start;
            string format;
            int from;
            int to;
            int step;

            public FormattedTextProvider(List<int> shifts, string format,
                int from, int to, int step)
            {
                start = shifts[0];
                this.format = format;
                this.from = from;
                this.to = to;
                this.step = step;
            }


            public object GetItem(object seed, int step)
            {
                if (seed == null)
                    return null;

                // The value advances from the first item by the run-local step times the
                // difference. For 'a1' and 'a2' filled rightwards, local step 2 gives 1 + 2 * 1 =
                // 3.
                int value = (start + (step * this.step));
                string[] names = null;

                if (format == ShortDayFormat) names = ShortDayNames;
                if (format == DayFormat) names = DayNames;
                if (format == ShortMonthFormat) names = ShortMonthNames;
                if (format == MonthFormat) names = MonthNames;

                if (names != null)
                {
                    // Name formats wrap around their array: with seven day names, -2 becomes -2 %
                    // 7 + 7 = 5. The chosen name is passed, together with MOZ.O of the seed text,
                    // through MOZ.U before being returned.
                    if (value < 0)
                        value = value % names.Length + names.Length;

                    string text = names[value % names.Length];
                    text = MOZ.U(text, MOZ.O(((Expressions.Text)seed).Value));

                    return new Expressions.Text(text);
                }

                // Numeric formats drop the sign, so counting down from a first value of 1 with
                // difference 1 gives 0, 1, 2 for steps -1, -2, -3.
                value = Math.Abs(value);
                return new Expressions.Text(String.Format(format, value));
            }


            public int From
            {
                get
                {
                    return from;
                }
            }


            public int To
            {
                get
                {
                    return to;
                }
            }
        }

        /// <summary>
        /// Numeric run whose values are fitted by an AXZ built from each non-empty item's offset in
        /// the run and its value. GetItem evaluates regression.I at the run-local step and returns
        /// it in the seed's type among Number, Percent and Currency, or null for a null seed or
        /// another type. size must equal the run's non-null count, which GetProvider passes.
        /// </summary>
        internal class IntegerSequenceProvider : FillProvider
        {
            AXZ regression;
            int from;
            int to;


            public IntegerSequenceProvider(object[] sequence, int from, int to, int size)
            {
                double[] x = new double[size];
                double[] y = new double[size];

                int index = 0;
                for (int i = from; i <= to; i++)
                {
                    if (sequence[i] != null)
                    {
                        x[index] = i - from;
                        y[index] = ((Expressions.Numeric)sequence[i]).Value;
                        index++;
                    }
                }

                regression = new AXZ((IList<double>)x, (IList<double>)y);
                this.from = from;
                this.to = to;
            }


            public object GetItem(object seed, int step)
            {
                if (seed == null)
                    return null;

                double item = regression.I(step);
                Type type = seed.GetType();

                if (type == typeof(Expressions.Number))
                    return new Expressions.Number(item);
                else if (type == typeof(Expressions.Percent))
                    return new Expressions.Percent(item);
                else if (type == typeof(Expressions.Currency))
                    return new Expressions.Currency(item);

                return null;
            }


            public int From
            {
                get
                {
                    return from;
                }
            }


            public int To
            {
                get
                {
                    return to;
                }
            }


            /// <summary>
            /// GetProvider keeps this provider when TGZ.P holds for regression.M, and otherwise
            /// tries a constant step.
            /// </summary>
            public bool IsIntegerSequence
            {
                get
                {
                    return TGZ.P(regression.M);
                }
            }
        }

        /// <summary>
        /// Produces the run's first date moved by step times the detected shift. A nonzero day
        /// shift takes precedence, then months, then years. When every shift is zero, as for a run
        /// of identical dates, AddYears(0) repeats the first date. The seed is not used.
        /// </summary>
        internal class DateProvider : FillProvider
        {
            int from;
            int to;
            DateTime start;
            TimeSpan dayShift;
            int monthShift;
            int yearShift;

            public DateProvider(object[] sequence, int from, int to,
                TimeSpan day, int mShift, int yShift)
            {
                start = ((Expressions.Date)sequence[0]).YX();
                this.from = from;
                this.to = to;
                dayShift = day;
                monthShift = mShift;
                yearShift = yShift;
            }


            public object GetItem(object seed, int step)
            {
                DateTime date;

                // Day shifts are applied as ticks, so a 36-hour TimeSpan advances 36 hours per
                // step. Month and year shifts go through AddMonths and AddYears, which clamp to
                // the last day of a shorter month.
                if (dayShift != TimeSpan.Zero)
                    date = start.AddTicks(dayShift.Ticks * step);
                else if (monthShift != 0)
                    date = start.AddMonths(monthShift * step);
                else
                    date = start.AddYears(yearShift * step);

                return new Expressions.Date(date);
            }


            public int From
            {
                get
                {
                    return from;
                }
            }


            public int To
            {
                get
                {
                    return to;
                }
            }
        }

        /// <summary>
        /// Returns the run's first time plus step times the detected shift, computed in ticks; the
        /// seed is not used.
        /// </summary>
        internal class TimeProvider : FillProvider
        {
            int from;
            int to;
            TimeSpan start;
            TimeSpan shift;

            public TimeProvider(object[] sequence, int from, int to, TimeSpan diff)
            {
                start = ((Expressions.Time)sequence[0]).VX();
                this.from = from;
                this.to = to;
                shift = diff;
            }


            public object GetItem(object seed, int step)
            {
                TimeSpan work = TimeSpan.FromTicks(start.Ticks + (step * shift.Ticks));

                return new Expressions.Time(work);
            }


            public int From
            {
                get
                {
                    return from;
                }
            }


            public int To
            {
                get
                {
                    return to;
                }
            }
        }

        /// <summary>
        /// GetItem maps a seed and a step to a cell value, or to null to clear the cell. From and
        /// To give the slots of the sequence the provider covers, which CompositeProvider uses to
        /// turn global steps into local ones.
        /// </summary>
        internal interface FillProvider
        {
            object GetItem(object seed, int step);
            int From { get; }
            int To { get; }
        }
    }
}
