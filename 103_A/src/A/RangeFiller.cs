/*
 * Fills worksheet ranges by extending the values already in them. AutoFill handles each line of
 * the destination in one of three ways: it hands the leading run of filled cells to Paste as a
 * source, or it steps a series from the first cell by adding, multiplying or moving a date, or it
 * fits a curve through the line's numbers and rewrites the whole line. Paste reads each source row
 * or column into an array and lets AnalyzeSequence split it into parts of like values, each
 * modelled by an IFillSequence and joined in a CompositeSequence. It then writes every target cell
 * by index and tiles the source borders over the target. AutoFill and the QQ overloads run this
 * between BeginInit and EndInit under a TrackChangesCommand, whose Undo is called if an exception
 * escapes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    /// <summary>
    /// Performs Fill operations.
    /// </summary>
    internal sealed class RangeFiller
    {
        /// <summary>
        /// Performs Fill operations.
        /// </summary>
        public RangeFiller()
        {
        }

        /// <summary>
        /// Day and month name tables: the position of a name is the number ParseTextPattern returns
        /// for it and the value TextSequence steps through, so the seven day entries cycle modulo 7
        /// and the twelve month entries modulo 12.
        /// </summary>
        private static string[] shortDayNames = new string[] { AMV.K(17499), AMV.K(17506), AMV.K(17513), AMV.K(17520), AMV.K(17527), AMV.K(17534), AMV.K(17541) };
        private static string[] dayNames = new string[] { AMV.K(17548), AMV.K(17561), AMV.K(17574), AMV.K(17589), AMV.K(17608), AMV.K(17625), AMV.K(17638) };
        private static string[] shortMonthNames = new string[] { AMV.K(17655), AMV.K(17662), AMV.K(17669), AMV.K(17676), AMV.K(17683), AMV.K(17690), AMV.K(17697), AMV.K(17704), AMV.K(17711), AMV.K(17718), AMV.K(17725), AMV.K(17732) };
        /// <summary>
        /// Position 4 reads the same key as shortMonthNames[4], so that entry is identical in both
        /// tables; ParseTextPattern searches shortMonthNames first, so such text gets the
        /// short-month pattern.
        /// </summary>
        private static string[] monthNames = new string[] { AMV.K(17739), AMV.K(17754), AMV.K(17771), AMV.K(17782), AMV.K(17683), AMV.K(17793), AMV.K(17802), AMV.K(17811), AMV.K(17824), AMV.K(17843), AMV.K(17858), AMV.K(17875) };
        /// <summary>
        /// These four patterns also serve as tags: TextSequence compares a part's format against
        /// them by string equality to decide whether to cycle through a name table or to call
        /// string.Format.
        /// </summary>
        private static string shortDayPattern = AMV.K(17892);
        private static string dayPattern = AMV.K(17909);
        private static string shortMonthPattern = AMV.K(17924);
        private static string monthPattern = AMV.K(17945);

        /// <summary>
        /// Performs autofill within the bounds of the specified worksheet, using only the original cell contents.
        /// </summary>
        /// <param name="worksheet">The worksheet, on which the operation is performed.</param>
        /// <param name="destination">The range (also called destination), into which the cells are filled.</param>
        /// <param name="fillType">The type of the fill operation.</param>
        /// <param name="fillDirection">The direction, in which the fill is done.</param>
        /// <param name="fillDate">The units, in which navigation is done when <paramref name="fillType"/> is <see cref="FillType.Date"/>.</param>
        /// <param name="step">Describes how a sequence is generated.</param>
        /// <param name="stopAt">Describes number that generated sequence should not exceed.</param>
        /// <param name="trend">True to fit a trend through the existing values; false to generate a series using <paramref name="step"/>.</param>
        public void AutoFill(Worksheet worksheet, CellRef destination, FillType fillType, FillDirection fillDirection, FillDate fillDate, double step, double? stopAt, bool trend)
        {
            // An invalid destination returns before BeginInit, so no init scope or change-tracking
            // command is opened.
            if (!destination.IsValid)
                return;

            // Matched by EndInit after the using block; the catch below does not rethrow, so
            // EndInit is reached even when a fill step throws.
            worksheet.BeginInit();
            // The command from SB is disposed when the using block ends; on an exception the catch
            // calls its Undo so partly written cells are rolled back.
            using (TrackChangesCommand command = worksheet.SB())
            {
                try
                {
                    // AutoFill mode splits each line into a source (the line start through the end
                    // of its first run of filled cells) and the rest of the line, which Paste
                    // extends with analysed sequences.
                    if (fillType == FillType.AutoFill)
                    {
                        // For Across the outer index runs over Left..Right and the inner one over
                        // Top..Bottom; otherwise the roles swap. The same swap is repeated in the
                        // other two branches.
                        int dStart = destination.Top;
                        int dEnd = destination.Bottom;

                        if (fillDirection == FillDirection.Across)
                        {
                            dStart = destination.Left;
                            dEnd = destination.Right;
                        }

                        for (int i = dStart; i <= dEnd; i++)
                        {
                            int from = destination.Left;
                            int to = destination.Right;

                            if (fillDirection == FillDirection.Across)
                            {
                                from = destination.Top;
                                to = destination.Bottom;
                            }

                            // srcEnd stays -1 over leading empty cells and follows each filled
                            // cell; at the first empty cell after a filled one it is fixed and the
                            // scan stops. Example: cells [empty, 5, 6, empty, 9] end the source at
                            // the 6, so the source keeps the leading blank and the 9 is
                            // overwritten.
                            int srcEnd = -1;
                            for (int j = from; j <= to; j++)
                            {
                                object cellData;
                                if (fillDirection == FillDirection.Across)
                                    cellData = worksheet.Cells[j, i].Data;
                                else
                                    cellData = worksheet.Cells[i, j].Data;

                                // An empty cell before any filled one does not stop the scan; only
                                // a gap after the first filled run does.
                                if (cellData == null && srcEnd != -1)
                                {
                                    srcEnd = j - 1;
                                    break;
                                }

                                if (cellData != null)
                                    srcEnd = j;
                            }

                            // A line with no filled cell is left untouched.
                            if (srcEnd != -1)
                            {
                                CellRef source;
                                CellRef destCell;

                                if (fillDirection == FillDirection.Across)
                                {
                                    // The source runs from the line start to srcEnd and the
                                    // destination from the next cell to the line end; Across
                                    // pastes with W and the other direction with U, and both
                                    // advance away from the source.
                                    source = new CellRef(from, i, srcEnd, i, destination.SheetRef);
                                    destCell = new CellRef(srcEnd + 1, i, to, i, destination.SheetRef);
                                }
                                else
                                {
                                    source = new CellRef(i, from, i, srcEnd, destination.SheetRef);
                                    destCell = new CellRef(i, srcEnd + 1, i, to, destination.SheetRef);
                                }

                                // Paste is called directly rather than through QQ, so it runs
                                // inside this method's own init scope and command instead of
                                // opening nested ones.
                                bool flag = this.Paste(worksheet, source, destCell, fillDirection == FillDirection.Across ? PasteOperation.W : PasteOperation.U, false, false);
                            }
                        }
                    }
                    else if (fillType == FillType.Date || !trend)
                    {
                        // Series mode (Date, or Linear/Growth without trend) reads only the first
                        // cell of each line and computes every later cell on the line from it and
                        // step.
                        int cFrom = destination.Top;
                        int cTo = destination.Bottom;
                        
                        if (fillDirection == FillDirection.Across)
                        {
                            cFrom = destination.Left;
                            cTo = destination.Right;
                        }

                        for (int i = cFrom; i <= cTo; i++)
                        {
                            int from = destination.Left;
                            int to = destination.Right;

                            if (fillDirection == FillDirection.Across)
                            {
                                from = destination.Top;
                                to = destination.Bottom;
                            }

                            // The first cell must exist and hold a Numeric that is not a Logical;
                            // otherwise the whole line is skipped.
                            QQV nextMetaCell = fillDirection == FillDirection.Across ? worksheet.CellStorage[from, i] : worksheet.CellStorage[i, from];

                            if (nextMetaCell == null)
                                continue;

                            object data = nextMetaCell.Value;

                            if (data == null || !(data is Numeric) || data is Logical)
                                continue;

                            // The seed is read both as a DateTime and as a double through
                            // IConvertible with the worksheet locale; Date fills start from the
                            // first, Linear and Growth from the second.
                            var dateValue = ((IConvertible)data).ToDateTime(worksheet.Locale);
                            var numberValue = ((IConvertible)data).ToDouble(worksheet.Locale);

                            // step_n is 1 for the first computed cell and grows by one per written
                            // cell; Day, Month and Year multiply step by it and add the result to
                            // the seed date, so each value is computed from the seed rather than
                            // from the previous cell.
                            int step_n = 1;

                            var newDate = dateValue;
                            var newNumber = numberValue;

                            for (int j = from + 1; j <= to; j++)
                            {
                                switch (fillType)
                                {
                                    case FillType.Date:
                                        switch (fillDate)
                                        {
                                            case FillDate.Day:
                                                newDate = dateValue.AddDays(step * step_n);
                                                break;
                                            case FillDate.Weekday:
                                                // Weekday steps from the previous result, then moves
                                                // one day at a time in the direction of step's sign
                                                // for as long as UNV.U returns true for the date.
                                                newDate = newDate.AddDays(step);
                                                while (UNV.U(newDate))
                                                    newDate = newDate.AddDays(step < 0 ? -1.0 : 1.0);
                                                break;
                                            case FillDate.Month:
                                                // The product is cast to int, which truncates: step
                                                // 1.5 gives month offsets 1, 3, 4 for step_n 1, 2,
                                                // 3.
                                                newDate = dateValue.AddMonths((int)(step * step_n));
                                                break;
                                            case FillDate.Year:
                                                newDate = dateValue.AddYears((int)(step * step_n));
                                                break;
                                        }

                                        // Each date is turned into its day count from Date.P, so
                                        // it can be checked against stopAt and built into a
                                        // Numeric.
                                        newNumber = (newDate - IxvoTran.Spreadsheet.Wpf.Expressions.Date.P).TotalDays;

                                        break;
                                    case FillType.Linear:
                                        // Linear adds step to the previous value and Growth
                                        // multiplies by it. Seed 2 with step 3 gives 5, 8, 11 for
                                        // Linear and 6, 18, 54 for Growth.
                                        newNumber = newNumber + step;
                                        break;
                                    case FillType.Growth:
                                        newNumber = newNumber * step;
                                        break;
                                }

                                // The line stops at the first value that reaches stopAt, and that
                                // value is not written; later cells keep their content.
                                if (IsPastStop(newNumber, step, stopAt))
                                    break;

                                // The new value takes the runtime type of the seed cell's data;
                                // for a type CreateNumeric does not list, null is what gets
                                // written.
                                Numeric newValue = CreateNumeric(newNumber, data.GetType());

                                (fillDirection == FillDirection.Across ? worksheet.Cells[j, i] : worksheet.Cells[i, j]).Data = newValue;

                                // Counted only after a write, so a stop leaves step_n at the last
                                // written position.
                                ++step_n;
                            }
                        }
                    }
                    else
                    {
                        // Trend mode (Linear or Growth with trend) uses every numeric cell on the
                        // line as a known point and rewrites the whole line, known cells included,
                        // from the fitted curve.
                        int cFrom = destination.Top;
                        int cTo = destination.Bottom;

                        if (fillDirection == FillDirection.Across)
                        {
                            cFrom = destination.Left;
                            cTo = destination.Right;
                        }

                        for (int i = cFrom; i <= cTo; i++)
                        {
                            int from = destination.Left;
                            int to = destination.Right;

                            if (fillDirection == FillDirection.Across)
                            {
                                from = destination.Top;
                                to = destination.Bottom;
                            }

                            // Fresh lists for each line, so each line is fitted only to its own
                            // values.
                            List<double> knownXs = new List<double>();
                            List<double> knownYs = new List<double>();

                            for (int j = from; j <= to; j++)
                            {
                                QQV nextMetaCell = fillDirection == FillDirection.Across ? worksheet.CellStorage[j, i] : worksheet.CellStorage[i, j];

                                if (nextMetaCell != null && nextMetaCell.Data is Numeric && !(nextMetaCell.Data is Logical))
                                {
                                    // x is the offset from the line start, so gaps keep their
                                    // spacing: values at offsets 0 and 2 stay two apart in the
                                    // fit.
                                    knownXs.Add(j - from);
                                    knownYs.Add(((Numeric)nextMetaCell.Data).Value);
                                }
                            }

                            // For Growth, any known value at or below zero leaves the line
                            // unchanged.
                            bool highGrowth = false;
                            if (fillType == FillType.Growth)
                            {
                                foreach (var y_value in knownYs)
                                {
                                    if (y_value <= 0)
                                    {
                                        highGrowth = true;
                                        break;
                                    }
                                }
                            }

                            // A line with no numeric cell is skipped.
                            if (knownXs.Count > 0 && !highGrowth)
                            {
                                // A single known point gets a made-up partner one step further and
                                // one higher: a lone 5 at offset 0 becomes the points (0,5) and
                                // (1,6).
                                if (knownXs.Count == 1)
                                {
                                    knownXs.Add(knownXs[0] + 1);
                                    knownYs.Add(knownYs[0] + 1);
                                }

                                // The Growth flag is passed to PBV; every cell from..to then
                                // receives a Number evaluated at its offset, whatever type the
                                // known cells had.
                                PBV lineCurve = new PBV(knownXs, knownYs, fillType == FillType.Growth, true);

                                for (int j = from; j <= to; j++)
                                    (fillDirection == FillDirection.Across ? worksheet.Cells[j, i] : worksheet.Cells[i, j]).Data = new Number(lineCurve.W(j - from));
                            }
                        }
                    }
                }
                catch
                {
                    // The exception is not rethrown: after Undo the method returns normally and
                    // the caller sees no error.
                    if (command != null)
                        command.Undo();
                }
            }
            worksheet.EndInit();
        }

        /// <summary>
        /// Performs paste operation on the specified worksheet.
        /// </summary>
        /// <param name="worksheet">The worksheet on which the operation is performed.</param>
        /// <param name="source">The area whose contents are repeated.</param>
        /// <param name="target">The area which is being filled.</param>
        /// <param name="operation">The operation to be performed.</param>
        /// <param name="cellDataOnly">True if only the data from the cells is copied; false otherwise.</param>
        /// <returns>True if the operation is performed successfully; otherwise false.</returns>
        public bool QQ(Worksheet worksheet, CellRef source, CellRef target, PasteOperation operation, bool cellDataOnly)
        {
            // Delegates with pasteAttributes false, so worksheet.EX is not consulted and every
            // target cell is written or cleared.
            return this.QQ(worksheet, source, target, operation, cellDataOnly, false);
        }

        /// <summary>
        /// Performs the operation on the specified worksheet.
        /// </summary>
        /// <param name="worksheet">The worksheet on which the operation is performed.</param>
        /// <param name="source">The area whose contents are repeated.</param>
        /// <param name="target">The area which is being filled.</param>
        /// <param name="operation">The operation to be performed.</param>
        /// <param name="cellDataOnly">True if only the data from the cells is copied; false otherwise.</param>
        /// <param name="pasteAttributes">Describes where to paste various attributes, like cell content and cell style.</param>
        /// <returns>True if the operation is performed successfully; otherwise false.</returns>
        public bool QQ(Worksheet worksheet, CellRef source, CellRef target, PasteOperation operation, bool cellDataOnly, bool pasteAttributes)
        {
            // When target.SQ(source) is true this returns false before any init scope or command
            // is opened; Paste repeats the check for callers that reach it without going through
            // here.
            if (target.SQ(source))
                return false;

            bool result = true;

            worksheet.BeginInit();
            // Here the command is disposed in finally rather than by a using block; an exception
            // from Paste turns into a false result after Undo.
            TrackChangesCommand command = worksheet.SB();
            try
            {
                result = this.Paste(worksheet, source, target, operation, cellDataOnly, pasteAttributes);
            }
            catch
            {
                if (command != null)
                    command.Undo();
                result = false;
            }
            finally
            {
                command?.Dispose();
            }
            // Reached on both the success path and the caught-failure path, so BeginInit is always
            // balanced once it has run.
            worksheet.EndInit();

            return result;
        }

        /// <summary>
        /// Writes each target cell from a sequence built over the matching source row or column,
        /// then tiles the source borders across the target. As their loops show, K fills right to
        /// left, J bottom to top, W left to right and U top to bottom.
        /// </summary>
        private bool Paste(Worksheet worksheet, CellRef source, CellRef target, PasteOperation operation, bool cellDataOnly, bool pasteAttributes)
        {
            if (target.SQ(source))
                return false;

            switch (operation)
            {
                case PasteOperation.K:
                    {
                        for (int row = source.Top; row <= source.Bottom; row++)
                        {
                            // Only as many source rows as the target has are used; further source
                            // rows are ignored.
                            if (row - source.Top >= target.Height)
                                break;

                            object[] data = new object[source.Width];

                            for (int col = source.Left; col <= source.Right; col++)
                            {
                                // Formula cells go into the array as the QQV itself, other cells
                                // as their Value and absent cells as null; AnalyzeSequence makes
                                // each QQV entry its own part, which is copied.
                                QQV metaCell = worksheet.CellStorage[col, row];
                                if (metaCell != null && Utilities.IsFormula(metaCell.Data))
                                    data[col - source.Left] = metaCell;
                                else
                                {
                                    if (metaCell != null)
                                        data[col - source.Left] = metaCell.Value;
                                }
                            }

                            IFillSequence s;
                            // With cellDataOnly every target cell repeats its source value through
                            // CopySequence instead of continuing a series.
                            if (!cellDataOnly)
                                s = AnalyzeSequence(data);
                            else
                                s = CopySequence.Instance;

                            for (int col = target.Right; col >= target.Left; col--)
                            {
                                // base_ is -1 at the rightmost target cell and falls going left,
                                // and i walks the source backwards with wrap-around: for width 3,
                                // base_ -1, -2, -3, -4 read source positions 2, 1, 0, 2.
                                int base_ = col - target.Right - 1;
                                int i = (base_ + 1) % source.Width + source.Width - 1;

                                // The sequence receives the source value at that position plus
                                // base_, which CompositeSequence turns into an index within the
                                // part.
                                object cellData = s.GetValue(data[i], base_);
                                int row1 = target.Top + (row - source.Top);
                                Cell cell = worksheet.Cells[col, row1];
                                bool flag = true;
                                // With pasteAttributes the cell is written only when worksheet.EX
                                // returns true for it.
                                if (pasteAttributes)
                                    flag = worksheet.EX(cell, cellData);
                                if (flag)
                                {
                                    // A null result, from an empty source position or a part
                                    // without a sequence, clears the target cell instead of
                                    // setting data.
                                    if (cellData != null)
                                        cell.SetData(cellData, col - target.Right - 1, 0);
                                    else
                                        cell.Clear();
                                }
                            }
                        }
                        break;
                    }
                case PasteOperation.J:
                    {
                        for (int col = source.Left; col <= source.Right; col++)
                        {
                            // Only as many source columns as the target has are used.
                            if (col - source.Left >= target.Width)
                                break;

                            object[] data = new object[source.Height];

                            for (int row = source.Top; row <= source.Bottom; row++)
                            {
                                QQV metaCell = worksheet.CellStorage[col, row];
                                if (metaCell != null && Utilities.IsFormula(metaCell.Data))
                                    data[row - source.Top] = metaCell;
                                else
                                {
                                    if (metaCell != null)
                                        data[row - source.Top] = metaCell.Value;
                                }
                            }

                            IFillSequence s;
                            if (!cellDataOnly)
                                s = AnalyzeSequence(data);
                            else
                                s = CopySequence.Instance;

                            for (int row = target.Bottom; row >= target.Top; row--)
                            {
                                // The same backward indexing as K, applied down a column: the
                                // bottom target cell reads the last source row with base_ -1.
                                int base_ = row - target.Bottom - 1;
                                int i = (base_ + 1) % source.Height + source.Height - 1;

                                object cellData = s.GetValue(data[i], base_);
                                int col1 = target.Left + (col - source.Left);
                                Cell cell = worksheet.Cells[col1, row];

                                bool flag = true;
                                if (pasteAttributes)
                                    flag = worksheet.EX(cell, cellData);
                                if (flag)
                                {
                                    if (cellData != null)
                                        cell.SetData(cellData, 0, row - target.Bottom - 1);
                                    else
                                        cell.Clear();
                                }
                            }
                        }
                        break;
                    }
                case PasteOperation.W:
                    {
                        for (int row = source.Top; row <= source.Bottom; row++)
                        {
                            if (row - source.Top >= target.Height)
                                break;

                            object[] data = new object[source.Width];

                            for (int col = source.Left; col <= source.Right; col++)
                            {
                                QQV metaCell = worksheet.CellStorage[col, row];
                                if (metaCell != null && Utilities.IsFormula(metaCell.Data))
                                    data[col - source.Left] = metaCell;
                                else
                                {
                                    if (metaCell != null)
                                        data[col - source.Left] = metaCell.Value;
                                }
                            }

                            IFillSequence s;
                            if (!cellDataOnly)
                                s = AnalyzeSequence(data);
                            else
                                s = CopySequence.Instance;

                            for (int col = target.Left; col <= target.Right; col++)
                            {
                                // base_ starts at source.Width, so the first target cell maps to
                                // source position 0 one cycle on: for width 3 the target cells get
                                // base_ 3, 4, 5, 6 and read positions 0, 1, 2, 0.
                                int base_ = col - target.Left + source.Width;
                                object cellData = s.GetValue(data[base_ % source.Width], base_);

                                int row1 = target.Top + (row - source.Top);
                                Cell cell = worksheet.Cells[col, row1];

                                bool flag = true;
                                if (pasteAttributes)
                                    flag = worksheet.EX(cell, cellData);
                                if (flag)
                                {
                                    // The offset passed to SetData is positive, 1 for the first
                                    // target cell, and mirrors the negative offsets used by K and
                                    // J.
                                    if (cellData != null)
                                        cell.SetData(cellData, col - target.Left + 1, 0);
                                    else
                                        cell.Clear();
                                }
                            } 
                        }
                        break;
                    }
                case PasteOperation.U:
                    {
                        for (int col = source.Left; col <= source.Right; col++)
                        {
                            if (col - source.Left >= target.Width)
                                break;

                            object[] data = new object[source.Height];

                            for (int row = source.Top; row <= source.Bottom; row++)
                            {
                                QQV metaCell = worksheet.CellStorage[col, row];
                                if (metaCell != null && Utilities.IsFormula(metaCell.Data))
                                    data[row - source.Top] = metaCell;
                                else
                                {
                                    if (metaCell != null)
                                        data[row - source.Top] = metaCell.Value;
                                }
                            }

                            IFillSequence s;
                            if (!cellDataOnly)
                                s = AnalyzeSequence(data);
                            else
                                s = CopySequence.Instance;

                            for (int row = target.Top; row <= target.Bottom; row++)
                            {
                                // As in W, but down the column: the first target row gets base_
                                // source.Height and reads the top source cell.
                                int base_ = row - target.Top + source.Height;
                                object cellData = s.GetValue(data[base_ % source.Height], base_);

                                int col1 = target.Left + (col - source.Left);
                                Cell cell = worksheet.Cells[col1, row];
                                bool flag = true;
                                if (pasteAttributes)
                                    flag = worksheet.EX(cell, cellData);
                                if (flag)
                                {
                                    if (cellData != null)
                                        cell.SetData(cellData, 0, row - target.Top + 1);
                                    else
                                        cell.Clear();
                                }
                            }
                        }
                        break;
                    }
            }

            // The CellRef loops above treat Right and Bottom as inclusive, hence the +1 when they
            // are passed to IntRectangle.O.
            IntRectangle sourceCR = IntRectangle.O(source.Left, source.Top, source.Right + 1, source.Bottom + 1);
            List<WCV> destBorders = worksheet.Styles.WQ(sourceCR);
            HashSet<WCV> destCustomLineDefs, destCustomLineNames;
            destCustomLineDefs = null;
            destCustomLineNames = null;
            // The two HashSets are created only when QY returns true; otherwise null is passed to
            // KV and YQ and SY is skipped.
            bool nonEmpty = worksheet.QY();
            if (nonEmpty)
            {
                destCustomLineDefs = new HashSet<WCV>();
                destCustomLineNames = new HashSet<WCV>();
            }
            IntRectangle targetInBounds = IntRectangle.O(target.Left, target.Top, target.Right + 1, target.Bottom + 1);
            worksheet.Styles.KV(targetInBounds, destCustomLineDefs, destCustomLineNames);

            int width = source.Width;
            int height = source.Height;
            // Tiles the size of the source are laid so that they line up with the source side. If
            // the target starts left of the source, the first tile starts a whole number of widths
            // before the target's right edge: a target width of 5 and a source width of 2 give
            // three tiles starting 6 before Right. Otherwise tiling starts at the target's left
            // edge, and rows follow the same rule.
            int x = (targetInBounds.X < sourceCR.X) ? targetInBounds.Right - width * ((int)Math.Ceiling((double)targetInBounds.Width / (double)width)) : targetInBounds.Left;
            int y = (targetInBounds.Y >= sourceCR.Y) ? targetInBounds.Top : targetInBounds.Bottom - height * ((int)Math.Ceiling((double)targetInBounds.Height / (double)height));

            // Each tile goes to YQ together with the target bounds and the border data gathered
            // above; the loops end once a tile would start past target.Right or target.Bottom.
            for (int i = x; i <= target.Right; i += width)
            {
                for (int j = y; j <= target.Bottom; j += height)
                {
                    IntRectangle targetRange = new IntRectangle(i, j, width, height);
                    worksheet.Styles.YQ(sourceCR, targetRange, targetInBounds, destBorders, destCustomLineDefs, destCustomLineNames);
                }
            }

            if (nonEmpty)
                worksheet.SY(destCustomLineDefs, destCustomLineNames);

            // Returns true whenever the SQ check passes; failures reach the callers only as
            // exceptions.
            return true;
        }

        /// <summary>
        /// Without stopAt nothing stops. A positive step stops at values &gt;= stopAt; a zero or
        /// negative step stops at values &lt;= stopAt. Example: from 1 with step 2 and stopAt 7 the
        /// values 3 and 5 are written, then 7 stops the line.
        /// </summary>
        private static bool IsPastStop(double value, double step, double? stopAt)
        {
            if (!stopAt.HasValue)
                return false;

            if (step > 0)
            {
                if (value >= stopAt.Value)
                    return true;
            }
            else
            {
                if (value <= stopAt.Value)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a Numeric of the seed's runtime type from a double; the five types map to Number,
        /// Currency, Percent, Time and Date.
        /// </summary>
        private static Numeric CreateNumeric(double newNumber, Type type)
        {
            if (type == WWV.J)
                return new Number(newNumber);
            else if (type == WWV.P)
                return new Currency(newNumber);
            else if (type == WWV.I)
                return new Percent(newNumber);
            else if (type == WWV.U)
                return new Time(newNumber);
            else if (type == WWV.W)
                return new IxvoTran.Spreadsheet.Wpf.Expressions.Date(newNumber);

            // Any other type gives null, and AutoFill writes that null into the cell.
            return null;
        }

        // Analyzes the type of equidistant progression.
        private static IFillSequence AnalyzeSequence(object[] srcList)
        {
            // Returns null for a null or empty array; otherwise the result has one entry per
            // source position, each pointing to the sequence of the part that position belongs to.
            if (srcList == null)
                return null;

            IFillSequence[] results = new IFillSequence[srcList.Length];

            if (srcList.Length == 0)
                return null;

            // The scan groups consecutive positions into parts: start is the first position of the
            // open part, currType its type, formatting its text pattern and numberVals the numbers
            // parsed from its texts.
            IFillSequence result;
            int start = -1;
            string formatting = null;
            List<int> numberVals = new List<int>();
            Type currType = null;

            for (int i = 0; i < srcList.Length; i++)
            {
                object value = srcList[i];
                bool newTypeFound = false;

                // A null joins an open numeric part (type WWV.K). In any other context it gets
                // type null, and because a null currType forces a new part, each such null stands
                // alone; CreateSequence returns null for it, so its target cells are cleared.
                if (value == null)
                {
                    if (currType != WWV.K)
                        newTypeFound = true;
                }

                Type type = null;
                string format = null;
                int? textValue = null;
                if (value != null)
                {
                    type = value.GetType();
                    // Number, Percent and Currency values all map to WWV.K, so a run mixing them
                    // forms one numeric part.
                    if (type == WWV.J || type == WWV.I || type == WWV.P)
                        type = WWV.K;
                }
                else if (currType == WWV.K)
                    type = WWV.K;

                if (currType == null)
                    newTypeFound = true;

                // A change of type starts a new part, and each formula cell (QQV) starts its own
                // part even right after another formula.
                if (currType != type)
                    newTypeFound = true;
                else if (type == typeof(QQV))
                    newTypeFound = true;

                if (type == WWV.SQ)
                {
                    // The open part's formatting is passed so ParseTextPattern can continue it. A
                    // text starts a new part if the open part has no pattern or the patterns
                    // differ, so texts without a pattern each stand alone.
                    textValue = ParseTextPattern(((Text)value).Value, formatting, out format);
                    if (formatting == null || formatting != format)
                        newTypeFound = true;
                }

                if (newTypeFound)
                {
                    // Closing the open part covers start..i-1 and gives every position in it the
                    // same sequence object.
                    if (start != -1)
                    {
                        result = CreateSequence(currType, srcList, start, i - 1, formatting, numberVals);

                        for (int j = start; j <= i - 1; j++)
                            results[j] = result;
                    }
                    start = i;
                    currType = type;
                    formatting = format;
                    numberVals.Clear();
                }

                // The parsed number is added after the reset, so it belongs to the part this
                // position opened or joined.
                if (textValue.HasValue)
                    numberVals.Add(textValue.Value);
            }

            // The last open part is closed after the loop; start cannot still be -1 here because
            // the first position always opens a part.
            result = CreateSequence(currType, srcList, start, srcList.Length - 1, formatting, numberVals);

            for (int i = start; i <= srcList.Length - 1; i++)
                results[i] = result;

            // CompositeSequence maps each target index back to a source position and to the part
            // of that position.
            return new CompositeSequence(results);
        }

        /// <summary>
        /// Chooses a sequence for the part start..end from its grouped type; a type not handled
        /// below returns null.
        /// </summary>
        private static IFillSequence CreateSequence(Type type, object[] srcList, int start, int end, string formatting, List<int> textData)
        {
            if (type == WWV.K)
            {
                // Counts the non-null values; nulls in a numeric part only leave gaps.
                int singleValuesCount = 0;

                for (int i = start; i <= end; i++)
                {
                    if (srcList[i] != null)
                        singleValuesCount++;
                }

                // With one value the part is copied only when the whole source is that single
                // cell; otherwise it counts up by 1. Example: in [5, "x"] the 5 continues as 6,
                // then 7 on later cycles.
                if (singleValuesCount == 1)
                {
                    // An edge case, where the selection contains a single content cell.
                    if (srcList.Length == 1)
                        return CopySequence.Instance;

                    // Treat an unknown sequence as increasing with 1.0 difference.
                    return new LinearSequence(srcList, start, end, 1.0);
                }

                // A polynomial is fitted through the values at their offsets within the part.
                PolynomialSequence polySequence = new PolynomialSequence(srcList, start, end, singleValuesCount);

                if (!polySequence.IsIntegerSequence)
                {
                    // Test if the sequence increases with the same delta.
                    // If so, a linear formula is applied instead of the polynomial one.
                    double c = GetNumericDelta(srcList);
                    // A difference taken over the whole srcList, not only this part, replaces the
                    // polynomial with a LinearSequence when TCV.I accepts it and TCV.P rejects it.
                    if (TCV.I(c))
                    {
                        if (!TCV.P(c))
                        {
                            // Sequence increases linearly.
                            return new LinearSequence(srcList, start, end, c);
                        }
                    }
                }

                return polySequence;
            }
            else if (type == WWV.SQ)
            {
                // Text without a recognised pattern is copied, and so is a part whose numbers do
                // not share one step (delta 0). Example: "Item 1", "Item 3" give delta 2.
                if (formatting == null)
                    return CopySequence.Instance;
                int delta = GetIntegerDelta(textData);

                // No delta then no further analysis.
                if (delta != 0)
                    return new TextSequence(textData, formatting, start, end, delta);

                return CopySequence.Instance;
            }
            else if (type == WWV.W)
            {
                TimeSpan delta;
                int dmonths, dyears;
                // Date and time parts are analysed on a Slice of their own cells; an irregular
                // step falls back to copying.
                if (GetDateDeltas(Slice(srcList, start, end), out delta, out dmonths, out dyears))
                    return new DateSequence(srcList, start, end, delta, dmonths, dyears);
                else
                    return CopySequence.Instance;
            }
            else if (type == WWV.U)
            {
                TimeSpan delta;
                if (GetTimeDelta(Slice(srcList, start, end), out delta))
                    return new TimeSequence(srcList, start, end, delta);
                else
                    return CopySequence.Instance;
            }
            else if (type == typeof(QQV))
            {
                // Formula cells, like the WWV.O and FormattedText types below, are repeated
                // unchanged.
                return CopySequence.Instance;
            }
            else if (type == WWV.O || type == typeof(FormattedText))
            {
                return CopySequence.Instance;
            }
            else
                return null;
        }

        // Copies the cells of one part, so its deltas are read from its own values.
        private static object[] Slice(object[] srcList, int start, int end)
        {
            // Length is end - start + 1, so a part of one position yields a one-element array.
            object[] part = new object[end - start + 1];
            Array.Copy(srcList, start, part, 0, part.Length);
            return part;
        }

        private static int GetIntegerDelta(IList<int> nl)
        {
            // Fewer than two numbers count as a step of 1, so a lone "Row 7" continues 8, 9. An
            // uneven step returns 0: [2, 4, 7] gives 0 and [2, 4, 6] gives 2, while [3, 3] also
            // gives 0 and is copied.
            if (nl == null || nl.Count < 2)
                return 1;

            // Returns the delta.
            int delta = nl[1] - nl[0];

            // Calling code acts when delta == 0
            for (int i = 2; i < nl.Count; i++)
            {
                if (nl[i] - nl[i - 1] != delta)
                    return 0;
            }

            return delta;
        }

        // Returns the common difference of a numeric sequence, or 0 if the differences vary.
        private static double GetNumericDelta(IEnumerable srcList)
        {
            // Nulls are skipped, so differences are taken between successive non-null values; any
            // other non-Numeric value returns 0.
            double? lastValue = null;

            double? delta = null;

            foreach (object cellData in srcList)
            {
                if (cellData != null)
                {
                    if (!(cellData is Numeric))
                        return 0.0;

                    double cDataValue = ((Numeric)cellData).Value;
                    if (lastValue.HasValue)
                    {
                        double currDelta = cDataValue - lastValue.Value;

                        // Init delta:
                        if (!delta.HasValue)
                            delta = currDelta;
                        else
                        {
                            // Differences count as equal when they are within TCV.V of the first
                            // one.
                            if (Math.Abs(delta.Value - currDelta) > TCV.V)
                                return 0.0;
                        }
                    }

                    lastValue = cDataValue;
                }
            }

            // Returns delta.
            if (!delta.HasValue)
                return 1;
            // The result is 1 when fewer than two values were found and no difference exists.
            return delta.Value;
        }

        private static bool GetDateDeltas(object[] srcList, out TimeSpan difference, out int monthsDifference, out int yearsDifference)
        {
            // Fewer than three dates: two give their own difference and one gives a step of one
            // day, and both count as regular.
            if (srcList.Length < 3)
            {
                if (srcList.Length == 2)
                {
                    GetDateDifference(((IxvoTran.Spreadsheet.Wpf.Expressions.Date)srcList[0]).DN(), ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)srcList[1]).DN(), out difference, out monthsDifference, out yearsDifference);
                }
                else
                {
                    // A single value - the trend is adding one day.
                    difference = TimeSpan.FromDays(1);
                    monthsDifference = 0;
                    yearsDifference = 0;
                }

                return true;
            }

            // With three or more dates, every consecutive pair must give the same days, months and
            // years as the first pair. The casts rely on every entry of the part having the date
            // part's type.
            DateTime prevDate = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)srcList[0]).DN();
            DateTime currDate = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)srcList[1]).DN();

            TimeSpan newDifference;
            int newDMonths, newDYears;

            GetDateDifference(prevDate, currDate, out difference, out monthsDifference, out yearsDifference);

            for (int i = 2; i < srcList.Length; i++)
            {
                prevDate = currDate;
                currDate = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)srcList[i]).DN();

                GetDateDifference(prevDate, currDate, out newDifference, out newDMonths, out newDYears);

                // Any mismatch zeroes all three outputs and returns false, so the part is copied.
                if (difference != newDifference || monthsDifference != newDMonths || yearsDifference != newDYears)
                {
                    difference = TimeSpan.Zero;
                    monthsDifference = 0;
                    yearsDifference = 0;

                    return false;
                }
            }

            return true;
        }

        private static bool GetTimeDelta(object[] srcList, out TimeSpan difference)
        {
            // The same rule as GetDateDeltas, for times: two values give their difference, even
            // zero or negative; one gives one hour; three or more need equal differences.
            if (srcList.Length < 3)
            {
                if (srcList.Length == 2)
                {
                    difference = ((Time)srcList[1]).MN() - ((Time)srcList[0]).MN();
                }
                else
                {
                    // A single value - the trend is adding one hour.
                    difference = TimeSpan.FromHours(1);
                }

                return true;
            }

            TimeSpan prevTime = ((Time)srcList[0]).MN();
            TimeSpan currTime = ((Time)srcList[1]).MN();

            TimeSpan differenceT = currTime - prevTime;

            for (int i = 2; i < srcList.Length; i++)
            {
                prevTime = currTime;
                currTime = ((Time)srcList[i]).MN();

                TimeSpan currDifference = currTime - prevTime;

                if (differenceT != currDifference)
                {
                    difference = TimeSpan.Zero;
                    return false;
                }
            }

            difference = differenceT;
            return true;
        }

        /// <summary>
        /// Classifies a step as years, months or an exact span. Same day and month: years, so 15
        /// Jan 2020 to 15 Jan 2021 is 1. Same day only: months across years, so 31 Jan to 31 Mar is
        /// 2. Otherwise the TimeSpan is used. Two identical dates give all zeros.
        /// </summary>
        private static void GetDateDifference(DateTime prevDate, DateTime currDate, out TimeSpan difference, out int differenceMonths, out int differenceYears)
        {
            difference = TimeSpan.Zero;
            differenceMonths = 0;
            differenceYears = 0;

            if (prevDate.Day == currDate.Day)
            {
                // Both dates fall on the same day of the month.
                if (prevDate.Month == currDate.Month)
                {
                    // The dates are in the same month of different years.
                    differenceYears = currDate.Year - prevDate.Year;
                }
                else
                {
                    // The dates are in different months.
                    differenceMonths = currDate.Month - 1 + currDate.Year * 12 - (prevDate.Month - 1 + prevDate.Year * 12);
                }
            }
            else
            {
                // Not the same day of the month.
                difference = currDate - prevDate;
            }
        }

        // Identifies the pattern and returns the numeric value and formatting string.
        // If no pattern was identified, formatting is null.
        private static int? ParseTextPattern(string str, string currFormat, out string pattern)
        {
            // Null or empty text has no pattern.
            if (string.IsNullOrEmpty(str))
            {
                pattern = null;
                return null;
            }

            int result;
            // What number is at the end?
            if (char.IsDigit(str[str.Length - 1]))
            {
                // degree is the length of the trailing digit run, and test ends on the last
                // non-digit before it, or at -1 when the text is all digits.
                int degree = 1;

                // The prefix gets its braces doubled so string.Format keeps them literal, and the
                // zero run is as long as the digit run: "Q007" gives the value 7, the prefix "Q"
                // and three zeros.
                int test = str.Length - 2;
                while (test >= 0 && char.IsDigit(str[test]))
                {
                    degree++;
                    test--;
                }

                // Returns formatting (as used by string.Format()).
                pattern = str.Substring(0, test + 1).Replace("{", "{{").Replace("}", "}}") + AMV.K(17489) + new string('0', degree) + AMV.K(17496);

                // Returns value.
                if (int.TryParse(str.Substring(test + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    return result;

                // A digit run that does not fit an int fails TryParse, and the text is then
                // treated as having no pattern.
                pattern = null;
                return null;
            }
            else if (char.IsDigit(str[0]))
            {
                // Leading digits are used only when the text does not end in a digit: "3rd" gives
                // 3, with "rd" as the literal rest of the pattern.
                int test = 1;
                while (test < str.Length && char.IsDigit(str[test]))
                    test++;

                // Returns formatting (as used by string.Format()).
                pattern = AMV.K(3268) + str.Substring(test).Replace("{", "{{").Replace("}", "}}");

                // Returns value.
                if (int.TryParse(str.Substring(0, test), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                    return result;

                pattern = null;
                return null;
            }

            // Name lookups return the table index; the day tables are searched before the special
            // case below and before the month tables.
            if ((result = Utilities.FindIgnoreCase(shortDayNames, str)) != -1)
            {
                pattern = shortDayPattern;
                return result;
            }

            if ((result = Utilities.FindIgnoreCase(dayNames, str)) != -1)
            {
                pattern = dayPattern;
                return result;
            }

            // This case-insensitive match always yields 4 and keeps the open part's pattern if
            // there is one, else the short-month pattern, so it follows whichever month list is in
            // use.
            if (string.Compare(str, AMV.K(1442), true) == 0)
            {
                pattern = currFormat;

                if (pattern == null)
                    pattern = shortMonthPattern;

                return 4;
            }

            if ((result = Utilities.FindIgnoreCase(shortMonthNames, str)) != -1)
            {
                pattern = shortMonthPattern;
                return result;
            }

            if ((result = Utilities.FindIgnoreCase(monthNames, str)) != -1)
            {
                pattern = monthPattern;
                return result;
            }

            // Text matching none of the forms has no pattern, and AnalyzeSequence gives it a part
            // of its own.
            pattern = null;
            return null;
        }

        //
        // Equidistant progression implementations
        //

        internal class CompositeSequence : IFillSequence
        {
            /// <summary>
            /// One entry per source position; a part's sequence appears once for each position it
            /// covers, and a null entry marks a position that has no sequence.
            /// </summary>
            private IList<IFillSequence> sequences;

            public CompositeSequence(IList<IFillSequence> results)
            {
                this.sequences = results;
            }

            public object GetValue(object target, int base_)
            {
                // Maps base_ to a source position as Paste does: forward indexes wrap with %,
                // negative ones count back from the last position; C# % and / truncate toward
                // zero.
                int i = 0;
                if (base_ >= 0)
                    i = base_ % sequences.Count;
                else
                    i = (base_ + 1) % sequences.Count + sequences.Count - 1;

                IFillSequence sequence = sequences[i];

                if (sequence == null)
                    return null;

                // The index passed on is local to the part: its offset from the part's first
                // position plus n for every full cycle. For the source [1, 2, 3] as one part,
                // base_ 3 and 4 become indexes 3 and 4, which a linear part turns into 4 and 5.
                int n = sequence.To - sequence.From + 1;
                if (base_ >= 0)
                {
                    // First part.
                    int rec = base_ / sequences.Count;
                    int base_1 = (base_ % sequences.Count) - sequence.From + (rec * n);

                    return sequence.GetValue(target, base_1);
                }
                else
                {
                    // Second part.
                    int rec = (base_ + 1) / sequences.Count;
                    // Backwards, the index counts from the part's last position: in the same
                    // example base_ -1 to -4 become -1 to -4, so a linear part continues 0, -1,
                    // -2, -3 to the left.
                    int base_2 = ((base_ + 1) % sequences.Count) + sequences.Count - 1 - sequence.To + (rec * n) - 1;

                    return sequence.GetValue(target, base_2);
                }
            }

            public int From
            {
                // From and To span the whole array, 0 to Count - 1.
                get { return 0; }
            }

            public int To
            {
                get { return sequences.Count - 1; }
            }
        }

        /// <summary>
        /// Repeats the source value unchanged; it has no state, so one shared instance serves every
        /// part.
        /// </summary>
        internal class CopySequence : IFillSequence
        {
            /// <summary>
            /// Created on first use of Instance and shared from then on.
            /// </summary>
            private static CopySequence instance;

            private CopySequence()
            {
            }

            /// <summary>
            /// Ignores the index, so a formula cell is passed back as its QQV.
            /// </summary>
            public object GetValue(object target, int index)
            {
                return target;
            }

            public static CopySequence Instance
            {
                get
                {
                    if (instance == null)
                        instance = new CopySequence();

                    return instance;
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
        /// Extends numeric values by a fixed delta per non-null value, and skips the gaps left by
        /// nulls.
        /// </summary>
        internal class LinearSequence : IFillSequence
        {
            /// <summary>
            /// The part's first non-null value; together with count, one full cycle over the part
            /// advances by delta * count.
            /// </summary>
            private double firstValue;

            private int from;
            private int to;
            private int count;

            /// <summary>
            /// indexes[p] is the number of non-null values up to position p minus one, filled only
            /// for start..end: [2, null, 4] from 0 gives 0, 0, 1.
            /// </summary>
            private int[] indexes;

            private double delta;

            public LinearSequence(object[] srcList, int start, int end, double delta)
            {
                indexes = new int[srcList.Length];
                for (int i = start; i <= end; i++)
                {
                    object elem = srcList[i];

                    if (elem != null)
                    {
                        ++count;
                        if (count == 1)
                            firstValue = ((Numeric)elem).Value;
                    }

                    indexes[i] = count - 1;
                }

                from = start;
                to = end;
                this.delta = delta;
            }

            public object GetValue(object target, int index)
            {
                // An empty source position stays empty.
                if (target == null)
                    return null;

                int curr = to - from + 1;

                int i = 0;
                int rec = 0;

                // Forward, i is the rank of the position within the cycle and rec the cycle
                // number; backward, i is a negative rank counted from the last value and rec is
                // zero or negative.
                if (index >= 0)
                {
                    i = indexes[index % curr];
                    rec = index / curr;
                }
                else
                {
                    // getting in the correct position in the array
                    i = -(indexes[indexes.Length - 1] - indexes[indexes.Length - (Math.Abs((index + 1) % curr)) - 1] + 1);

                    // getting the record order
                    rec = (index + 1) / curr;
                }

                // Example: first value 5, delta 2, count 3, indexes [0, 1, 2] and index 4 give i =
                // indexes[1] = 1 and rec 1, so 5 + 6 + 2 = 13.
                double jumpValue = firstValue + delta * rec * count + delta * i;

                // The result takes the type of the source value at this position; types other than
                // Number, Percent and Currency give null.
                Type type = target.GetType();

                if (type == WWV.J)
                    return new Number(jumpValue);
                else if (type == WWV.I)
                    return new Percent(jumpValue);
                else if (type == WWV.P)
                    return new Currency(jumpValue);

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
        /// Continues texts that carry a number, or steps through day and month names, by a fixed
        /// integer delta.
        /// </summary>
        internal class TextSequence : IFillSequence
        {
            /// <summary>
            /// The number from the part's first text; each value is startValue + index * delta,
            /// where the index is the offset from the part's first cell.
            /// </summary>
            private int startValue;
            private string format;
            private int from;
            private int to;
            private int delta;

            public TextSequence(List<int> numbers, string formatting, int start, int end, int delta)
            {
                this.startValue = numbers[0];
                this.format = formatting;
                this.from = start;
                this.to = end;
                this.delta = delta;
            }

            public object GetValue(object target, int index)
            {
                if (target == null)
                    return null;

                // Example: "Item 1", "Item 3" as a two-cell part give delta 2, and the next
                // cycle's first cell has index 2, so 1 + 4 = 5.
                int newValue = startValue + index * delta;
                string[] nameArray = null;
                if (format == RangeFiller.shortDayPattern)
                    nameArray = RangeFiller.shortDayNames;
                else if (format == RangeFiller.dayPattern)
                    nameArray = RangeFiller.dayNames;
                else if (format == RangeFiller.shortMonthPattern)
                    nameArray = RangeFiller.shortMonthNames;
                else if (format == RangeFiller.monthPattern)
                    nameArray = RangeFiller.monthNames;

                // Day and month names cycle through their list, keeping the case of the original text.
                if (nameArray != null)
                {
                    // Negative values wrap to the end of the name table: -1 with seven names gives
                    // 6.
                    if (newValue < 0)
                        newValue = (newValue) % nameArray.Length + nameArray.Length;

                    return new Text(CasingClassifier.K(nameArray[newValue % nameArray.Length], CasingClassifier.V(((Text)target).Value)));
                }

                // Else use string.Format().
                newValue = System.Math.Abs(newValue);

                // Outside the name tables the sign is dropped before formatting, so counting down
                // from 1 by 1 gives 0, 1, 2 going left.
                return new Text(string.Format(format, newValue));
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
        /// Extends numeric values along a curve fitted by PBV through the part's known (offset,
        /// value) pairs.
        /// </summary>
        internal class PolynomialSequence : IFillSequence
        {
            private PBV curve;

            private int from;
            private int to;

            public PolynomialSequence(object[] srcList, int start, int end, int singleValuesCount)
            {
                // Enter all known xs and ys in these arrays:
                double[] xs = new double[singleValuesCount];
                double[] ys = new double[singleValuesCount];

                int j = 0;
                for (int i = start; i <= end; i++)
                {
                    if (srcList[i] != null)
                    {
                        // xs holds the offset within the part, so gaps left by nulls are kept in
                        // the fit.
                        xs[j] = i - start;
                        ys[j] = ((Numeric)srcList[i]).Value;

                        ++j;
                    }
                }

                curve = new PBV(xs, ys);

                from = start;
                to = end;
            }

            public object GetValue(object target, int base_)
            {
                if (target == null)
                    return null;

                // Evaluates the curve at the local index from CompositeSequence; the result's type
                // follows the source value at this position, as in LinearSequence.
                double result = curve.W(base_);

                Type type = target.GetType();
                if (type == WWV.J)
                    return new Number(result);
                else if (type == WWV.I)
                    return new Percent(result);
                else if (type == WWV.P)
                    return new Currency(result);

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

            public bool IsIntegerSequence
            {
                get
                {
                    // Returns TCV.I applied to curve.M; CreateSequence keeps the polynomial when
                    // this is true.
                    return TCV.I(curve.M);
                }
            }
        }

        /// <summary>
        /// Extends dates by a fixed span, a number of months or a number of years, as GetDateDeltas
        /// found.
        /// </summary>
        internal class DateSequence : IFillSequence
        {
            private int from;
            private int to;

            /// <summary>
            /// The date of the part's first cell; every value is computed from it, not from the
            /// previous value.
            /// </summary>
            private DateTime startDate;

            private TimeSpan dayDelta;
            private int monthDelta;
            private int yearDelta;

            public DateSequence(object[] srcList, int start, int end, TimeSpan dayDelta, int monthDelta, int yearDelta)
            {
                // The start is the first cell of this part, srcList[start].
                startDate = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)srcList[start]).DN();
                from = start;
                to = end;
                this.dayDelta = dayDelta;
                this.monthDelta = monthDelta;
                this.yearDelta = yearDelta;
            }

            public object GetValue(object target, int base_)
            {
                DateTime newDate;
                // Only one unit is used: days first, then months, then years. AddMonths clamps to
                // the end of the month, and since each value comes from startDate, 31 Jan stepped
                // monthly gives 29 Feb in a leap year, then 31 Mar. Two equal dates leave all
                // deltas zero, so AddYears(0) repeats the date.
                if (dayDelta != TimeSpan.Zero)
                    newDate = startDate.AddTicks(dayDelta.Ticks * base_);
                else if (monthDelta != 0)
                    newDate = startDate.AddMonths(monthDelta * base_);
                else
                    newDate = startDate.AddYears(yearDelta * base_);

                return new IxvoTran.Spreadsheet.Wpf.Expressions.Date(newDate);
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
        /// Extends times by a fixed TimeSpan counted from the part's first cell.
        /// </summary>
        internal class TimeSequence : IFillSequence
        {
            private int from;
            private int to;

            private TimeSpan startTime;
            private TimeSpan delta;

            public TimeSequence(object[] srcList, int start, int end, TimeSpan delta)
            {
                // Like DateSequence, the start comes from the first cell of this part.
                startTime = ((Time)srcList[start]).MN();
                from = start;
                to = end;
                this.delta = delta;
            }

            public object GetValue(object target, int base_)
            {
                // Example: start 09:00, delta 30 minutes and base_ -2 give 08:00.
                TimeSpan newValue = new TimeSpan(startTime.Ticks + (base_) * delta.Ticks);
                return new Time(newValue);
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
        /// Contract shared by all fill sequences: GetValue turns a source value and an index into
        /// the value for one target cell.
        /// </summary>
        internal interface IFillSequence
        {
            /// <summary>
            /// Performs type-specific manipulations on the copied data, if any.
            /// </summary>
            /// <param name="value">The value.</param>
            /// <param name="index">The index.</param>
            object GetValue(object value, int index);

            /// <summary>
            /// From and To are the first and last source positions of the part the sequence covers;
            /// CompositeSequence uses To - From + 1 as the part's length.
            /// </summary>
            int From
            {
                get;
            }

            int To
            {
                get;
            }
        }
    }
}
