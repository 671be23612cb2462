/*
 * Fills spreadsheet ranges by copying or extending series. The public Fill works on each row or
 * column of a range in one of three ways: it can hand the leading filled run to the private Fill,
 * walk step by step from the first cell (date, linear or growth), or refit every numeric cell
 * through STF. AutoFill and the private Fill extend a source range into a target in one of four
 * LYF directions. For that, CreateSeries splits each source row or column into runs of like values
 * and gives each run an ISeries, and CompositeSeries maps every target offset to the right run and
 * an offset inside it; styles are then tiled from source to target. All writes happen between
 * worksheet.BeginInit and EndInit, inside a change-tracking command that is undone if anything
 * throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace A {
	/// <summary>
	/// Holds no instance state; the name tables and formats below are static and shared by
	/// ParseTextIndex and TextSeries.
	/// </summary>
	internal sealed class RangeAutoFiller
	{
		public RangeAutoFiller() {
		}
		/// <summary>
		/// Name tables for text series: ParseTextIndex returns a match's position in one of these
		/// arrays, and TextSeries turns a shifted position back into an entry, wrapping at the
		/// array length (7 or 12 here).
		/// </summary>
		private static string[] ShortDayNames = new string[]{LCF.V(17499), LCF.V(17506), LCF.V(17513), LCF.V(17520), LCF.V(17527), LCF.V(17534), LCF.V(17541)};
		private static string[] LongDayNames = new string[]{LCF.V(17548), LCF.V(17561), LCF.V(17574), LCF.V(17589), LCF.V(17608), LCF.V(17625), LCF.V(17638)};
		private static string[] ShortMonthNames = new string[]{LCF.V(17655), LCF.V(17662), LCF.V(17669), LCF.V(17676), LCF.V(17683), LCF.V(17690), LCF.V(17697), LCF.V(17704), LCF.V(17711), LCF.V(17718), LCF.V(17725), LCF.V(17732)};
		private static string[] LongMonthNames = new string[]{LCF.V(17739), LCF.V(17754), LCF.V(17771), LCF.V(17782), LCF.V(17683), LCF.V(17793), LCF.V(17802), LCF.V(17811), LCF.V(17824), LCF.V(17843), LCF.V(17858), LCF.V(17875)};
		/// <summary>
		/// ParseTextIndex assigns one of these four formats to a name found in the matching table.
		/// TextSeries compares a run's format against these fields to choose a name table, and any
		/// other format goes to string.Format instead.
		/// </summary>
		private static string ShortDayFormat = LCF.V(17892);
		private static string LongDayFormat = LCF.V(17909);
		private static string ShortMonthFormat = LCF.V(17924);
		private static string LongMonthFormat = LCF.V(17945);
		/// <summary>
		/// Fills each row (Across) or column (Down) of range according to fillType; Cells and
		/// CellStorage are indexed column first. An invalid range returns before BeginInit, so no
		/// EndInit is owed. step, stopValue and dateUnit only matter in the stepwise branch, and
		/// trend chooses the STF branch for non-date fills.
		/// </summary>
		public void Fill(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, IxvoTran.Spreadsheet.Wpf.CellRef range, IxvoTran.Spreadsheet.Wpf.FillType fillType, IxvoTran.Spreadsheet.Wpf.FillDirection direction, IxvoTran.Spreadsheet.Wpf.FillDate dateUnit, double step, double? stopValue, bool trend)
		{
			if (!range.IsValid)
			{
				return;
			}
			worksheet.BeginInit();
			// Changes go through a tracking command so that a throw inside the try rolls the whole
			// fill back through Undo; the exception itself is not rethrown.
			using (IxvoTran.Spreadsheet.Wpf.TrackChangesCommand command = worksheet.VT())
			{
				try
				{
					if (fillType == IxvoTran.Spreadsheet.Wpf.FillType.AutoFill)
					{
						int lineStart = range.Top;
						int lineEnd = range.Bottom;
						if (direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Down)
						{
							lineStart = range.Left;
							lineEnd = range.Right;
						}
						for (int line = lineStart; line <= lineEnd; line++)
						{
							int first = range.Left;
							int last = range.Right;
							if (direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Down)
							{
								first = range.Top;
								last = range.Bottom;
							}
							// lastFilled ends as the last index of the first non-empty run: blanks
							// before it are skipped, and the first blank after it stops the scan.
							// For [empty, 5, 6, empty, 9] over indices 0..4 it is 2, so 0..2
							// becomes the source and 3..4 the target, and the 9 is rewritten by
							// the series.
							int lastFilled = -1;
							for (int index = first; index <= last; index++)
							{
								object data = ((direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? worksheet.Cells[index, line].Data : worksheet.Cells[line, index].Data);
								if (data == null && lastFilled != -1)
								{
									lastFilled = index - 1;
									break;
								}
								if (data != null)
								{
									lastFilled = index;
								}
							}
							// A line with no data at all is left untouched.
							if (lastFilled != -1)
							{
								IxvoTran.Spreadsheet.Wpf.CellRef sourceRange = ((direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? new IxvoTran.Spreadsheet.Wpf.CellRef(first, line, lastFilled, line, range.SheetRef) : new IxvoTran.Spreadsheet.Wpf.CellRef(line, first, line, lastFilled, range.SheetRef));
								IxvoTran.Spreadsheet.Wpf.CellRef targetRange = ((direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? new IxvoTran.Spreadsheet.Wpf.CellRef(lastFilled + 1, line, last, line, range.SheetRef) : new IxvoTran.Spreadsheet.Wpf.CellRef(line, lastFilled + 1, line, last, range.SheetRef));
								// Across extends with LYF.K and Down with LYF.I, the two
								// directions whose offsets count forward from the source. copyOnly
								// and checkTarget are off, so values follow the detected series
								// and every target cell is written.
								Fill(worksheet, sourceRange, targetRange, (direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? LYF.K : LYF.I, false, false);
							}
						}
					}
					else if (fillType == IxvoTran.Spreadsheet.Wpf.FillType.Date || !trend)
					{
						// Stepwise branch, used for Date fills and for Linear or Growth when trend
						// is false. Only the first cell of each line seeds the walk; it must hold
						// a Numeric that is not a Logical, otherwise the line is skipped.
						int lineStart = range.Top;
						int lineEnd = range.Bottom;
						if (direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Down)
						{
							lineStart = range.Left;
							lineEnd = range.Right;
						}
						for (int line = lineStart; line <= lineEnd; line++)
						{
							int first = range.Left;
							int last = range.Right;
							if (direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Down)
							{
								first = range.Top;
								last = range.Bottom;
							}
							// CellStorage yields null where no cell is stored, which also skips
							// the line.
							HAF startCell = ((direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? worksheet.CellStorage[first, line] : worksheet.CellStorage[line, first]);
							if (startCell != null)
							{
								object startValue = startCell.Value;
								if (startValue != null && startValue is IxvoTran.Spreadsheet.Wpf.Expressions.Numeric && !(startValue is IxvoTran.Spreadsheet.Wpf.Expressions.Logical))
								{
									// The start is read both as a date and as a plain number
									// through worksheet.Locale; the date feeds Date fills, the
									// number feeds Linear and Growth.
									DateTime startDate = ((IConvertible)startValue).ToDateTime(worksheet.Locale);
									double startNumber = ((IConvertible)startValue).ToDouble(worksheet.Locale);
									// stepCount is the number of cells written so far plus one. It
									// multiplies step for Day, Month and Year, so each target is
									// computed from startDate and not from the previous result.
									// From January 31 with a one-month step this gives
									// AddMonths(1), AddMonths(2) and so on; .NET clamps each
									// result to the month's end without carrying the clamp
									// forward, so the second value is March 31, not March 28.
									int stepCount = 1;
									DateTime date = startDate;
									double current = startNumber;
									for (int index = first + 1; index <= last; index++)
									{
										switch (fillType)
										{
										case IxvoTran.Spreadsheet.Wpf.FillType.Date:
											switch (dateUnit)
											{
											case IxvoTran.Spreadsheet.Wpf.FillDate.Day:
												date = startDate.AddDays(step * (double)stepCount);
												break;
											case IxvoTran.Spreadsheet.Wpf.FillDate.Weekday:
												// Weekday is the one unit that walks from the
												// previous date: it adds step days, then moves
												// forward one day at a time while CYF.I reports true
												// for the date.
												for (date = date.AddDays(step); CYF.I(date); date = date.AddDays(1.0))
												{
												}
												break;
											case IxvoTran.Spreadsheet.Wpf.FillDate.Month:
												// The month or year count is truncated to int, so a
												// step of 1.5 advances by 1, 3, 4, 6 as stepCount
												// grows.
												date = startDate.AddMonths((int)(step * (double)stepCount));
												break;
											case IxvoTran.Spreadsheet.Wpf.FillDate.Year:
												date = startDate.AddYears((int)(step * (double)stepCount));
												break;
											}
											// Date results are stored as the day count from
											// Expressions.Date.J, keeping any fractional day that
											// comes from the start value's time.
											current = (date - IxvoTran.Spreadsheet.Wpf.Expressions.Date.J).TotalDays;
											break;
										case IxvoTran.Spreadsheet.Wpf.FillType.Linear:
											// Linear and Growth accumulate on current: start 3
											// with step 2 gives 5, 7, 9 for Linear and 6, 12, 24
											// for Growth.
											current += step;
											break;
										case IxvoTran.Spreadsheet.Wpf.FillType.Growth:
											current *= step;
											break;
										}
										// The stop test comes before the write, so a value that
										// reaches stopValue is not written. Start 10, step 5 and
										// stop 25 write 15 and 20, and the line ends at 25.
										if (IsBeyondStop(current, step, stopValue))
										{
											break;
										}
										// The new value keeps the start cell's Numeric type
										// through CreateNumeric, so each written cell has the same
										// kind as the start cell.
										IxvoTran.Spreadsheet.Wpf.Expressions.Numeric value = CreateNumeric(current, startValue.GetType());
										IxvoTran.Spreadsheet.Wpf.Cell cell = ((direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? worksheet.Cells[index, line] : worksheet.Cells[line, index]);
										cell.Data = value;
										stepCount++;
									}
								}
							}
						}
					}
					else
					{
						// Trend branch for Linear or Growth when trend is true. Every Numeric,
						// non-Logical cell of the line contributes its offset from first and its
						// value to an STF fit. Then every cell of the line, original ones
						// included, is overwritten with a plain Number read from that fit.
						int lineStart = range.Top;
						int lineEnd = range.Bottom;
						if (direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Down)
						{
							lineStart = range.Left;
							lineEnd = range.Right;
						}
						for (int line = lineStart; line <= lineEnd; line++)
						{
							int first = range.Left;
							int last = range.Right;
							if (direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Down)
							{
								first = range.Top;
								last = range.Bottom;
							}
							List<double> positions = new List<double>();
							List<double> values = new List<double>();
							for (int index = first; index <= last; index++)
							{
								HAF cell = ((direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? worksheet.CellStorage[index, line] : worksheet.CellStorage[line, index]);
								if (cell != null)
								{
									if (cell.Data is IxvoTran.Spreadsheet.Wpf.Expressions.Numeric && !(cell.Data is IxvoTran.Spreadsheet.Wpf.Expressions.Logical))
									{
										positions.Add(index - first);
										values.Add(((IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)cell.Data).Value);
									}
								}
							}
							// Growth needs all values above zero: one zero or negative value
							// leaves the whole line untouched, as does a line with no numbers.
							bool hasNonPositive = false;
							if (fillType == IxvoTran.Spreadsheet.Wpf.FillType.Growth)
							{
								foreach (double item in values)
								{
									if (item <= 0.0)
									{
										hasNonPositive = true;
										break;
									}
								}
							}
							if (positions.Count <= 0 || hasNonPositive)
							{
								continue;
							}
							// A lone number gets a second point one position later and one higher,
							// so the fit always has two points: a single 7 at offset 0 adds the
							// point (1, 8).
							if (positions.Count == 1)
							{
								positions.Add(positions[0] + 1.0);
								values.Add(values[0] + 1.0);
							}
							// STF is told whether the fill is Growth; the same fit is then read at
							// every offset from first.
							STF fit = new STF(positions, values, fillType == IxvoTran.Spreadsheet.Wpf.FillType.Growth, true);
							for (int index = first; index <= last; index++)
							{
								IxvoTran.Spreadsheet.Wpf.Cell target = ((direction == IxvoTran.Spreadsheet.Wpf.FillDirection.Across) ? worksheet.Cells[index, line] : worksheet.Cells[line, index]);
								target.Data = new IxvoTran.Spreadsheet.Wpf.Expressions.Number(fit.K(index - first));
							}
						}
					}
				}
				catch
				{
					command?.Undo();
				}
			}
			worksheet.EndInit();
		}

		/// <summary>
		/// Convenience overload that writes every target cell whatever it currently holds
		/// (checkTarget false).
		/// </summary>
		public bool AutoFill(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, IxvoTran.Spreadsheet.Wpf.CellRef source, IxvoTran.Spreadsheet.Wpf.CellRef target, LYF direction, bool copyOnly)
		{
			return AutoFill(worksheet, source, target, direction, copyOnly, false);
		}

		/// <summary>
		/// Wraps the private Fill in BeginInit/EndInit and a tracked command that is undone on any
		/// exception. When target.AM(source) holds it returns false without touching the sheet;
		/// otherwise it returns Fill's result.
		/// </summary>
		public bool AutoFill(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, IxvoTran.Spreadsheet.Wpf.CellRef source, IxvoTran.Spreadsheet.Wpf.CellRef target, LYF direction, bool copyOnly, bool checkTarget)
		{
			if (target.AM(source))
			{
				return false;
			}
			bool result = true;
			worksheet.BeginInit();
			using (IxvoTran.Spreadsheet.Wpf.TrackChangesCommand command = worksheet.VT())
			{
				try
				{
					result = Fill(worksheet, source, target, direction, copyOnly, checkTarget);
				}
				catch
				{
					command?.Undo();
				}
			}
			worksheet.EndInit();
			return result;
		}

		private bool Fill(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, IxvoTran.Spreadsheet.Wpf.CellRef source, IxvoTran.Spreadsheet.Wpf.CellRef target, LYF direction, bool copyOnly, bool checkTarget)
		{
			// Repeated here because the public Fill calls this overload directly, without
			// AutoFill's check.
			if (target.AM(source))
			{
				return false;
			}
			switch (direction)
			{
			case LYF.V:
			{
				for (int row = source.Top; row <= source.Bottom; row++)
				{
					if (row - source.Top >= target.Height)
					{
						break;
					}
					// values holds one entry per source cell. A formula cell is stored as the HAF
					// itself, which CreateSeries always makes a copy run of its own; other cells
					// are stored as their Value, and positions with nothing stored stay null.
					object[] values = new object[source.Width];
					for (int column = source.Left; column <= source.Right; column++)
					{
						HAF cell = worksheet.CellStorage[column, row];
						if (cell != null && IxvoTran.Spreadsheet.Wpf.Utilities.IsFormula(cell.Data))
						{
							values[column - source.Left] = cell;
						}
						else if (cell != null)
						{
							values[column - source.Left] = cell.Value;
						}
					}
					// copyOnly replaces the detected series with CopySeries, which repeats the
					// source cells unchanged.
					ISeries series = ((!copyOnly) ? CreateSeries(values) : CopySeries.Instance);
					for (int column = target.Right; column >= target.Left; column--)
					{
						// Offsets run -1, -2, … from target.Right, and sourceIndex walks the
						// source backwards from its last cell. With a width of 3, offsets -1 to -4
						// pick indices 2, 1, 0, 2, relying on C#'s % keeping the sign of the
						// dividend.
						int offset = column - target.Right - 1;
						int sourceIndex = (offset + 1) % source.Width + source.Width - 1;
						object value = series.GetValue(values[sourceIndex], offset);
						int targetRow = target.Top + (row - source.Top);
						IxvoTran.Spreadsheet.Wpf.Cell targetCell = worksheet.Cells[column, targetRow];
						bool apply = true;
						if (checkTarget)
						{
							// With checkTarget, worksheet.EK decides per cell whether the value is
							// written; when it returns false the cell keeps its content.
							apply = worksheet.EK(targetCell, value);
						}
						if (apply)
						{
							// A null from the series, as for a blank source position, clears the
							// target cell instead.
							if (value != null)
							{
								// SetData also receives the column and row distance, here the same
								// negative offset that the series used.
								targetCell.SetData(value, column - target.Right - 1, 0);
							}
							else
							{
								targetCell.Clear();
							}
						}
					}
				}
				break;
			}
			case LYF.U:
			{
				// Column-wise counterpart of V: each source column is extended upward from
				// target.Bottom, and the negative row distance goes to SetData as the vertical
				// component.
				for (int column = source.Left; column <= source.Right; column++)
				{
					if (column - source.Left >= target.Width)
					{
						break;
					}
					object[] values = new object[source.Height];
					for (int row = source.Top; row <= source.Bottom; row++)
					{
						HAF cell = worksheet.CellStorage[column, row];
						if (cell != null && IxvoTran.Spreadsheet.Wpf.Utilities.IsFormula(cell.Data))
						{
							values[row - source.Top] = cell;
						}
						else if (cell != null)
						{
							values[row - source.Top] = cell.Value;
						}
					}
					ISeries series = ((!copyOnly) ? CreateSeries(values) : CopySeries.Instance);
					for (int row = target.Bottom; row >= target.Top; row--)
					{
						int offset = row - target.Bottom - 1;
						int sourceIndex = (offset + 1) % source.Height + source.Height - 1;
						object value = series.GetValue(values[sourceIndex], offset);
						int targetColumn = target.Left + (column - source.Left);
						IxvoTran.Spreadsheet.Wpf.Cell targetCell = worksheet.Cells[targetColumn, row];
						bool apply = true;
						if (checkTarget)
						{
							apply = worksheet.EK(targetCell, value);
						}
						if (apply)
						{
							if (value != null)
							{
								targetCell.SetData(value, 0, row - target.Bottom - 1);
							}
							else
							{
								targetCell.Clear();
							}
						}
					}
				}
				break;
			}
			case LYF.K:
			{
				for (int row = source.Top; row <= source.Bottom; row++)
				{
					if (row - source.Top >= target.Height)
					{
						break;
					}
					object[] values = new object[source.Width];
					for (int column = source.Left; column <= source.Right; column++)
					{
						HAF cell = worksheet.CellStorage[column, row];
						if (cell != null && IxvoTran.Spreadsheet.Wpf.Utilities.IsFormula(cell.Data))
						{
							values[column - source.Left] = cell;
						}
						else if (cell != null)
						{
							values[column - source.Left] = cell.Value;
						}
					}
					ISeries series = ((!copyOnly) ? CreateSeries(values) : CopySeries.Instance);
					for (int column = target.Left; column <= target.Right; column++)
					{
						// The first target cell gets offset source.Width, one past the source's
						// own positions 0..Width-1, and values cycles from the first source cell:
						// with a width of 2, offsets 2, 3, 4 read indices 0, 1, 0.
						int offset = column - target.Left + source.Width;
						object value = series.GetValue(values[offset % source.Width], offset);
						int targetRow = target.Top + (row - source.Top);
						IxvoTran.Spreadsheet.Wpf.Cell targetCell = worksheet.Cells[column, targetRow];
						bool apply = true;
						if (checkTarget)
						{
							apply = worksheet.EK(targetCell, value);
						}
						if (apply)
						{
							if (value != null)
							{
								// SetData gets the 1-based column distance from the target's left
								// edge.
								targetCell.SetData(value, column - target.Left + 1, 0);
							}
							else
							{
								targetCell.Clear();
							}
						}
					}
				}
				break;
			}
			case LYF.I:
			{
				// Column-wise counterpart of K, extending each source column downward with offsets
				// starting at source.Height.
				for (int column = source.Left; column <= source.Right; column++)
				{
					if (column - source.Left >= target.Width)
					{
						break;
					}
					object[] values = new object[source.Height];
					for (int row = source.Top; row <= source.Bottom; row++)
					{
						HAF cell = worksheet.CellStorage[column, row];
						if (cell != null && IxvoTran.Spreadsheet.Wpf.Utilities.IsFormula(cell.Data))
						{
							values[row - source.Top] = cell;
						}
						else if (cell != null)
						{
							values[row - source.Top] = cell.Value;
						}
					}
					ISeries series = ((!copyOnly) ? CreateSeries(values) : CopySeries.Instance);
					for (int row = target.Top; row <= target.Bottom; row++)
					{
						int offset = row - target.Top + source.Height;
						object value = series.GetValue(values[offset % source.Height], offset);
						int targetColumn = target.Left + (column - source.Left);
						IxvoTran.Spreadsheet.Wpf.Cell targetCell = worksheet.Cells[targetColumn, row];
						bool apply = true;
						if (checkTarget)
						{
							apply = worksheet.EK(targetCell, value);
						}
						if (apply)
						{
							if (value != null)
							{
								targetCell.SetData(value, 0, row - target.Top + 1);
							}
							else
							{
								targetCell.Clear();
							}
						}
					}
				}
				break;
			}
			}
			// Styles are copied after the values in every direction, copyOnly included; RBF.O
			// receives right and bottom one past the last cell.
			RBF sourceCells = RBF.O(source.Left, source.Top, source.Right + 1, source.Bottom + 1);
			List<XBF> sourceStyles = worksheet.Styles.GM(sourceCells);
			HashSet<XBF> regionStyles = null;
			HashSet<XBF> removedStyles = null;
			// When worksheet.VI() is true, QF and IM collect the affected styles into two sets
			// that BI receives at the end; otherwise both sets stay null.
			bool trackStyles = worksheet.VI();
			if (trackStyles)
			{
				regionStyles = new HashSet<XBF>();
				removedStyles = new HashSet<XBF>();
			}
			RBF targetCells = RBF.O(target.Left, target.Top, target.Right + 1, target.Bottom + 1);
			// QF runs on the whole target before any tile is applied.
			worksheet.Styles.QF(targetCells, regionStyles, removedStyles);
			int width = source.Width;
			int height = source.Height;
			int startX;
			// When the target lies left of the source, tiling starts far enough left that the last
			// tile ends at the target's right edge, which keeps the pattern aligned with the
			// source side. A source width of 3 and a target width of 7 start at targetCells.Right
			// - 9, giving tiles at -9, -6 and -3 from that edge.
			if (targetCells.X < sourceCells.X)
			{
				startX = targetCells.Right - width * (int)Math.Ceiling((double)targetCells.Width / (double)width);
			}
			else
			{
				startX = targetCells.Left;
			}
			// Same alignment vertically, for a target above the source.
			int startY = ((targetCells.Y >= sourceCells.Y) ? targetCells.Top : (targetCells.Bottom - height * (int)Math.Ceiling((double)targetCells.Height / (double)height)));
			for (int x = startX; x <= target.Right; x += width)
			{
				for (int y = startY; y <= target.Bottom; y += height)
				{
					RBF tile = new RBF(x, y, width, height);
					// Each tile goes to IM together with the full target rectangle; the first tile
					// can begin outside the target when the target size is not a multiple of the
					// source size.
					worksheet.Styles.IM(sourceCells, tile, targetCells, sourceStyles, regionStyles, removedStyles);
				}
			}
			if (trackStyles)
			{
				worksheet.BI(regionStyles, removedStyles);
			}
			return true;
		}

		/// <summary>
		/// Reports whether value has passed stopValue in the step's direction, and is never true
		/// without a stop value. A positive step stops at values at or above the stop, a zero or
		/// negative step at values at or below it. So step -2 from 10 with stop 5 writes 8 and 6
		/// and stops at 4.
		/// </summary>
		private static bool IsBeyondStop(double value, double step, double? stopValue)
		{
			if (!stopValue.HasValue)
			{
				return false;
			}
			if (step > 0.0)
			{
				if (value >= stopValue.Value)
				{
					return true;
				}
			}
			else if (value <= stopValue.Value)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a Numeric of the same kind as type; any type not listed gives null.
		/// </summary>
		private static IxvoTran.Spreadsheet.Wpf.Expressions.Numeric CreateNumeric(double value, Type type)
		{
			if (type == XGF.U)
			{
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Number(value);
			}
			if (type == XGF.J)
			{
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Currency(value);
			}
			if (type == XGF.W)
			{
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Percent(value);
			}
			if (type == XGF.I)
			{
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Time(value);
			}
			if (type == XGF.K)
			{
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Date(value);
			}
			return null;
		}

		/// <summary>
		/// Splits one source line into runs of like values and returns a CompositeSeries with one
		/// segment entry per position, each pointing at the ISeries of its run. The types XGF.U,
		/// XGF.W and XGF.J merge into XGF.V, so they share numeric runs. Null or empty input gives
		/// null.
		/// </summary>
		private static ISeries CreateSeries(object[] values)
		{
			if (values == null)
			{
				return null;
			}
			ISeries[] segments = new ISeries[values.Length];
			if (values.Length == 0)
			{
				return null;
			}
			ISeries series;
			int segmentStart = -1;
			string format = null;
			List<int> indices = new List<int>();
			Type segmentType = null;
			for (int i = 0; i < values.Length; i++)
			{
				object value = values[i];
				bool newSegment = false;
				// A blank keeps a numeric run going; after anything else it opens a run with no
				// type, and each further blank opens another.
				if (value == null && segmentType != XGF.V)
				{
					newSegment = true;
				}
				Type type = null;
				string valueFormat = null;
				int? textIndex = null;
				if (value != null)
				{
					type = value.GetType();
					if (type == XGF.U || type == XGF.W || type == XGF.J)
					{
						type = XGF.V;
					}
				}
				else if (segmentType == XGF.V)
				{
					type = XGF.V;
				}
				if (segmentType == null)
				{
					newSegment = true;
				}
				if (segmentType != type)
				{
					newSegment = true;
				}
				if (type == typeof(HAF))
				{
					newSegment = true;
				}
				// Text is parsed against the current run's format; a text whose format differs, or
				// any text while the run has no format, starts a new run. Two texts with trailing
				// digits and the same prefix share a run, while texts without a recognised pattern
				// each stand alone.
				if (type == XGF.AM)
				{
					textIndex = ParseTextIndex(((IxvoTran.Spreadsheet.Wpf.Expressions.Text)value).Value, format, out valueFormat);
					if (format == null || format != valueFormat)
					{
						newSegment = true;
					}
				}
				if (newSegment)
				{
					// The previous run is closed before indices is cleared, so each run's series
					// sees only its own text indices.
					if (segmentStart != -1)
					{
						series = CreateSegmentSeries(segmentType, values, segmentStart, i - 1, format, indices);
						for (int k = segmentStart; k <= i - 1; k++)
						{
							segments[k] = series;
						}
					}
					segmentStart = i;
					segmentType = type;
					format = valueFormat;
					indices.Clear();
				}
				if (textIndex.HasValue)
				{
					indices.Add(textIndex.Value);
				}
			}
			// The last run is closed after the loop; segmentStart is at least 0 here because the
			// first value always opens a run.
			series = CreateSegmentSeries(segmentType, values, segmentStart, values.Length - 1, format, indices);
			for (int k = segmentStart; k <= values.Length - 1; k++)
			{
				segments[k] = series;
			}
			return new CompositeSeries(segments);
		}

		/// <summary>
		/// Picks the series for one run from..to. Numeric runs step or trend, text, date and time
		/// runs step only when their entries are evenly spaced and copy otherwise, and formulas,
		/// XGF.O and FormattedText values copy. Any other type, including untyped blank runs, gives
		/// null.
		/// </summary>
		private static ISeries CreateSegmentSeries(Type type, object[] values, int from, int to, string format, List<int> indices)
		{
			if (type == XGF.V)
			{
				// count ignores blanks, which numeric runs can contain.
				int count = 0;
				for (int i = from; i <= to; i++)
				{
					if (values[i] != null)
					{
						count++;
					}
				}
				if (count == 1)
				{
					// values.Length is the whole line, so a line holding one numeric cell copies
					// it, while one number inside a longer line counts up by 1.
					if (values.Length == 1)
					{
						return CopySeries.Instance;
					}
					return new LinearSeries(values, from, to, 1.0);
				}
				TrendSeries trendSeries = new TrendSeries(values, from, to, count);
				if (!trendSeries.IsIntegerSequence)
				{
					// GetNumericStep scans the whole values array, not just from..to, so any
					// non-numeric entry elsewhere in the line makes it return 0 and keeps the
					// TrendSeries.
					double step = GetNumericStep(values);
					if (BBF.W(step) && !BBF.J(step))
					{
						return new LinearSeries(values, from, to, step);
					}
				}
				return trendSeries;
			}
			if (type == XGF.AM)
			{
				if (format == null)
				{
					return CopySeries.Instance;
				}
				// A step of 0 means the indices are uneven or all equal, and the run is copied:
				// 'Q1', 'Q1' copies, while 'Q1', 'Q3' steps by 2.
				int step = GetIntegerStep(indices);
				if (step != 0)
				{
					return new TextSeries(indices, format, from, to, step);
				}
				return CopySeries.Instance;
			}
			if (type == XGF.K)
			{
				TimeSpan interval;
				int months;
				int years;
				// Slice limits the step check to the run's own dates; when TryGetDateStep finds
				// uneven spacing the run is copied.
				if (TryGetDateStep(Slice(values, from, to), out interval, out months, out years))
				{
					return new DateSeries(values, from, to, interval, months, years);
				}
				return CopySeries.Instance;
			}
			if (type == XGF.I)
			{
				TimeSpan interval;
				if (TryGetTimeStep(Slice(values, from, to), out interval))
				{
					return new TimeSeries(values, from, to, interval);
				}
				return CopySeries.Instance;
			}
			if (type == typeof(HAF))
			{
				return CopySeries.Instance;
			}
			if (type == XGF.O || type == typeof(IxvoTran.Spreadsheet.Wpf.FormattedText))
			{
				return CopySeries.Instance;
			}
			return null;
		}

		// Copies the values from..to, so a segment's step is read from its own entries.
		private static object[] Slice(object[] values, int from, int to)
		{
			object[] segmentValues = new object[to - from + 1];
			Array.Copy(values, from, segmentValues, 0, segmentValues.Length);
			return segmentValues;
		}

		/// <summary>
		/// Returns the common difference of values: 1 when there are fewer than two, and 0 when any
		/// difference departs from the first. [1, 3, 5] gives 2; [1, 3, 6] gives 0.
		/// </summary>
		private static int GetIntegerStep(IList<int> values)
		{
			if (values == null || values.Count < 2)
			{
				return 1;
			}
			int step = values[1] - values[0];
			for (int i = 2; i < values.Count; i++)
			{
				if (values[i] - values[i - 1] != step)
				{
					return 0;
				}
			}
			return step;
		}

		/// <summary>
		/// Returns the common difference of the numeric entries, skipping blanks. A non-Numeric
		/// entry, or a difference more than BBF.P away from the first, gives 0; fewer than two
		/// numbers give 1. [2, null, 4, 6] gives 2, because the blank is skipped and 4 − 2 counts
		/// as one step.
		/// </summary>
		private static double GetNumericStep(IEnumerable values)
		{
			double? previous = null;
			double? step = null;
			foreach (object item in values)
			{
				if (item == null)
				{
					continue;
				}
				if (!(item is IxvoTran.Spreadsheet.Wpf.Expressions.Numeric))
				{
					return 0.0;
				}
				double value = ((IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)item).Value;
				if (previous.HasValue)
				{
					double difference = value - previous.Value;
					if (!step.HasValue)
					{
						step = difference;
					}
					else if (Math.Abs(step.Value - difference) > BBF.P)
					{
						return 0.0;
					}
				}
				previous = value;
			}
			if (!step.HasValue)
			{
				return 1.0;
			}
			return step.Value;
		}

		private static bool TryGetDateStep(object[] values, out TimeSpan interval, out int months, out int years)
		{
			// Values are the segment's own entries, read from index 0 and cast to Date. One date steps
			// one day, and two dates step by their difference.
			if (values.Length < 3)
			{
				if (values.Length == 2)
				{
					GetDateDifference(((IxvoTran.Spreadsheet.Wpf.Expressions.Date)values[0]).KY(), ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)values[1]).KY(), out interval, out months, out years);
				}
				else
				{
					interval = TimeSpan.FromDays(1.0);
					months = 0;
					years = 0;
				}
				return true;
			}
			// Three or more dates must repeat the first pair's difference exactly, in interval,
			// months and years alike; dates on the 1st, 2nd and 4th of one month fail, and all
			// outputs are then zero.
			DateTime firstDate = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)values[0]).KY();
			DateTime previousDate = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)values[1]).KY();
			GetDateDifference(firstDate, previousDate, out var firstInterval, out var firstMonths, out var firstYears);
			for (int i = 2; i < values.Length; i++)
			{
				DateTime currentDate = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)values[i]).KY();
				GetDateDifference(previousDate, currentDate, out var currentInterval, out var currentMonths, out var currentYears);
				if (firstInterval != currentInterval || firstMonths != currentMonths || firstYears != currentYears)
				{
					interval = TimeSpan.Zero;
					months = 0;
					years = 0;
					return false;
				}
				previousDate = currentDate;
			}
			interval = firstInterval;
			months = firstMonths;
			years = firstYears;
			return true;
		}

		/// <summary>
		/// Same rule as TryGetDateStep for Time values compared as TimeSpans: one time steps an
		/// hour, two step by their difference, and longer runs need every gap equal to the first.
		/// </summary>
		private static bool TryGetTimeStep(object[] values, out TimeSpan interval)
		{
			if (values.Length < 3)
			{
				if (values.Length == 2)
				{
					interval = ((IxvoTran.Spreadsheet.Wpf.Expressions.Time)values[1]).ZY() - ((IxvoTran.Spreadsheet.Wpf.Expressions.Time)values[0]).ZY();
				}
				else
				{
					interval = TimeSpan.FromHours(1.0);
				}
				return true;
			}
			TimeSpan firstTime = ((IxvoTran.Spreadsheet.Wpf.Expressions.Time)values[0]).ZY();
			TimeSpan previousTime = ((IxvoTran.Spreadsheet.Wpf.Expressions.Time)values[1]).ZY();
			TimeSpan firstInterval = previousTime - firstTime;
			for (int i = 2; i < values.Length; i++)
			{
				TimeSpan currentTime = ((IxvoTran.Spreadsheet.Wpf.Expressions.Time)values[i]).ZY();
				TimeSpan currentInterval = currentTime - previousTime;
				if (firstInterval != currentInterval)
				{
					interval = TimeSpan.Zero;
					return false;
				}
				previousTime = currentTime;
			}
			interval = firstInterval;
			return true;
		}

		/// <summary>
		/// Describes the gap between two dates with at most one non-zero part. The same day in the
		/// same month gives whole years, so identical dates give all zeros. The same day in another
		/// month counts months on an absolute scale: 15 January to 15 March of one year gives (2 +
		/// 12y) − (0 + 12y) = 2. Different days give the exact TimeSpan, so 31 January to 28
		/// February is 28 days.
		/// </summary>
		private static void GetDateDifference(DateTime first, DateTime second, out TimeSpan interval, out int months, out int years)
		{
			interval = TimeSpan.Zero;
			months = 0;
			years = 0;
			if (first.Day == second.Day)
			{
				if (first.Month == second.Month)
				{
					years = second.Year - first.Year;
				}
				else
				{
					months = second.Month - 1 + second.Year * 12 - (first.Month - 1 + first.Year * 12);
				}
				return;
			}
			interval = second - first;
		}

		/// <summary>
		/// Finds a numbering in text and returns it with a format that TextSeries can rebuild text
		/// from. Checks run in this order: trailing digits, leading digits, short then long day
		/// names, the LCF.V(1442) text, then short and long month names. The first match wins; no
		/// match, or empty or null text, gives null with a null format.
		/// </summary>
		private static int? ParseTextIndex(string text, string previousFormat, out string format)
		{
			if (string.IsNullOrEmpty(text))
			{
				format = null;
				return null;
			}
			// For 'Item07' the digit run is '07' and position stops at index 3, so the prefix is
			// 'Item', with braces doubled for string.Format, and the result is 7 with a two-zero
			// run in the format. A digit run beyond int range makes int.Parse throw
			// OverflowException, which the callers' catch turns into an Undo.
			if (char.IsDigit(text[text.Length - 1]))
			{
				int digits = 1;
				int position = text.Length - 2;
				while (position >= 0 && char.IsDigit(text[position]))
				{
					digits++;
					position--;
				}
				format = text.Substring(0, position + 1).Replace("{", "{{").Replace("}", "}}") + LCF.V(17489) + new string('0', digits) + LCF.V(17496);
				return int.Parse(text.Substring(position + 1), CultureInfo.InvariantCulture);
			}
			// Leading digits, as in '3rd', return 3 and keep the rest of the text after
			// LCF.V(3268) in the format.
			if (char.IsDigit(text[0]))
			{
				int digits = 1;
				while (digits < text.Length && char.IsDigit(text[digits]))
				{
					digits++;
				}
				format = LCF.V(3268) + text.Substring(digits);
				return int.Parse(text.Substring(0, digits), CultureInfo.InvariantCulture);
			}
			int index = IxvoTran.Spreadsheet.Wpf.Utilities.FindIgnoreCase(ShortDayNames, text);
			if (index != -1)
			{
				format = ShortDayFormat;
				return index;
			}
			index = IxvoTran.Spreadsheet.Wpf.Utilities.FindIgnoreCase(LongDayNames, text);
			if (index != -1)
			{
				format = LongDayFormat;
				return index;
			}
			// This text returns index 4 and reuses previousFormat, so it stays in the run's
			// current format; it falls back to ShortMonthFormat when the run has none.
			if (string.Compare(text, LCF.V(1442), ignoreCase: true) == 0)
			{
				format = previousFormat;
				if (format == null)
				{
					format = ShortMonthFormat;
				}
				return 4;
			}
			index = IxvoTran.Spreadsheet.Wpf.Utilities.FindIgnoreCase(ShortMonthNames, text);
			if (index != -1)
			{
				format = ShortMonthFormat;
				return index;
			}
			index = IxvoTran.Spreadsheet.Wpf.Utilities.FindIgnoreCase(LongMonthNames, text);
			if (index != -1)
			{
				format = LongMonthFormat;
				return index;
			}
			format = null;
			return null;
		}

		/// <summary>
		/// Maps a line-wide offset to a segment and an offset inside it. The segment is the one at
		/// position offset mod the line length, and each full cycle of the line adds that segment's
		/// length, so a segment advances only by its own cells. For source [5, x], with 5 a
		/// one-number LinearSeries and x a copy, offsets 2, 3, 4, 5 give 6, x, 7, x.
		/// </summary>
		internal class CompositeSeries : ISeries
		{
			private IList<ISeries> segments;
			public CompositeSeries(IList<ISeries> segments)
			{
				this.segments = segments;
			}

			public object GetValue(object value, int offset)
			{
				int index = 0;
				if (offset >= 0)
				{
					index = offset % segments.Count;
				}
				else
				{
					// Negative offsets are mapped from the end, so -1 is the last position. With a
					// single three-cell segment, the offset passes through unchanged in both
					// directions: -4 stays -4 and 4 stays 4.
					index = (offset + 1) % segments.Count + segments.Count - 1;
				}
				ISeries segment = segments[index];
				// A null segment comes from an untyped blank run and leads the caller to clear the
				// target cell.
				if (segment == null)
				{
					return null;
				}
				int segmentLength = segment.To - segment.From + 1;
				int cycle;
				int segmentOffset;
				if (offset >= 0)
				{
					cycle = offset / segments.Count;
					segmentOffset = offset % segments.Count - segment.From + cycle * segmentLength;
				}
				else
				{
					int backCycle = (offset + 1) / segments.Count;
					segmentOffset = (offset + 1) % segments.Count + segments.Count - 1 - segment.To + backCycle * segmentLength - 1;
				}
				return segment.GetValue(value, segmentOffset);
			}

			public int From => 0;

			public int To => segments.Count - 1;
		}

		/// <summary>
		/// Returns the source value unchanged for every offset; one lazily created instance is
		/// shared by all runs.
		/// </summary>
		internal class CopySeries : ISeries
		{
			private static CopySeries instance;

			private CopySeries()
			{
			}

			public object GetValue(object value, int offset)
			{
				return value;
			}

			public static CopySeries Instance
			{
				get
				{
					if (instance == null)
					{
						instance = new CopySeries();
					}
					return instance;
				}
			}

			public int From => 0;

			public int To => 0;
		}

		/// <summary>
		/// Arithmetic series over a run. start is the run's first number, and positions gives each
		/// line index the rank of the last number at or before it, so blanks reuse their
		/// predecessor's rank. The result is start plus step times cycle times count, plus step
		/// times rank. For [10, 20] with step 10, offsets 2 and 3 give 30 and 40.
		/// </summary>
		internal class LinearSeries : ISeries
		{
			private double start;

			private int from;

			private int to;

			private int count;

			private int[] positions;

			private double step;

			public LinearSeries(object[] values, int from, int to, double step)
			{
				positions = new int[values.Length];
				for (int i = from; i <= to; i++)
				{
					object value = values[i];
					if (value != null)
					{
						count++;
						if (count == 1)
						{
							start = ((IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)value).Value;
						}
					}
					positions[i] = count - 1;
				}
				this.from = from;
				this.to = to;
				this.step = step;
			}

			public object GetValue(object value, int offset)
			{
				if (value == null)
				{
					return null;
				}
				int length = to - from + 1;
				int position = 0;
				int cycle = 0;
				if (offset >= 0)
				{
					position = positions[offset % length];
					cycle = offset / length;
				}
				else
				{
					// Backward offsets count ranks down from the last one, and integer division
					// rounds cycle toward zero. For [10, 20] with step 10, offsets -1, -2, -3 give
					// 0, -10, -20, and cycle first becomes -1 at offset -3.
					position = -(positions[positions.Length - 1] - positions[positions.Length - Math.Abs((offset + 1) % length) - 1] + 1);
					cycle = (offset + 1) / length;
				}
				double result = start + step * (double)cycle * (double)count + step * (double)position;
				// The result keeps the source value's numeric kind; a blank source position or any
				// other type yields null.
				Type type = value.GetType();
				if (type == XGF.U)
				{
					return new IxvoTran.Spreadsheet.Wpf.Expressions.Number(result);
				}
				if (type == XGF.W)
				{
					return new IxvoTran.Spreadsheet.Wpf.Expressions.Percent(result);
				}
				if (type == XGF.J)
				{
					return new IxvoTran.Spreadsheet.Wpf.Expressions.Currency(result);
				}
				return null;
			}

			public int From => from;

			public int To => to;
		}

		/// <summary>
		/// Rebuilds text from a shifted index: start is the run's first index and the new index is
		/// start + offset · step. Name formats pick a table and wrap, so index -3 in a seven-name
		/// table becomes 4 and index 9 becomes 2; other formats go to string.Format.
		/// </summary>
		internal class TextSeries : ISeries
		{
			private int start;

			private string format;

			private int from;

			private int to;

			private int step;

			public TextSeries(List<int> indices, string format, int from, int to, int step)
			{
				start = indices[0];
				this.format = format;
				this.from = from;
				this.to = to;
				this.step = step;
			}

			public object GetValue(object value, int offset)
			{
				if (value == null)
				{
					return null;
				}
				int index = start + offset * step;
				string[] names = null;
				if (format == RangeAutoFiller.ShortDayFormat)
				{
					names = RangeAutoFiller.ShortDayNames;
				}
				if (format == RangeAutoFiller.LongDayFormat)
				{
					names = RangeAutoFiller.LongDayNames;
				}
				if (format == RangeAutoFiller.ShortMonthFormat)
				{
					names = RangeAutoFiller.ShortMonthNames;
				}
				if (format == RangeAutoFiller.LongMonthFormat)
				{
					names = RangeAutoFiller.LongMonthNames;
				}
				if (names != null)
				{
					if (index < 0)
					{
						index = index % names.Length + names.Length;
					}
					// The chosen name passes through CPF.V together with CPF.P of the source text.
					return new IxvoTran.Spreadsheet.Wpf.Expressions.Text(CPF.V(names[index % names.Length], CPF.P(((IxvoTran.Spreadsheet.Wpf.Expressions.Text)value).Value)));
				}
				// Math.Abs turns index -2 into 2, so a numbered run extended backward past zero
				// counts up again.
				index = Math.Abs(index);
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Text(string.Format(format, index));
			}

			public int From => from;

			public int To => to;
		}

		/// <summary>
		/// Fits STF to the run's numbers at their offsets from from, skipping blanks, and answers
		/// each offset with the fitted value in the source value's numeric kind. IsIntegerSequence
		/// applies BBF.W to the fit's M; CreateSegmentSeries uses it to decide whether to try a
		/// LinearSeries instead.
		/// </summary>
		internal class TrendSeries : ISeries
		{
			private STF trend;

			private int from;

			private int to;

			public TrendSeries(object[] values, int from, int to, int count)
			{
				double[] positions = new double[count];
				double[] numbers = new double[count];
				int index = 0;
				for (int i = from; i <= to; i++)
				{
					if (values[i] != null)
					{
						positions[index] = i - from;
						numbers[index] = ((IxvoTran.Spreadsheet.Wpf.Expressions.Numeric)values[i]).Value;
						index++;
					}
				}
				trend = new STF((IList<double>)positions, (IList<double>)numbers);
				this.from = from;
				this.to = to;
			}

			public object GetValue(object value, int offset)
			{
				if (value == null)
				{
					return null;
				}
				double result = trend.K(offset);
				Type type = value.GetType();
				if (type == XGF.U)
				{
					return new IxvoTran.Spreadsheet.Wpf.Expressions.Number(result);
				}
				if (type == XGF.W)
				{
					return new IxvoTran.Spreadsheet.Wpf.Expressions.Percent(result);
				}
				if (type == XGF.J)
				{
					return new IxvoTran.Spreadsheet.Wpf.Expressions.Currency(result);
				}
				return null;
			}

			public int From => from;

			public int To => to;

			public bool IsIntegerSequence => BBF.W(trend.M);
		}

		/// <summary>
		/// Steps from the run's first date by exactly one of interval, months or years, in that
		/// priority, multiplied by offset: with months 1, offset 2 gives start.AddMonths(2). The
		/// value argument is ignored, so every position yields a date.
		/// </summary>
		internal class DateSeries : ISeries
		{
			private int from;

			private int to;

			private DateTime start;

			private TimeSpan interval;

			private int months;

			private int years;

			public DateSeries(object[] values, int from, int to, TimeSpan interval, int months, int years)
			{
				start = ((IxvoTran.Spreadsheet.Wpf.Expressions.Date)values[from]).KY();
				this.from = from;
				this.to = to;
				this.interval = interval;
				this.months = months;
				this.years = years;
			}

			public object GetValue(object value, int offset)
			{
				DateTime dateTime;
				if (interval != TimeSpan.Zero)
				{
					// Each result is computed from start, so month-end clamping from AddMonths or
					// AddYears does not carry into later positions.
					dateTime = start.AddTicks(interval.Ticks * offset);
				}
				else if (months != 0)
				{
					dateTime = start.AddMonths(months * offset);
				}
				else
				{
					dateTime = start.AddYears(years * offset);
				}
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Date(dateTime);
			}

			public int From => from;

			public int To => to;
		}

		/// <summary>
		/// Adds offset steps to start as TimeSpan ticks: with a 30-minute step, a start of 9:00
		/// gives 10:00 at offset 2 and 8:30 at offset -1.
		/// </summary>
		internal class TimeSeries : ISeries
		{
			private int from;

			private int to;

			private TimeSpan start;

			private TimeSpan step;

			public TimeSeries(object[] values, int from, int to, TimeSpan step)
			{
				start = ((IxvoTran.Spreadsheet.Wpf.Expressions.Time)values[from]).ZY();
				this.from = from;
				this.to = to;
				this.step = step;
			}

			public object GetValue(object value, int offset)
			{
				return new IxvoTran.Spreadsheet.Wpf.Expressions.Time(TimeSpan.FromTicks(start.Ticks + offset * step.Ticks));
			}

			public int From => from;

			public int To => to;
		}

		/// <summary>
		/// Contract between run series and Fill. GetValue gets the source value at the pattern
		/// position plus the offset, and returns the new cell value, or null to clear the cell.
		/// From and To are the run's bounds in the line; CompositeSeries derives a run's length and
		/// local offset from them.
		/// </summary>
		internal interface ISeries
		{
			object GetValue(object value, int offset);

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
