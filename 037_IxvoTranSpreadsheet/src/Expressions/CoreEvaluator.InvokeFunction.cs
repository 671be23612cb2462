/*
 * Evaluates one built-in spreadsheet function call by name and returns its result value or an
 * Error value. The upper-cased name selects a signature from imap, which sets the allowed
 * parameter count. The signature also says whether parameters are evaluated up front, either
 * flattened through ValueAggregator for aggregate functions or one by one through GetParameter,
 * and it supplies default values for omitted trailing slots. A large switch then computes each
 * function from that shared args list. Cases that need lazy, range-shaped or raw access (IF,
 * CHOOSE, the lookups, the *IFS functions, SORT, FILTER and others) instead evaluate the parameter
 * nodes themselves through the EvaluationContext. Local functions at the end read args[0] and
 * args[1] to parse and pad digit strings for the number-base conversion cases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet.Expressions
{
	internal sealed partial class CoreEvaluator: IExpressionEvaluator
	{
		/// <summary>
		/// Returns null when the name is not registered or has no case below, and an Error value
		/// for bad input; callers must therefore tell three outcomes apart. context must be an
		/// EvaluationContext, because it is cast to that type, and name must be non-null, because
		/// it is upper-cased before any lookup.
		/// </summary>
		public object InvokeFunction(
			IExpressionEvaluatorContext context,
			string name,
			IList parameters)
		{
			// The context is needed by every branch, since all cell reads, sheet lookups, locale
			// rules and finance settings come from it.
			if (context == null)
				throw new ArgumentNullException("context");

			// parameters holds the call's argument nodes, not their values; cases pass them to
			// evalContext.Evaluate, GetParameter or ValueAggregator, and some test them for
			// MissingParamNode.
			if (parameters == null)
				throw new ArgumentNullException("args");

			// The cast throws InvalidCastException for any other IExpressionEvaluatorContext
			// implementation, so only EvaluationContext instances are supported here.
			EvaluationContext evalContext = (EvaluationContext)context;

			// Upper-casing makes the lookup case-insensitive, so "sum" and "Sum" reach the same
			// signature and the same case label; every key in imap and every label in the switch
			// must therefore be upper case.
			string funcName = name.ToUpperInvariant();
			// The signature carries the parameter limits, default values and the flags that steer
			// the pre-evaluation step below.
			Internal signature;
			// An unregistered name yields null rather than an Error, which leaves the caller to
			// decide how an unknown function is reported.
			if (!imap.TryGetValue(funcName, out signature))
				return null;

			// Both bounds are inclusive; for a signature with MinParams 1 and MaxParams 3, a call
			// with 0 or 4 parameters returns Error.NA before anything is evaluated.
			if (parameters.Count < signature.MinParams
				|| parameters.Count > signature.MaxParams)
				return Error.NA.WithMessage(
					"'{0}' function has a wrong number of parameters.",
					funcName);

			// args receives the evaluated values; when EvaluateParams is false it stays empty and
			// no defaults are added, so such cases must read parameters directly and never index
			// args.
			List<object> args = new List<object>();
			// After either branch below, args is padded with each missing Params[i].DefaultValue,
			// so cases can index args up to Params.Count - 1 even when the call omitted trailing
			// parameters; an omitted parameter whose default is null shows up as a null entry.
			if (signature.EvaluateParams)
			{
				// Aggregate signatures treat all parameters as one stream of values, so args ends
				// up holding one entry per value the aggregator yields rather than one per
				// parameter.
				if (signature.IsAggregate)
				{
					// ValueAggregator is given every parameter node and the context; the loop
					// consumes whatever single values it enumerates.
					IEnumerable aggregator = new ValueAggregator(parameters, evalContext);
					// Each yielded value passes through the same null, error and type filters
					// before it is kept.
					foreach (object val in aggregator)
					{
						// Null values are dropped, so they are neither counted nor converted.
						if (val == null)
							continue;

						// With PropagatesErrors set, the first Error value ends the whole call and
						// becomes its result; without it, Error values continue to the type check
						// like any other value.
						if (signature.PropagatesErrors && val is Error)
							return val;

						// A null AggregateParamType disables conversion, so every non-null value
						// is kept as it is.
						Type eltType = signature.AggregateParamType;
						// Values already of the element type, or of a subtype of it, are added
						// unchanged; only the others go through conversion.
						if (eltType != null && !eltType.IsAssignableFrom(val.GetType()))
						{
							// Receives the converted value when TryChangeType succeeds.
							object value;
							// A value that cannot be converted is dropped silently for a
							// non-strict aggregate, but for a strict one it returns Error.Value
							// for the whole call; for example, with a Number element type, a Text
							// that does not convert disappears in the first case and fails the
							// call in the second.
							if (TypeConverter.TryChangeType(val, eltType, evalContext, out value))
								args.Add(value);
							else if (!signature.StrictAggregate)
								continue;
							else
								return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
						}
						else
							args.Add(val);
					}
				}
				else
				{
					// Non-aggregate signatures keep one args entry per supplied parameter, in the
					// order they were written.
					for (int i = 0; i < parameters.Count; i++)
					{
						// GetParameter evaluates parameter i under the rules of the signature, so
						// any coercion it performs is already applied to the value stored in args.
						object val = GetParameter(evalContext, signature, parameters, i);
						// Same short-circuit as the aggregate path: with PropagatesErrors, an
						// Error in any parameter is returned before later parameters are
						// evaluated.
						if (signature.PropagatesErrors && val is Error)
							return val;

						// Error values are stored like ordinary values when the signature does not
						// propagate errors, which lets cases such as ISERROR and IFERROR inspect
						// them.
						args.Add(val);
					}
				}

				// Supply default values
				for (int i = args.Count; i < signature.Params.Count; ++i)
					args.Add(signature.Params[i].DefaultValue);
			}

			// Every case returns from the method; a name registered in imap but missing here
			// reaches the default label and returns null.
			switch (funcName)
			{
				// The cast assumes pre-evaluation delivered a Number; any other type throws
				// InvalidCastException.
				case "ABS":
				{
					// in Number
					return new Number(Math.Abs(((Number)args[0]).Value));
				}

				// Outside [-1, 1] Math.Acos would return NaN, so the domain is checked first and a
				// Num error is returned instead.
				case "ACOS":
				{
					// in Number
					Number x = (Number)args[0];
					if (Util.LessThan(x.Value, -1d) || Util.GreaterThan(x.Value, 1d))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", x);
					}
					return new Number(Math.Acos(x.Value));
				}

				// Inverse hyperbolic cosine is defined only for values of at least 1; smaller
				// inputs return a Num error.
				case "ACOSH":
				{
					// in Number
					Number x = (Number)args[0];
					if (Util.LessThan(x.Value, 1d))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", x);
					}
					return new Number(Functions.Acosh(x.Value));
				}

				// With no arguments there is nothing to combine, so a Value error is returned
				// rather than the starting True.
				case "AND":
				{
					// in Logical params
					if (args.Count == 0)
						return Error.Value.WithMessage("Wrong number of arguments.");

					// The fold starts from True and applies &= to each argument, so a single False
					// makes the result False; TRUE, FALSE, TRUE gives False, and the foreach cast
					// throws if any entry is not a Logical.
					Logical result = Logical.True;
					foreach (Logical arg in args)
						result &= arg;

					return result;
				}

				// Same [-1, 1] domain check as ACOS, since Math.Asin also returns NaN outside it.
				case "ASIN":
				{
					// in Number
					Number x = (Number)args[0];
					if (Util.LessThan(x.Value, -1d) || Util.GreaterThan(x.Value, 1d))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", x);
					}
					return new Number(Math.Asin(x.Value));
				}

				// Inverse hyperbolic sine is defined for all real numbers, so no domain check is
				// needed.
				case "ASINH":
				{
					// in Number
					Number x = (Number)args[0];
					return new Number(Functions.Asinh(x.Value));
				}

				case "ATAN":
				{
					// in Number
					Number x = (Number)args[0];
					return new Number(Math.Atan(x.Value));
				}

				// The domain is the open interval (-1, 1); the OrClose tests reject the endpoints
				// too, where the inverse hyperbolic tangent has no finite value.
				case "ATANH":
				{
					// in Number
					Number x = (Number)args[0];
					if (Util.LessThanOrClose(x.Value, -1) || Util.GreaterThanOrClose(x.Value, 1))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", x);
					}
					return new Number(Functions.Atanh(x.Value));
				}

				// The function takes x first and y second, while Math.Atan2 takes (y, x), so the
				// arguments are swapped in the call; ATAN2(0, 1) becomes Math.Atan2(1, 0), which
				// is π/2.
				case "ATAN2":
				{
					// x_num: in Number, y_num: in Number
					Number xNum = (Number)args[0];
					return new Number(Math.Atan2(((Number)args[1]).Value, xNum.Value));
				}

				// args already holds the flattened, filtered values from the aggregate step, so
				// the helper only averages that list.
				case "AVERAGE":
				{
					return FunctionHelper.Average(args);
				}

				// AVERAGEIF reads its parameters itself: the test range, the criterion, and an
				// optional range to average.
				case "AVERAGEIF":
				{
					// Only parameter 0 (index range 0 to 1) is aggregated, asking for Reference
					// values, so the first entry is normally the range itself.
					var rangeParam = new ValueAggregator(parameters, evalContext, 0, 1, Types.Reference).Values;
					// The criterion is evaluated through GetParameter and cast to Criterion; any
					// other result type throws InvalidCastException.
					var criterionParam = (Criterion)GetParameter(evalContext, signature, parameters, 1);
					// With only two parameters no average range exists, and the empty list selects
					// the first branch below.
					var averageRangeParam = parameters.Count == 3 ? new ValueAggregator(parameters, evalContext, 2, 3, Types.Reference).Values : new List<object>();

					double result = 0;
					// Without an average range the result is the plain mean of the range values.
					if (averageRangeParam.Count == 0)
					{
						// count is increased inside the Sum selector, so one pass produces both
						// the total and the number of values; each value is cast to Numeric.
						int count = 0;
						double sum = rangeParam.Sum(o =>
						{
							count++;
							return ((Numeric)o).Value;
						});
						// An empty range leaves count at 0, and Error.Div0 is returned instead of
						// dividing by zero.
						if (count == 0)
							return Error.Div0;

						result = sum / count;
					}
					else
					{
						// Only the first value of each aggregator is used, and only if it is a
						// Reference; if either is not, the loop is skipped and the result stays 0.
						var arg1 = rangeParam.FirstOrDefault() as Reference;
						var arg2 = averageRangeParam.FirstOrDefault() as Reference;
						if (arg1 != null && arg2 != null)
						{
							var range = arg1.Value;
							var averageRange = arg2.Value;
							// The average range is addressed from its own top-left corner using
							// col and row offsets, so each matching cell maps to the cell at the
							// same offset; with test range A1:A3 and average range C1:C3, a match
							// in A2 reads C2.
							var fstLeft = averageRange.Left;
							var fstTop = averageRange.Top;
							var col = 0;
							int count = 0;
							// i walks columns and j walks rows, the same order in which col and
							// row advance.
							for (var i = range.Left; i <= range.Right; i++)
							{
								var row = 0;
								for (var j = range.Top; j <= range.Bottom; j++)
								{
									// Cells that are not Base values are skipped, as is every cell
									// that does not satisfy the criterion under the context
									// locale.
									var arg = evalContext.GetCellValue(range.SheetRef, i, j) as Base;
									if (arg != null && criterionParam.IsMatch(arg, evalContext.Locale))
									{
										Base avgItem = null;
										try
										{
											avgItem = evalContext.GetCellValue(averageRange.SheetRef, fstLeft + col, fstTop + row) as Base;
										}
										catch
										{
											// this will happen if the range passed to AVERAGEIF has a row or column length that is smaller than the range to be averaged.
											// it is actually an error in Excel to omit those. It would be the same as using an INDEX(...) function when the matching range is larger than the other.
											// e.g., =AVERAGEIF(A1:A3, B1:B3, C1:C4)
										}
										// Only numeric cells in the average range contribute; a
										// text or blank cell at a matching position is ignored and
										// does not raise count.
										if ((avgItem != null) && (avgItem is Numeric))
										{
											result += ((Numeric)avgItem).Value;
											count++;
										}
									}
									// row and col advance for every cell, matched or not, so the
									// offsets stay aligned with the test range.
									row++;
								}
								col++;
							}

							// When no matching cell held a number, the average is undefined and
							// Error.Div0 is returned.
							if (count == 0)
								return Error.Div0;

							result /= count;
						}
					}

					return new Number(result);
				}

				// The index and the chosen value are both evaluated through GetParameter, so the
				// other choices are never evaluated.
				case "CHOOSE":
				{
					// in Numeric index, in Base value, out Base
					object index = GetParameter(evalContext, signature, parameters, 0);
					// An error in the index expression becomes the result directly.
					if (index is Error)
						return index;

					int i = GetInt((Number)index);
					// Parameter 0 is the index, so valid choices are 1 to Count - 1; CHOOSE(2,
					// "a", "b") has three parameters, so i = 2 is accepted and parameter 2, "b",
					// is returned.
					if (i < 1 || i >= parameters.Count)
						return Error.Value.WithMessage("Value {0} is outside of valid range.", i);

					object result = GetParameter(evalContext, signature, parameters, i);
					// A choice that evaluates to null yields empty text rather than null.
					if (result == null)
						return Text.Empty;

					return result;
				}

				// Each parameter is evaluated here so that matrices and references can be expanded
				// cell by cell.
				case "CONCATENATE":
				{
					// in Base values, out Text
					StringBuilder builder = new StringBuilder();
					// Parameters are processed in order; any exception during evaluation becomes a
					// Value error, and the first Error value ends the call.
					foreach (object val in parameters)
					{
						object obj;
						try
						{
							obj = evalContext.Evaluate(val);
						}
						catch (Exception)
						{
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
						}
						if (obj is Error)
							return obj;

						if (obj is Matrix)
						{
							Matrix m = (Matrix)obj;
							// Matrix values are indexed as [column, row], so the outer row loop
							// and inner column loop append row by row; a 2 by 2 matrix {a, b; c,
							// d} adds a, b, c, d in that order.
							for (int j = 0; j < m.Rows; ++j)
							{
								for (int k = 0; k < m.Columns; ++k)
								{
									Base baseVal = m.Value[k, j];
									builder.Append(ToConcatenateString(baseVal));
								}
							}
						}
						else if (obj is Reference)
						{
							// A range is read the same way, rows top to bottom and cells left to
							// right within each row, through GetCellValue on the range's sheet.
							CellRef r = ((Reference)obj).Value;

							for (int j = r.Top; j <= r.Bottom; ++j)
							{
								for (int k = r.Left; k <= r.Right; ++k)
								{
									object o = evalContext.GetCellValue(r.SheetRef, k, j);
									builder.Append(ToConcatenateString(o));
								}
							}
						}
						else
						{
							// A scalar is converted with the same ToConcatenateString used for
							// matrix and range cells.
							builder.Append(ToConcatenateString(obj));
						}
					}

					return new Text(builder.ToString());
				}

				// The argument is evaluated through GetParameter so that a range stays a Reference
				// instead of being flattened.
				case "COLUMNS":
				{
					// r_val: in Matrix|Reference
					object matrix = GetParameter(evalContext, signature, parameters, 0);
					if (matrix is Error)
						return matrix;

					if (matrix is Reference)
					{
						CellRef range = ((Reference)matrix).Value;
						// The width is the absolute column difference plus one, so B2:D5 gives |1
						// - 3| + 1 = 3 whichever corner is stored first.
						return new Number(Math.Abs(range.TopLeft.Column - range.BottomRight.Column) + 1);
					}
					else if (matrix is Matrix)
					{
						return new Number(((Matrix)matrix).Columns);
					}

					// Any other non-error value counts as a single column.
					return Number.One;
				}

				case "COS":
				{
					// in Number
					return new Number(Math.Cos(((Number)args[0]).Value));
				}

				case "COSH":
				{
					// in Number
					return new Number(Math.Cosh(((Number)args[0]).Value));
				}

				// args was built by the aggregate step, which already dropped nulls and any values
				// the signature filters out, so counting entries is enough.
				case "COUNT":
				{
					return new Number(args.Count);
				}

				// The code is the same as COUNT; any difference between the two comes only from
				// how their signatures filter values during aggregation.
				case "COUNTA":
				{
					return new Number(args.Count);
				}

				// The aggregator is created here only for its two totals.
				case "COUNTBLANK":
				{
					var countArgsAll = new ValueAggregator(parameters, evalContext);
					// The blank count is the difference between the aggregator's CountAll and
					// Count totals; totals of 10 and 7 give 3.
					return new Number(countArgsAll.CountAll - countArgsAll.Count);
				}

				case "COUNTIF":
				{
					// Only parameter 0 (indices 0 to 1) is aggregated, so the criterion parameter
					// is not counted as a value.
					var countArgsAll = new ValueAggregator(parameters, evalContext, 0, 1);
					var criterionParam = (Criterion)GetParameter(evalContext, signature, parameters, 1);

					// A blank criterion uses the same CountAll minus Count difference as
					// COUNTBLANK instead of calling IsMatch on each value.
					if (criterionParam.IsBlank)
						return new Number(countArgsAll.CountAll - countArgsAll.Count);

					// Otherwise each aggregated value is tested with the criterion under the
					// context locale, and the matches are counted.
					return new Number(countArgsAll.Count(arg => criterionParam.IsMatch(arg, evalContext.Locale)));
				}

				case "COUNTIFS":
				{
					// Parameters must come in (range, criterion) pairs, so any odd count, or fewer
					// than two, is rejected before evaluation.
					if (parameters.Count < 2 || (parameters.Count % 2) != 0)
						return Error.Value.WithMessage(
							"Wrong number of arguments to '{0}'.",
							funcName);

					// The size of the first range becomes the size every later range must share;
					// it is set on the first pass, which always runs because at least one pair
					// exists.
					RangeSize? countArgsSize = null;

					// With four parameters, two pairs are read: ranges at indices 0 and 2,
					// criteria at 1 and 3.
					int argPairsCount = parameters.Count / 2;
					Criterion[] argCriterias = new Criterion[argPairsCount];
					object[] argCountIfs = new object[argPairsCount];

					for (int i = 0; i < argPairsCount; i++)
					{
						object argCountIf = null;

						try
						{
							// Each range is evaluated without flattening, so a Reference or Matrix
							// comes back intact for positional access.
							argCountIf = evalContext.Evaluate(parameters[i * 2]);
						}
						catch (Exception)
						{
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
						}

						// Only ranges and matrices can be matched cell by cell; a scalar range
						// argument is a Value error.
						if (!(argCountIf is Matrix) && !(argCountIf is Reference))
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

						argCountIfs[i] = argCountIf;

						if (i == 0)
						{
							countArgsSize = GetRangeSize(argCountIf, evalContext);
						}
						else
						{
							// A range whose width or height differs from the first returns a Ref
							// error, because cells are paired by their offsets.
							RangeSize size = GetRangeSize(argCountIf, evalContext);
							if (countArgsSize.Value.Width != size.Width || countArgsSize.Value.Height != size.Height)
								return Error.Ref.WithMessage("Arguments to '{0}' function are not of same size.", funcName);
						}

						// Each criterion is evaluated into a Criterion object once, before the
						// counting loop.
						Criterion argCriteria = evalContext.EvaluateToCriterion(parameters[(i * 2) + 1]);
						argCriterias[i] = argCriteria;
					}

					int count = 0;

					// i runs over the shared width and j over the height; the same (i, j) offset
					// is read from every range.
					for (int i = 0; i < countArgsSize.Value.Width; i++)
					{
						for (int j = 0; j < countArgsSize.Value.Height; j++)
						{
							bool isMatchingArgs = true;
							// A cell position counts only if every pair's criterion matches its
							// value there; the first failing pair ends the check for that
							// position.
							for (int k = 0; k < argPairsCount; k++)
							{
								// GetBaseValue turns a Reference or Matrix plus an offset into the
								// value at that position.
								Base argValue = GetBaseValue(argCountIfs[k], evalContext, i, j);
								if (!argCriterias[k].IsMatch(argValue, evalContext.Locale))
								{
									isMatchingArgs = false;
									break;
								}
							}

							if (isMatchingArgs == true)
							{
								count++;
							}
						}
					}

					return new Number(count);
				}

				// The three parts are combined by adding months and days to January 1, so values
				// beyond their normal range roll over into neighbouring months and years.
				case "DATE":
				{
					// year: in Number, month: in Number, day: in Number, out Date
					int year = GetInt(args[0]);
					// Years below Date.Epoch.Year are treated as offsets and become Epoch.Year +
					// year + 1; larger years are used as given.
					if (year < Date.Epoch.Year)
						year = Date.Epoch.Year + year + 1;

					// The resulting year must lie in DateTime's 1 to 9999 range or the constructor
					// throws.
					DateTime date = new DateTime(year, 1, 1);
					// Adding month - 1 months to January 1 makes overflow carry: month 14 lands in
					// February of the next year, and month 0 in December of the previous one.
					date = date.AddMonths(GetInt(args[1]) - 1);
					// Adding day - 1 days carries the same way; day 0 gives the last day of the
					// previous month, and day 32 in January gives February 1.
					date = date.AddDays(GetInt(args[2]) - 1);
					return new Date(date);
				}

				case "DATEDIF":
				{
					// StartDate: in Date, EndDate: in Date, Unit in Text, out Number
					Date startDate = (Date)args[0];
					Date endDate = (Date)args[1];
					Text unit = (Text)args[2];

					// A start date after the end date is a Num error; equal dates pass.
					if (endDate < startDate)
					{
						return Error.Num.WithMessage("Invalid call of '{0}'({1}, {2},...), start date is greater than the end date.", funcName, startDate.ToString(), endDate.ToString());
					}

					DateTime startDateTime = startDate.ToDateTime();
					DateTime endDateTime = endDate.ToDateTime();
					// Whether the end date has reached the start's month and day in its own year.
					bool anniversaryReached = endDateTime.Month > startDateTime.Month || (endDateTime.Month == startDateTime.Month && endDateTime.Day >= startDateTime.Day);

					// Units are compared after lower-casing, so "Y" and "y" select the same
					// branch; the default branch rejects unknown units.
					switch (unit.Value.ToLowerInvariant())
					{
						case "y":
							// Whole years are counted once the end date has reached the start's
							// month and day; before that anniversary one is subtracted.
							if (anniversaryReached)
								return new Number(endDateTime.Year - startDateTime.Year);
							else
								return new Number(endDateTime.Year - startDateTime.Year - 1);
						// Whole months between the dates, minus one when the end day has not
						// reached the start day; January 31 to March 15 of the same year gives 2 -
						// 1 = 1.
						case "m":
							if (startDateTime.Day <= endDateTime.Day)
								return new Number((endDateTime.Year - startDateTime.Year) * 12 + endDateTime.Month - startDateTime.Month);
							else
								return new Number((endDateTime.Year - startDateTime.Year) * 12 + endDateTime.Month - startDateTime.Month - 1);
						// Total days, floored so that any time-of-day part is dropped.
						case "d":
							TimeSpan fstY = (endDateTime - startDateTime);
							return new Number(Math.Floor(fstY.TotalDays));
						// Days with months and years ignored; when the end day is smaller, the
						// count wraps using a fixed 31, so a start on day 25 and an end on day 5
						// give 31 - 25 + 5 = 11.
						case "md":
							return endDateTime.Day >= startDateTime.Day
								? new Number(endDateTime.Day - startDateTime.Day)
								: new Number(31 - startDateTime.Day + endDateTime.Day);
						// Months with years ignored; November 20 to February 10 gives 12 - 11 + 2
						// = 3, and the smaller end day then takes it to 2.
						case "ym":
							int fstResM;
							if (endDateTime.Month >= startDateTime.Month)
								fstResM = endDateTime.Month - startDateTime.Month;
							else
								fstResM = 12 - startDateTime.Month + endDateTime.Month;

							// The decrement can go below zero when the months are equal but the
							// end day is earlier, so 12 is added back.
							if (endDateTime.Day < startDateTime.Day)
							{
								--fstResM;
								if (fstResM < 0)
									fstResM += 12;
							}

							return new Number(fstResM);
						// Days with years ignored; matching month and day always give 0.
						case "yd":
							if (endDateTime.Day == startDateTime.Day && endDateTime.Month == startDateTime.Month)
							{
								return Number.Zero;
							}

							// Within one year this is simply the floored number of elapsed days.
							if (endDateTime.Year == startDateTime.Year)
							{
								TimeSpan elapsed = (endDateTime - startDateTime);
								return new Number(Math.Floor(elapsed.TotalDays));
							}
							else
							{
								// The start date is moved to its last anniversary on or before the
								// end date, so only the part since then counts.
								int ydYear = anniversaryReached ? endDateTime.Year : endDateTime.Year - 1;
								// The day is clamped to the month's length, so a February 29 start
								// moves to February 28 in a year without that date.
								DateTime lastAnniversary = new DateTime(ydYear, startDateTime.Month, Math.Min(startDateTime.Day, DateTime.DaysInMonth(ydYear, startDateTime.Month)));
								TimeSpan elapsed = (endDateTime - lastAnniversary);
								return new Number(Math.Floor(elapsed.TotalDays));
							}
						// Any unit other than y, m, d, md, ym and yd is a Num error.
						default:
							return Error.Num.WithMessage("Invalid call of '{0}'({1},...", funcName, unit.Value, "");
					}
				}

				// The method argument is read with GetInt and passed to the helper along with the
				// locale.
				case "DAYS360":
				{
					// StartDate: in Date, EndDate: in Date, Method in Logical, out Number
					Date startDate = (Date)args[0];
					Date endDate = (Date)args[1];
					// GetInt turns the third argument into the integer method code expected by the
					// helper.
					int method = GetInt(args[2]);
					return new Number(FunctionHelper.Days360(startDate, endDate, method, evalContext.Locale));
				}

				// The basis in the third argument selects how days are counted and how long a year
				// is taken to be.
				case "YEARFRAC":
				{
					Date date1 = (Date)args[0];
					Date date2 = (Date)args[1];
					int method = GetInt(args[2]);
					switch (method)
					{
						// Bases 0 and 4 both use the 30/360 day count, passing the basis on as the
						// method, and divide by 360.
						case 0:
						case 4:
							{
								return new Number(FunctionHelper.Days360(date1, date2, method, evalContext.Locale) / (double)360);
							}

						// Basis 1 divides the actual day count by the mean year length over every
						// calendar year from the first date's year to the second's, inclusive; for
						// dates in 2019 and 2020 the mean is (365 + 366) / 2 = 365.5.
						case 1:
							{
								var minDateTime = date1.ToDateTime();
								var maxDateTime = date2.ToDateTime();
								var numOfDaysYear = 0d;
								int years = 0;
								for (int i = minDateTime.Year; i <= maxDateTime.Year; i++)
								{
									numOfDaysYear += DateTime.IsLeapYear(i) ? 366 : 365;
									years++;
								}
								var numOfDaysInYear = (double)(numOfDaysYear / years);

								var diffInDates1 = maxDateTime.Subtract(minDateTime);
								return new Number(Math.Floor(diffInDates1.TotalDays) / numOfDaysInYear);
							}

						// Basis 2 divides actual floored days by 360.
						case 2:
							{
								var minDateTime = date1.ToDateTime();
								var maxDateTime = date2.ToDateTime();

								var diffInDates = maxDateTime.Subtract(minDateTime);
								return new Number(Math.Floor(diffInDates.TotalDays) / 360);
							}

						// Basis 3 divides actual floored days by 365.
						case 3:
							{
								var minDateTime = date1.ToDateTime();
								var maxDateTime = date2.ToDateTime();

								var diffInDates = maxDateTime.Subtract(minDateTime);
								return new Number(Math.Floor(diffInDates.TotalDays) / 365);
							}

						// Any other basis is a Num error.
						default:
							{
								return Error.Num.WithMessage("Invalid call of '{0}'", funcName);
							}
					}
				}

				// GetDatabaseValues returns either an Error or the sequence of values it selected;
				// the same pattern is used by every D-function case below.
				case "DAVERAGE":
				{
					// An Error from the lookup is returned as is; otherwise the cast to
					// IEnumerable<object> is expected to succeed.
					object values = GetDatabaseValues(evalContext, args, funcName);
					if (values is Error)
						return values;

					return FunctionHelper.Average((IEnumerable<object>)values);
				}

				// The explicit Date-to-DateTime conversion gives access to the calendar day.
				case "DAY":
				{
					// in Date
					DateTime date = (DateTime)(Date)args[0];
					return new Number(date.Day);
				}

				// Counts every value the database lookup returned.
				case "DCOUNT":
				{
					object values = GetDatabaseValues(evalContext, args, funcName);
					if (values is Error)
						return values;

					return new Number(((IEnumerable<object>)values).Count());
				}

				// Identical to DCOUNT here: both count every value GetDatabaseValues yields.
				case "DCOUNTA":
				{
					object values = GetDatabaseValues(evalContext, args, funcName);
					if (values is Error)
						return values;

					return new Number(((IEnumerable<object>)values).Count());
				}

				// Validation runs in a fixed order, so the first failing rule decides which error
				// is returned.
				case "DDB":
				{
					// cost: in Numeric, salvage: in Numeric, life: in Number, period: in Number, factor: in Number, out Number
					Numeric cost = (Numeric)args[0];
					Numeric salvage = (Numeric)args[1];
					Number life = (Number)args[2];
					Number period = (Number)args[3];
					Number factor = (Number)args[4];

					// Cost and salvage must be plain numbers or currency; other Numeric kinds,
					// such as a Percent, give a Value error.
					if ((cost is Number || cost is Currency) == false ||
						(salvage is Number || salvage is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First and second argument have to be of type number.", funcName);
					}

					// Cost and salvage may be zero but not negative.
					if (Math.Sign(cost.Value) < 0)
						return Error.Num.WithMessage("The value of {0} is below 0.", cost);

					if (Math.Sign(salvage.Value) < 0)
						return Error.Num.WithMessage("The value of {0} is below 0.", salvage);

					// Salvage may equal cost but not exceed it.
					if (salvage > cost)
						return Error.Num.WithMessage("The value of {0} is greater then {1}.", salvage, cost);

					// Periods start at 1, and the period may equal the life but not exceed it.
					if (period < Number.One)
						return Error.Num.WithMessage("Invalid period length: {0}.", period);

					if (life < period)
						return Error.Num.WithMessage("Period length is greater then the life: {0}.", life);

					// Math.Sign below 1 means zero or negative, so the factor must be strictly
					// positive.
					if (Math.Sign(factor.Value) < 1)
						return Error.Num.WithMessage("The value of {0} is invalid. It should be above 0.", factor);

					// The depreciation is returned as Currency, whatever Numeric kinds the inputs
					// were.
					return new Currency(Functions.Ddb(cost.Value, salvage.Value, life.Value, period.Value, factor.Value));
				}

				// Life and month are converted to integers before the checks; cost and salvage
				// keep their Numeric form until the type test.
				case "DB":
				{
					// cost: in Numeric, salvage: in Numeric, life: in Numeric, period: in Numeric, month: in Number, out Number
					Numeric cost = (Numeric)args[0];
					Numeric salvage = (Numeric)args[1];

					int life = GetInt(args[2]);
					Number period = (Number)args[3];

					int month = GetInt(args[4]);

					if ((cost is Number || cost is Currency) == false ||
						(salvage is Number || salvage is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First and second argument have to be of type number.", funcName);
					}

					// Unlike DDB, a zero cost is rejected here because Math.Sign(0) is below 1.
					if (Math.Sign(cost.Value) < 1)
					{
						return Error.Num.WithMessage("The value of {0} is invalid. It should be above 0.", cost);
					}

					if (Math.Sign(salvage.Value) < 0)
					{
						return Error.Num.WithMessage("The value of {0} is below 0.", salvage);
					}

					// Life must be at least 1 and the period strictly positive; a fractional
					// period such as 0.5 passes.
					if (life < 1)
					{
						return Error.Num.WithMessage("The life is {0} and should be above 0.", life);
					}

					if (Math.Sign(period.Value) < 1)
						return Error.Num.WithMessage("The period is invalid: {0}. Should be above 0.", period);

					// The month argument must lie between 1 and 12 inclusive.
					if (month < 1 || month > 12)
						return Error.Num.WithMessage("The month is: {0} Should be between 1 and 12.", month);

					return new Currency(Functions.Db(cost.Value, salvage.Value, life, period.Value, month));
				}

				case "DEGREES":
				{
					// in Number
					return new Number(Functions.Degrees(((Number)args[0]).Value));
				}

				// The database lookup must yield exactly one value, which is returned unchanged.
				case "DER":
				{
					// f_ref: in Matrix|Reference, out Base
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					var values = ((IEnumerable<object>)range).ToList();
					// More than one selected value is a Num error; none at all is a Value error.
					if (values.Count > 1)
						return Error.Num.WithMessage(
							"Arguments to '{0}' function have more than one cell.",
							funcName);

					if (values.Count == 0)
						return Error.Value.WithMessage("No arguments to '{0}' function.", funcName);

					return values[0];
				}

				// Returns the largest selected value as computed by FunctionHelper.Max.
				case "DMAX":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Max((IEnumerable<object>)range);
				}

				// Returns the smallest selected value as computed by FunctionHelper.Min.
				case "DMIN":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Min((IEnumerable<object>)range);
				}

				// Multiplies the selected values through FunctionHelper.Product.
				case "DPRODUCT":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Product((IEnumerable<object>)range);
				}

				// The sample standard deviation helper also receives the function name.
				case "DSTDEV":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Stdev(funcName, (IEnumerable<object>)range);
				}

				// Population standard deviation of the selected values.
				case "DSTDEVP":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Stdevp((IEnumerable<object>)range);
				}

				// Sums the selected values through FunctionHelper.Sum.
				case "DSUM":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Sum((IEnumerable<object>)range);
				}

				// Sample variance, with the function name passed along to the helper.
				case "DVAR":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Var(funcName, (IEnumerable<object>)range);
				}

				// Population variance, with the function name passed along to the helper.
				case "DVARP":
				{
					object range = GetDatabaseValues(evalContext, args, funcName);
					if (range is Error)
						return range;

					return FunctionHelper.Varp(funcName, (IEnumerable<object>)range);
				}

				case "EVEN":
				{
					// in Number
					return new Number(Functions.Even(((Number)args[0]).Value));
				}

				// String == in C# is an ordinal comparison, so case and every character must match
				// exactly.
				case "EXACT":
				{
					// text1: in Text, text2: in Text, out Logical
					Text leftText = (Text)args[0];
					Text rightText = (Text)args[1];
					return new Logical(leftText.Value == rightText.Value);
				}

				case "EXP":
				{
					// in Number
					return new Number(Math.Exp(((Number)args[0]).Value));
				}

				// Negative inputs are rejected before the integer conversion.
				case "FACT":
				{
					Number numVal = (Number)args[0];
					if (Util.LessThan(numVal.Value, 0))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", numVal);
					}
					// A result that overflows double becomes positive infinity, which is then
					// reported as a Value error instead of an infinite number.
					double mult = Functions.FactFast(GetInt(numVal), 1);
					if (double.IsPositiveInfinity(mult))
						return Error.Value.WithMessage("The value exceeds the range limit.");

					return new Number(mult);
				}

				case "FALSE":
				{
					// out Logical
					return Logical.False;
				}

				// The start position is 1-based and the search is case-sensitive; SEARCH below is
				// the case-insensitive counterpart.
				case "FIND":
				{
					// find_text: in Text, within_text: in Text, start: in Integer, out Number
					Text findText = (Text)args[0];
					Text withinText = (Text)args[1];
					int start = GetInt(args[2]);

					// Positions below 1 are rejected; a start beyond the text length plus one
					// makes IndexOf throw ArgumentOutOfRangeException.
					if (start <= 0)
						return Error.Value.WithMessage(
							"Find/Search '{0}' is invalid position in source.",
							start);

					// string.IndexOf(string, int) compares using the current culture; FIND("b",
					// "abcb", 3) searches from index 2, finds index 3 and returns 4.
					int index = withinText.Value.IndexOf(findText.Value, start - 1);
					if (index == -1)
						return Error.Value.WithMessage(
							"{0} not found in source.",
							index);

					return new Number(index + 1);
				}

				// The number is rounded first and then formatted, so the digits shown match the
				// requested precision.
				case "FIXED":
				{
					// in Number, precision: in Number, hide_comma: in Logical, out Text
					Number value = (Number)args[0];
					Number precision = (Number)args[1];
					Logical hideComma = (Logical)args[2];

					int precisionInt = GetInt(precision);
					// Rounding is done by Functions.Round with the integer precision.
					double val = Functions.Round(value.Value, precisionInt);
					string format;
					// When commas are hidden, an empty format string is passed and FormatHelper
					// decides the layout; otherwise a grouped pattern is built.
					if ((bool)hideComma)
						format = "";
					else if (precisionInt > 0)
						format = string.Format("#,0.{0}", new string('0', precisionInt));
					else
						format = "#,0";

					return new Text(FormatHelper.Format(new Number(val), format, evalContext.Locale));
				}

				// nper and type are cast straight to Number, while rate, pmt and pv are
				// type-checked below.
				case "FV":
				{
					Numeric rate = (Numeric)args[0];
					Number nper = (Number)args[1];
					Numeric pmt = (Numeric)args[2];
					Numeric pv = (Numeric)args[3];
					Number type = (Number)args[4];

					// rate may be a Number or a Percent; pmt and pv must be a Number or Currency.
					if ((rate is Number || rate is Percent) == false ||
						(pmt is Number || pmt is Currency) == false ||
						(pv is Number || pv is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First, third, fourth argument have to be of type number.", funcName);
					}

					return new Currency(Functions.Fv(rate.Value, nper.Value, pmt.Value, pv.Value, type.Value));
				}

				// HLOOKUP evaluates its own parameters so that the table stays a Reference or
				// Matrix instead of being flattened.
				case "HLOOKUP":
				{
					if (parameters.Count < 3 || parameters.Count > 4)
						return Error.Value.WithMessage(
							"Wrong number of arguments to '{0}'.", funcName);

					Base lValue;
					object table;
					int rowIndex;
					bool rangeLookup;
					// Any evaluation failure or wrong cast in this block becomes one Value error.
					try
					{
						lValue = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
						table = evalContext.Evaluate(parameters[1]);
						rowIndex = GetInt(evalContext.Evaluate(parameters[2]));
						// Without a fourth parameter, the range-lookup flag comes from the
						// signature's default for slot 3.
						rangeLookup = parameters.Count == 4
							? (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[3])
							: (bool)(Logical)signature.Params[3].DefaultValue;
					}
					catch
					{
						return Error.Value.WithMessage("Argument to '{0}' function is not of proper type.", funcName);
					}

					// Row indexes are 1-based; 0 or below is rejected.
					if (rowIndex < 1)
						return Error.Value.WithMessage("Value {0} is outside of valid range.", rowIndex);

					// Only numbers, logicals and text can be looked up.
					if ((lValue is Numeric || lValue is Logical || lValue is Text) == false)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					if ((table is Matrix || table is Reference) == false)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					Reference tableRef = null;
					Matrix tableMatrixRef = null;
					Base greatestLessThan = null;
					int greatestLessThanIndex = -1;
					int left = 0;
					int top = 0;
					int right = 0;
					// For a reference, left and top are sheet coordinates and right is the last
					// column of the table.
					if (table is Reference)
					{
						tableRef = (Reference)table;
						if (tableRef.Value.IsValid == false)
							return Error.Ref.WithMessage("Some arguments are references to removed ranges.");

						left = tableRef.Value.Left;
						top = tableRef.Value.Top;
						right = left + tableRef.Value.Right - tableRef.Value.Left;

						// The row index may not exceed the table height; rowIndex equal to the
						// height reads the last row.
						if (rowIndex > tableRef.Value.Height)
							return Error.Value.WithMessage("The row index {0} exceeds the size of the range.", rowIndex);
					}
					else if (table is Matrix)
					{
						// A matrix is addressed from 0, so left and top are 0 and right is its
						// last column index.
						tableMatrixRef = (Matrix)table;
						left = top = 0;
						right = tableMatrixRef.Columns - 1;
						if (rowIndex > tableMatrixRef.Rows)
							return Error.Value.WithMessage("The row index {0} exceeds the size of the range.", rowIndex);
					}

					// lastRow is the row holding the results; for a table whose top row is t,
					// rowIndex 3 reads row t + 2.
					int lastRow = top + rowIndex - 1;

					if (tableMatrixRef == null)
					{
						// When the sheet cannot be resolved, the current worksheet is used.
						Worksheet sheet = evalContext.GetSheet(tableRef.Value.SheetRef);
						if (sheet == null)
							sheet = context.CurrentWorksheet;

						// The cells GetRange returns for the first row are sorted by column, so
						// the scan runs left to right whatever order storage returns them in.
						List<CellStorage> rangeByLeftToRight = sheet.CellStorage.GetRange(left, top, right, top).ToList();
						rangeByLeftToRight.Sort(delegate (CellStorage c1, CellStorage c2) { return c1.Column.CompareTo(c2.Column); });

						foreach (CellStorage c in rangeByLeftToRight)
						{
							left = c.Column;
							Base curVal = (Base)evalContext.GetCellValue(tableRef.Value.SheetRef, left, top);
							// Blank cells are skipped, so they neither match nor end an
							// approximate scan.
							if (curVal is Blank)
								continue;

							// Exact mode returns at the first cell of the same type that compares
							// equal; any other cell is remembered, and the checks after the loop
							// then report no match.
							if (rangeLookup == false)
							{
								if (curVal.GetType() == lValue.GetType() && Compare(curVal, lValue) == 0)
									return evalContext.GetCellValue(tableRef.Value.SheetRef, left, lastRow);

								greatestLessThan = curVal;
								greatestLessThanIndex = left;
							}
							else if (Compare(curVal, lValue) <= 0)
							{
								greatestLessThan = curVal;
								greatestLessThanIndex = left;
							}
							else if (greatestLessThan == null || greatestLessThan.GetType() != lValue.GetType())
							{
								return Error.NA.WithMessage(
									"No match.");
							}
							else
								return evalContext.GetCellValue(tableRef.Value.SheetRef, greatestLessThanIndex, lastRow);
						}
					}
					else
					{
						// The matrix branch applies the same rules, reading values by [column,
						// row] from index 0.
						for (; left <= right; ++left)
						{
							Base curVal = tableMatrixRef.Value[left, top];
							if (curVal is Blank)
								continue;

							if (rangeLookup == false)
							{
								if (curVal.GetType() == lValue.GetType() && Compare(curVal, lValue) == 0)
									return tableMatrixRef.Value[left, lastRow];

								greatestLessThan = curVal;
								greatestLessThanIndex = left;
							}
							else if (Compare(curVal, lValue) <= 0)
							{
								greatestLessThan = curVal;
								greatestLessThanIndex = left;
							}
							else if (greatestLessThan == null || greatestLessThan.GetType() != lValue.GetType())
							{
								return Error.NA.WithMessage(
									"No match.");
							}
							else
								return tableMatrixRef.Value[greatestLessThanIndex, lastRow];
						}
					}

					// These checks apply when the scan ends without meeting a larger value, which
					// includes the case of a row holding no non-blank cells.
					if (greatestLessThan == null || greatestLessThan.GetType() != lValue.GetType())
						return Error.NA.WithMessage(
							"No match.");

					// In exact mode the last remembered value never equals the lookup value, since
					// an equal one would already have returned, so this reports no match.
					if (rangeLookup == false && Compare(greatestLessThan, lValue) != 0)
						return Error.NA.WithMessage(
							"No match.");

					// The remembered value must not exceed the lookup value; this fails in exact
					// mode when the last cell seen was larger.
					if (Compare(greatestLessThan, lValue) > 0)
						return Error.NA.WithMessage(
							"No match.");

					if (tableMatrixRef != null)
						return tableMatrixRef.Value[greatestLessThanIndex, lastRow];

					return evalContext.GetCellValue(tableRef.Value.SheetRef, greatestLessThanIndex, lastRow);
				}

				// TimeSpan.Hours is only the hour component, so whole days in the span are not
				// added in.
				case "HOUR":
				{
					// in Time
					TimeSpan time = (TimeSpan)(Time)args[0];
					return new Number(time.Hours);
				}

				// Parameters are evaluated lazily through GetParameter, so only the branch that is
				// selected is evaluated.
				case "IF":
				{
					// test_val: in Logical, then_val: in Base, else_val: in Base, out Base
					object testVal = GetParameter(evalContext, signature, parameters, 0);
					if (testVal is Error)
						return testVal;

					// A test value that is not a Logical throws InvalidCastException here.
					Logical testExpr = (Logical)testVal;
					if (parameters.Count == 1) // just an "if (expr)"
						return testExpr;

					if ((bool)testExpr)
						return GetParameter(evalContext, signature, parameters, 1);

					// With no else branch, a false test yields False rather than an empty value.
					if (parameters.Count == 2) // just "no else", which defaults to "else false"
						return Logical.False;

					return GetParameter(evalContext, signature, parameters, 2);
				}

				// offset is the 1-based row and length the 1-based column; 0 in either selects the
				// whole column or row.
				case "INDEX":
				{
					// r_val: in Matrix|Reference, offset: in Integer, length: in Integer, out Base
					if (parameters.Count < 1 || parameters.Count > 3)
						return Error.Value.WithMessage(
							"Wrong number of arguments to '{0}'.",
							funcName);

					object matrix;
					int offset = -1;
					int length = -1;
					try
					{
						matrix = evalContext.Evaluate(parameters[0]);

						// An omitted or null row or column argument falls back to the signature's
						// default for that slot.
						object arg1 = parameters.Count > 1 ? evalContext.EvaluateToScalarValue(parameters[1]) : null;
						offset = arg1 != null ? GetInt(arg1) : GetInt(signature.Params[1].DefaultValue);

						object arg2 = parameters.Count > 2 ? evalContext.EvaluateToScalarValue(parameters[2]) : null;
						length = arg2 != null ? GetInt(arg2) : GetInt(signature.Params[2].DefaultValue);
					}
					catch
					{
						return Error.Value.WithMessage("Argument to '{0}' function is not of proper type.", funcName);
					}

					// Negative row or column numbers are rejected; 0 passes and selects a whole
					// line.
					if (offset < 0)
						return Error.Value.WithMessage("Value {0} is outside of valid range.", offset);

					if (length < 0)
						return Error.Value.WithMessage("Value {0} is outside of valid range.", length);

					Reference range = null;
					Matrix m = null;
					Sequence seq = null;
					int left = 0;
					int top = 0;
					if (matrix is Reference)
					{
						range = (Reference)matrix;
						// References to removed cells are reported as a Ref error before any size
						// check.
						if (range.Value.IsValid == false)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						// The column number is checked against the width and the row number
						// against the height; equal to the size is allowed.
						if (length > range.Value.Width)
							return Error.Value.WithMessage("The length {0} exceeds the size of the range.", length);

						if (offset > range.Value.Height)
							return Error.Value.WithMessage("The offset {0} exceeds the size of the range.", offset);

						left = range.Value.Left;
						top = range.Value.Top;
					}
					else if (matrix is Matrix)
					{
						m = (Matrix)matrix;

						if (length > m.Columns)
							return Error.Value.WithMessage("The length {0} exceeds the size of the range.", length);

						if (offset > m.Rows)
							return Error.Value.WithMessage("The offset {0} exceeds the size of the range.", offset);
					}
					else if (matrix is Sequence)
					{
						seq = (Sequence)matrix;

						// A sequence has one column, so only a column number of 0 or 1 is
						// accepted, and the row number is checked against its length.
						if (length > 1)
							return Error.Value.WithMessage("The length {0} exceeds the size of the range.", length);

						if (offset > seq.Length)
							return Error.Value.WithMessage("The offset {0} exceeds the size of the range.", offset);
					}

					// With both numbers non-zero a single value is returned; INDEX(B2:D4, 2, 3)
					// reads column B + 2 and row 2 + 1, which is cell D3.
					if ((offset != 0) && (length != 0))
					{
						// Matrix values are indexed [column, row], hence length first and offset
						// second.
						if (m != null)
							return (Base)m.Value[length - 1, offset - 1];
						else if (range != null)
							return evalContext.GetCellValue(range.Value.SheetRef, left + length - 1, top + offset - 1);
						else if (seq != null)
							return (seq.Value[offset - 1]);
					}

					try
					{
						// For a reference, a 0 row number keeps the full Top..Bottom span and a 0
						// column number keeps Left..Right, so the result is a whole row, a whole
						// column or the whole range.
						if (range != null)
							return
								new Reference(new CellRef(
									length == 0 ? range.Value.Left : left + length - 1,
									offset == 0 ? range.Value.Top : top + offset - 1,
									length == 0 ? range.Value.Right : left + length - 1,
									offset == 0 ? range.Value.Bottom : top + offset - 1,
									range.Value.SheetRef
									));
						else if (seq != null)
							return new Sequence(seq.Value.AsEnumerable());

						// For a matrix, a 0 column number keeps every column and a 0 row number
						// every row; otherwise that dimension has size 1, and the result is filled
						// from m.Value at the same [i, j] positions.
						Base[,] result = new Base[length == 0 ? m.Columns : 1, offset == 0 ? m.Rows : 1];
						for (int i = 0; i < result.GetLength(0); ++i)
						{
							for (int j = 0; j < result.GetLength(1); ++j)
							{
								result[i, j] = m.Value[i, j];
							}
						}

						return new Matrix(result);
					}
					catch
					{
						return Error.NA.WithMessage(
							"This is not an array formula.");
					}
				}

				case "INT":
				{
					// in Number
					return new Number(Functions.Int(((Number)args[0]).Value));
				}

				// IRR finds a rate at which Functions.Npv of the cash flows changes sign, first by
				// widening an interval and then by bisection.
				case "IRR":
				{
					// in Numerics values, guess: in Numeric
					Numeric guess = (Numeric)args[1];
					// The guess must be a Number or a Percent.
					if ((guess is Number || guess is Percent) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First, third, fourth argument have to be of type number.", funcName);
					}

					// The cash flows are parameter 0 alone, aggregated into single values.
					var values = new ValueAggregator(parameters, evalContext, 0, 1);
					if (values.Count == 0)
						return Error.Value.WithMessage("Invalid call of '{0}'. First, third, fourth argument have to be of type number.", funcName);

					// Every cash flow must be a Number or Currency; any other value type fails the
					// call.
					if (values.Count(x => !(x is Number) && !(x is Currency)) > 0)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					var result = values.Select(x => ((Numeric)x).Value).ToList();

					// The search interval starts at [0, guess], and the NPV at both ends is
					// computed once before the loop.
					double depoMin = 0;
					double depoMax = guess.Value;

					double depoMinNpv = Functions.Npv(depoMin, result);
					double depoMaxNpv = Functions.Npv(depoMax, result);

					for (int iteration = 0; iteration < evalContext.Finance_MaxIterations; iteration++)
					{
						// A negative product means the two NPVs differ in sign, so a root lies
						// between the ends and widening stops.
						if (depoMinNpv * depoMaxNpv < 0)
						{
							break;
						}

						// The end with the smaller absolute NPV moves away from the other by 1.6
						// times the interval width; with ends 0 and 0.1, moving the lower end
						// gives 0 + 1.6 * (0 - 0.1) = -0.16.
						if (Math.Abs(depoMinNpv) < Math.Abs(depoMaxNpv))
						{
							depoMin += 1.6 * (depoMin - depoMax);
							depoMinNpv = Functions.Npv(depoMin, result);
						}
						else
						{
							depoMax += 1.6 * (depoMax - depoMin);
							depoMaxNpv = Functions.Npv(depoMax, result);
						}
					}

					// If no sign change was found within Finance_MaxIterations, a Value error is
					// returned; a product of exactly 0 passes.
					if (depoMinNpv * depoMaxNpv > 0)
					{
						return Error.Value;
					}

					double debMin;
					double dxdb;

					// debMin is set to the end whose NPV is negative, and dxdb points from it
					// toward the other end.
					if (Functions.Npv(depoMin, result) < 0)
					{
						debMin = depoMin;
						dxdb = depoMax - depoMin;
					}
					else
					{
						debMin = depoMax;
						dxdb = depoMin - depoMax;
					}

					for (int iteration = 0; iteration < evalContext.Finance_MaxIterations; iteration++)
					{
						// Each step halves dxdb and tests debMin + dxdb; a test NPV of 0 or below
						// moves debMin there, so the sign change stays between debMin and debMin +
						// dxdb.
						dxdb *= 0.5;
						double testRate = debMin + dxdb;
						double testNpv = Functions.Npv(testRate, result);

						if (testNpv <= 0)
						{
							debMin = testRate;
						}

						// Iteration stops as soon as either the NPV or the step falls below
						// Finance_Precision, and that test rate is returned as a Percent.
						if (Math.Abs(testNpv) < evalContext.Finance_Precision || Math.Abs(dxdb) < evalContext.Finance_Precision)
						{
							return new Percent(testRate);
						}
					}

					// Running out of iterations without meeting the precision is reported as a Num
					// error.
					return Error.Num.WithMessage("Unable to calculate rate for the periodic payments.");
				}

				case "ISBLANK":
				{
					var val = args[0];
					// Only a value that Blank.Instance reports as equal counts as blank.
					return new Logical(Blank.Instance.Equals(val));
				}

				case "ISERR":
				{
					// in Base
					object obj = args[0];

					// Every Error except the NA kind yields True.
					return new Logical(obj is Error && !Error.NA.Equals(obj));
				}

				// Any Error, NA included, yields True.
				case "ISERROR":
				{
					// in Base
					return new Logical(args[0] is Error);
				}

				case "ISLOGICAL":
				{
					// in Base
					return new Logical(args[0] is Logical);
				}

				case "ISNA":
				{
					// in Base
					var val = args[0];
					// Equality with Error.NA is decided by Error's Equals override.
					return new Logical(Error.NA.Equals(val));
				}

				case "ISNONTEXT":
				{
					// Anything that is not Text yields True, including numbers, logicals, blanks
					// and errors.
					return new Logical(!(args[0] is Text));
				}

				case "ISNUMBER":
				{
					// Any Numeric value yields True.
					return new Logical(args[0] is Numeric);
				}

				case "ISTEXT":
				{
					return new Logical(args[0] is Text);
				}

				// A negative length is an error; a length beyond the text is clamped, so
				// LEFT("abc", 5) returns "abc".
				case "LEFT":
				{
					// in Text, n_chars: in Number, out Text
					Text text = (Text)args[0];
					Number nChars = (Number)args[1];

					int count = GetInt(nChars);
					if (count < 0)
						return Error.Value.WithMessage("Bad length {0} is ignored.", nChars);

					count = Math.Min(text.Value.Length, count);
					return new Text(text.Value.Substring(0, count));
				}

				case "LEN":
				{
					// in Text
					return new Number(((Text)args[0]).Value.Length);
				}

				// Zero and negative inputs are rejected because the logarithm is not defined
				// there.
				case "LN":
				{
					// in Number
					Number num = (Number)args[0];
					if (Util.LessThanOrClose(num.Value, 0))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", num);
					}
					return new Number(Functions.Ln(num.Value));
				}

				// Both the number and the base must be positive; each failure names the value that
				// broke the rule.
				case "LOG":
				{
					// in Number, base: in Number
					Number num = (Number)args[0];
					Number logBase = (Number)args[1];
					if (Util.LessThanOrClose(num.Value, 0))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", num);
					}
					if (Util.LessThanOrClose(logBase.Value, 0))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", logBase);
					}
					return new Number(Math.Log(num.Value, logBase.Value));
				}

				// Same positive-domain check as LN.
				case "LOG10":
				{
					// in Number
					Number num = (Number)args[0];
					if (Util.LessThanOrClose(num.Value, 0))
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", num);
					}
					return new Number(Math.Log10(num.Value));
				}

				case "LOWER":
				{
					// in Text
					Text text = (Text)args[0];
					// Lower-casing follows the rules of the context locale, not those of the
					// current thread.
					return new Text(text.Value.ToLower(evalContext.Locale));
				}

				// MATCH evaluates its own parameters so the lookup vector stays a Reference or
				// Matrix.
				case "MATCH":
				{
					if (parameters.Count < 2 || parameters.Count > 3)
						return Error.Value.WithMessage(
							"Wrong number of arguments to '{0}'.",
							funcName);

					Base lValue;
					object lVector;
					int searchMode;
					try
					{
						lValue = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
						lVector = evalContext.Evaluate(parameters[1]);
						// The match mode comes from the third parameter, or from the signature's
						// default for slot 2 when omitted.
						searchMode = GetInt(parameters.Count == 3
							? evalContext.EvaluateToScalarValue(parameters[2])
							: signature.Params[2].DefaultValue);
					}
					catch
					{
						return Error.Value.WithMessage("Argument to '{0}' function is not of proper type.", funcName);
					}

					// Only numbers and text can be matched; a logical lookup value is rejected
					// here.
					if ((lValue is Numeric || lValue is Text) == false)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					// Mode 0 finds an exact match, 1 finds the last value not greater (ascending
					// data), and -1 finds the last value not smaller (descending data).
					if (searchMode < -1 || searchMode > 1)
						return Error.Value.WithMessage("Value {0} is outside of valid range.", searchMode);

					Reference lRef = null;
					Matrix lMatrix = null;
					Base match = null;
					int[] matchLocation = new int[] { -1, -1 };
					bool foundExact = false;
					int left = 0;
					int right = 0;
					int top = 0;
					int firstRow = 0;
					int bottom = 0;
					int origin = 0;

					if (lVector is Reference)
					{
						lRef = (Reference)lVector;
						if (lRef.Value.IsValid == false)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						// A two-dimensional range is rejected; the lookup vector must be a single
						// row or column.
						if (lRef.Value.IsMatrix)
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

						// foundExact is true for a column or a single cell, and then positions are
						// counted by row; for a row they are counted by column.
						foundExact = lRef.Value.IsColumnVector || lRef.Value.IsPoint;

						left = lRef.Value.Left;
						right = left + lRef.Value.Right - lRef.Value.Left;
						top = firstRow = lRef.Value.Top;
						bottom = top + lRef.Value.Bottom - lRef.Value.Top;

						// origin is the first row or first column, so the result is the offset
						// plus one; in B5:B9 a hit in row 7 returns 7 - 5 + 1 = 3.
						origin = foundExact ? top : left;
					}
					else if (lVector is Matrix)
					{
						lMatrix = (Matrix)lVector;
						if (lMatrix.Columns != 1 && lMatrix.Rows != 1)
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

						// A matrix counts as vertical when it has at least as many rows as
						// columns, and origin stays 0.
						foundExact = lMatrix.Rows >= lMatrix.Columns;

						firstRow = top = left = 0;
						right = lMatrix.Columns - 1;
						bottom = lMatrix.Rows - 1;
					}

					// Any other evaluated value cannot be searched and yields no match.
					if (lMatrix == null && lRef == null)
						return Error.NA.WithMessage("No match.");

					// The scan runs column by column and top to bottom within each column, which
					// for a vector simply walks its cells in order.
					for (; left <= right; ++left)
					{
						for (top = firstRow; top <= bottom; ++top)
						{
							Base curVal = lMatrix == null
								? (Base)evalContext.GetCellValue(lRef.Value.SheetRef, left, top)
								: lMatrix.Value[left, top];
							if (curVal is Blank)
								continue;

							if (searchMode == 0)
							{
								// In mode 0 the first cell of the same type that compares equal
								// returns at once; other cells are remembered, and the checks
								// after the loop then report no match.
								if (curVal.GetType() == lValue.GetType() && Compare(curVal, lValue) == 0)
									return new Number((foundExact ? top - origin : left - origin) + 1);

								match = curVal;
								matchLocation[0] = left;
								matchLocation[1] = top;
							}
							else if (searchMode == -1 && Compare(curVal, lValue) >= 0 || searchMode == 1 && Compare(curVal, lValue) <= 0)
							{
								match = curVal;
								matchLocation[0] = left;
								matchLocation[1] = top;
							}
							else
							{
								// The first value out of order ends the scan: the remembered
								// match, if of the lookup value's type, gives the position, and
								// otherwise there is no match.
								if (match == null || match.GetType() != lValue.GetType())
									return Error.NA.WithMessage("No match.");

								return new Number((foundExact ? matchLocation[1] - origin : matchLocation[0] - origin) + 1);
							}
						}
					}

					// After a full scan the remembered value must have the lookup value's type and
					// satisfy the mode's ordering for its position to be returned.
					if (match == null || match.GetType() != lValue.GetType())
						return Error.NA.WithMessage("No match.");

					if (searchMode == -1 && Compare(match, lValue) >= 0 || searchMode == 1 && Compare(match, lValue) <= 0)
						return new Number((foundExact ? matchLocation[1] - origin : matchLocation[0] - origin) + 1);

					return Error.NA.WithMessage("No match.");
				}

				case "MAX":
				{
					// in Numerics values, out Number
					return FunctionHelper.Max(args);
				}

				// The start position is 1-based; a count reaching past the end is clamped, so
				// MID("hello", 4, 10) takes min(10, 5 - 4 + 1) = 2 characters, "lo".
				case "MID":
				{
					// in Text, start: in Number, count: in Number, out Text
					Text text = (Text)args[0];
					Number start = (Number)args[1];
					Number count = (Number)args[2];

					int startInt = GetInt(start);
					if (startInt <= 0)
						return Error.Value.WithMessage("Mid {0} is invalid position in source", startInt);

					int countInt = GetInt(count);
					if (countInt < 0)
						return Error.Value.WithMessage("Invalid parameter for Left: {0}", countInt);

					// A start just past the end yields empty text rather than an error.
					if (startInt > text.Value.Length)
						return Text.Empty;

					return new Text(text.Value.Substring(startInt - 1, Math.Min(countInt, text.Value.Length - startInt + 1)));
				}

				case "MIN":
				{
					return FunctionHelper.Min(args);
				}

				// TimeSpan.Minutes is the 0 to 59 minute component; hours and days are not added
				// in.
				case "MINUTE":
				{
					// in Time
					TimeSpan time = (TimeSpan)(Time)args[0];
					return new Number(time.Minutes);
				}

				case "MOD":
				{
					Number num1Val = (Number)args[0];
					Number num2Val = (Number)args[1];

					// A zero divisor returns Div0 before Functions.Mod is called.
					if (Util.IsZero(num2Val.Value))
						return Error.Div0.WithMessage("Second parameter cannot be zero!");

					return new Number(Functions.Mod(num1Val.Value, num2Val.Value));
				}

				case "MONTH":
				{
					// in Date
					Date date = (Date)args[0];
					return new Number(((DateTime)date).Month);
				}

				case "N":
				{
					// The tests run in order: Text becomes 0, NA becomes 0, any Numeric becomes a
					// plain Number, other errors are returned, and everything else, such as
					// logicals, becomes 0.
					object obj = args[0];
					if (obj is Text) return Number.Zero;
					if (Error.NA.Equals(obj)) return Number.Zero; // as in Excel
					if (obj is Numeric) return new Number(((Numeric)obj).Value);
					if (obj is Error) return obj;

					return Number.Zero;
				}

				// Always returns the shared Error.NA value with no message.
				case "NA":
				{
					return Error.NA;
				}

				// The negation uses Logical's own ! operator.
				case "NOT":
				{
					// in Logical
					return !(Logical)args[0];
				}

				// NOW uses local time, including the time of day.
				case "NOW":
				{
					return new Date(DateTime.Now);
				}

				// All four numeric inputs are type-checked here, unlike PMT and PV, which cast
				// nper directly.
				case "NPER":
				{
					// in Number
					Numeric rate = (Numeric)args[0];
					Numeric pmt = (Numeric)args[1];
					Numeric pv = (Numeric)args[2];
					Numeric fv = (Numeric)args[3];
					Number type = (Number)args[4];

					if ((rate is Number || rate is Percent) == false ||
						(pmt is Number || pmt is Currency) == false ||
						(pv is Number || pv is Currency) == false ||
						(fv is Number || fv is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First, second, third, and fourth argument have to be of type number.", funcName);
					}

					return new Number(Functions.Nper(rate.Value, pmt.Value, pv.Value, fv.Value, type.Value));
				}

				// The rate is args[0]; the cash flows are aggregated again from parameters 1 to
				// the end, so they keep their own flattening rather than args'.
				case "NPV":
				{
					Numeric rate = (Numeric)args[0];
					if ((rate is Number || rate is Percent) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First, third, fourth argument have to be of type number.", funcName);
					}

					// Each aggregated value is cast to Numeric; a non-numeric value throws
					// InvalidCastException.
					var result = new ValueAggregator(parameters, evalContext, 1, parameters.Count).Select(x => ((Numeric)x).Value).ToList();
					return new Currency(Functions.Npv(rate.Value, result));
				}

				case "ODD":
				{
					return new Number(Functions.Odd(((Number)args[0]).Value));
				}

				// With no arguments there is nothing to combine, so a Value error is returned
				// rather than the starting False.
				case "OR":
				{
					// in Logical values
					if (args.Count == 0)
						return Error.Value.WithMessage("Wrong number of arguments.");

					// The fold starts from False and applies |= to each argument, so one True
					// makes the result True.
					Logical result = Logical.False;
					foreach (Logical arg in args)
						result |= arg;

					return result;
				}

				case "PI":
				{
					return Number.PI;
				}

				// nper is cast to Number; rate, pv and fv are type-checked.
				case "PMT":
				{
					// in Number
					Numeric rate = (Numeric)args[0];
					Number nper = (Number)args[1];
					Numeric pv = (Numeric)args[2];
					Numeric fv = (Numeric)args[3];
					Number type = (Number)args[4];

					if ((rate is Number || rate is Percent) == false ||
						(pv is Number || pv is Currency) == false ||
						(fv is Number || fv is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First, third, fourth argument have to be of type number.", funcName);
					}

					// Math.Sign below 1 rejects zero and negative period counts, while a
					// fractional count such as 0.5 passes.
					if (Math.Sign(nper.Value) < 1)
						return Error.Num.WithMessage("The number of nper is {0} should be above 0.", nper);

					return new Currency(Functions.Pmt(rate.Value, nper.Value, pv.Value, fv.Value, type.Value));
				}

				case "POWER":
				{
					Number numVal = (Number)args[0];
					Number potencyVal = (Number)args[1];
					// Overflow to positive infinity becomes a Num error; negative infinity, for
					// example from a zero base with a negative odd exponent, also becomes a Num
					// error.
					double mult = Math.Pow(numVal.Value, potencyVal.Value);
					if (double.IsPositiveInfinity(mult))
						return Error.Num.WithMessage("The value exceeds the range limit.");
					if (double.IsNegativeInfinity(mult))
						return Error.Num.WithMessage("Dividend by zero.");

					return new Number(mult);
				}

				case "PRODUCT":
				{
					return FunctionHelper.Product(args);
				}

				// The text is lower-cased before title-casing because TextInfo.ToTitleCase leaves
				// words that are entirely upper case unchanged.
				case "PROPER":
				{
					// in Text
					Text text = (Text)args[0];
					return new Text(evalContext.Locale.TextInfo.ToTitleCase(text.Value.ToLower()));
				}

				// Same checks as PMT, with pmt and fv taking the places of pv and fv.
				case "PV":
				{
					// in Number
					Numeric rate = (Numeric)args[0];
					Number nper = (Number)args[1];
					Numeric pmt = (Numeric)args[2];
					Numeric fv = (Numeric)args[3];
					Number type = (Number)args[4];

					if ((rate is Number || rate is Percent) == false ||
						(pmt is Number || pmt is Currency) == false ||
						(fv is Number || fv is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First, second, third argument have to be of type number.", funcName);
					}

					if (Math.Sign(nper.Value) < 1)
						return Error.Num.WithMessage("The number of nper is {0} should be above 0.", nper);

					return new Currency(Functions.Pv(rate.Value, nper.Value, pmt.Value, fv.Value, type.Value));
				}

				case "RADIANS":
				{
					// in Number
					return new Number(Functions.Radians(((Number)args[0]).Value));
				}

				// nper and type are cast to Number; the other four inputs are type-checked.
				case "RATE":
				{
					// in Number
					Number nper = (Number)args[0];
					Numeric pmt = (Numeric)args[1];
					Numeric pv = (Numeric)args[2];
					Numeric fv = (Numeric)args[3];
					Number type = (Number)args[4];
					Numeric guess = (Numeric)args[5];

					if ((pmt is Number || pmt is Currency) == false ||
						(pv is Number || pv is Currency) == false ||
						(fv is Number || fv is Currency) == false ||
						(guess is Number || guess is Percent) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. Second, third, fourth, and sixth argument have to be of type number.", funcName);
					}

					if (Math.Sign(nper.Value) < 1)
						return Error.Num.WithMessage("The number of nper is {0} should be above 0.", nper);

					// Functions.Rate iterates using the context's precision and iteration limit; a
					// division by zero inside it becomes Div0, and any other exception a Num
					// error.
					try
					{
						return new Percent(Functions.Rate(nper.Value, pmt.Value, pv.Value, fv.Value, type.Value, guess.Value, evalContext.Finance_Precision, evalContext.Finance_MaxIterations));
					}
					catch (DivideByZeroException)
					{
						return Error.Div0;
					}
					catch (Exception)
					{
						return Error.Num.WithMessage("Unable to calculate rate for the periodic payments.");
					}
				}

				// The start position is 1-based and the result is the prefix, then the new text,
				// then whatever follows the replaced part.
				case "REPLACE":
				{
					// in Text, start: in Number, count: in Number, new_text: in Text, out Text
					Text currentText = (Text)args[0];
					Number start = (Number)args[1];
					Number count = (Number)args[2];
					Text newText = (Text)args[3];

					int startInt = GetInt(start);
					int countInt = GetInt(count);
					if (startInt <= 0)
						return Error.Value.WithMessage("Invalid call: The value of {0} is out of domain.", startInt);

					// A start beyond the end is clamped to length + 1, which turns the replacement
					// into an append.
					if (startInt > currentText.Value.Length + 1)
						startInt = currentText.Value.Length + 1;

					// The count is clamped to the characters remaining from the start;
					// REPLACE("abcdef", 3, 2, "X") gives "ab" + "X" + "ef" = "abXef".
					if (countInt > currentText.Value.Length - (startInt - 1))
						countInt = currentText.Value.Length - (startInt - 1);

					return new Text(currentText.Value.Substring(0, startInt - 1) + newText.Value + currentText.Value.Substring(startInt + countInt - 1));
				}

				case "REPT":
				{
					// in Text, n_times: in Number, out Text
					Text text = (Text)args[0];
					int nTimes = GetInt((Number)args[1]);
					if (nTimes < 0)
					{
						return Error.Value.WithMessage("Invalid call: The value of {0} is out of domain.", nTimes);
					}
					// Empty text is returned as is, since repeating it changes nothing.
					if (text.IsEmpty)
						return text;

					StringBuilder builder = new StringBuilder();
					for (int i = 0; i < nTimes; i++)
					{
						builder.Append(text.Value);
					}

					return new Text(builder.ToString());
				}

				// A negative count is an error; an oversized count is clamped, so RIGHT("abc", 2)
				// takes Substring(1, 2), "bc", and RIGHT("abc", 9) returns "abc".
				case "RIGHT":
				{
					// in Text, n_chars: in Number, out Text
					Text text = (Text)args[0];
					int count = GetInt((Number)args[1]);
					if (count < 0)
						return Error.Value.WithMessage("Invalid call: The value of {0} is out of domain.", count);

					count = Math.Min(text.Value.Length, count);
					return new Text(text.Value.Substring(text.Value.Length - count, count));
				}

				// The decimals argument is converted to an integer before Functions.Round is
				// called.
				case "ROUND":
				{
					Number fstVal = (Number)args[0];
					Number decimals = (Number)args[1];

					return new Number(Functions.Round(fstVal.Value, GetInt(decimals)));
				}

				case "ROWS":
				{
					// r_val: in Matrix|Reference
					object matrix = evalContext.Evaluate(parameters[0]);
					if (matrix is Error)
						return matrix;

					if (matrix is Reference)
					{
						CellRef range = ((Reference)matrix).Value;
						// The height is the absolute row difference plus one, whichever corner
						// comes first.
						return new Number(Math.Abs(range.TopLeft.Row - range.BottomRight.Row) + 1);
					}
					else if (matrix is Matrix)
					{
						return new Number(((Matrix)matrix).Rows);
					}

					return Number.One;
				}

				// TimeSpan.Seconds is the 0 to 59 second component of the time.
				case "SECOND":
				{
					// in Time
					TimeSpan time = (TimeSpan)(Time)args[0];
					return new Number(time.Seconds);
				}

				case "SIN":
				{
					// in Number
					return new Number(Math.Sin(((Number)args[0]).Value));
				}

				case "SINH":
				{
					// in Number
					return new Number(Math.Sinh(((Number)args[0]).Value));
				}

				// Straight-line depreciation: (cost - salvage) / life; cost 1000, salvage 100 and
				// life 9 give 100 per period.
				case "SLN":
				{
					Numeric cost = (Numeric)args[0];
					Numeric salvage = (Numeric)args[1];
					Number year = (Number)args[2];

					if ((cost is Number || cost is Currency) == false ||
						(salvage is Number || salvage is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First and second argument have to be of type number.", funcName);
					}

					// A zero life is caught before the division.
					if (year.IsZero)
						return Error.Div0.WithMessage("Argument '{0}' is zero and will cause division by zero.", year);

					return new Currency((cost.Value - salvage.Value) / year.Value);
				}

				case "SQRT":
				{
					Number num = (Number)args[0];
					if (Util.LessThan(num.Value, 0))
					{
						return Error.Num.WithMessage("Invalid call with {0}: value is negative.", num);
					}
					return new Number(Math.Sqrt(num.Value));
				}

				case "STDEV":
				{
					// "in Numerics values, out Number, stdev for sample."
					return FunctionHelper.Stdev(funcName, args);
				}

				case "STDEVP":
				{
					// "in Numerics values, out Number, stdev for population."
					return FunctionHelper.Stdevp(args);
				}

				// instance selects which occurrence is replaced; with no instance every occurrence
				// is.
				case "SUBSTITUTE":
				{
					Text text = (Text)args[0];
					Text oldText = (Text)args[1];
					Text newText = (Text)args[2];
					Number instance = (Number)args[3];

					// An empty search text returns the input unchanged; it also keeps the loop
					// from stalling, because IndexOf with an empty string returns the start
					// position, so j would never advance.
					if (oldText.IsEmpty) return text;

					int? instanceInt = null;
					// A null instance means the parameter was absent; otherwise it must be 1 or
					// more.
					if ((Numeric)instance != null)
					{
						instanceInt = GetInt(instance);
						if (instanceInt < 1)
							return Error.Value.WithMessage(
							"'{0}' is not valid value for the instance parameter.",
							instanceInt);
					}

					StringBuilder builder = new StringBuilder();
					int i = 0, j = 0;
					// j is the scan position and i counts occurrences; the text before each
					// occurrence is copied, followed by either the new or the old text.
					while (j < text.Value.Length)
					{
						int k = text.Value.IndexOf(oldText.Value, j);
						if (k == -1)
							break;

						int z = k + oldText.Value.Length;
						builder.Append(text.Value.Substring(j, k - j));
						j = z;

						// SUBSTITUTE("a-b-c", "-", "+", 2) keeps the first "-" and replaces the
						// second, giving "a-b+c".
						if (instanceInt == null || i == instanceInt.Value - 1)
							builder.Append(newText);
						else
							builder.Append(oldText);

						++i;
					}

					// Text after the last occurrence is appended once the scan ends.
					if (j < text.Value.Length)
						builder.Append(text.Value.Substring(j, text.Value.Length - j));

					return new Text(builder.ToString());
				}

				case "SUM":
				{
					return FunctionHelper.Sum(args);
				}

				// Same structure as AVERAGEIF, but matching values are summed and no count is
				// kept.
				case "SUMIF":
				{
					var rangeParam = new ValueAggregator(parameters, evalContext, 0, 1, Types.Reference).Values;
					var criterionParam = (Criterion)GetParameter(evalContext, signature, parameters, 1);
					var averageRangeParam = parameters.Count == 3 ? new ValueAggregator(parameters, evalContext, 2, 3, Types.Reference).Values : new List<object>();

					double result = 0;
					if (averageRangeParam.Count == 0)
					{
						// Without a sum range, every value the range yields is cast to Numeric and
						// added.
						result = rangeParam.Sum(o => ((Numeric)o).Value);
					}
					else
					{
						var arg1 = rangeParam.FirstOrDefault() as Reference;
						var arg2 = averageRangeParam.FirstOrDefault() as Reference;
						// Only first values that are References are used; otherwise the result
						// stays 0.
						if (arg1 != null && arg2 != null)
						{
							var range = arg1.Value;
							var averageRange = arg2.Value;
							// Cells in the sum range are found at the same column and row offsets
							// from its top-left corner as the matching cells in the test range.
							var fstLeft = averageRange.Left;
							var fstTop = averageRange.Top;
							var col = 0;
							for (var i = range.Left; i <= range.Right; i++)
							{
								var row = 0;
								for (var j = range.Top; j <= range.Bottom; j++)
								{
									var arg = evalContext.GetCellValue(range.SheetRef, i, j) as Base;
									if (arg != null && criterionParam.IsMatch(arg, evalContext.Locale))
									{
										Base avgItem = null;
										try
										{
											avgItem = evalContext.GetCellValue(averageRange.SheetRef, fstLeft + col, fstTop + row) as Base;
										}
										catch
										{
											// this will happen if the sum range has a row or column length that is smaller than the matching range.
										}
										// Non-numeric cells in the sum range are skipped even when
										// their test cell matched.
										if ((avgItem != null) && (avgItem is Numeric))
										{
											result += ((Numeric)avgItem).Value;
										}
									}
									row++;
								}
								col++;
							}
						}
					}

					return new Number(result);
				}

				// The parameters are a sum range followed by (range, criterion) pairs, so the
				// count must be odd and at least 3.
				case "SUMIFS":
				{
					if (parameters.Count < 3 || (parameters.Count % 2) != 1)
						return Error.Value.WithMessage(
							"Wrong number of arguments to '{0}'.",
							funcName);

					RangeSize? countArgsSize = null;

					object range = null;

					try
					{
						// The sum range is evaluated first, since its size is the one every
						// criteria range must share.
						range = evalContext.Evaluate(parameters[0]);
					}
					catch (Exception)
					{
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
					}

					if (!(range is Matrix) && !(range is Reference))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					countArgsSize = GetRangeSize(range, evalContext);

					// With five parameters there are two pairs: ranges at indices 1 and 3 and
					// criteria at 2 and 4.
					int argPairsCount = (parameters.Count - 1) / 2;
					Criterion[] argCriterias = new Criterion[argPairsCount];
					object[] argCountIfs = new object[argPairsCount];

					for (int i = 0; i < argPairsCount; i++)
					{
						object argCountIf = null;

						try
						{
							argCountIf = evalContext.Evaluate(parameters[(i * 2) + 1]);
						}
						catch (Exception)
						{
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
						}

						if (!(argCountIf is Matrix) && !(argCountIf is Reference))
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

						argCountIfs[i] = argCountIf;

						RangeSize size = GetRangeSize(argCountIf, evalContext);
						// A criteria range of a different size from the sum range returns a Ref
						// error, because values are paired by offset.
						if (countArgsSize.Value.Width != size.Width || countArgsSize.Value.Height != size.Height)
						{
							return Error.Ref.WithMessage("Arguments to '{0}' function are not of same size.", funcName);
						}

						Criterion argCriteria = evalContext.EvaluateToCriterion(parameters[(i * 2) + 2]);
						argCriterias[i] = argCriteria;
					}

					double sum = 0;

					for (int i = 0; i < countArgsSize.Value.Width; i++)
					{
						for (int j = 0; j < countArgsSize.Value.Height; j++)
						{
							// A position contributes only if every pair's criterion matches its
							// value there.
							bool isMatchingArgs = true;
							for (int k = 0; k < argPairsCount; k++)
							{
								Base argValue = GetBaseValue(argCountIfs[k], evalContext, i, j);
								if (!argCriterias[k].IsMatch(argValue, evalContext.Locale))
								{
									isMatchingArgs = false;
									break;
								}
							}

							if (isMatchingArgs == true)
							{
								// The sum range value at the same offset is added only when it is
								// numeric.
								Base summedBase = GetBaseValue(range, evalContext, i, j);
								if (summedBase is Numeric)
								{
									sum += ((Numeric)summedBase).Value;
								}
							}
						}
					}

					return new Number(sum);
				}

				// Sum-of-years'-digits depreciation for one period.
				case "SYD":
				{
					// cost: in Numeric, salvage: in Numeric, life: in Number, period: in Number, out Number
					Numeric cost = (Numeric)args[0];
					Numeric salvage = (Numeric)args[1];
					Number life = (Number)args[2];
					Number period = (Number)args[3];

					if ((cost is Number || cost is Currency) == false ||
						(salvage is Number || salvage is Currency) == false)
					{
						return Error.Value.WithMessage("Invalid call of '{0}'. First and second argument have to be of type number.", funcName);
					}

					// A zero life is rejected before the division.
					if (life.IsZero)
						return Error.Div0.WithMessage("Argument '{0}' is zero and will cause division by zero.", life);

					// The period must lie between 1 and the life inclusive.
					if (period.Value < 1 || period.Value > life.Value)
						return Error.Num.WithMessage("The period is invalid for life {0}.", life);

					// (cost - salvage) * (life - period + 1) * 2 / (life * (life + 1)); cost 1000,
					// salvage 100, life 3 and period 1 give 900 * 3 * 2 / 12 = 450.
					return new Currency((cost.Value - salvage.Value) * (life.Value - period.Value + 1) * 2 / (life.Value * (life.Value + 1)));
				}

				case "T":
				{
					object obj = args[0];
					// Text and errors pass through unchanged; every other value becomes empty
					// text.
					return obj is Text || obj is Error ? obj : Text.Empty;
				}

				case "TAN":
				{
					return new Number(Math.Tan(((Number)args[0]).Value));
				}

				case "TANH":
				{
					return new Number(Math.Tanh(((Number)args[0]).Value));
				}

				// TEXTJOIN evaluates its own parameters so that ranges and matrices can be walked
				// cell by cell.
				case "TEXTJOIN":
				{
					if (parameters.Count < 3)
						return Error.NA.WithMessage(
							"Wrong number of arguments to '{0}'.",
							funcName);

					// The delimiter is evaluated first; an error in it is returned, and a non-text
					// value fails the Text cast.
					object delimiter = GetParameter(evalContext, signature, parameters, 0);
					if (delimiter is Error)
						return delimiter;

					Text delimiterText = (Text)delimiter;

					var primEmpty = GetParameter(evalContext, signature, parameters, 1);
					if (primEmpty is Error)
						return primEmpty;

					// The ignore-empty flag must evaluate to a Logical or the cast throws.
					Logical ignoreEmptyText = (Logical)primEmpty;

					List<string> texts = new List<string>();
					// Values start at parameter 2; each is evaluated, and any error, even in a
					// single matrix or range cell, ends the call.
					for (int i = 2; i < parameters.Count; ++i)
					{
						object currParam = parameters[i];
						object argg;
						try
						{
							argg = evalContext.Evaluate(currParam);
						}
						catch (Exception)
						{
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
						}

						if (argg is Error)
							return argg;

						if (argg is Matrix)
						{
							Matrix m = (Matrix)argg;
							// Matrix cells are read row by row, as [column, row].
							for (int j = 0; j < m.Rows; ++j)
							{
								for (int k = 0; k < m.Columns; ++k)
								{
									Base baseVal = m.Value[k, j];
									if (baseVal is Error)
										return baseVal;

									string textVal = ToConcatenateString(baseVal);
									// Empty strings are dropped only when the flag is true;
									// otherwise they still get delimiters, so "a", "" and "b"
									// joined with "-" give "a--b".
									if (!(bool)ignoreEmptyText || !string.IsNullOrEmpty(textVal))
										texts.Add(textVal);
								}
							}
						}
						else if (argg is Reference)
						{
							CellRef r = ((Reference)argg).Value;

							// Range cells are read top to bottom, left to right, through
							// GetCellValue.
							for (int j = r.Top; j <= r.Bottom; ++j)
							{
								for (int k = r.Left; k <= r.Right; ++k)
								{
									object val = evalContext.GetCellValue(r.SheetRef, k, j);
									if (val is Error)
										return val;

									string textVal = ToConcatenateString(val);
									if (!(bool)ignoreEmptyText || !string.IsNullOrEmpty(textVal))
										texts.Add(textVal);
								}
							}
						}
						else
						{
							string textVal = ToConcatenateString(argg);
							if (!(bool)ignoreEmptyText || !string.IsNullOrEmpty(textVal))
								texts.Add(textVal);
						}
					}

					// The delimiter is placed only between kept values, never before the first or
					// after the last.
					return new Text(string.Join(delimiterText.Value, texts));
				}

				// The parts are added as TimeSpans, so excess carries over: TIME(0, 90, 0) is
				// 1:30, and fractional hours are allowed.
				case "TIME":
				{
					// hours: in Number, minutes: in Number, seconds: in Number, out Time
					Number hours = (Number)args[0];
					Number minutes = (Number)args[1];
					Number seconds = (Number)args[2];
					TimeSpan timeSpan = TimeSpan.FromHours(hours.Value);
					timeSpan = timeSpan.Add(TimeSpan.FromMinutes(minutes.Value));
					return new Time(timeSpan.Add(TimeSpan.FromSeconds(seconds.Value)));
				}

				// DateTime.Today is the local date with the time set to midnight.
				case "TODAY":
				{
					return new Date(DateTime.Today);
				}

				case "TRIM":
				{
					// in Text
					Text text = (Text)args[0];
					// string.Trim removes only leading and trailing white space; runs of spaces
					// inside the text are kept.
					return new Text(text.Value.Trim());
				}

				case "TRUE":
				{
					// out Logical
					return Logical.True;
				}

				case "TRUNC":
				{
					Number fstVal = (Number)args[0];
					Number decimals = (Number)args[1];

					return new Number(Functions.Trunc(fstVal.Value, GetInt(decimals)));
				}

				case "UPPER":
				{
					// in Text
					Text text = (Text)args[0];
					return new Text(text.Value.ToUpper(evalContext.Locale));
				}

				// Parses text into a value using the context locale.
				case "VALUE":
				{
					// in Text
					Text text = (Text)args[0];
					// Empty text becomes 0 rather than an error.
					if (text.IsEmpty)
						return Number.Zero;

					// ValueParser decides the resulting type, so the parsed value is returned
					// unchanged and need not be a plain Number.
					object val = ValueParser.ParseValue(text.Value, evalContext.Locale);
					if (val == null)
						return Error.Value.WithMessage("Text '{0}' cannot be coerced to a Number", text.Value);

					return val;
				}

				case "VAR":
				{
					return FunctionHelper.Var(funcName, args);
				}

				case "VAR.P":
				{
					return FunctionHelper.Varp(funcName, args);
				}

				// Evaluates its own parameters like HLOOKUP, but searches the first column and
				// reads the result from a column.
				case "VLOOKUP":
				{
					if (parameters.Count < 3 || parameters.Count > 4)
						return Error.Value.WithMessage(
							"Wrong number of arguments to '{0}'.", funcName);

					Base lValue;
					object table;
					int colIndex;
					bool rangeLookup;
					try
					{
						lValue = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
						table = evalContext.Evaluate(parameters[1]);
						colIndex = GetInt(evalContext.Evaluate(parameters[2]));
						rangeLookup = parameters.Count == 4
							? (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[3])
							: (bool)(Logical)signature.Params[3].DefaultValue;
					}
					catch
					{
						return Error.Value.WithMessage("Argument to '{0}' function is not of proper type.", funcName);
					}

					// Column indexes are 1-based; 0 or below is rejected.
					if (colIndex < 1)
						return Error.Value.WithMessage("Value {0} is outside of valid range.", colIndex);

					if ((lValue is Numeric || lValue is Logical || lValue is Text) == false)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					if ((table is Matrix || table is Reference) == false)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					Reference tableRef = null;
					Matrix tableMatrixRef = null;
					Base greatestLessThan = null;
					bool foundExact = false;
					int greatestLessThanIndex = -1;
					int left = 0;
					int top = 0;
					int bottom = 0;

					if (table is Reference)
					{
						tableRef = (Reference)table;
						if (tableRef.Value.IsValid == false)
							return Error.Ref.WithMessage("Some arguments are references to removed ranges.");

						left = tableRef.Value.Left;
						top = tableRef.Value.Top;
						bottom = top + tableRef.Value.Bottom - tableRef.Value.Top;

						// The column index may not exceed the table width.
						if (colIndex > tableRef.Value.Width)
							return Error.Value.WithMessage("The column index {0} exceeds the size of the range.", colIndex);
					}
					else if (table is Matrix)
					{
						tableMatrixRef = (Matrix)table;
						left = top = 0;
						bottom = tableMatrixRef.Rows - 1;
						if (colIndex > tableMatrixRef.Columns)
							return Error.Value.WithMessage("The column index {0} exceeds the size of the range.", colIndex);
					}

					// resultColumn is the sheet or matrix column holding results; for a matrix,
					// left is 0, so it is colIndex - 1.
					int resultColumn = left + colIndex - 1;
					// expectedRow follows the rows from the top that hold values greater than a
					// text lookup value, which the approximate scan below skips.
					int expectedRow = top;

					if (tableMatrixRef == null)
					{
						Worksheet sheet = evalContext.GetSheet(tableRef.Value.SheetRef);
						if (sheet == null)
							sheet = context.CurrentWorksheet;

						// Only the first column is read, and its cells are sorted by row so the
						// scan runs top to bottom.
						List<CellStorage> rangeByTopToBottom = sheet.CellStorage.GetRange(left, top, left, bottom).ToList();
						rangeByTopToBottom.Sort(delegate (CellStorage c1, CellStorage c2) { return c1.Row.CompareTo(c2.Row); });

						foreach (CellStorage c in rangeByTopToBottom)
						{
							top = c.Row;
							Base curVal = (Base)evalContext.GetCellValue(tableRef.Value.SheetRef, left, top);
							if (curVal is Blank)
								continue;

							// Exact mode behaves as in HLOOKUP: the first equal value of the same
							// type returns the result at once.
							if (rangeLookup == false)
							{
								if (curVal.GetType() == lValue.GetType() && Compare(curVal, lValue) == 0)
									return evalContext.GetCellValue(tableRef.Value.SheetRef, resultColumn, top);

								greatestLessThan = curVal;
								greatestLessThanIndex = top;
							}
							else
							{
								// Approximate mode remembers values not greater than the lookup
								// value; once an equal value is remembered, a later smaller one
								// stops the scan, so within a run of equal keys the last is used.
								int comparison = Compare(curVal, lValue);
								if (comparison <= 0)
								{
									if (comparison != 0 && foundExact)
										break;

									greatestLessThan = curVal;
									greatestLessThanIndex = top;
									foundExact = comparison == 0;
								}
								else
								{
									// A larger value normally ends the scan; for a text lookup
									// value it is skipped only while it sits in the rows starting
									// at the table top, so with "z", "y", "a", "c" and lookup "b"
									// the first two are passed over, "a" is remembered and "c"
									// stops the scan.
									if (top != expectedRow || !(lValue is Text))
										break;

									expectedRow++;
								}
							}
						}
					}
					else
					{
						// The matrix branch applies the same rules with rows counted from 0.
						for (; top <= bottom; ++top)
						{
							Base curVal = tableMatrixRef.Value[left, top];
							if (curVal is Blank)
								continue;

							if (rangeLookup == false)
							{
								if (curVal.GetType() == lValue.GetType() && Compare(curVal, lValue) == 0)
									return tableMatrixRef.Value[resultColumn, top];

								greatestLessThan = curVal;
								greatestLessThanIndex = top;
							}
							else
							{
								int comparison = Compare(curVal, lValue);
								if (comparison <= 0)
								{
									if (comparison != 0 && foundExact)
										break;

									greatestLessThan = curVal;
									greatestLessThanIndex = top;
									foundExact = comparison == 0;
								}
								else
								{
									if (top != expectedRow || !(lValue is Text))
										break;

									expectedRow++;
								}
							}
						}
					}

					// As in HLOOKUP, the remembered value must share the lookup value's type,
					// equal it in exact mode, and not exceed it.
					if (greatestLessThan == null || greatestLessThan.GetType() != lValue.GetType())
						return Error.NA.WithMessage(
							"No match.");

					if (rangeLookup == false && Compare(greatestLessThan, lValue) != 0)
						return Error.NA.WithMessage(
							"No match.");

					if (Compare(greatestLessThan, lValue) > 0)
						return Error.NA.WithMessage(
							"No match.");

					// Matrix results are read as [resultColumn, row].
					if (tableMatrixRef != null)
						return tableMatrixRef.Value[resultColumn, greatestLessThanIndex];

					return evalContext.GetCellValue(tableRef.Value.SheetRef, resultColumn, greatestLessThanIndex);
				}

				case "WEEKDAY":
				{
					// in Date
					Date dateVal = (Date)args[0];
					int typeVal = GetInt((Number)args[1]);
					var dt = ((DateTime)dateVal);
					// DayOfWeek numbers Sunday as 0 through Saturday as 6.
					var dayOffset = (int)dt.DayOfWeek;
					switch (typeVal)
					{
						// Type 1 numbers Sunday as 1 through Saturday as 7.
						case 1:
							return new Number(dayOffset + 1);
						// Type 2 numbers Monday as 1 through Sunday as 7: Sunday gives (0 + 6) % 7
						// + 1 = 7 and Monday gives (1 + 6) % 7 + 1 = 1.
						case 2:
							return new Number(((dayOffset + 6) % 7) + 1);
						// Type 3 numbers Monday as 0 through Sunday as 6.
						case 3:
							return new Number(((dayOffset + 6) % 7));
					}
					// Any other type code is a Num error.
					return Error.Num.WithMessage("Invalid call: {0} is out of domain.", typeVal);
				}

				case "YEAR":
				{
					// in Date
					DateTime date = (DateTime)(Date)args[0];
					return new Number(date.Year);
				}

				// The row and column are 1-based; the absolute mode picks which parts are fixed
				// and the logical chooses the output form.
				case "ADDRESS":
				{
					// row: in Number, column: in Number, abs_num: in Number, a1: in Logical, sheet: in Text, out Text
					Number row = (Number)args[0];
					Number column = (Number)args[1];
					Number absNum = (Number)args[2];
					Logical a1 = (Logical)args[3];
					Text sheetText = (Text)args[4];

					int rowInt = GetInt(row);
					int columnInt = GetInt(column);
					int absInt = GetInt(absNum);
					if (rowInt <= 0)
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", rowInt);

					if (columnInt <= 0)
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", columnInt);

					// Mode 1 fixes both parts, 2 only the row, 3 only the column, and 4 neither.
					if (absInt < 1 || absInt > 4)
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", absInt);

					// CellIndex takes the 0-based column, its absolute flag, the 0-based row and
					// its absolute flag; the column flag is true for modes 1 and 3, the row flag
					// for modes 1 and 2.
					CellRef cellRef = new CellRef(
						new CellIndex(columnInt - 1, absInt <= 1 || absInt == 3, rowInt - 1, absInt <= 1 || absInt == 2),
						sheetText.IsEmpty ? null : sheetText.Value);

					string address;
					// A true a1 flag uses CellRef.ToString; otherwise ToOldStringFormat is used.
					if ((bool)a1)
						address = cellRef.ToString();
					else
						address = cellRef.ToOldStringFormat();

					return new Text(address);
				}

				case "CEILING":
				{
					Number number = (Number)args[0];
					Number significance = (Number)args[1];
					Number mode = (Number)args[2];

					// When the significance was omitted, whether by a single parameter or an
					// explicit MissingParamNode, a negative number uses a significance of -1.
					if (parameters.Count == 1 || parameters[1] is MissingParamNode)
					{
						if (Util.LessThan(number.Value, 0d))
							significance = Number.MinusOne;
					}

					// A zero number or a zero significance gives 0 before the sign test.
					if (Util.IsZero(number) || Util.IsZero(significance))
						return Number.Zero;

					// The number and the significance must have the same sign; CEILING(-2.5, 1) is
					// a Num error, while CEILING(-2.5) uses -1 and passes.
					if (Math.Sign(number.Value) != Math.Sign(significance.Value))
						return Error.Num.WithMessage("Arguments must have the same sign.");

					return new Number(Functions.Ceiling(number.Value, significance.Value, GetInt(mode)));
				}

				case "CHAR":
				{
					// Codes from 1 to 65534 are accepted and cast straight to a single UTF-16
					// char.
					int code = GetInt((Number)args[0]);
					if (code <= 0 || code > 65534)
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", code);

					return new Text(new string((char)code, 1));
				}

				case "CODE":
				{
					Text text = (Text)args[0];
					if (text.IsEmpty)
						return Number.Zero;

					// Returns the first UTF-16 code unit of the text; empty text gives 0.
					return new Number(text.Value[0]);
				}

				case "COLUMN":
				{
					// An omitted argument arrives as null, and the 0-based current column plus one
					// is returned.
					Reference reference = (Reference)args[0];
					if (reference == null)
						return new Number(evalContext.CurrentColumn + 1);

					if (!reference.Value.IsValid)
						return Error.Ref.WithMessage("Bad reference to removed cell.");

					// For a range wider than one column, the leftmost column is reported, 1-based.
					return new Number(reference.Value.Left + 1);
				}

				case "CONCAT":
				{
					StringBuilder builder = new StringBuilder();
					// Each argument is cast to Text, so the signature must deliver text values;
					// any other type throws.
					foreach (Text text in args)
						builder.Append(text.Value);

					return new Text(builder.ToString());
				}

				case "EOMONTH":
				{
					Date startDate = (Date)args[0];
					int months = GetInt((Number)args[1]);
					// The time of day is dropped before months are added.
					DateTime start = ((DateTime)startDate).Date;
					// AddMonths clamps the day to the target month's length, so January 31 plus
					// one month is February 28 or 29.
					DateTime end = start.AddMonths(months);
					// Adding the days left in the month moves the date to the last day, whatever
					// day AddMonths produced.
					end = end.AddDays(DateTime.DaysInMonth(end.Year, end.Month) - end.Day);
					return new Date(end);
				}

				case "FLOOR":
				{
					Number number = (Number)args[0];
					Number significance = (Number)args[1];
					Number mode = (Number)args[2];

					// Same omitted-significance and sign rules as CEILING, with Functions.Floor
					// doing the rounding.
					if (parameters.Count == 1 || parameters[1] is MissingParamNode)
					{
						if (Util.LessThan(number.Value, 0d))
							significance = Number.MinusOne;
					}

					if (Util.IsZero(number) || Util.IsZero(significance))
						return Number.Zero;

					if (Math.Sign(number.Value) != Math.Sign(significance.Value))
						return Error.Num.WithMessage("Arguments must have the same sign.");

					return new Number(Functions.Floor(number.Value, significance.Value, GetInt(mode)));
				}

				case "GCD":
				{
					// Each value becomes an integer and must not be negative.
					List<long> values = new List<long>();
					foreach (object arg in args)
					{
						long value = GetInt((Numeric)arg);
						if (value < 0)
							return Error.Num.WithMessage("Invalid value {0}.", value);

						values.Add(value);
					}

					// The values are folded pairwise through Functions.Gcd; Aggregate without a
					// seed needs at least one value.
					return new Number(values.Aggregate(Functions.Gcd));
				}

				case "ISEVEN":
				{
					// A negative even number also yields True, because -2 % 2 is 0.
					return new Logical(GetInt((Number)args[0]) % 2 == 0);
				}

				case "ISODD":
				{
					// Math.Abs is needed because C# gives -1 for a negative odd number modulo 2.
					return new Logical(Math.Abs(GetInt((Number)args[0]) % 2) == 1);
				}

				case "LCM":
				{
					List<long> values = new List<long>();
					foreach (object arg in args)
					{
						long value = GetInt((Numeric)arg);
						if (value < 0)
							return Error.Num.WithMessage("Invalid value {0}.", value);

						values.Add(value);
					}

					// Same input rules as GCD, folded pairwise through Functions.Lcm.
					return new Number(values.Aggregate(Functions.Lcm));
				}

				// The vector form searches one row or column and returns the matched value, or the
				// value at the same row or column in a result vector.
				case "LOOKUP":
				{
					if (parameters.Count < 2 || parameters.Count > 3)
						return Error.Value.WithMessage(
							"Wrong number of arguments to '{0}'.",
							funcName);

					Base lValue;
					object lVector;
					object rVector;
					try
					{
						lValue = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
						lVector = evalContext.Evaluate(parameters[1]);
						rVector = parameters.Count == 3
							? evalContext.Evaluate(parameters[2])
							: null;
					}
					catch
					{
						return Error.Value.WithMessage("Argument to '{0}' function is not of proper type.", funcName);
					}

					if ((lValue is Numeric || lValue is Logical || lValue is Text) == false)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					// With a result vector, both vectors must be References.
					if (parameters.Count == 3)
					{
						if (!(lVector is Reference) || !(rVector is Reference))
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
					}

					Matrix lMatrix = null;
					Reference lRef = null;
					Reference rRef = null;

					Base match = null;
					int[] matchLocation = new int[] { -1, -1 };

					bool foundExact = false;

					int left = 0;
					int right = 0;
					int top = 0;
					int firstRow = 0;
					int bottom = 0;

					if (lVector is Reference)
					{
						lRef = (Reference)lVector;
						rRef = rVector != null ? (Reference)rVector : null;
						if (lRef.Value.IsValid == false)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						// Two-dimensional lookup or result ranges give a bare NA error.
						if (lRef.Value.IsMatrix || (rRef != null && rRef.Value.IsMatrix))
							return Error.NA;

						// As in MATCH, this flag is true for a column or a single cell and then
						// selects the row of a hit; otherwise its column is used.
						foundExact = lRef.Value.IsColumnVector || lRef.Value.IsPoint;

						left = lRef.Value.Left;
						right = left + lRef.Value.Right - lRef.Value.Left;
						top = firstRow = lRef.Value.Top;
						bottom = top + lRef.Value.Bottom - lRef.Value.Top;
					}
					else if (lVector is Matrix)
					{
						lMatrix = (Matrix)lVector;
						if (lMatrix.Columns > 1 && lMatrix.Rows > 1)
							return Error.NA;

						foundExact = lMatrix.Rows >= lMatrix.Columns;

						firstRow = top = left = 0;
						right = lMatrix.Columns - 1;
						bottom = lMatrix.Rows - 1;
					}
					else
					{
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
					}

					if (lMatrix == null)
					{
						Worksheet sheet = evalContext.GetSheet(lRef.Value.SheetRef);
						if (sheet == null)
							sheet = context.CurrentWorksheet;

						// All stored cells of the lookup range are sorted by row for a column and
						// by column for a row, so the scan follows the vector's order.
						List<CellStorage> range = sheet.CellStorage.GetRange(left, firstRow, right, bottom).ToList();
						if (foundExact)
							range.Sort(delegate (CellStorage c1, CellStorage c2) { return c1.Row.CompareTo(c2.Row); });
						else
							range.Sort(delegate (CellStorage c1, CellStorage c2) { return c1.Column.CompareTo(c2.Column); });

						foreach (CellStorage c in range)
						{
							left = c.Column;
							top = c.Row;

							Base curVal = (Base)evalContext.GetCellValue(lRef.Value.SheetRef, left, top);
							if (curVal is Blank)
								continue;

							// Each value not greater than the lookup value is remembered along
							// with its sheet column and row, so the last such value before a
							// larger one wins.
							if (Compare(curVal, lValue) <= 0)
							{
								match = curVal;
								matchLocation[0] = left;
								matchLocation[1] = top;
								continue;
							}

							// A larger value ends the scan; if nothing was remembered yet there is
							// no match.
							if (match == null)
								return Error.NA.WithMessage("No match.");

							// The result cell is read at the matched cell's own sheet row for a
							// column, or its own sheet column for a row, in the result vector's
							// column or row.
							if (rRef != null)
							{
								if (foundExact)
									return (Base)evalContext.GetCellValue(rRef.Value.SheetRef, rRef.Value.Left, matchLocation[1]);
								else
									return (Base)evalContext.GetCellValue(rRef.Value.SheetRef, matchLocation[0], rRef.Value.Top);
							}
							else
								return match;
						}
					}
					else
					{
						// A matrix lookup vector is scanned column by column and the remembered
						// value itself is returned.
						for (; left <= right; ++left)
						{
							for (top = firstRow; top <= bottom; ++top)
							{
								Base curVal = lMatrix.Value[left, top];
								if (curVal is Blank)
									continue;

								if (Compare(curVal, lValue) <= 0)
								{
									match = curVal;
									matchLocation[0] = left;
									matchLocation[1] = top;
									continue;
								}

								if (match == null)
									return Error.NA.WithMessage("No match.");

								if (rRef != null)
								{
									if (foundExact)
										return (Base)evalContext.GetCellValue(rRef.Value.SheetRef, rRef.Value.Left, matchLocation[1]);
									else
										return (Base)evalContext.GetCellValue(rRef.Value.SheetRef, matchLocation[0], rRef.Value.Top);
								}
								else
									return match;
							}
						}
					}

					// After a full scan, the remembered value must share the lookup value's type
					// and not exceed it.
					if (match != null && match.GetType() == lValue.GetType() && Compare(match, lValue) <= 0)
					{
						if (rRef != null)
						{
							if (foundExact)
								return (Base)evalContext.GetCellValue(rRef.Value.SheetRef, rRef.Value.Left, matchLocation[1]);
							else
								return (Base)evalContext.GetCellValue(rRef.Value.SheetRef, matchLocation[0], rRef.Value.Top);
						}

						return match;
					}

					return Error.NA.WithMessage("No match.");
				}

				case "MEDIAN":
				{
					// Only Numeric entries are included; everything else is skipped.
					List<double> values = new List<double>();
					foreach (object arg in args)
					{
						if (arg is Numeric)
							values.Add(((Numeric)arg).Value);
					}

					return new Number(Functions.Median(values));
				}

				// Matrix values are indexed [column, row], and the first matrix's column count
				// must equal the second's row count.
				case "MMULT":
				{
					Matrix matrix1 = (Matrix)args[0];
					Matrix matrix2 = (Matrix)args[1];
					int columns1 = matrix1.Columns;
					int rows1 = matrix1.Rows;
					int columns2 = matrix2.Columns;
					int rows2 = matrix2.Rows;
					if (columns1 != rows2)
						return Error.Value.WithMessage("Arguments are not of same size.");

					// Every cell of both inputs is converted to Number first; one unconvertible
					// cell fails the whole product.
					object converted;
					Number[,] left = new Number[columns1, rows1];
					for (int i = 0; i < columns1; i++)
					{
						for (int j = 0; j < rows1; j++)
						{
							object value = matrix1.Value[i, j];
							if (!TypeConverter.TryChangeType(value, typeof(Number), context, out converted))
								return Error.Value.WithMessage("Value {0} cannot be converted.", value);

							left[i, j] = (Number)converted;
						}
					}

					Number[,] right = new Number[columns2, rows2];
					for (int i = 0; i < columns2; i++)
					{
						for (int j = 0; j < rows2; j++)
						{
							object value = matrix2.Value[i, j];
							if (!TypeConverter.TryChangeType(value, typeof(Number), context, out converted))
								return Error.Value.WithMessage("Value {0} cannot be converted.", value);

							right[i, j] = (Number)converted;
						}
					}

					// The result has the second matrix's column count and the first matrix's row
					// count.
					Base[,] result = new Base[columns2, rows1];
					for (int row = 0; row < rows1; row++)
					{
						for (int column = 0; column < columns2; column++)
						{
							// Each result cell sums left[k, row] * right[column, k] over k; the
							// first product is stored and later ones added with Number's +
							// operator, so [1 2] times [3; 4] gives 1 * 3 + 2 * 4 = 11.
							for (int k = 0; k < rows2; k++)
							{
								Number product = left[k, row] * right[column, k];
								if (result[column, row] == null)
									result[column, row] = product;
								else
									result[column, row] = (Number)result[column, row] + product;
							}
						}
					}

					return new Matrix(result);
				}

				// Builds an identity matrix of the given size; size 0 gives an empty matrix.
				case "MUNIT":
				{
					int size = GetInt((Number)args[0]);
					if (size < 0)
						return Error.Value.WithMessage("Invalid value {0}.", size);

					Base[,] result = new Base[size, size];
					for (int i = 0; i < size; i++)
					{
						for (int j = 0; j < size; j++)
							result[i, j] = i == j ? Number.One : Number.Zero;
					}

					return new Matrix(result);
				}

				case "MROUND":
				{
					Number number = (Number)args[0];
					Number multiple = (Number)args[1];
					// Either argument being zero gives 0 before the sign check.
					if (number.Value == 0 || multiple.Value == 0)
						return Number.Zero;

					// The number and the multiple must have the same sign.
					if (Math.Sign(number.Value) != Math.Sign(multiple.Value))
						return Error.Num.WithMessage("Arguments must have the same sign.");

					return new Number(Functions.Mround(number.Value, multiple.Value));
				}

				// Counts working days from start to end, both included, minus holidays that fall
				// on working days.
				case "NETWORKDAYS":
				{
					Date startDateVal = (Date)args[0];
					Date endDateVal = (Date)args[1];
					Sequence holidaysSeq = (Sequence)args[2];
					Sequence workweekSeq = (Sequence)args[3];

					// Without a workweek the trues sequence is used; a supplied workweek must have
					// exactly seven entries.
					if (workweekSeq == null || workweekSeq.Length == 0)
						workweekSeq = trues;

					if (workweekSeq.Length != 7)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					int workdaysPerWeek = 0;
					// Each workweek entry is a Logical, and a false entry marks a working day.
					foreach (Base day in workweekSeq.Value)
					{
						if ((bool)!(Logical)day)
							workdaysPerWeek++;
					}

					DateTime startDate = ((DateTime)startDateVal).Date;
					DateTime endDate = ((DateTime)endDateVal).Date;
					// Reversed dates are swapped and the final count is negated, so the result
					// keeps the direction of the arguments.
					int sign = 1;
					if (startDate > endDate)
					{
						DateTime swap = startDate;
						startDate = endDate;
						endDate = swap;
						sign = -1;
					}

					int holidays = 0;
					if (holidaysSeq != null)
					{
						foreach (Base holiday in holidaysSeq.Value)
						{
							DateTime holidayDate = (DateTime)(Date)holiday;
							// A holiday is subtracted only if it lies within the range and falls
							// on a working day; the workweek is indexed by DayOfWeek, Sunday
							// first.
							if (!(startDate > holidayDate) && !(holidayDate > endDate) &&
								(bool)!(Logical)workweekSeq.Value[(int)holidayDate.DayOfWeek])
								holidays++;
						}
					}

					int workdays = 0;
					int totalDays = (int)(endDate - startDate).TotalDays;
					// Whole weeks are counted in one step with workdaysPerWeek, then the remaining
					// days, including the end date, are checked one by one.
					if (totalDays >= 7)
					{
						int weeks = totalDays / 7;
						workdays = workdaysPerWeek * weeks;
						startDate = startDate.AddDays(7 * weeks);
					}

					// Monday to the following Monday with Monday to Friday working gives 5 for the
					// week plus 1 for the final Monday, 6 in all.
					while (startDate <= endDate)
					{
						if ((bool)!(Logical)workweekSeq.Value[(int)startDate.DayOfWeek])
							workdays++;

						startDate = startDate.AddDays(1);
					}

					workdays -= holidays;
					return new Number(workdays * sign);
				}

				case "OFFSET":
				{
					// rows and columns move the top-left corner; height and width give the size of
					// the result.
					Reference reference = (Reference)args[0];
					int rows = GetInt(args[1]);
					int columns = GetInt(args[2]);
					// An omitted height or width arrives as null, which is kept apart from an
					// explicit 0.
					int height = args[3] == null ? 0 : GetInt(args[3]);
					int width = args[4] == null ? 0 : GetInt(args[4]);

					if (!reference.Value.IsValid)
						return Error.Ref.WithMessage("Bad reference to removed cell.");

					// An omitted size takes the reference's own height or width, at least 1.
					if (height == 0 && args[3] == null)
						height = Math.Max(1, reference.Value.Bottom - reference.Value.Top + 1);

					if (width == 0 && args[4] == null)
						width = Math.Max(1, reference.Value.Right - reference.Value.Left + 1);

					// An explicit size of 0 or below is a Value error.
					if (height <= 0)
						return Error.Value.WithMessage("Value {0} should be above 0.", height);

					if (width <= 0)
						return Error.Value.WithMessage("Value {0} should be above 0.", width);

					// OFFSET(B2:C3, 1, 2) moves the corner to D3 and keeps the 2 by 2 size, giving
					// D3:E4.
					CellIndex topLeft = new CellIndex(reference.Value.Left + columns, reference.Value.Top + rows);
					CellRef result = new CellRef(topLeft, new CellIndex(topLeft.Column + width - 1, topLeft.Row + height - 1));
					// A result that moves off the sheet's valid area is a Ref error.
					if (!result.IsValid)
						return Error.Ref.WithMessage("Bad reference to removed cell.");

					// The source range is registered through AddDynamicDependency before the new
					// reference is returned.
					evalContext.AddDynamicDependency(reference.Value);
					return new Reference(result);
				}

				case "PERMUT":
				{
					int number = GetInt((Number)args[0]);
					int chosen = GetInt((Number)args[1]);
					// The checks run in order, so a number smaller than the chosen count is
					// reported before negative values are.
					if (number < chosen)
						return Error.Num.WithMessage("Value {0} is outside of valid range.", number);

					if (number < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number);

					if (chosen < 0)
						return Error.Num.WithMessage("Invalid value {0}.", chosen);

					return new Number(Functions.Permut(number, chosen));
				}

				case "COMBIN":
				{
					int number = GetInt((Number)args[0]);
					int chosen = GetInt((Number)args[1]);
					// Same checks as PERMUT, with Functions.Combin computing the result.
					if (number < chosen)
						return Error.Num.WithMessage("Value {0} is outside of valid range.", number);

					if (number < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number);

					if (chosen < 0)
						return Error.Num.WithMessage("Invalid value {0}.", chosen);

					return new Number(Functions.Combin(number, chosen));
				}

				case "QUOTIENT":
				{
					Number numerator = (Number)args[0];
					Number denominator = (Number)args[1];
					// A zero denominator is rejected before Functions.Quotient is called.
					if (denominator.IsZero)
						return Error.Div0.WithMessage("Second parameter cannot be zero!");

					return new Number(Functions.Quotient(numerator.Value, denominator.Value));
				}

				case "RAND":
				{
					return new Number(Functions.Rand());
				}

				case "RANDBETWEEN":
				{
					Number bottom = (Number)args[0];
					Number top = (Number)args[1];
					// The bounds are compared before conversion to integers; a bottom above top is
					// a Num error.
					if (Util.GreaterThan(bottom.Value, top.Value))
						return Error.Num.WithMessage("Value {0} is outside of valid range.", top);

					int bottomInt = GetInt(bottom);
					int topInt = GetInt(top);
					return new Number(Functions.RandBetween(bottomInt, topInt));
				}

				case "ROMAN":
				{
					// Only 0 to 3999 can be written; 0 gives empty text.
					int number = GetInt(args[0]);
					if (number < 0 || number >= 4000)
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", number);

					if (number == 0)
						return new Text(string.Empty);

					StringBuilder builder = new StringBuilder();
					// The loop visits the 13 romanValues entries in index order, subtracting each
					// as often as it fits and appending the paired romanNumerals string, and stops
					// once nothing is left.
					for (int i = 0; i < 13; i++)
					{
						while (number >= romanValues[i])
						{
							number -= romanValues[i];
							builder.Append(romanNumerals[i]);
						}

						if (number == 0)
							break;
					}

					return new Text(builder.ToString());
				}

				case "ROUNDDOWN":
				{
					Number fstVal = (Number)args[0];
					Number decimals = (Number)args[1];
					// The number of digits is converted to an integer first.
					return new Number(Functions.RoundDown(fstVal.Value, GetInt(decimals)));
				}

				case "ROUNDUP":
				{
					Number fstVal = (Number)args[0];
					Number decimals = (Number)args[1];
					return new Number(Functions.RoundUp(fstVal.Value, GetInt(decimals)));
				}

				// An omitted argument yields the 1-based current row; a range reports its top row.
				case "ROW":
				{
					Reference reference = (Reference)args[0];
					if (reference == null)
						return new Number(evalContext.CurrentRow + 1);

					if (!reference.Value.IsValid)
						return Error.Ref.WithMessage("Bad reference to removed cell.");

					return new Number(reference.Value.Top + 1);
				}

				case "SIGN":
				{
					return new Number(Math.Sign(((Number)args[0]).Value));
				}

				case "SQRTPI":
				{
					// Negative inputs are rejected before Functions.Sqrtpi is called.
					Number num = (Number)args[0];
					if (Util.LessThan(num.Value, 0d))
						return Error.Num.WithMessage("Invalid call with {0}: value is negative.", num);

					return new Number(Functions.Sqrtpi(num.Value));
				}

				// (x - mean) / standard deviation; x = 10, mean 8 and a deviation of 2 give 1.
				case "STANDARDIZE":
				{
					Number x = (Number)args[0];
					Number mean = (Number)args[1];
					Numeric standardDev = (Numeric)args[2];
					// The deviation must be a Number or Percent and strictly positive.
					if (!(standardDev is Number) && !(standardDev is Percent))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					if (standardDev <= Number.Zero)
						return Error.Num.WithMessage("Value {0} should be above 0.", standardDev);

					return new Number((x.Value - mean.Value) / standardDev.Value);
				}

				// Function numbers 1 to 11 count every row, and 101 to 111 skip hidden rows; all
				// other numbers are rejected.
				case "SUBTOTAL":
				{
					//"in Numeric function number (which SUM, AVERAGE), in Base values, out Number"
					int functionNumber = GetInt((Number)GetParameter(evalContext, signature, parameters, 0));
					if ((functionNumber < 1 || functionNumber > 11) && (functionNumber < 101 || functionNumber > 111))
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", functionNumber);

					// Hidden-row checks consult the rows of the current worksheet.
					Worksheet sheet = evalContext.Workbook.Worksheets[evalContext.CurrentWorksheet.Name];
					List<object> values = new List<object>();
					// Every parameter after the function number is evaluated; references are
					// walked cell by cell and numeric scalars are kept as they are.
					for (int i = 1; i < parameters.Count; i++)
					{
						object value = evalContext.Evaluate(parameters[i]);
						if (value is Reference)
						{
							CellRef range = ((Reference)value).Value;
							if (!range.IsValid)
								return Error.Ref.WithMessage("Bad reference to removed cell.");

							for (int column = range.Left; column <= range.Right; column++)
							{
								for (int row = range.Top; row <= range.Bottom; row++)
								{
									if (functionNumber > 100 && sheet.Rows.IsHidden(row))
										continue;

									object cellValue = evalContext.GetCellValue(range.SheetRef, column, row);
									// Cell errors end the call except for function numbers 2, 102,
									// 3 and 103.
									if (cellValue is Error && functionNumber != 2 && functionNumber != 102 && functionNumber != 3 && functionNumber != 103)
										return cellValue;

									// For 3 and 103 every non-blank cell is kept, including text
									// and errors; all other numbers keep only numeric cells.
									if ((functionNumber == 3 || functionNumber == 103) && !(cellValue is Blank))
									{
										values.Add(cellValue);
										continue;
									}

									if (cellValue is Numeric)
										values.Add(cellValue);
								}
							}
						}
						else if (value is Numeric)
						{
							values.Add(value);
						}
					}

					// FunctionHelper.SubTotal applies the chosen function to the collected values.
					return FunctionHelper.SubTotal(funcName, functionNumber, values);
				}

				// Multiplies same-sized arrays element by element and sums the products.
				case "SUMPRODUCT":
				{
					List<Matrix> matrices = new List<Matrix>();
					for (int i = 0; i < parameters.Count; i++)
					{
						object value = evalContext.Evaluate(parameters[i]);
						if (value is Reference)
						{
							CellRef range = ((Reference)value).Value;
							if (!range.IsValid)
								return Error.Ref.WithMessage("Bad reference to removed cell.");

							// A reference becomes a Numeric matrix in which non-numeric cells
							// count as 0, and any error cell ends the call.
							Numeric[,] cells = new Numeric[range.Width, range.Height];
							for (int column = range.Left; column <= range.Right; column++)
							{
								for (int row = range.Top; row <= range.Bottom; row++)
								{
									object cellValue = evalContext.GetCellValue(range.SheetRef, column, row);
									if (cellValue is Error)
										return cellValue;

									cells[column - range.Left, row - range.Top] = cellValue is Numeric ? (Numeric)cellValue : Number.Zero;
								}
							}

							matrices.Add(new Matrix(cells));
						}
						else if (value is Matrix)
						{
							matrices.Add(value as Matrix);
						}
						else
						{
							// Arguments other than references and matrices are a Value error.
							return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
						}
					}

					if (matrices.Count == 0)
						return Error.Value.WithMessage("Wrong number of arguments to '{0}'.", funcName);

					// All arrays must share both the column and the row count.
					if (matrices.Max(x => x.Columns) != matrices.Min(x => x.Columns) ||
						matrices.Max(x => x.Rows) != matrices.Min(x => x.Rows))
						return Error.Value.WithMessage("Arguments are not of same size.");

					// Products are accumulated into the matrix built from the first array's
					// values, one element at a time.
					Matrix product = new Matrix(matrices[0].Value);
					for (int i = 1; i < matrices.Count; i++)
					{
						for (int row = 0; row < matrices[i].Rows; row++)
						{
							for (int column = 0; column < matrices[i].Columns; column++)
							{
								Numeric left = product.Value[column, row] is Numeric ? (Numeric)product.Value[column, row] : Number.Zero;
								Numeric right = matrices[i].Value[column, row] is Numeric ? (Numeric)matrices[i].Value[column, row] : Number.Zero;
								// Non-numeric elements count as 0, so {1, 2} and {3, 4} give 3 + 8
								// = 11.
								product.Value[column, row] = left * right;
							}
						}
					}

					return new Number(product.Value.OfType<Numeric>().Sum(x => x.Value));
				}

				case "SUMSQ":
				{
					double sum = 0;
					// Non-numeric entries are skipped; each number is squared and added.
					foreach (object arg in args)
					{
						if (arg is Numeric)
							sum += Math.Pow(((Numeric)arg).Value, 2);
					}

					return new Number(sum);
				}

				case "TYPE":
				{
					// Numbers give 1, text 2, logicals 4, errors 16 and matrices 64; any other
					// value gives 0.
					object value = args[0];
					if (value is Logical)
						return new Number(4);
					if (value is Numeric)
						return new Number(1);
					if (value is Text)
						return new Number(2);
					if (value is Error)
						return new Number(16);
					if (value is Matrix)
						return new Number(64);

					return Number.Zero;
				}

				case "WEEKNUM":
				{
					Date dateVal = (Date)args[0];
					int returnType = GetInt((Number)args[1]);

					// Return type 1 starts weeks on Sunday and 11 to 17 map to (type - 10) % 7, so
					// 11 is Monday and 17 is Sunday; every other value starts on Monday.
					DayOfWeek weekStartDay = DayOfWeek.Monday;
					if (returnType == 1)
						weekStartDay = DayOfWeek.Sunday;
					else if (returnType >= 11 && returnType <= 17)
						weekStartDay = (DayOfWeek)((returnType - 10) % 7);

					// The week number uses the calendar of the context locale.
					DateTimeFormatInfo dtfi = evalContext.Locale.DateTimeFormat;
					return new Number(
						WeekOfYear((DateTime)dateVal, weekStartDay, dtfi.Calendar)
						);
				}

				case "WORKDAY":
				{
					Date startDateVal = (Date)args[0];
					int days = GetInt(args[1]);
					Sequence holidaysSeq = (Sequence)args[2];
					Sequence workweekSeq = (Sequence)args[3];

					// A zero day count returns the start value unchanged, time included.
					if (days == 0)
					{
						// Leave date unchanged
						return startDateVal;
					}

					// The workweek must have seven entries, and at least one must be false,
					// meaning a working day.
					if (workweekSeq.Length != 7)
						return Error.Value.WithMessage(
							"Wrong parameter type in '{0}' function.",
							funcName
						);

					int numWorkdays = workweekSeq.Value.Where(x => (bool)!(Logical)x).Count();
					if (numWorkdays == 0)
						return Error.Value.WithMessage(
							"Wrong parameter type in '{0}' function.",
							funcName
						);

					// Search field between start date and a pseudo end date found by assuming that all dates are workdays.
					// The field may be inverted if days is negative.
					long direction = 0;
					long numActualDays = 0;
					// The loop gives up after Math.Abs(days) * 10000 calendar days, returning a
					// Num error instead of running on.
					long maxNumActualDays = (long)(Math.Abs(days) * 10000);  // Graceful infinite loop protection
					bool reverse = days < 0;
					DateTime startDate = ((DateTime)startDateVal).Date;
					DateTime workDate;

					do
					{
						// Each pass moves one calendar day in the direction of days.
						direction = direction + (reverse ? -1 : 1);
						workDate = startDate.AddDays(direction);

						if ((bool)!(Logical)workweekSeq.Value[(int)workDate.DayOfWeek])
						{
							// a workday, unless it is a holiday
							bool foundHoliday = false;
							// A working day counts only if it matches no holiday exactly.
							foreach (Date holiday in holidaysSeq.Value)
							{
								DateTime holidayDate = (DateTime)holiday;
								if (workDate == holidayDate)
								{
									foundHoliday = true;
									break;
								}
							}

							// The count is signed like days, and the loop ends once its size
							// reaches that of days; a Friday start with days = 1 and Saturday and
							// Sunday off ends on Monday.
							if (foundHoliday == false)
								numActualDays += reverse ? -1 : 1;
						}

						if (Math.Abs(direction) > maxNumActualDays)
							// Big trouble, quit
							return Error.Num.WithMessage(
								"Day adjust count is too big.");
					} while (Math.Abs(numActualDays) < Math.Abs(days));

					return new Date(startDate.AddDays(direction));
				}

				// Reads a Roman numeral, rejecting malformed ones with a Value error.
				case "ARABIC":
				{
					Text text = (Text)args[0];
					if (text.IsEmpty)
						return Number.Zero;

					// The numeral is upper-cased and trimmed, and V, L and D may each occur at
					// most once.
					string roman = text.Value.ToUpper().Trim();
					if (roman.Split('V').Length > 2 || roman.Split('L').Length > 2 || roman.Split('D').Length > 2)
						return Error.Value.WithMessage("Invalid Roman numeral '{0}'.", text);

					int repeatCount = 1;
					char previous = 'Z';
					foreach (char ch in roman)
					{
						// A character outside IVXLCDM throws ArgumentException here instead of
						// returning an Error value.
						if ("IVXLCDM".IndexOf(ch) == -1)
							throw new ArgumentException("Invalid Roman numeral.");

						// Four identical letters in a row are rejected.
						if (ch == previous)
						{
							repeatCount++;
							if (repeatCount == 4)
								return Error.Value.WithMessage("Invalid Roman numeral '{0}'.", text);
						}
						else
						{
							repeatCount = 1;
							previous = ch;
						}
					}

					List<int> values = new List<int>();
					for (int i = 0; i < roman.Length; i++)
					{
						char ch = roman[i];
						int value;
						if (!char_to_int.TryGetValue(ch, out value))
							return Error.Value.WithMessage("Invalid Roman numeral '{0}'.", text);

						// When the next letter has a larger value, the two form one subtractive
						// pair and the next letter is consumed.
						int nextValue = 0;
						if (i < roman.Length - 1)
						{
							char next = roman[i + 1];
							if (!char_to_int.TryGetValue(next, out nextValue))
								return Error.Value.WithMessage("Invalid Roman numeral '{0}'.", text);

							if (nextValue > value)
							{
								// Only I, X and C may come before a larger letter, that letter may
								// be worth at most ten times as much, and the smaller letter may
								// occur at most twice in the whole numeral.
								if ("IXC".IndexOf(ch) == -1 || nextValue > value * 10 || roman.Split(ch).Length > 3)
									return Error.Value.WithMessage("Invalid Roman numeral '{0}'.", text);

								value = nextValue - value;
								i++;
							}
						}

						values.Add(value);
					}

					// Parts must not increase from left to right, so "MCMXCIV" passes as M, CM, XC
					// and IV.
					for (int i = 0; i < values.Count - 1; i++)
					{
						if (values[i] < values[i + 1])
							return Error.Value.WithMessage("Invalid Roman numeral '{0}'.", text);
					}

					int sum = 0;
					foreach (int value in values)
						sum += value;

					return new Number(sum);
				}

				case "BASE":
				{
					// An omitted minimum length arrives as null.
					double number = ((Numeric)args[0]).Value;
					int radix = GetInt(args[1]);
					int? minLength = args[2] == null ? (int?)null : GetInt(args[2]);

					// The number must not be negative and the radix must lie between 2 and 36.
					if (number < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number);

					if (radix < 2 || radix > 36)
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", radix);

					if (minLength.HasValue && minLength.Value < 0)
						return Error.Num.WithMessage("Invalid value {0}.", minLength);

					string result = Functions.Base(number, radix);
					// Shorter results are padded with leading zeros, so a three-character result
					// with minimum length 8 gains five zeros.
					if (minLength.HasValue && minLength.Value > result.Length)
						result = result.PadLeft(minLength.Value, '0');

					return new Text(result);
				}

				// The radix check comes before parsing; exceptions from Functions.Decimal are
				// mapped to Value or Num errors by their type.
				case "DECIMAL":
				{
					Text text = (Text)args[0];
					int radix = GetInt(args[1]);
					if (radix < 2 || radix > 36)
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", radix);

					try
					{
						return new Number(Functions.Decimal(text.Value, radix));
					}
					catch (InvalidOperationException)
					{
						return Error.Value.WithMessage("Value {0} cannot be converted.", text);
					}
					catch (ArgumentOutOfRangeException)
					{
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", text);
					}
					catch
					{
						return Error.Num.WithMessage("Unable to calculate the value.");
					}
				}

				case "BIN2DEC":
				{
					string digits;
					int? places;
					// ReadDigits without places checks that the input has at most ten characters,
					// all matching the binary pattern.
					object error = ReadDigits(args[0], false, null, "[01]", out digits, out places);
					if (error != null)
						return error;

					return new Number(Functions.Bin2Dec(digits));
				}

				case "BIN2HEX":
				{
					// Out-of-range exceptions from the converter are not caught for this pair.
					return ConvertDigits("[01]", Functions.Bin2Hex, false);
				}

				case "BIN2OCT":
				{
					return ConvertDigits("[01]", Functions.Bin2Oct, false);
				}

				case "BITAND":
				{
					// Both inputs must lie between 0 and 2^48 - 1 inclusive.
					long number1 = Convert.ToInt64(args[0]);
					long number2 = Convert.ToInt64(args[1]);
					if (number1 < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number1);
					if (number1 > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number1);
					if (number2 < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number2);
					if (number2 > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number2);

					return new Number(number1 & number2);
				}

				case "BITLSHIFT":
				{
					// Shifts beyond 53 in either direction are rejected; a negative shift moves
					// bits right instead.
					long number = Convert.ToInt64(args[0]);
					int shift = Convert.ToInt32(args[1]);
					if (number < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number);
					if (number > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number);
					if (Math.Abs(shift) > 53)
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", shift);

					if (shift < 0)
						return new Number(number >> -shift);
					if (shift == 0)
						return new Number(number);

					return new Number(number << shift);
				}

				case "BITOR":
				{
					// Same range checks as BITAND.
					long number1 = Convert.ToInt64(args[0]);
					long number2 = Convert.ToInt64(args[1]);
					if (number1 < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number1);
					if (number1 > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number1);
					if (number2 < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number2);
					if (number2 > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number2);

					return new Number(number1 | number2);
				}

				case "BITRSHIFT":
				{
					// Mirror of BITLSHIFT: a negative shift moves bits left.
					long number = Convert.ToInt64(args[0]);
					int shift = Convert.ToInt32(args[1]);
					if (number < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number);
					if (number > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number);
					if (Math.Abs(shift) > 53)
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", shift);

					if (shift < 0)
						return new Number(number << -shift);
					if (shift == 0)
						return new Number(number);

					return new Number(number >> shift);
				}

				case "BITXOR":
				{
					// Same range checks as BITAND.
					long number1 = Convert.ToInt64(args[0]);
					long number2 = Convert.ToInt64(args[1]);
					if (number1 < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number1);
					if (number1 > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number1);
					if (number2 < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number2);
					if (number2 > Math.Pow(2, 48) - 1)
						return Error.Num.WithMessage("The value {0} exceeds the size of the range.", number2);

					return new Number(number1 ^ number2);
				}

				case "DAYS":
				{
					Date endDate = (Date)args[0];
					Date startDate = (Date)args[1];
					// The end date comes first, so the result is the difference of the two dates'
					// Value properties, end minus start.
					return new Number(endDate.Value - startDate.Value);
				}

				case "DEC2BIN":
				{
					// Inputs from -2^9 to 2^9 - 1 are accepted and cast to short before
					// conversion.
					return ConvertDecimal(9, number => Functions.Dec2Bin((short)number));
				}

				case "DEC2HEX":
				{
					// Inputs from -2^39 to 2^39 - 1 are accepted.
					return ConvertDecimal(39, number => Functions.Dec2Hex(number));
				}

				case "DEC2OCT":
				{
					// Inputs from -2^29 to 2^29 - 1 are accepted and cast to int before
					// conversion.
					return ConvertDecimal(29, number => Functions.Dec2Oct((int)number));
				}

				case "DELTA":
				{
					Number number1 = (Number)args[0];
					Number number2 = (Number)args[1];
					return new Number(Functions.Delta(number1.Value, number2.Value));
				}

				case "EDATE":
				{
					Date startDate = (Date)args[0];
					int months = GetInt((Number)args[1]);
					// AddMonths clamps the day, so January 31 plus one month gives the last day of
					// February.
					return new Date(((DateTime)startDate).AddMonths(months));
				}

				case "ERROR.TYPE":
				{
					// Only Error values have a code; anything else yields NA.
					object value = args[0];
					if (!(value is Error))
						return Error.NA.WithMessage("Value is not an error.");

					return new Number(((Error)value).Code);
				}

				case "FACTDOUBLE":
				{
					// Negative input is a Num error; Functions.Fact receives 2 as its second
					// argument.
					int number = GetInt((Number)args[0]);
					if (number < 0)
						return Error.Num.WithMessage("Invalid value {0}.", number);

					return new Number(Functions.Fact(number, 2));
				}

				case "FORMULATEXT":
				{
					CellRef cellRef = ((Reference)args[0]).Value;
					CellStorage cell;
					// A reference that cannot be resolved is a Name error, and a missing cell
					// gives empty text.
					if (!evalContext.TryGetCell(cellRef, out cell))
						return Error.Name.WithMessage("Reference not found.");

					if (cell == null)
						return Text.Empty;

					return new Text(cell.Formula);
				}

				case "GESTEP":
				{
					Number number = (Number)args[0];
					Number step = (Number)args[1];
					// Returns 1 when the number is greater than or close to the step, otherwise 0.
					if (!Util.GreaterThanOrClose(number.Value, step.Value))
						return Number.Zero;

					return Number.One;
				}

				case "HEX2BIN":
				{
					// Out-of-range exceptions from the converter are mapped to a Num error.
					return ConvertDigits("[0-9A-Fa-f]", Functions.Hex2Bin, true);
				}

				case "HEX2DEC":
				{
					string digits;
					int? places;
					object error = ReadDigits(args[0], false, null, "[0-9A-Fa-f]", out digits, out places);
					if (error != null)
						return error;

					return new Number(Functions.Hex2Dec(digits));
				}

				case "HEX2OCT":
				{
					return ConvertDigits("[0-9A-Fa-f]", Functions.Hex2Oct, true);
				}

				// Besides returning its display value, HYPERLINK sets a hyperlink on the cell
				// being evaluated.
				case "HYPERLINK":
				{
					Text link = (Text)args[0];
					Text friendlyName = (Text)args[1];
					if (link != null)
					{
						Cell cell;
						try
						{
							// Any failure to reach the current cell leaves cell null, and no
							// hyperlink is set.
							cell = evalContext.CurrentWorksheet.Cells[evalContext.CurrentColumn, evalContext.CurrentRow];
						}
						catch
						{
							cell = null;
						}

						if (cell != null)
						{
							// The pattern matches either an e-mail address or a host name with an
							// optional scheme, port and path.
							Regex regex = new Regex(@"(mailto:)?[\w.+-]+@[\w-]+(\.[\w-]+)+|((https?|ftp)://)?[\w-]+(\.[\w-]+)+(:\d+)?(/\S*)?");
							string address = link.Value;
							if (regex.IsMatch(address))
							{
								string match = regex.Match(address).Value;
								// A hyperlink is set only when the match covers the whole text; a
								// partial match sets nothing.
								if (match.Length == address.Length)
								{
									if (match.Contains("@") && !match.Contains("mailto:"))
										match = match.Insert(0, "mailto:");
									else if (!match.Contains("://"))
										match = match.Insert(0, "http://");

									cell.SetHyperlinkInternal(
										match.StartsWith("mailto:") ? HyperlinkType.Email : HyperlinkType.WebPage,
										match, "", match);
								}
							}
							else
							{
								// Text that matches neither form is treated as a file link and
								// stored unchanged.
								cell.SetHyperlinkInternal(HyperlinkType.ExistingFile, link.Value, "", link.Value);
							}
						}
					}

					// The display text is the friendly name when given, otherwise the link itself.
					if (friendlyName == null)
						return link;

					return friendlyName;
				}

				// The first parameter is evaluated here so that an error can be caught instead of
				// propagated.
				case "IFERROR":
				{
					object value = evalContext.EvaluateToScalarValue(parameters[0]);
					if (value is Error)
					{
						// The fallback is evaluated only when needed; without one, Blank is
						// returned.
						if (parameters.Count > 1)
							return evalContext.EvaluateToScalarValue(parameters[1]);

						return Blank.Instance;
					}

					return value;
				}

				case "IFNA":
				{
					object value = evalContext.EvaluateToScalarValue(parameters[0]);
					// Only the NA error triggers the fallback; other errors are returned as they
					// are.
					if (Error.NA.Equals(value))
					{
						if (parameters.Count > 1)
							return evalContext.EvaluateToScalarValue(parameters[1]);

						return Blank.Instance;
					}

					return value;
				}

				case "INDIRECT":
				{
					Text refText = (Text)args[0];
					// The text is parsed as a cell reference; if that is invalid, a named range of
					// that name is tried before reporting a Ref error.
					CellRef cellRef = new CellRef(refText.Value);
					if (!cellRef.IsValid)
					{
						NamedRange namedRange = context.Workbook.NamedRanges[refText.Value];
						if (namedRange != null)
							return new Reference(namedRange.CellRef);

						return Error.Ref.WithMessage("Invalid reference.");
					}

					// A reference without a sheet is bound to the current worksheet.
					if (string.IsNullOrEmpty(cellRef.SheetRef))
						cellRef = cellRef.RenameSheet(evalContext.CurrentWorksheet.Name);

					// The target is registered through AddDynamicDependency before being returned.
					evalContext.AddDynamicDependency(cellRef);
					return new Reference(cellRef);
				}

				case "ISFORMULA":
				{
					CellRef cellRef = ((Reference)args[0]).Value;
					CellStorage cell;
					// An unresolvable reference is a Name error; a missing cell is not a formula.
					if (!evalContext.TryGetCell(cellRef, out cell))
						return Error.Name.WithMessage("Reference not found.");

					if (cell == null)
						return Logical.False;

					return new Logical(!string.IsNullOrEmpty(cell.Formula));
				}

				case "ISREF":
				{
					// The raw parameter is evaluated so that a range can be recognised before any
					// flattening.
					return new Logical(evalContext.Evaluate(parameters[0]) is Reference);
				}

				case "MAXA":
				{
					// Non-numeric entries are skipped; with no numbers at all the result is 0.
					double? max = null;
					foreach (object arg in args)
					{
						if (arg is Numeric)
						{
							double value = ((Numeric)arg).Value;
							if (!max.HasValue)
								max = value;
							else
								max = Math.Max(max.Value, value);
						}
					}

					if (max.HasValue)
						return new Number(max.Value);

					return Number.Zero;
				}

				case "MINA":
				{
					double? min = null;
					foreach (object arg in args)
					{
						// Unlike MAXA, non-numeric entries count as 0, so 5, "x" and 3 give 0.
						double value = arg is Numeric ? ((Numeric)arg).Value : 0d;
						if (!min.HasValue)
							min = value;
						else
							min = Math.Min(min.Value, value);
					}

					if (min.HasValue)
						return new Number(min.Value);

					return Number.Zero;
				}

				case "OCT2BIN":
				{
					// Out-of-range exceptions from the converter are mapped to a Num error.
					return ConvertDigits("[0-7]", Functions.Oct2Bin, true);
				}

				case "OCT2DEC":
				{
					string digits;
					int? places;
					object error = ReadDigits(args[0], false, null, "[0-7]", out digits, out places);
					if (error != null)
						return error;

					return new Number(Functions.Oct2Dec(digits));
				}

				case "OCT2HEX":
				{
					return ConvertDigits("[0-7]", Functions.Oct2Hex, true);
				}

				case "SEARCH":
				{
					// find_text: in Text, within_text: in Text, start: in Integer, out Number
					Text findText = (Text)args[0];
					Text withinText = (Text)args[1];
					int start = GetInt((Number)args[2]);

					if (start <= 0)
						return Error.Value.WithMessage(
							"Find/Search '{0}' is invalid position in source.",
							start);

					// The search ignores case by ordinal comparison, and the start position is
					// 1-based as in FIND.
					int index = withinText.Value.IndexOf(findText.Value, start - 1, StringComparison.OrdinalIgnoreCase);
					if (index == -1)
						return Error.Value.WithMessage(
							"{0} not found in source.",
							index);

					return new Number(index + 1);
				}

				case "SHEET":
				{
					// Without a parameter, the current worksheet's 1-based position in the
					// workbook is returned.
					if (parameters.Count == 0)
						return new Number(evalContext.Workbook.Worksheets.IndexOf(evalContext.CurrentWorksheet) + 1);

					object value = evalContext.Evaluate(parameters[0]);
					if (value is Reference)
					{
						Reference reference = value as Reference;
						// A reference must be valid and name a sheet, otherwise a Ref error is
						// returned.
						if (!reference.Value.IsValid || string.IsNullOrEmpty(reference.Value.SheetRef))
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						Worksheet sheet = evalContext.Workbook.Worksheets[reference.Value.SheetRef];
						if (sheet != null)
							return new Number(evalContext.Workbook.Worksheets.IndexOf(sheet) + 1);

						return Error.NA.WithMessage("Reference not found.");
					}

					// Text is tried as a sheet name first and then as the name of a named range,
					// whose worksheet is used.
					if (value is Text)
					{
						Text text = value as Text;
						Worksheet sheet = evalContext.Workbook.Worksheets[text.Value];
						if (sheet != null)
							return new Number(evalContext.Workbook.Worksheets.IndexOf(sheet) + 1);

						NamedRange namedRange = evalContext.Workbook.NamedRanges[text.Value];
						if (namedRange != null)
						{
							sheet = evalContext.Workbook.Worksheets[namedRange.WorksheetName];
							if (sheet != null)
								return new Number(evalContext.Workbook.Worksheets.IndexOf(sheet) + 1);

							return Error.NA.WithMessage("Reference not found.");
						}

						return Error.NA.WithMessage("Reference not found.");
					}

					return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
				}

				case "SHEETS":
				{
					Reference reference = (Reference)args[0];
					// An omitted reference counts the workbook's sheets; any valid reference
					// counts as one sheet.
					if (reference == null)
						return new Number(evalContext.Workbook.Worksheets.Count);

					if (reference.Value.IsValid)
						return Number.One;

					return Error.Ref.WithMessage("Bad reference to removed cell.");
				}

				case "TEXT":
				{
					// The value must be Numeric and is formatted with the given pattern and the
					// context locale.
					Numeric value = (Numeric)args[0];
					Text format = (Text)args[1];
					return new Text(FormatHelper.Format(value, format.Value, evalContext.Locale));
				}

				case "SORT":
				{
					if (parameters.Count < 1 || parameters.Count > 4)
						return Error.Value.WithMessage("Wrong number of arguments to '{0}'.", funcName);

					object array = null;
					int sortIndex;
					int sortOrder;
					bool byColumn;
					try
					{
						array = evalContext.Evaluate(parameters[0]);
						// The sort index is converted to 0-based; the order defaults to 1 and
						// multiplies every comparison, so -1 reverses it.
						sortIndex = parameters.Count > 1 ? GetInt(evalContext.Evaluate(parameters[1])) - 1 : 0;
						sortOrder = parameters.Count > 2 ? GetInt(evalContext.Evaluate(parameters[2])) : 1;
						// byColumn false sorts rows by a column, and true sorts columns by a row.
						byColumn = parameters.Count > 3 ? (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[3]) : false;
					}
					catch (Exception)
					{
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
					}

					if (!(array is Matrix) && !(array is Reference))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					Reference arrayRef = null;
					Matrix arrayMatrix = null;
					int left = 0;
					int top = 0;
					int right = 0;
					int bottom = 0;
					if (array is Reference)
					{
						arrayRef = (Reference)array;
						if (!arrayRef.Value.IsValid)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						left = arrayRef.Value.Left;
						top = arrayRef.Value.Top;
						right = arrayRef.Value.Right;
						bottom = arrayRef.Value.Bottom;
					}
					else if (array is Matrix)
					{
						arrayMatrix = (Matrix)array;
						left = top = 0;
						right = arrayMatrix.Columns - 1;
						bottom = arrayMatrix.Rows - 1;
					}

					int width = right - left + 1;
					int height = bottom - top + 1;
					if (width < 1 || height < 1)
						return Error.Value.WithMessage("No arguments to '{0}' function.", funcName);

					// The index must name an existing column when sorting rows, or an existing row
					// when sorting columns.
					if (sortIndex < 0)
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", sortIndex + 1);

					if (sortIndex >= width && !byColumn)
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", sortIndex + 1);

					if (sortIndex >= height && byColumn)
						return Error.Value.WithMessage("Invalid call: {0} is out of domain.", sortIndex + 1);

					// values is [column, row] relative to the range; blank cells stay null.
					Base[,] values = new Base[width, height];
					if (arrayMatrix == null)
					{
						Worksheet sheet = evalContext.GetSheet(arrayRef.Value.SheetRef);
						if (sheet == null)
							sheet = context.CurrentWorksheet;

						// Only cells that GetRange returns are copied; their sheet coordinates are
						// made relative to the top-left corner.
						foreach (CellStorage cell in sheet.CellStorage.GetRange(left, top, right, bottom))
						{
							Base value = (Base)evalContext.GetCellValue(arrayRef.Value.SheetRef, cell.Column, cell.Row);
							if (!(value is Blank))
								values[cell.Column - left, cell.Row - top] = value;
						}
					}
					else
					{
						for (int row = top; row <= bottom; row++)
						{
							for (int column = left; column <= right; column++)
							{
								Base value = arrayMatrix.Value[column, row];
								if (!(value is Blank))
									values[column, row] = value;
							}
						}
					}

					if (!byColumn)
					{
						int[] rows = new int[height];
						for (int i = 0; i < height; i++)
							rows[i] = i;

						// An index array is sorted and the rows are then rebuilt from it;
						// Array.Sort is not stable, so rows with equal keys may change order.
						Array.Sort(rows, (row1, row2) => sortOrder * Compare(values[sortIndex, row1], values[sortIndex, row2]));

						Base[,] sortedRows = new Base[width, height];
						for (int row = 0; row < height; row++)
						{
							for (int column = 0; column < width; column++)
								sortedRows[column, row] = values[column, rows[row]];
						}

						return new Matrix(sortedRows);
					}

					int[] columns = new int[width];
					for (int i = 0; i < width; i++)
						columns[i] = i;

					// Same approach for columns, comparing values in the sort row.
					Array.Sort(columns, (column1, column2) => sortOrder * Compare(values[column1, sortIndex], values[column2, sortIndex]));

					Base[,] sortedColumns = new Base[width, height];
					for (int row = 0; row < height; row++)
					{
						for (int column = 0; column < width; column++)
							sortedColumns[column, row] = values[columns[column], row];
					}

					return new Matrix(sortedColumns);
				}

				case "FILTER":
				{
					if (parameters.Count < 2 || parameters.Count > 3)
						return Error.Value.WithMessage("Wrong number of arguments to '{0}'.", funcName);

					object array = null;
					object include = null;
					object ifEmpty = null;
					try
					{
						array = evalContext.Evaluate(parameters[0]);
						// The include argument is evaluated as a matrix, and its row count must
						// equal the array's height.
						include = evalContext.EvaluateMatrix(parameters[1]);
						if (parameters.Count > 2)
							ifEmpty = evalContext.EvaluateToScalarValue(parameters[2]);
					}
					catch (Exception)
					{
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
					}

					if (!(array is Matrix) && !(array is Reference))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					if (!(include is Matrix))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					Reference arrayRef = null;
					Matrix arrayMatrix = null;
					int left = 0;
					int top = 0;
					int right = 0;
					int bottom = 0;
					if (array is Reference)
					{
						arrayRef = (Reference)array;
						if (!arrayRef.Value.IsValid)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						left = arrayRef.Value.Left;
						top = arrayRef.Value.Top;
						right = arrayRef.Value.Right;
						bottom = arrayRef.Value.Bottom;
					}
					else if (array is Matrix)
					{
						arrayMatrix = (Matrix)array;
						left = top = 0;
						right = arrayMatrix.Columns - 1;
						bottom = arrayMatrix.Rows - 1;
					}

					int width = right - left + 1;
					int height = bottom - top + 1;
					if (width < 1 || height < 1)
						return Error.Value.WithMessage("No arguments to '{0}' function.", funcName);

					Matrix includeMatrix = (Matrix)include;
					if (includeMatrix.Rows != height)
						return Error.Ref.WithMessage("Bad reference to removed cell.");

					Base[,] values = new Base[width, height];
					if (arrayMatrix == null)
					{
						Worksheet sheet = evalContext.GetSheet(arrayRef.Value.SheetRef);
						if (sheet == null)
							sheet = context.CurrentWorksheet;

						foreach (CellStorage cell in sheet.CellStorage.GetRange(left, top, right, bottom))
						{
							Base value = (Base)evalContext.GetCellValue(arrayRef.Value.SheetRef, cell.Column, cell.Row);
							if (!(value is Blank))
								values[cell.Column - left, cell.Row - top] = value;
						}
					}
					else
					{
						for (int row = top; row <= bottom; row++)
						{
							for (int column = left; column <= right; column++)
							{
								Base value = arrayMatrix.Value[column, row];
								if (!(value is Blank))
									values[column, row] = value;
							}
						}
					}

					List<int> includedRows = new List<int>();
					for (int row = 0; row < height; row++)
					{
						// Only the first column of the include matrix is read, and each entry must
						// be a Logical.
						if ((bool)(Logical)includeMatrix.Value[0, row])
							includedRows.Add(row);
					}

					// When no rows remain, the if_empty value is returned if given, otherwise NA.
					if (includedRows.Count == 0)
					{
						if (ifEmpty != null)
							return ifEmpty;

						return Error.NA.WithMessage("No arguments to '{0}' function.", funcName);
					}

					// The kept rows are copied in their original order.
					Base[,] result = new Base[width, includedRows.Count];
					for (int row = 0; row < includedRows.Count; row++)
					{
						for (int column = 0; column < width; column++)
							result[column, row] = values[column, includedRows[row]];
					}

					return new Matrix(result);
				}

				case "UNIQUE":
				{
					if (parameters.Count < 1 || parameters.Count > 3)
						return Error.Value.WithMessage("Wrong number of arguments to '{0}'.", funcName);

					object array = null;
					bool byColumn;
					bool exactlyOnce;
					try
					{
						// byColumn compares columns instead of rows; exactlyOnce keeps only
						// entries that never repeat.
						array = evalContext.Evaluate(parameters[0]);
						byColumn = parameters.Count > 1 ? (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[1]) : false;
						exactlyOnce = parameters.Count > 2 ? (bool)(Logical)evalContext.EvaluateToScalarValue(parameters[2]) : false;
					}
					catch (Exception)
					{
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
					}

					if (!(array is Matrix) && !(array is Reference))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					Reference arrayRef = null;
					Matrix arrayMatrix = null;
					int left = 0;
					int top = 0;
					int right = 0;
					int bottom = 0;
					if (array is Reference)
					{
						arrayRef = (Reference)array;
						if (!arrayRef.Value.IsValid)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						left = arrayRef.Value.Left;
						top = arrayRef.Value.Top;
						right = arrayRef.Value.Right;
						bottom = arrayRef.Value.Bottom;
					}
					else if (array is Matrix)
					{
						arrayMatrix = (Matrix)array;
						left = top = 0;
						right = arrayMatrix.Columns - 1;
						bottom = arrayMatrix.Rows - 1;
					}

					int width = right - left + 1;
					int height = bottom - top + 1;
					if (width < 1 || height < 1)
						return Error.Value.WithMessage("No arguments to '{0}' function.", funcName);

					Base[,] values = new Base[width, height];
					if (arrayMatrix == null)
					{
						Worksheet sheet = evalContext.GetSheet(arrayRef.Value.SheetRef);
						if (sheet == null)
							sheet = context.CurrentWorksheet;

						foreach (CellStorage cell in sheet.CellStorage.GetRange(left, top, right, bottom))
						{
							Base value = (Base)evalContext.GetCellValue(arrayRef.Value.SheetRef, cell.Column, cell.Row);
							if (!(value is Blank))
								values[cell.Column - left, cell.Row - top] = value;
						}
					}
					else
					{
						for (int row = top; row <= bottom; row++)
						{
							for (int column = left; column <= right; column++)
							{
								Base value = arrayMatrix.Value[column, row];
								if (!(value is Blank))
									values[column, row] = value;
							}
						}
					}

					List<int> unique = new List<int>();
					List<int> duplicates = null;
					if (exactlyOnce)
						duplicates = new List<int>();

					if (!byColumn)
					{
						// Each row is compared cell by cell with every row kept so far, so the
						// work grows with the square of the row count.
						for (int row = 0; row < height; row++)
						{
							bool isUnique = true;
							for (int k = 0; k < unique.Count; k++)
							{
								int other = unique[k];
								bool differs = false;
								for (int column = 0; column < width; column++)
								{
									if (Compare(values[column, row], values[column, other]) != 0)
									{
										differs = true;
										break;
									}
								}

								if (!differs)
								{
									isUnique = false;
									// When a repeat is found, the earlier kept row is recorded as
									// a duplicate.
									if (duplicates != null)
										duplicates.Add(other);
									break;
								}
							}

							if (isUnique)
								unique.Add(row);
						}

						// With exactlyOnce, rows that had repeats are removed; rows a, b, a and c
						// leave rows 0, 1 and 3 unique, and removing the duplicate 0 leaves b and
						// c.
						if (duplicates != null)
						{
							foreach (int duplicate in duplicates)
								unique.Remove(duplicate);
						}

						// If nothing remains, NA is returned.
						if (unique.Count == 0)
							return Error.NA.WithMessage("No arguments to '{0}' function.", funcName);

						Base[,] uniqueRows = new Base[width, unique.Count];
						for (int row = 0; row < unique.Count; row++)
						{
							for (int column = 0; column < width; column++)
								uniqueRows[column, row] = values[column, unique[row]];
						}

						return new Matrix(uniqueRows);
					}

					// The column branch applies the same comparison, duplicate recording and
					// removal to whole columns.
					for (int column = 0; column < width; column++)
					{
						bool isUnique = true;
						for (int k = 0; k < unique.Count; k++)
						{
							int other = unique[k];
							bool differs = false;
							for (int row = 0; row < height; row++)
							{
								if (Compare(values[column, row], values[other, row]) != 0)
								{
									differs = true;
									break;
								}
							}

							if (!differs)
							{
								isUnique = false;
								if (duplicates != null)
									duplicates.Add(other);
								break;
							}
						}

						if (isUnique)
							unique.Add(column);
					}

					if (duplicates != null)
					{
						foreach (int duplicate in duplicates)
							unique.Remove(duplicate);
					}

					if (unique.Count == 0)
						return Error.NA.WithMessage("No arguments to '{0}' function.", funcName);

					Base[,] uniqueColumns = new Base[unique.Count, height];
					for (int column = 0; column < unique.Count; column++)
					{
						for (int row = 0; row < height; row++)
							uniqueColumns[column, row] = values[unique[column], row];
					}

					return new Matrix(uniqueColumns);
				}

				case "XLOOKUP":
				{
					if (parameters.Count < 3 || parameters.Count > 6)
						return Error.Value.WithMessage("Wrong number of arguments to '{0}'.", funcName);

					int foundIndex = -1;
					int firstRow = 0;
					int firstColumn = 0;
					int width = 0;
					int height = 0;
					Base closest = null;
					int closestIndex = -1;
					object lookupArray = null;
					Base lookupValue = null;
					object returnArray = null;
					object ifNotFound = null;
					// matchMode 0 needs an exact match, -1 accepts the next smaller value and 1
					// the next larger; a negative searchMode scans in reverse.
					int matchMode = 0;
					int searchMode;
					try
					{
						lookupValue = (Base)evalContext.EvaluateToScalarValue(parameters[0]);
						lookupArray = evalContext.Evaluate(parameters[1]);
						returnArray = evalContext.Evaluate(parameters[2]);
						if (parameters.Count > 3)
							ifNotFound = evalContext.EvaluateToScalarValue(parameters[3]);
						if (parameters.Count > 4)
							matchMode = GetInt(evalContext.EvaluateToScalarValue(parameters[4]));
						searchMode = parameters.Count > 5 ? GetInt(evalContext.EvaluateToScalarValue(parameters[5])) : 1;
					}
					catch (Exception)
					{
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);
					}

					if (!(lookupValue is Numeric) && !(lookupValue is Logical) && !(lookupValue is Text))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					if (!(lookupArray is Matrix) && !(lookupArray is Reference))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					if (!(returnArray is Matrix) && !(returnArray is Reference))
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					Reference lookupRef = null;
					Matrix lookupMatrix = null;
					int left = 0;
					int top = 0;
					int right = 0;
					int bottom = 0;
					if (lookupArray is Reference)
					{
						lookupRef = (Reference)lookupArray;
						if (!lookupRef.Value.IsValid)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						left = lookupRef.Value.Left;
						top = lookupRef.Value.Top;
						right = lookupRef.Value.Right;
						bottom = lookupRef.Value.Bottom;
					}
					else if (lookupArray is Matrix)
					{
						lookupMatrix = (Matrix)lookupArray;
						left = top = 0;
						right = lookupMatrix.Columns - 1;
						bottom = lookupMatrix.Rows - 1;
					}

					width = right - left + 1;
					height = bottom - top + 1;
					// The lookup array must be a single row or column.
					if (width > 1 && height > 1)
						return Error.Value.WithMessage("Wrong parameter type in '{0}' function.", funcName);

					// A single cell or a column is searched vertically, and positions are then row
					// offsets.
					bool horizontal = width > 1;
					if (lookupMatrix == null)
					{
						Worksheet sheet = evalContext.GetSheet(lookupRef.Value.SheetRef);
						if (sheet == null)
							sheet = context.CurrentWorksheet;

						List<CellStorage> cells = sheet.CellStorage.GetRange(left, top, right, bottom).ToList();
						// Stored cells are sorted forward or backward depending on the search
						// mode.
						if (!horizontal)
							cells.Sort((c1, c2) => searchMode >= 0 ? c1.Row.CompareTo(c2.Row) : c2.Row.CompareTo(c1.Row));
						else
							cells.Sort((c1, c2) => searchMode >= 0 ? c1.Column.CompareTo(c2.Column) : c2.Column.CompareTo(c1.Column));

						firstRow = top;
						firstColumn = left;
						foreach (CellStorage cell in cells)
						{
							left = cell.Column;
							top = cell.Row;
							Base value = (Base)evalContext.GetCellValue(lookupRef.Value.SheetRef, left, top);
							if (value is Blank)
								continue;

							// An equal value of the same type ends the scan, and its offset from
							// the first row or column is recorded.
							if (value.GetType() == lookupValue.GetType() && Compare(value, lookupValue) == 0)
							{
								foundIndex = horizontal ? left - firstColumn : top - firstRow;
								break;
							}

							if (matchMode == -1)
							{
								// Mode -1 keeps the largest value not above the lookup value;
								// because ties replace earlier picks, the later of equal
								// candidates in scan order wins.
								if (Compare(value, lookupValue) <= 0 && (closest == null || Compare(value, closest) >= 0))
								{
									closest = value;
									closestIndex = horizontal ? left - firstColumn : top - firstRow;
								}
							}
							else if (matchMode == 1 && Compare(value, lookupValue) >= 0)
							{
								// Mode 1 keeps the smallest value not below the lookup value, with
								// ties handled the same way.
								if (closest == null || Compare(value, closest) <= 0)
								{
									closest = value;
									closestIndex = horizontal ? left - firstColumn : top - firstRow;
								}
							}
						}
					}
					else
					{
						for (int column = left; column <= right && foundIndex < 0; column++)
						{
							for (int row = top; row <= bottom; row++)
							{
								int x;
								int y;
								// A reverse search reads mirrored coordinates, from the
								// bottom-right corner backwards.
								if (searchMode >= 0)
								{
									x = column;
									y = row;
								}
								else
								{
									x = right - column;
									y = bottom - row;
								}

								Base value = lookupMatrix.Value[x, y];
								if (value is Blank)
									continue;

								if (value.GetType() == lookupValue.GetType() && Compare(value, lookupValue) == 0)
								{
									foundIndex = horizontal ? x : y;
									break;
								}

								if (matchMode == -1)
								{
									if (Compare(value, lookupValue) <= 0 && (closest == null || Compare(value, closest) >= 0))
									{
										closest = value;
										closestIndex = horizontal ? x : y;
									}
								}
								else if (matchMode == 1 && Compare(value, lookupValue) >= 0)
								{
									if (closest == null || Compare(value, closest) <= 0)
									{
										closest = value;
										closestIndex = horizontal ? x : y;
									}
								}
							}
						}
					}

					// Without an exact hit, an approximate mode uses the closest value, but only
					// if it shares the lookup value's type.
					if (foundIndex == -1 && matchMode != 0)
					{
						if (closest == null || closest.GetType() != lookupValue.GetType())
						{
							if (ifNotFound == null)
								return Error.NA.WithMessage("No match.");

							return ifNotFound;
						}

						foundIndex = closestIndex;
					}

					// An index still missing or outside the lookup array's length yields
					// if_not_found, or NA when none was given.
					if (foundIndex < 0 || (!horizontal && foundIndex >= height) || (horizontal && foundIndex >= width))
					{
						if (ifNotFound == null)
							return Error.NA.WithMessage("No match.");

						return ifNotFound;
					}

					if (returnArray is Reference)
					{
						CellRef range = ((Reference)returnArray).Value;
						if (!range.IsValid)
							return Error.Ref.WithMessage("Bad reference to removed cell.");

						if (!horizontal)
						{
							// For a vertical lookup the row at foundIndex is taken from the return
							// range: a single cell when it is one column wide, otherwise a one-row
							// matrix.
							int columns = range.Right - range.Left + 1;
							if (columns == 1)
								return (Base)evalContext.GetCellValue(range.SheetRef, range.Left, range.Top + foundIndex);

							Base[,] rowValues = new Base[columns, 1];
							for (int i = 0; i < columns; i++)
								rowValues[i, 0] = (Base)evalContext.GetCellValue(range.SheetRef, range.Left + i, range.Top + foundIndex);

							return new Matrix(rowValues);
						}

						// For a horizontal lookup the column at foundIndex is taken in the same
						// way.
						int rows = range.Bottom - range.Top + 1;
						if (rows == 1)
							return (Base)evalContext.GetCellValue(range.SheetRef, range.Left + foundIndex, range.Top);

						Base[,] columnValues = new Base[1, rows];
						for (int i = 0; i < rows; i++)
							columnValues[0, i] = (Base)evalContext.GetCellValue(range.SheetRef, range.Left + foundIndex, range.Top + i);

						return new Matrix(columnValues);
					}

					// Matrix return arrays are read the same way with [column, row] indexing.
					if (returnArray is Matrix)
					{
						Matrix matrix = (Matrix)returnArray;
						if (!horizontal)
						{
							int columns = matrix.Columns;
							if (columns == 1)
								return matrix.Value[0, foundIndex];

							Base[,] rowValues = new Base[columns, 1];
							for (int i = 0; i < columns; i++)
								rowValues[i, 0] = matrix.Value[i, foundIndex];

							return new Matrix(rowValues);
						}

						int rows = matrix.Rows;
						if (rows == 1)
							return matrix.Value[foundIndex, 0];

						Base[,] columnValues = new Base[1, rows];
						for (int i = 0; i < rows; i++)
							columnValues[0, i] = matrix.Value[foundIndex, i];

						return new Matrix(columnValues);
					}

					if (ifNotFound == null)
						return Error.NA.WithMessage("No match.");

					return ifNotFound;
				}

				default:
					return null;
			}

			// Checks a digit-string argument and its optional places; returns null when valid and
			// an Error otherwise, with digits and places set through out parameters.
			object ReadDigits(object value, bool hasPlaces, object placesArg, string pattern, out string digits, out int? places)
			{
				digits = null;
				places = null;
				if (value is Blank)
					return Error.Num.WithMessage("Invalid call: {0} is out of domain.", value);

				// places is read only when the caller asks for it and it was supplied; it must lie
				// between 1 and 10.
				if (hasPlaces && placesArg != null)
				{
					places = GetInt(placesArg);
					if (places > 10 || places < 1)
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", places);
				}

				if (!(value is Text) && !(value is Number))
					return Error.Value.WithMessage("Value {0} cannot be converted.", value);

				// Numbers are turned into text with double.ToString, so a value with a fractional
				// part keeps its decimal point.
				digits = value is Text ? ((Text)value).Value : ((Number)value).Value.ToString();
				// A null pattern skips the length and digit checks; ConvertDecimal uses this and
				// parses the text itself.
				if (pattern == null)
					return null;

				if (digits.Length > 10)
					return Error.Num.WithMessage("Invalid call: {0} is out of domain.", value);

				// Every character must match the one-character pattern, so "10a1" with [01] gives
				// three matches for four characters and fails.
				if (digits.Length > new Regex(pattern).Matches(digits).Count)
					return Error.Value.WithMessage("Value {0} cannot be converted.", value);

				return null;
			}

			// Pads a converted result to places characters, failing when the result is already
			// longer.
			object PadDigits(string result, string digits, int? places)
			{
				if (places.HasValue)
				{
					if (places < result.Length)
						return Error.Num.WithMessage("Invalid call: {0} is out of domain.", places);

					// Input with exactly ten digits is returned without padding.
					if (digits.Length != 10)
						result = result.PadLeft(places.Value, '0');
				}

				return new Text(result);
			}

			// Shared path for the base-to-base cases: read args[0] and args[1], convert, then pad.
			object ConvertDigits(string pattern, Func<string, string> convert, bool catchOutOfRange)
			{
				string digits;
				int? places;
				object error = ReadDigits(args[0], true, args[1], pattern, out digits, out places);
				if (error != null)
					return error;

				string result;
				try
				{
					// ArgumentOutOfRangeException from the converter becomes a Num error only when
					// catchOutOfRange is set; otherwise it propagates.
					result = convert(digits);
				}
				catch (ArgumentOutOfRangeException) when (catchOutOfRange)
				{
					return Error.Num.WithMessage("Invalid call: {0} is out of domain.", args[0]);
				}

				return PadDigits(result, digits, places);
			}

			// Shared path for the decimal-to-base cases; bits sets the accepted range.
			object ConvertDecimal(int bits, Func<long, string> convert)
			{
				string digits;
				int? places;
				object error = ReadDigits(args[0], true, args[1], null, out digits, out places);
				if (error != null)
					return error;

				long number;
				// Text that is not a whole long, such as "5.5", is a Value error.
				if (!long.TryParse(digits, out number))
					return Error.Value.WithMessage("Value {0} cannot be converted.", args[0]);

				// The number must lie between -2^bits and 2^bits - 1; with 9 bits that is -512 to
				// 511.
				if (!(number >= -1d * Math.Pow(2, bits)) || !(number <= Math.Pow(2, bits) - 1))
					return Error.Num.WithMessage("Invalid call: {0} is out of domain.", args[0]);

				return PadDigits(convert(number), digits, places);
			}
		}
	}
}
