/*
 * Computes aggregate worksheet functions over already-evaluated arguments, plus a 360-day date
 * difference. Each aggregate filters the incoming objects by runtime type, folds the numeric
 * values, and returns either a new Number or an Error with a localized message instead of
 * throwing. Days360 works only on the calendar parts of its two dates, and RangeSize is a plain
 * width/height pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IxvoTran.Spreadsheet.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal sealed partial class CoreEvaluator : IExpressionEvaluator
	{
		private static partial class AggregateFunctions
		{
			/// <summary>
			/// Only Numeric items are used; fewer than two gives an NA error whose message includes
			/// functionName, and a DivideByZeroException from the computation becomes a Div0 error.
			/// </summary>
			public static object Stdev(string functionName, IEnumerable<object> p)
			{
				var numbers = p.Where(x => x is Numeric).Select(x => ((Numeric)x).Value).ToList();
				if (numbers.Count < 2)
					return Error.NA.WithMessage(Strings.StatisticalFunctionParamsInfo, functionName);

				try
				{
					return new Number(Functions.Stdev(numbers));
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.WithMessage(Strings.StatisticalIndetermination);
				}
			}

			public static object Product(IEnumerable<object> p)
			{
				// Stays null until the first Numeric value, so input with no numbers yields
				// Number.Zero rather than 1; no Logical check is made here, unlike Min and Max.
				double? product = null;
				foreach (object v in p)
				{
					if (!(v is Numeric))
						continue;

					double x = ((Numeric)v).Value;
					if (product == null)
						product = x;
					else product *= x;
				}

				if (product != null)
					return new Number(product.Value);

				return Number.Zero;
			}

			public static object Min(IEnumerable<object> p)
			{
				double? min = null;
				foreach (object v in p)
				{
					if (!(v is Numeric))
						continue;

					// Values that pass the Numeric test but are Logical are skipped; with no
					// qualifying value the result is Number.Zero.
					if (v is Logical)
						continue;

					double x = ((Numeric)v).Value;
					if (min == null)
						min = x;
					else min = Math.Min(min.Value, x);
				}

				if (min != null)
					return new Number(min.Value);

				return Number.Zero;
			}

			public static object Max(IEnumerable<object> p)
			{
				double? max = null;
				foreach (object v in p)
				{
					if (!(v is Numeric))
						continue;

					// Same Logical exclusion and empty-input result as Min.
					if (v is Logical)
						continue;

					double x = ((Numeric)v).Value;
					if (max == null)
						max = x;
					else max = Math.Max(max.Value, x);
				}

				if (max != null)
					return new Number(max.Value);

				return Number.Zero;
			}

			public static object Average(IEnumerable<object> p)
			{
				double sum = 0;
				int count = 0;

				foreach (object v in p)
				{
					// Only these five kinds are counted, so any other value, Logical included, is
					// left out of both sum and count; no qualifying value gives a Div0 error.
					if (v is Number || v is Percent || v is Currency || v is Date || v is Time)
					{
						sum += ((Numeric)v).Value;
						++count;
					}
				}

				if (count == 0)
					return Error.Div0.WithMessage(Strings.StatisticalIndetermination);

				return new Number(sum / count);
			}

			/// <summary>
			/// Maps a Types entry to the matching Numeric subclass wrapping value; any other type
			/// gives null.
			/// </summary>
			static Numeric CreateNumeric(double value, Type type)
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
			/// Counts days on a 360-day calendar with 30-day months; mode 0 applies the February
			/// and end-of-month rules below, while any other mode orders the dates first and only
			/// caps day 31 at 30.
			/// </summary>
			internal static int Days360(Date startDate, Date endDate, int mode, CultureInfo locale)
			{
				DateTime start = startDate.ToDateTime().Date;
				DateTime end = endDate.ToDateTime().Date;
				int daysBetween;

				int sd = start.Day, sm = start.Month, sy = start.Year;
				int ed = end.Day, em = end.Month, ey = end.Year;

				if (mode == 0)
				{
					// Sign of the result; mode 0 never swaps, so reversed dates simply give a
					// negative difference.
					daysBetween = +1;

					// Day 31, or the last day of February by the locale calendar, counts as day
					// 30.
					if (sd == 31)
						sd = 30;
					else if (sm == 2 && sd == locale.Calendar.GetDaysInMonth(sy, sm))
						sd = 30;

					// An end day of 31 stays in its month only if the start day is now 30,
					// otherwise it becomes the 1st of the next month (em may reach 13, which the
					// month term still counts right). Jan 15 to Mar 31 gives 3*30 + (1-15) = 76;
					// Jan 31 to Mar 31 gives 2*30 = 60.
					if (ed == 31)
					{
						if (sd == 30)
							ed = 30;
						else
						{
							ed = 1;
							++em;
						}
					}
				}
				else
				{
					daysBetween = +1;

					// Swapping makes the adjusted parts come from the earlier date; the sign
					// restores the direction.
					if (start > end)
					{
						daysBetween = -1;
						DateTime tmp = start; start = end; end = tmp;
						sd = start.Day; sm = start.Month; sy = start.Year;
						ed = end.Day; em = end.Month; ey = end.Year;
					}

					if (sd == 31)
						sd = 30;

					if (ed == 31)
						ed = 30;
				}

				return daysBetween * (((ey - sy) * 360) + ((em - sm) * 30) + (ed - sd));
			}
		}

		/// <summary>
		/// Plain width and height pair with settable auto-properties.
		/// </summary>
		struct RangeSize
		{
			public RangeSize(int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width
			{
				get;
				set;
			}

			public int Height
			{
				get;
				set;
			}
		}
	}
}
