using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace IxvoTran.Spreadsheet.Expressions
{
	internal sealed partial class CoreEvaluator : IExpressionEvaluator
    {
        private static partial class FunctionHelper
        {
            /// <summary>
            /// Implement STDEVA.
            /// </summary>		
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
            [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed.")]
            public static object Stdev(string functionName, IEnumerable<object> p)
			{
				// Only Numeric arguments count; text and other kinds are dropped before the count
				// check, so two numbers among any number of texts are enough.
				var values = p
					.Where(x => x is Numeric)
					.Select(x => ((Numeric)x).Value)
					.ToList();

                // Fewer than two numbers is reported as #N/A with the function name, before
                // Functions.Stdev is ever called.
                if (values.Count < 2)
                {
                    return Error.NA.WithMessage(Strings.StatisticsFunctionMinTwoArguments, functionName);
                }
                else
                {
                    try
                    {
                        double result = Functions.Stdev(values);
                        return new Number(result);
                    }
                    catch (DivideByZeroException)
                    {
                        // A DivideByZeroException from Functions.Stdev becomes #DIV/0! instead of
                        // escaping the evaluator.
                        return Error.Div0.WithMessage(Strings.AverageCalculation);
                    }
                }
			}

			/// <summary>
			/// Implement PRODUCT(argument-list).
			/// </summary>
			public static object Product(IEnumerable<object> p)
			{
				// Null means no numeric argument seen yet, so the first value seeds the product
				// rather than multiplying into a starting 1.
				double? result = null;
				foreach (var x in p)
				{
					if (x is Numeric)
					{
						double value = ((Numeric)x).Value;
						if (!result.HasValue)
						{
							result = value;
						}
						else
						{
							result *= value;
						}
					}
				}
				
				if (result.HasValue)
					return new Number(result.Value);
				
				// With no numeric argument the product is zero, not one.
				return Number.Zero;
			}

			/// <summary>
			/// Implement MIN(argument-list)
			/// </summary>
			public static object Min(IEnumerable<object> p)
			{
				double? result = null;
				foreach (var x in p)
				{
					if (x is Numeric)
					{
						// Logical values are Numeric, but MIN skips them; PRODUCT, by contrast,
						// includes them.
						if (x is Logical)
						{
							continue;
						}

						double value = ((Numeric)x).Value;
						if (!result.HasValue)
						{
							result = value;
						}
						else
						{
							result = Math.Min(result.Value, value);
						}
					}
				}

				if (result.HasValue)
					return new Number(result.Value);

				// With no usable argument MIN returns zero rather than an error.
				return Number.Zero;
			}

			/// <summary>
			/// Implement MAX(argument-list)
			/// </summary>
			public static object Max(IEnumerable<object> p)
			{
				double? result = null;
				foreach (var x in p)
				{
					if (x is Numeric)
					{
						// Logical values are skipped here as in MIN.
						if (x is Logical)
						{
							continue;
						}

						double value = ((Numeric)x).Value;
						if (!result.HasValue)
						{
							result = value;
						}
						else
						{
							result = Math.Max(result.Value, value);
						}
					}
				}

				if (result.HasValue)
					return new Number(result.Value);

				return Number.Zero;
			}

			/// <summary>
			/// Implement AVERAGE(argument-list)
			/// </summary>
			public static object Average(IEnumerable<object> p)
			{
				double sum = 0;
				int count = 0;
				foreach (var x in p)
				{
					// Only these five Numeric kinds are averaged, so Logical values are excluded
					// from both the sum and the count.
					if (x is Number || x is Percent || x is Currency || x is Date || x is Time)
					{
						sum += ((Numeric)x).Value;
						count++;
					}
				}

				// An empty set gives #DIV/0!, because sum / count would otherwise produce NaN.
				if (count == 0)
				{
					return Error.Div0.WithMessage(Strings.AverageCalculation);
				}
				else
				{
					return new Number(sum / count);
				}
			}

            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed")]
            internal static Numeric FromDouble(double a, Type b)
            {
                // Maps the type back to its Numeric wrapper; an unlisted type yields null, so
                // callers must handle a null result.
                if (b == Types.Number) return new Number(a);
                else if (b == Types.Currency) return new Currency(a);
                else if (b == Types.Percent) return new Percent(a);
                else if (b == Types.Time) return new Time(a);
                else if (b == Types.Date) return new Date(a);
                else return null;
            }

            /// <summary>
            /// Implement DAYS360(start_date, end_date [, method]).
            /// </summary>
            internal static int Days360(Date startDate, Date endDate, int mode, CultureInfo locale)
            {
                // we start out by copying the Date structures, because we don't want
                // to modify them, like when adjusting for end of month dates
                DateTime start = startDate.ToDateTime().Date;
                DateTime end = endDate.ToDateTime().Date;

                // A start after the end gives a negative difference by arithmetic alone.
                int sd = start.Day;
                int sm = start.Month;
                int sy = start.Year;

                int ed = end.Day;
                int em = end.Month;
                int ey = end.Year;

                if (mode == 0)
                {
                    // US (NASD) method
                    // If start date is the last day of the month, change start date to the 30th of the same month
                    // If end date is the 31st and start date is before the 30th, change end date to the 
                    // first day of the next month, otherwise change it to the 30th

                    // A start on February's last day, 28 or 29 as the locale calendar says, counts
                    // as the 30th.
                    if (sd == 31)
                        sd = 30;
                    else if (sm == 2 && sd == locale.Calendar.GetDaysInMonth(sy, sm))
                        sd = 30;

                    if (ed == 31)
                    {
                        // The 31st becomes the 30th only when the start, after adjustment, is the
                        // 30th; otherwise it rolls to day 1 of the next month, and em may reach
                        // 13, which the 30-day formula absorbs.
                        if (sd == 30)
                            ed = 30;
                        else
                        {
                            ed = 1;
                            em++;
                        }
                    }
                }
                else
                {
                    // Europe method
                    // If start or end date fall on the 31st, change them to the 30th of the same month

                    // Both ends are adjusted alike, so no swap is needed when the start is after
                    // the end.
                    if (sd == 31) sd = 30;
                    if (ed == 31) ed = 30;
                }

                // Each year counts as 360 days and each month as 30. For example, Jan 15 to Mar 15
                // of the same year gives (3*30+15)-(1*30+15) = 60.
                return (ey * 360 + em * 30 + ed) - (sy * 360 + sm * 30 + sd);
            }
		}

        private struct RangeSize
        {
            private int width;
            private int height;

            public RangeSize(int width, int height)
            {
                this.Width = width;
                this.Height = height;
            }

            public int Width
            {
                readonly get
                {
                    return this.width;
                }
                set
                {
                    this.width = value;
                }
            }

            public int Height
            {
                readonly get
                {
                    return this.height;
                }
                set
                {
                    this.height = value;
                }
            }
        }
    }
}
