/*
 * Fills worksheet cells from other cells. Fill writes a series with a given step, date unit and
 * optional stop, and AutoFill extends a source block into a target block. For each source line,
 * AutoFillImpl builds an IDataProvider that predicts the value at any offset from the source. It
 * writes those predictions into the target and then tiles the source cell styles over it.
 * CreateProvider splits a line into runs of alike values and gives each run its own provider, and
 * CompositeProvider sends each offset to the run it lands on. Both public entry points wrap their
 * writes in BeginInit/EndInit and a change-tracking command that is undone if anything throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
	using Rectangle = System.Drawing.Rectangle;
	using Text = IxvoTran.Spreadsheet.Wpf.Expressions.Text;
	/// <summary>
	/// Has no instance state; every method works only on its arguments and the static name tables
	/// below.
	/// </summary>
	internal sealed class DataFiller
	{
		public DataFiller()
		{
		}

		/// <summary>
		/// Treats each row (Across) or each column (otherwise) of range as a separate line. Copy
		/// extends the first filled run of a line. Date, and Linear or Growth without trend, step
		/// from the first cell of a line. Linear or Growth with trend refits every cell of a line.
		/// An invalid range changes nothing.
		/// </summary>
		public void Fill(Worksheet worksheet, CellRef range, FillType type, FillDirection direction,
			FillDate date, double step, double? stop, bool trend)
		{
			if (!range.IsValid)
			{
				return;
			}

			// BeginInit here and EndInit after the using block bracket all writes, including the
			// case where the catch has undone them.
			worksheet.BeginInit();

			using (TrackChangesCommand undoCommand = worksheet.TrackChanges())
			{
				try
				{
					if (type == FillType.Copy)
					{
						// iRange walks the lines (rows for Across, columns otherwise) and i walks
						// the cells along a line; Cells and CellStorage are indexed [column, row].
						int startRange = range.Top;
						int endRange = range.Bottom;
						if (direction != FillDirection.Across)
						{
							startRange = range.Left;
							endRange = range.Right;
						}

						for (int iRange = startRange; iRange <= endRange; iRange++)
						{
							int start = range.Left;
							int end = range.Right;
							if (direction != FillDirection.Across)
							{
								start = range.Top;
								end = range.Bottom;
							}
						
							// find last non empty cell
							int last = -1;
							// Leading empty cells are skipped, and last stops at the final cell of
							// the first filled run. E.g. [empty, 3, 4, empty, 9] gives last =
							// start + 2, so the target start + 3..end is overwritten, 9 included.
							for(int i = start; i <= end; i++)
							{
								object value = direction == FillDirection.Across ? worksheet.Cells[i, iRange].Data :
									worksheet.Cells[iRange, i].Data;

								if(value == null && last != -1)
								{
									last = i - 1;
									break;
								}

								if(value != null)
								{
									last = i;
								}
							}

							// A line with no data is left untouched. The copy goes through
							// AutoFillImpl with copyOnly false, so numbers, dates and names in the
							// run still continue as series.
							if(last != -1)
							{
								CellRef source = direction == FillDirection.Across ? 
									new CellRef(start, iRange, last, iRange, range.SheetRef) : 
									new CellRef(iRange, start, iRange, last, range.SheetRef);

								CellRef target = direction == FillDirection.Across ? 
									new CellRef(last + 1, iRange, end, iRange, range.SheetRef) : 
									new CellRef(iRange, last + 1, iRange, end, range.SheetRef);
							
								AutoFillImpl(worksheet, source, target, direction == FillDirection.Across ? 
										Direction.Right : Direction.Down, false, false);
							}
						}
					}
					else if ((type == FillType.Date) || !trend)
					{
						int startRange = range.Top;
						int endRange = range.Bottom;
						if (direction != FillDirection.Across)
						{
							startRange = range.Left;
							endRange = range.Right;
						}

						for (int iRange = startRange; iRange <= endRange; iRange++)
						{
							int start = range.Left;
							int end = range.Right;
							if (direction != FillDirection.Across)
							{
								start = range.Top;
								end = range.Bottom;
							}
						
							// Only the first cell of each line seeds the series; the rest of the
							// line is overwritten.
							CellStorage cell = direction == FillDirection.Across ? worksheet.CellStorage[start, iRange] : 
								worksheet.CellStorage[iRange, start];

							if(cell != null)
							{
								object o = cell.Value;
								// Logical values pass the Numeric test but are excluded; an empty
								// or non-numeric first cell leaves the line unchanged.
								if((o != null) && (o is Numeric) && !(o is Logical))
								{
									Numeric n = o as Numeric;
									// Day, Month and Year are always computed from dt times the
									// iteration count, so no rounding builds up; Weekday instead
									// moves on from the previously written date.
									DateTime dt = ((IConvertible)n).ToDateTime(worksheet.Locale);
									
									double currentValue = ((IConvertible)n).ToDouble(worksheet.Locale);
									int iterationCounter = 1;
									DateTime currentDate = dt;
									for(int i = start + 1; i <= end; i++)
									{
										switch(type)
										{
											case FillType.Date:
												switch(date)
												{
													case FillDate.Day:
														// E.g. step 2: the first, second and third following
														// cells get dt + 2, dt + 4 and dt + 6 days.
														currentDate = dt.AddDays(step * iterationCounter);
														break;
													case FillDate.Weekday:
														// Adds step to the last written date and then moves
														// forward one day at a time until the date is not a
														// weekend.
														currentDate = currentDate.AddDays(step);
														while(DateTimeUtilities.IsWeekend(currentDate))
														{
															currentDate = currentDate.AddDays(1);
														}
														break;
													case FillDate.Month:
														// The product is truncated to int, so a step of 1.5
														// gives month offsets 1, 3 and 4 for counters 1, 2
														// and 3.
														currentDate = dt.AddMonths((int)(step * iterationCounter));
														break;
													case FillDate.Year:
														currentDate = dt.AddYears((int)(step * iterationCounter));
														break;
												}

												// Dates are stored and compared with stop as their
												// day count from Date.Epoch.
												currentValue = (currentDate - Date.Epoch).TotalDays;

												break;
											case FillType.Linear:
												// Linear adds and Growth multiplies, starting from
												// the first cell's value. E.g. start 1, step 2 gives
												// 3, 5, 7 for Linear and 2, 4, 8 for Growth.
												currentValue += step;
												break;
											case FillType.Growth:
												currentValue *= step;
												break;
										}

										// The value that reaches or passes stop is not written,
										// and it ends the line. E.g. start 1, step 2, stop 6
										// writes only 3 and 5.
										if (IsStop(currentValue, step, stop))
											break;

										// Keeps the first cell's numeric type; CreateNumeric
										// yields null for a type it does not list.
										Numeric filler = CreateNumeric(currentValue, o.GetType());
										if (direction == FillDirection.Across)
											worksheet.Cells[i, iRange].Data = filler;
										else 
											worksheet.Cells[iRange, i].Data = filler;

										iterationCounter++;
									}
								}
							}
						}
					}
					else
					{
						int startRange = range.Top;
						int endRange = range.Bottom;
						if (direction != FillDirection.Across)
						{
							startRange = range.Left;
							endRange = range.Right;
						}

						for (int iRange = startRange; iRange <= endRange; iRange++)
						{
							int start = range.Left;
							int end = range.Right;
							if (direction != FillDirection.Across)
							{
								start = range.Top;
								end = range.Bottom;
							}

							// x holds each numeric cell's distance from the line start and y holds
							// its value; empty and non-numeric cells are left out of the fit.
							List<double> x = new List<double>();
							List<double> y = new List<double>();
							for (int i = start; i <= end; i++)
							{
								CellStorage cell = direction == FillDirection.Across ? worksheet.CellStorage[i, iRange] : 
									worksheet.CellStorage[iRange, i];

								if (cell == null)
									continue;

								if ((cell.Data is Numeric) && !(cell.Data is Logical))
								{
									x.Add(i - start);
									y.Add((cell.Data as Numeric).Value);
								}
							}

							bool log = false;
							// A Growth trend needs every value to be positive; a single value <= 0
							// skips the whole line.
							if (type == FillType.Growth)
							{
								// Prohibited for the computation of ln(): 0, negative, NaN, PositiveInfinity, NegativeInfinity
								foreach(double v in y)
								{
									if (v <= 0)
									{
										log = true;
										break;
									}
								}
							}

							if (x.Count > 0 && !log)
							{
								// A single point is paired with an added point one position later
								// and one unit higher, so the fit always has at least two points.
								if (x.Count == 1)
								{
									x.Add(x[0] + 1);
									y.Add(y[0] + 1);
								}
								LeastSquares lineEstimate = new LeastSquares(x, y, type == FillType.Growth, true);
								// Every cell of the line, the original values included, is
								// replaced by the fitted value as a plain Number.
								for (int i = start; i <= end; i++)
								{
									if (direction == FillDirection.Across)
										worksheet.Cells[i, iRange].Data = new Number(lineEstimate.Solve(i - start));
									else
										worksheet.Cells[iRange, i].Data = new Number(lineEstimate.Solve(i - start));
								}
							}
						}
					}
				}
				catch
				{
					if(undoCommand != null)
					{
						undoCommand.Undo();
                    }
				}
			}

			worksheet.EndInit();
		}

		/// <summary>
		/// Same as the overload below with raiseEvents false.
		/// </summary>
		public bool AutoFill(Worksheet worksheet, CellRef sourceRange, CellRef targetRange, Direction direction,
			bool copyOnly)
		{
			return AutoFill(worksheet, sourceRange, targetRange, direction, copyOnly, false);
		}

		/// <summary>
		/// Overlapping source and target ranges return false without touching the sheet. An
		/// exception during the fill undoes all tracked changes and returns false.
		/// </summary>
		public bool AutoFill(Worksheet worksheet, CellRef sourceRange, CellRef targetRange, Direction direction,
			bool copyOnly, bool raiseEvents)
		{
			if (targetRange.IntersectsWith(sourceRange))
			{
				return false;
			}
		
			bool success = true;

			worksheet.BeginInit();

			using(TrackChangesCommand undoCommand = worksheet.TrackChanges())
			{
				try
				{
					success = AutoFillImpl(worksheet, sourceRange, targetRange, direction, copyOnly, raiseEvents);
				}
				catch
				{
					success = false;
					if(undoCommand != null)
					{
						undoCommand.Undo();
					}
				}
			}

			worksheet.EndInit();
			return success;
		}

		#region Helpers

		/// <summary>
		/// Works for AutoFill and for Fill's copy mode, with no undo scope of its own. direction
		/// names the side of the source the target lies on. One source line is handled at a time (a
		/// row for Left and Right, a column for Up and Down), and source lines beyond the target's
		/// height or width are skipped.
		/// </summary>
		private bool AutoFillImpl(Worksheet worksheet, CellRef sourceRange, CellRef targetRange, Direction direction, 
			bool copyOnly, bool raiseEvents)
		{
			if (targetRange.IntersectsWith(sourceRange))
			{
				return false;
			}

			switch (direction)
			{
				case Direction.Left:
					for (int row = sourceRange.Top; row <= sourceRange.Bottom; row++)
					{
						if (row - sourceRange.Top >= targetRange.Height)
							break;

						// Formula cells are kept as their CellStorage, so SetData receives the
						// stored formula; other cells contribute their value, and empty cells stay
						// null.
						object[] values = new object[sourceRange.Width];
						for (int column = sourceRange.Left; column <= sourceRange.Right; column++)
						{
							CellStorage storage = worksheet.CellStorage[column, row];
							if (storage != null && Utilities.IsFormula(storage.Data))
								values[column - sourceRange.Left] = storage;
							else if (storage != null)
								values[column - sourceRange.Left] = storage.Value;
						}

						// copyOnly uses Identity, which repeats the source values unchanged;
						// otherwise CreateProvider predicts new values from the line.
						IDataProvider provider = copyOnly ? Identity.Instance : CreateProvider(values);
						for (int column = targetRange.Right; column >= targetRange.Left; column--)
						{
							// Target columns are walked from the right. offset runs -1, -2, ...,
							// and C#'s signed % makes index count back from the source's right
							// end. E.g. width 3: offsets -1, -2, -3, -4 give indices 2, 1, 0, 2.
							int offset = column - targetRange.Right - 1;
							int index = (offset + 1) % sourceRange.Width + sourceRange.Width - 1;
							object value = provider.Get(values[index], offset);
							Cell cell = worksheet.Cells[column, targetRange.Top + (row - sourceRange.Top)];

							bool confirmed = true;
							// With raiseEvents, ConfirmCellChanging can veto a single cell without
							// stopping the fill.
							if (raiseEvents)
								confirmed = worksheet.ConfirmCellChanging(cell, value);

							if (confirmed)
							{
								if (value != null)
									cell.SetData(value, column - targetRange.Right - 1, 0);
								else
									cell.Clear();
							}
						}
					}
					break;

				case Direction.Up:
					for (int column = sourceRange.Left; column <= sourceRange.Right; column++)
					{
						if (column - sourceRange.Left >= targetRange.Width)
							break;

						object[] values = new object[sourceRange.Height];
						for (int row = sourceRange.Top; row <= sourceRange.Bottom; row++)
						{
							CellStorage storage = worksheet.CellStorage[column, row];
							if (storage != null && Utilities.IsFormula(storage.Data))
								values[row - sourceRange.Top] = storage;
							else if (storage != null)
								values[row - sourceRange.Top] = storage.Value;
						}

						IDataProvider provider = copyOnly ? Identity.Instance : CreateProvider(values);
						for (int row = targetRange.Bottom; row >= targetRange.Top; row--)
						{
							int offset = row - targetRange.Bottom - 1;
							// Mirrors the Left case with rows: offset -1 is the bottom target row,
							// and index counts back from the source's bottom cell.
							int index = (offset + 1) % sourceRange.Height + sourceRange.Height - 1;
							object value = provider.Get(values[index], offset);
							Cell cell = worksheet.Cells[targetRange.Left + (column - sourceRange.Left), row];

							bool confirmed = true;
							if (raiseEvents)
								confirmed = worksheet.ConfirmCellChanging(cell, value);

							if (confirmed)
							{
								if (value != null)
									cell.SetData(value, 0, row - targetRange.Bottom - 1);
								else
									cell.Clear();
							}
						}
					}
					break;

				case Direction.Right:
					for (int row = sourceRange.Top; row <= sourceRange.Bottom; row++)
					{
						if (row - sourceRange.Top >= targetRange.Height)
							break;

						object[] values = new object[sourceRange.Width];
						for (int column = sourceRange.Left; column <= sourceRange.Right; column++)
						{
							CellStorage storage = worksheet.CellStorage[column, row];
							if (storage != null && Utilities.IsFormula(storage.Data))
								values[column - sourceRange.Left] = storage;
							else if (storage != null)
								values[column - sourceRange.Left] = storage.Value;
						}

						IDataProvider provider = copyOnly ? Identity.Instance : CreateProvider(values);
						for (int column = targetRange.Left; column <= targetRange.Right; column++)
						{
							// Offsets start at the source width, so the first target column is the
							// position just past the source. E.g. width 2: target columns get
							// offsets 2, 3, 4 and source cells 0, 1, 0.
							int offset = column - targetRange.Left + sourceRange.Width;
							object value = provider.Get(values[offset % sourceRange.Width], offset);
							Cell cell = worksheet.Cells[column, targetRange.Top + (row - sourceRange.Top)];

							bool confirmed = true;
							if (raiseEvents)
								confirmed = worksheet.ConfirmCellChanging(cell, value);

							if (confirmed)
							{
								// Passes a column argument of 1 for the first target column, 2 for
								// the next, and so on.
								if (value != null)
									cell.SetData(value, column - targetRange.Left + 1, 0);
								else
									cell.Clear();
							}
						}
					}
					break;

				case Direction.Down:
					for (int column = sourceRange.Left; column <= sourceRange.Right; column++)
					{
						if (column - sourceRange.Left >= targetRange.Width)
							continue;

						object[] values = new object[sourceRange.Height];
						for (int row = sourceRange.Top; row <= sourceRange.Bottom; row++)
						{
							CellStorage storage = worksheet.CellStorage[column, row];
							if (storage != null && Utilities.IsFormula(storage.Data))
								values[row - sourceRange.Top] = storage;
							else if (storage != null)
								values[row - sourceRange.Top] = storage.Value;
						}

						IDataProvider provider = copyOnly ? Identity.Instance : CreateProvider(values);
						for (int row = targetRange.Top; row <= targetRange.Bottom; row++)
						{
							// Same scheme as Right, with rows: offsets start at the source height.
							int offset = row - targetRange.Top + sourceRange.Height;
							object value = provider.Get(values[offset % sourceRange.Height], offset);
							Cell cell = worksheet.Cells[targetRange.Left + (column - sourceRange.Left), row];

							bool confirmed = true;
							if (raiseEvents)
								confirmed = worksheet.ConfirmCellChanging(cell, value);

							if (confirmed)
							{
								if (value != null)
									cell.SetData(value, 0, row - targetRange.Top + 1);
								else
									cell.Clear();
							}
						}
					}
					break;
			}
		
			// CellRef edges are inclusive, so one is added because a Rectangle's Right and Bottom
			// are exclusive.
			Rectangle sourceBounds = Rectangle.FromLTRB(sourceRange.Left, sourceRange.Top, 
				sourceRange.Right + 1, sourceRange.Bottom + 1);
			List<PlainRegion> sourceStyles = worksheet.Styles.CopyCellStyles(sourceBounds);

			HashSet<PlainRegion> oldStyles = null;
			HashSet<PlainRegion> newStyles = null;

			// Old and new style regions are collected only when ShouldRaiseCellStyleChanged asks
			// for them; otherwise the sets stay null.
			bool shouldNotify = worksheet.ShouldRaiseCellStyleChanged();
			if (shouldNotify)
			{
				oldStyles = new HashSet<PlainRegion>();
				newStyles = new HashSet<PlainRegion>();
			}

			// Fill
			Rectangle targetBounds = Rectangle.FromLTRB(targetRange.Left, targetRange.Top, 
				targetRange.Right + 1, targetRange.Bottom + 1);
			// Target styles are cleared before the source styles are pasted over them.
			worksheet.Styles.ClearCellStyle(targetBounds, oldStyles, newStyles);

			int sourceWidth = sourceRange.Width;
			int sourceHeight = sourceRange.Height;

			// When the target lies to the left, tiles start early enough that the last tile ends
			// on targetBounds.Right. E.g. target width 5, source width 2: ceil(2.5) = 3, so tiles
			// start at targetBounds.Right - 6, - 4 and - 2.
			int startX = targetBounds.X >= sourceBounds.X ? targetBounds.Left :
				targetBounds.Right - sourceWidth * (int)Math.Ceiling((double)targetBounds.Width / sourceWidth);

			int startY = targetBounds.Y >= sourceBounds.Y ? targetBounds.Top :
				targetBounds.Bottom - sourceHeight * (int)Math.Ceiling((double)targetBounds.Height / sourceHeight);

			for (int x = startX; x <= targetRange.Right; x += sourceWidth)
			{
				for (int y = startY; y <= targetRange.Bottom; y += sourceHeight)
				{
					Rectangle target = new Rectangle(x, y, sourceWidth, sourceHeight);
					worksheet.Styles.PasteCellStyles(sourceBounds, target, targetBounds,
						sourceStyles, oldStyles, newStyles);
				}
			}

			if (shouldNotify)
			{
				worksheet.RaiseCellStyleChanged(oldStyles, newStyles);
			}

			// Returns true whenever the ranges do not intersect, even if every cell change was
			// vetoed.
			return true;
		}

		/// <summary>
		/// Without a stop value the series never ends here. A positive step stops at values &gt;=
		/// stop, and a zero or negative step stops at values &lt;= stop.
		/// </summary>
		private static bool IsStop(double currentValue, double step, double? stop)
		{
			if (!stop.HasValue)
			{
				return false;
			}

			if (step > 0)
			{
				if (currentValue >= stop.Value)
				{
					return true;
				}
			}
			else
			{
				if (currentValue <= stop.Value)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Builds a value of the same kind as the original cell; any type not listed returns null.
		/// </summary>
		private static Numeric CreateNumeric(double value, Type type)
		{
			if (type == Types.Number)
				return new Number(value);

			if (type == Types.Currency)
				return new Currency(value);

			if (type == Types.Percent)
				return new Percent(value);

			if (type == Types.Time)
				return new Time(value);

			if (type == Types.Date)
				return new Date(value);

			return null;
		}

		/// <summary>
		/// Splits one source line into segments and stores each segment's provider at every
		/// position of that segment. A new segment starts when the kind changes (Number, Percent
		/// and Currency count as one numeric kind), at every formula cell, and at text whose parsed
		/// root differs. E.g. [Monday, Tuesday, 5, empty, 7] gives a Day segment 0..1 and a numeric
		/// segment 2..4.
		/// </summary>
		private static IDataProvider CreateProvider(object[] values)
		{
			if (values == null)
			{
				return null;
			}

			IDataProvider[] providers = new IDataProvider[values.Length];
			if (values.Length == 0)
			{
				return null;
			}

			IDataProvider provider;
			int segmentStart = -1;
			string segmentRoot = null;
			List<int> counters = new List<int>();
			Type segmentType = null;
			for (int i = 0; i < values.Length; i++)
			{
				object value = values[i];
				bool newSegment = false;
				// An empty cell joins a numeric segment but otherwise forms a segment with no
				// kind, whose provider is null, so its target cells get cleared.
				if (value == null && segmentType != Types.Numeric)
				{
					newSegment = true;
				}

				Type valueType = null;
				string root = null;
				int? counter = null;
				if (value != null)
				{
					valueType = value.GetType();
					if (valueType == Types.Number || valueType == Types.Percent || valueType == Types.Currency)
					{
						valueType = Types.Numeric;
					}
				}
				else if (segmentType == Types.Numeric)
				{
					valueType = Types.Numeric;
				}

				if (segmentType == null)
				{
					newSegment = true;
				}

				if (segmentType != valueType)
				{
					newSegment = true;
				}

				if (valueType == typeof(CellStorage))
				{
					newSegment = true;
				}

				if (valueType == Types.Text)
				{
					// ParseCell receives the current root as its default, so a bare Item joins the
					// current segment's root.
					counter = ParseCell(((Text)value).Value, segmentRoot, out root);
					if (segmentRoot == null || segmentRoot != root)
					{
						newSegment = true;
					}
				}

				if (newSegment)
				{
					if (segmentStart != -1)
					{
						provider = CreateProvider(segmentType, values, segmentStart, i - 1, segmentRoot, counters);
						for (int j = segmentStart; j <= i - 1; j++)
						{
							providers[j] = provider;
						}
					}

					segmentStart = i;
					segmentType = valueType;
					segmentRoot = root;
					// counters is cleared before the current counter is added below, so each
					// segment's list starts with its own first cell.
					counters.Clear();
				}

				if (counter.HasValue)
				{
					counters.Add(counter.Value);
				}
			}

			// The last segment is closed after the loop; values is non-empty here, so segmentStart
			// has been set.
			provider = CreateProvider(segmentType, values, segmentStart, values.Length - 1, segmentRoot, counters);
			for (int j = segmentStart; j <= values.Length - 1; j++)
			{
				providers[j] = provider;
			}

			return new CompositeProvider(providers);
		}

		/// <summary>
		/// Name list for the Day root; a name's index is its counter, and filled names wrap around
		/// the list.
		/// </summary>
		private static string[] days = new string[] {
			"Sunday",
			"Monday",
			"Tuesday",
			"Wednesday",
			"Thursday",
			"Friday",
			"Saturday",
		};

		private static string[] months = new string[] { 
			"January",
			"February",
			"March",
			"April",
			"May",
			"June",
			"July",
			"August",
			"September",
			"October",
			"November",
			"December",
		};

		/// <summary>
		/// Name list for the Item root; counters index into this list and wrap around its whole
		/// length.
		/// </summary>
		private static string[] fullWeek = new string[] { 
			"Sunday",
			"Monday",
			"Tuesday",
			"Wednesday",
			"Thursday",
			"Friday",
			"Saturday",

			"Case1",
			"Case2",
			"Case3",
			"Case4",
			"Case5",
		};

		/// <summary>
		/// Roots that mark a name-list series; StringIncrement compares against them to pick the
		/// list and treats any other root as a format string.
		/// </summary>
		private static string dayRoot = "Day";
		private static string monthRoot = "Month";
		private static string itemRoot = "Item";

		/// <summary>
		/// Chooses the provider for values[start..end] from the segment's kind. Kinds not handled
		/// here, including the kindless empty segments, get null, which later clears the target
		/// cells.
		/// </summary>
		private static IDataProvider CreateProvider(Type commonType, object[]values, int start, int end, 
			string root, List<int> counters)
		{
			if (commonType == Types.Numeric)
			{
				int nonEmpty = 0;
				for (int i = start; i <= end; i++)
				{
					if (values[i] != null)
					{
						nonEmpty++;
					}
				}

				// A numeric segment always starts with a number, so it holds at least one. With
				// exactly one, a single-cell line is copied unchanged, and any other line counts
				// up by 1.
				if (nonEmpty == 1)
				{
					if (values.Length == 1)
						return Identity.Instance;

					return new Increment(values, start, end, 1);
				}

				// If the fitted slope is not whole, CheckSequence over the whole line may still
				// find a whole, non-zero common difference, which is then used as a fixed step.
				// Any non-numeric cell in the line makes it return 0, so the fit is kept.
				LineEstimate result = new LineEstimate(values, start, end, nonEmpty);
				if (!result.IsIntegerSequence)
				{
					// See if it is a non-trivial arithmetic sequence.
					double diff = CheckSequence(values);
					if (NumberUtilities.IsInteger(diff) && !NumberUtilities.IsZero(diff))
						return new Increment(values, start, end, diff);
				}

				return result;
			}

			if (commonType == Types.Text)
			{
				// Text with no recognised number or name is copied unchanged.
				if (root == null)
				{
					return Identity.Instance;
				}

				// Counters with one constant distance become a StringIncrement with that step, and
				// a zero or uneven distance is copied unchanged. E.g. Item2, Item5, Item8 step by
				// 3.
				int increment = CheckIndexSequence(counters);
				if (increment != 0)
					return new StringIncrement(counters, root, start, end, increment);

				return Identity.Instance;
			}

			if (commonType == Types.Date)
			{
				TimeSpan difference;
				int difMonths, difYears;
				// The segment's dates must share one constant step in days, months or years; an
				// uneven series is copied unchanged.
				object[] segment = new object[end - start + 1];
				Array.Copy(values, start, segment, 0, segment.Length);
				if (CheckSequence(segment, out difference, out difMonths, out difYears))
				{
					return new DateIncrement(values, start, end, difference, difMonths, difYears);
				}

				return Identity.Instance;
			}

			if (commonType == Types.Time)
			{
				TimeSpan difference;
				object[] segment = new object[end - start + 1];
				Array.Copy(values, start, segment, 0, segment.Length);
				if (CheckSequence(segment, out difference))
				{
					return new TimeIncrement(values, start, end, difference);
				}

				return Identity.Instance;
			}

			if (commonType == typeof(CellStorage))
			{
				return Identity.Instance;
			}

			if (commonType == Types.Logical || commonType == typeof(FormattedText))
			{
				return Identity.Instance;
			}

			return null;
		}

		/// <summary>
		/// Returns the shared distance between consecutive counters, 0 if the distances differ, and
		/// 1 when there are fewer than two counters.
		/// </summary>
		private static int CheckIndexSequence(IList<int> counters)
		{
			if (counters == null || counters.Count < 2)
				return 1;
			int distance = counters[1] - counters[0];
			for(int i = 2; i < counters.Count; i++)
			{
				if(counters[i] - counters[i - 1] != distance)
				{
					return 0;
				}
			}
			return distance;
		}

		/// <summary>
		/// Common difference of the numbers in values, ignoring empty entries. Returns 0 for any
		/// non-Numeric entry or for differences further apart than NumberUtilities.Epsilon, and 1
		/// for fewer than two numbers. E.g. 2, empty, 5, 8 gives 3.
		/// </summary>
		private static double CheckSequence(System.Collections.IEnumerable values)
		{
			double? previous = null;
			double? diff = null;
			foreach (object value in values)
			{
                if (value == null)
				{
					continue;
				}

				Numeric d = value as Numeric;
                if (d == null)
				{
					return 0;
				}

				double values1 = d.Value;

                if (previous.HasValue)
				{
					double difference = values1 - previous.Value;
					if (!diff.HasValue)
					{
						diff = difference;
					}
					else
					{
						if (Math.Abs(diff.Value - difference) > NumberUtilities.Epsilon)
						{
							return 0;
						}
					}
				}

				previous = values1;
			}

			if (!diff.HasValue)
				return 1;
			return diff.Value;
		}

		/// <summary>
		/// Each consecutive pair of dates must match the first pair's day span, month count and
		/// year count from DifferenceBetweenDates. Two dates always pass, and a single date passes
		/// with a one-day step. E.g. Jan 15, Feb 15, Mar 15 give one month.
		/// </summary>
		private static bool CheckSequence(object[] values, out TimeSpan difference, out int difMonths, out int difYears)
		{
			if (values.Length < 3)
			{
				if (values.Length == 2)
				{
					DifferenceBetweenDates((values[0] as Date).ToDateTime(), (values[1] as Date).ToDateTime(),
						out difference, out difMonths, out difYears);
				}
				else
				{
					difference = TimeSpan.FromDays(1);
					difMonths = 0;
					difYears = 0;
				}
				return true;
			}

			DateTime first = (values[0] as Date).ToDateTime();
			DateTime second = (values[1] as Date).ToDateTime();

			TimeSpan diffFirst;
			int difMonthsFirst;
			int difYearFirst;
			DifferenceBetweenDates(first, second, out diffFirst, out difMonthsFirst, out difYearFirst);

			for (int i = 2; i < values.Length; i++)
			{
				DateTime subsequent = (values[i] as Date).ToDateTime();

				TimeSpan diffSubsequent;
				int difMonthsSubsequent;
				int difYearSubsequent;
				DifferenceBetweenDates(second, subsequent, out diffSubsequent, out difMonthsSubsequent, out difYearSubsequent);

				// We're doing one by one comparison, which in reality may not be real proof
				// that all numbers are part of an arithmetic sequece
				if (diffFirst != diffSubsequent
						|| difMonthsFirst != difMonthsSubsequent
						|| difYearFirst != difYearSubsequent)
				{
					difference = TimeSpan.Zero;
					difMonths = 0;
					difYears = 0;
					return false;
				}

				second = subsequent;
			}

			difference = diffFirst;
			difMonths = difMonthsFirst;
			difYears = difYearFirst;

			return true;
		}

		/// <summary>
		/// Each consecutive pair of times must differ by the same TimeSpan. Two times always pass,
		/// and a single time passes with a one-hour step.
		/// </summary>
		private static bool CheckSequence(object[] values, out TimeSpan difference)
		{
			if (values.Length < 3)
			{
				if (values.Length == 2)
				{
					difference = (values[1] as Time).ToTimeSpan() - (values[0] as Time).ToTimeSpan();
				}
				else
				{
					difference = TimeSpan.FromHours(1);
				}
				return true;
			}

			TimeSpan first = (values[0] as Time).ToTimeSpan();
			TimeSpan second = (values[1] as Time).ToTimeSpan();

			TimeSpan diffFirst = second - first;

			for (int i = 2; i < values.Length; i++)
			{
				TimeSpan subsequent = (values[i] as Time).ToTimeSpan();

				// We're doing one by one comparison, which in reality may not be real proof
				// that all numbers are part of an arithmetic sequece
				TimeSpan diffSubsequent = subsequent - second;

				if (diffFirst != diffSubsequent)
				{
					difference = TimeSpan.Zero;
					return false;
				}

				second = subsequent;
			}

			difference = diffFirst;

			return true;
		}

		/// <summary>
		/// Same day and month gives whole years, and same day in another month gives a month count
		/// across years. Any other pair gives an exact TimeSpan. E.g. Mar 10 to Jun 10 of the next
		/// year gives 15 months, and Jan 31 to Feb 28 gives 28 days.
		/// </summary>
		private static void DifferenceBetweenDates(DateTime first, DateTime second,
			out TimeSpan difference, out int difMonths, out int difYears)
		{
			difference = TimeSpan.Zero;
			difMonths = 0;
			difYears = 0;

			if (first.Day == second.Day)
			{
				if (first.Month == second.Month)
				{
					difYears = second.Year - first.Year;
				}
				else
				{
					difMonths = (second.Month - 1 + second.Year * 12) - (first.Month - 1 + first.Year * 12);
				}
			}
			else
			{
				difference = second - first;
			}
		}

		/// <summary>
		/// Returns the counter found in s and, in formula, the root that identifies its series: a
		/// format string for text that ends or starts with digits, or a name-list root. Returns
		/// null for empty or unrecognised text.
		/// </summary>
		private static int? ParseCell(string s, string defaultText, out string formula)
		{
			if (string.IsNullOrEmpty(s))
			{
				formula = null;
				return null;
			}

			if (char.IsDigit(s[s.Length - 1]))
			{
				int zeros = 1;
				int i = s.Length - 2;
				for (; i >= 0; i--)
				{
					if (!char.IsDigit(s[i]))
					{
						break;
					}

					zeros++;
				}

				// Braces in the prefix are doubled for string.Format, and the digit count sets the
				// zero padding, e.g. Item07 gives Item{0:00} and 7. A digit run too large for int
				// makes int.Parse throw, which the callers' catch blocks turn into an undo.
				formula = s.Substring(0, i + 1).Replace("{", "{{").Replace("}", "}}") + "{0:" + new string('0', zeros) + "}";
                return int.Parse(s.Substring(i + 1), CultureInfo.InvariantCulture);
			}

			if (char.IsDigit(s[0]))
			{
				int i = 1;
				for (; i < s.Length; i++)
				{
					if (!char.IsDigit(s[i]))
					{
						break;
					}
				}

				// E.g. 3rd gives {0:0}rd and 3.
				formula = "{0:" + new string('0', i) + "}" + s.Substring(i).Replace("{", "{{").Replace("}", "}}");
				return int.Parse(s.Substring(0, i), CultureInfo.InvariantCulture);
			}

			// Day names are matched before months and fullWeek, so a weekday name always takes the
			// Day root.
			int index = Utilities.FindIgnoreCase(days, s);
			if (index != -1)
			{
				formula = dayRoot;
				return index;
			}

			index = Utilities.FindIgnoreCase(months, s);
			if (index != -1)
			{
				formula = monthRoot;
				return index;
			}

			// A bare Item takes the current segment's root when one is given, and always has the
			// fixed counter 4.
			if (string.Compare(s, "Item", true) == 0)
			{
				formula = defaultText;
				if (formula == null)
					formula = itemRoot;
				return 4;
			}

			index = Utilities.FindIgnoreCase(fullWeek, s);
			if (index != -1)
			{
				formula = itemRoot;
				return index;
			}

			formula = null;
			return null;
		}

		#endregion

		#region Data providers

		/// <summary>
		/// Turns an offset along the whole source line into an offset inside the segment it lands
		/// on, so each segment continues its own series on every repeat of the line.
		/// </summary>
		internal class CompositeProvider : IDataProvider
		{
			public CompositeProvider(IList<IDataProvider> subproviders)
			{
				this.subproviders = subproviders;
			}

			public object Get(object sourceValue, int offset)
			{
				int loffset = 0;
				if (offset >= 0)
				{
					loffset = offset % subproviders.Count;
				}
				else
				{
					// C#'s % keeps the sign, so a negative offset is mapped into 0..Count-1 from
					// the end: -1 is the last position.
					loffset = (offset + 1) % subproviders.Count + subproviders.Count - 1;
				}

				IDataProvider provider = subproviders[loffset];
				if (provider == null)
				{
					return null;
				}

				// E.g. a line of 4 with segments 0..1 and 2..3: offset 6 lands on position 2 after
				// one repeat (m = 1), so the second segment gets 0 + 2 = 2, its first value past
				// the source. Offsets -1, -2 and -5 reach that segment as -1, -2 and -3.
				int segment = provider.To - provider.From + 1;

				if (offset >= 0)
				{
					int m = offset / subproviders.Count;
					int start = (offset % subproviders.Count - provider.From) + m * segment;
					return provider.Get(sourceValue, start);
				}
				else
				{
					int m = (offset + 1) / subproviders.Count;
					int end = ((offset + 1) % subproviders.Count + subproviders.Count - 1 - provider.To)
						+ m * segment
						- 1;

					return provider.Get(sourceValue, end);
				}
			}

			#region Properties

			public int From
			{
				get { return 0; }
			}

			public int To
			{
				get { return subproviders.Count - 1; }
			}

			#endregion

			IList<IDataProvider> subproviders;
		}

		/// <summary>
		/// Returns the source value unchanged for every offset; callers share one lazily created
		/// instance.
		/// </summary>
		internal class Identity : IDataProvider
		{
			private Identity()
			{
			}

			#region Properties
			public object Get(object sourceValue, int offset)
			{
				return sourceValue;
			}

			public static Identity Instance
			{
				get
				{
					if (instance == null)
						instance = new Identity();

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

			#endregion

			private static Identity instance;
		}

		/// <summary>
		/// Counts a numeric segment up by a fixed step. indices holds each position's rank among
		/// the segment's non-empty cells, so empty cells use no step. Each full repeat of the
		/// segment adds one step per non-empty cell.
		/// </summary>
		internal class Increment : IDataProvider
		{
			public Increment(object[] values, int from, int to, double increment)
			{
				indices = new int[values.Length];
				for (int i = from; i <= to; i++)
				{
					object value = values[i];
					if (value != null)
					{
						nonEmptyCellsInSegment++;
						if(nonEmptyCellsInSegment == 1)
						{
							this.firstValue = ((Numeric)value).Value;
						}
					}

					indices[i] = nonEmptyCellsInSegment - 1;
				}

				this.from = from;
				this.to = to;

				this.increment = increment;
            }

			public object Get(object sourceValue, int offset)
			{
				// Empty source positions stay empty in the target.
				if (sourceValue == null)
				{
					return null;
				}

				int segmentLength = to - from + 1;

				int index = 0;
				int counter = 0;

				if (offset >= 0)
				{
					index = indices[from + offset % segmentLength];
					counter = offset / segmentLength;
				}
				else
				{
					index = -(indices[indices.Length - 1] - indices[indices.Length - Math.Abs((offset + 1) % segmentLength) - 1] + 1);
					counter = (offset + 1) / segmentLength;
				}

				// E.g. a one-cell segment 5 with step 1: offsets 1 and 2 give 6 and 7, and offset
				// -1 gives 4.
				double value = firstValue + increment * counter * nonEmptyCellsInSegment + increment * index;

				// The result keeps the source cell's kind if it is Number, Percent or Currency;
				// any other kind gives null.
				Type tt = sourceValue.GetType();
				if (tt == Types.Number)
				{
					return new Number(value);
				}

				if (tt == Types.Percent)
				{
					return new Percent(value);
				}

				if (tt == Types.Currency)
				{
					return new Currency(value);
				}

				return null;
			}

			#region Propertiers

			public int From
			{
				get { return from; }
			}

			public int To
			{
				get { return to; }
			}

			#endregion

			double firstValue;
			int from;
			int to;
			int nonEmptyCellsInSegment;
			int[] indices;
			double increment;
		}

		/// <summary>
		/// Continues a numbered or named text series, with item = first counter + offset × step.
		/// Name roots pick from a list, wrap around it and copy the source text's letter case. Any
		/// other root is a format string filled with the absolute counter.
		/// </summary>
		internal class StringIncrement : IDataProvider
		{
			public StringIncrement(List<int> values, string root, int from, int to, int increment)
			{
				this.start = values[0];
				this.root = root;
				this.from = from;
				this.to = to;

				this.increment = increment;
			}

			public object Get(object sourceValue, int offset)
			{
				if (sourceValue == null)
				{
					return null;
				}

				int item = start + offset * increment;

				string[] roots = null;
				if (root == dayRoot)
					roots = days;
				if (root == monthRoot)
					roots = months;
				if (root == itemRoot)
					roots = fullWeek;

				if (roots != null)
				{
					if (item < 0)
					{
						// E.g. for days, item -1 becomes 6 (Saturday) and item 9 wraps to 2
						// (Tuesday).
						item = item % roots.Length + roots.Length;
					}

					return new Text(StringUtilities.ToCase(roots[item % roots.Length],
						StringUtilities.FindCase((sourceValue as Text).Value)));
				}
				else
				{
					// E.g. root Item{0:0} with counter -3 writes Item3.
					item = Math.Abs(item);
					return new Text(string.Format(root, item));
				}
			}

			#region Properties

			public int From
			{
				get { return from; }
			}

			public int To
			{
				get { return to; }
			}

			#endregion

			int start;
			string root;
			int from;
			int to;
			int increment;
		}

		/// <summary>
		/// Fits a least-squares line to the segment's non-empty values at their positions from the
		/// segment start, and predicts the value at any offset from that line.
		/// </summary>
		internal class LineEstimate : IDataProvider
		{
			public LineEstimate(object[] values, int from, int to, int count)
			{
				double[] x = new double[count];
				double[] y = new double[count];
				int j = 0;
				for (int i = from; i <= to; i++)
				{
					if (values[i] != null)
					{
						x[j] = i - from;
						y[j] = (values[i] as Numeric).Value;
						j++;
					}
				}

				leastSquare = new LeastSquares(x, y);

				this.from = from;
				this.to = to;
			}

			public object Get(object sourceValue, int offset)
			{
				if (sourceValue == null)
					return null;

				double value = leastSquare.Solve(offset);

				Type tt = sourceValue.GetType();
				if (tt == Types.Number)
				{
					return new Number(value);
				}

				if (tt == Types.Percent)
				{
					return new Percent(value);
				}

				if (tt == Types.Currency)
				{
					return new Currency(value);
				}

				return null;
			}

			#region Propertiers

			public int From
			{
				get { return from; }
			}

			public int To
			{
				get { return to; }
			}

			/// <summary>
			/// True when the fitted slope M is a whole number.
			/// </summary>
			public bool IsIntegerSequence
			{
				get { return NumberUtilities.IsInteger(leastSquare.M); }
			}

			#endregion

			LeastSquares leastSquare;
			int from;
			int to;
		}

		/// <summary>
		/// Steps from the segment's first date by offset times one step: the TimeSpan when it is
		/// non-zero, otherwise months, otherwise years. When all three are zero, every offset gives
		/// the first date.
		/// </summary>
		internal class DateIncrement : IDataProvider
		{
			public DateIncrement(object[] values, int from, int to, TimeSpan d, int dmonths, int dyears)
			{
				this.start = ((Date)values[from]).ToDateTime();
				this.from = from;
				this.to = to;

				this.d = d;
				this.dMonths = dmonths;
				this.dYears = dyears;
			}

			public object Get(object sourceValue, int offset)
			{
				DateTime value;
				if (d != TimeSpan.Zero)
				{
					value = start.AddTicks(d.Ticks * offset);
				}
				else
				{
					if (dMonths != 0)
						value = start.AddMonths(dMonths * offset);
					else
						value = start.AddYears(dYears * offset);
				}

				return new Date(value);
			}

			#region Propertiers

			public int From
			{
				get { return from; }
			}

			public int To
			{
				get { return to; }
			}

			#endregion

			int from;
			int to;

			DateTime start;
			TimeSpan d;
			int dMonths;
			int dYears;
		}

		/// <summary>
		/// Adds offset × increment to the segment's first time; negative offsets step back.
		/// </summary>
		internal class TimeIncrement : IDataProvider
		{
			public TimeIncrement(object[] values, int from, int to, TimeSpan increment)
			{
				this.init = (values[from] as Time).ToTimeSpan();
				this.from = from;
				this.to = to;

				this.increment = increment;
			}

			public object Get(object sourceValue, int offset)
			{
				return new Time(TimeSpan.FromTicks(init.Ticks + offset * increment.Ticks));
			}

			#region Propertiers

			public int From
			{
				get { return from;  }
			}

			public int To
			{
				get { return to; }
			}

			#endregion

			int from;
			int to;

			TimeSpan init;
			TimeSpan increment;
		}

		/// <summary>
		/// Get returns the value offset steps from the segment, given the source cell at the
		/// matching place. From and To are the segment's first and last positions in the source
		/// line.
		/// </summary>
		internal interface IDataProvider
		{
			object Get(object sourceValue, int offset);
			int From { get; }
			int To { get; }
		}
		#endregion
	}
}
