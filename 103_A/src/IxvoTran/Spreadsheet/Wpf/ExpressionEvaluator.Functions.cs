using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf.Properties;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Evaluates expressions.
	/// </summary>
	internal sealed partial class ExpressionEvaluator : Expressions.IExpressionEvaluator
	{
		/// <summary>
		/// Enumerates evaluation results. Enables evaluation of expressions with
		/// nested references, arrays and range references.
		/// </summary>
		partial class ExpressionResultFlattener : IEnumerable<Expressions.Base>
		{
			/// <summary>
			/// Yields each argument as a single value: references are resolved through the
			/// flattener, ranges and arrays are expanded, and everything else passes through as is.
			/// Nothing is held back, so callers see every element, including empty and non-numeric
			/// ones.
			/// </summary>
			IEnumerator<Expressions.Base> IEnumerable<Expressions.Base>.GetEnumerator()
			{
				// Iterate all terms in the top-level array
				for (int i = 0; i < Values.Count; i++)
				{
					// Term evaluation result. Could be recursive references, ranges, or arrays 
					// (like {1,2;3,4}).
					object value = Values[i];

					// Reference
					if (value is Reference)
					{
						var reference = (Reference)value;
						CellRef cell = reference.Value;
						// An invalid reference yields nothing at all, so it drops out of counts
						// and sums instead of producing an error.
						if (cell.IsValid)
						{
							// Get reference contents - the cell could contain a vector or
							// another reference.
							object cellContents = Flattener.GetCellValue(cell);

							// Referenced expression is a vector or need to be iterated
							if (cellContents is IEnumerable)
							{
								IEnumerable enumerable = (IEnumerable)cellContents;
								// Elements of a referenced vector are yielded one level deep only
								// and cast straight to Base; a nested collection inside it is not
								// flattened again.
								foreach (object innerValue in enumerable)
								{
									yield return (Expressions.Base)innerValue;
								}
							}
							// Referenced expression t is a single value (could only
							// be a numeric or empty one)
							else
							{
								yield return (Expressions.Base)cellContents;
							}
						}
					}

					// Range reference data
					else if (value is Array2D)
					{
						var range = (Array2D)value;
						Expressions.Base[,] expressions = range.Value;
						// These are upper bounds, not lengths, so both loops use <= and start at
						// the lower bound. This also covers arrays whose lower bound is not zero.
						int rows = expressions.GetUpperBound(0);
						int cols = expressions.GetUpperBound(1);

						// Flatten each range element
						for (int r = expressions.GetLowerBound(0); r <= rows; r++)
						{
							// Row-major order: every column of a row is yielded before the next
							// row, so a 2x2 range {1,2;3,4} comes out as 1, 2, 3, 4.
							for (int c = expressions.GetLowerBound(1); c <= cols; c++)
							{
								Expressions.Base expression = expressions[r, c];
								yield return expression;
							}
						}
					}

					// Array data
					else if (value is Array1D)
					{
						var range = (Array1D)value;
						Expressions.Base[] expressions = range.Value;

						// Flatten each range element
						for (int r = 0; r < expressions.Length; r++)
						{
							Expressions.Base expression = expressions[r];
							yield return expression;
						}
					}
					
					// Any other
					else
					{
						yield return (Expressions.Base)value;
					}
				}
			}

			/// <summary>
			/// The non-generic enumerator shares the generic iterator, so foreach over either
			/// interface yields the same sequence.
			/// </summary>
			IEnumerator IEnumerable.GetEnumerator()
			{
				var enumerator = ((IEnumerable<Expressions.Base>)this).GetEnumerator();
				return enumerator;
			}
		}

		/// <summary>
		/// Concrete evaluator functions
		/// </summary>
		private static class Functions
		{
			/// <summary>
			/// Evaluates a function expression.
			/// </summary>
			/// <param name="name">Name that was used for calling a function</param>
			/// <param name="value">Function value</param>
			/// <param name="arguments">
			/// Actual expressions for the function arguments. Resulting values
			/// can be navigated from script formula evaluator
			/// </param>
			/// <returns>Shell with properties for evaluated result</returns>
			public static object Evaluate(string name, int value, List<object> arguments)
			{
				// Codes 1-11 and 101-111 map to the same function. Code 2 counts the numeric
				// arguments that are not logical; code 3 returns the plain argument count, so every
				// argument counts there, whatever its type. Any other code gives a name error.
				switch (value)
				{
					case 1:
					case 101:
						return AVERAGE(arguments);
					case 2:
					case 102:
						return new Number(arguments.Count(argument => argument is Numeric && !(argument is Logical)));
					case 3:
					case 103:
						return new Number(arguments.Count);
					case 4:
					case 104:
						return MAX(arguments);
					case 5:
					case 105:
						return MIN(arguments);
					case 6:
					case 106:
						return PROD(arguments);
					case 7:
					case 107:
						return STDEV(name, arguments);
					case 8:
					case 108:
						return STDEVP(arguments);
					case 9:
					case 109:
						return SUM(arguments);
					case 10:
					case 110:
						return VAR(name, arguments);
					case 11:
					case 111:
						return VARP(name, arguments);

					default:
						return Error.Name;
				}
			}

			/// <summary>
			/// Calculates arguments sum.
			/// </summary>
			/// <param name="arguments">Function arguments</param>
			/// <returns>Sum of all numeric arguments</returns>
			public static object SUM(IEnumerable<object> arguments)
			{
				// The first numeric argument sets the result type, so summing two Currency values
				// gives Currency. Later arguments of other types are still added but do not change
				// that type.
				Base expr = null;
				double result = 0;
				foreach (object argument in arguments)
				{
					if (argument is Numeric)
					{
						if (expr == null)
							expr = (Expressions.Base)argument;
						result += ((Numeric)argument).Value;
					}
				}

				// If that type is Numeric but not one of the five MakeNumeric handles, for example
				// Logical, the sum is a plain number.
				if (expr != null)
					return MakeNumeric(result, expr.GetType()) ?? new Number(result);

				// Having no numeric arguments gives a plain Number 0.
				return new Number(result);
			}

			/// <summary>
			/// Gets the largest number from the list of function arguments.
			/// </summary>
			/// <param name="arguments">Function arguments</param>
			/// <returns>The largest number</returns>
			public static object MAX(IEnumerable<object> arguments)
			{
				double? result = null;
				foreach (object value in arguments)
				{
					if (value is Numeric)
					{
						// Logical derives from Numeric here and is skipped, so TRUE/FALSE never
						// win MAX or MIN. PROD and SUM do not skip it.
						if (value is Logical) continue;
						double val = ((Numeric)value).Value;
						if (result == null || val > result)
							result = val;
					}
				}

				if (result != null)
					return new Number((double)result);

				// When no argument counts, the result is 0 rather than an error.
				return Number.Zero;
			}

			/// <summary>
			/// Gets the smallest number from the list of function arguments.
			/// </summary>
			/// <param name="arguments">Function arguments</param>
			/// <returns>The smallest number</returns>
			public static object MIN(IEnumerable<object> arguments)
			{
				double? result = null;
				foreach (object value in arguments)
				{
					if (value is Numeric)
					{
						if (value is Logical) continue;
						double val = ((Numeric)value).Value;
						if (result == null || val < result)
							result = val;
					}
				}

				if (result != null)
					return new Number((double)result);

				return Number.Zero;
			}

			/// <summary>
			/// Calculates production of the arguments.
			/// </summary>
			/// <param name="arguments">Function arguments</param>
			/// <returns>The production of the specified arguments</returns>
			public static object PROD(IEnumerable<object> arguments)
			{
				double? result = null;
				foreach (object value in arguments)
				{
					if (value is Numeric)
					{
						double num = ((Numeric)value).Value;

						// The first numeric argument seeds the product, so an empty input gives 0,
						// not 1.
						if (result == null)
							result = num;
						else
							result *= num;
					}
				}

				if (result != null)
					return new Number((double)result);

				return Number.Zero;
			}

			/// <summary>
			/// Calculates arguments standard deviation.
			/// </summary>
			/// <param name="name">Name of the function</param>
			/// <param name="arguments">Function arguments</param>
			/// <returns>Standard deviation of the function arguments</returns>
			public static object STDEV(string name, IEnumerable<object> arguments)
			{
				IEnumerable<double> values = arguments.Where(i => i is Numeric)
					.Select(i => ((Numeric)i).Value);

				List<double> nums = values.ToList();
				// A sample statistic needs at least two values. With fewer, the result is a name
				// error that names the function, not a divide-by-zero error.
				if (nums.Count < 2)
				{
					Error err = Error.Name.Format(Resources.Culprit, name);
					return err;
				}

				// The length check above runs first. The catch only handles a
				// DivideByZeroException thrown by the helper; a double division by zero does not
				// throw.
				try
				{
					double sd = MiscHelper.StandardDeviation(nums);
					return new Number(sd);
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.Format(Resources.DivideByZero);
				}
			}

			/// <summary>
			/// Calculates variance.
			/// </summary>
			/// <param name="name">Name of the variance function</param>
			/// <param name="arguments">Function arguments</param>
			/// <returns>Variance of the function arguments</returns>
			public static object VAR(string name, IEnumerable<object> arguments)
			{
				IEnumerable<double> values = arguments.Where(i => i is Numeric)
					.Select(i => ((Numeric)i).Value);

				List<double> nums = values.ToList();
				if (nums.Count < 2)
				{
					Error err = Error.Name.Format(Resources.Culprit, name);
					return err;
				}

				try
				{
					double sd = MiscHelper.Variance(nums);
					return new Number(sd);
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.Format(Resources.DivideByZero);
				}
			}

			/// <summary>
			/// Calculates population variance.
			/// </summary>
			/// <param name="name">Name of the variance function</param>
			/// <param name="arguments">Function arguments</param>
			/// <returns>Population variance of the function arguments</returns>
			public static object VARP(string name, IEnumerable<object> arguments)
			{
				IEnumerable<double> values = arguments.Where(i => i is Numeric)
					.Select(i => ((Numeric)i).Value);

				List<double> nums = values.ToList();
				// The population variance accepts a single value, for which it is 0. Only an empty
				// list returns the name error.
				if (nums.Count < 1)
				{
					Error err = Error.Name.Format(Resources.Culprit, name);
					return err;
				}

				try
				{
					double variance = MiscHelper.PopulationVariance(nums);
					return new Number(variance);
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.Format(Resources.DivideByZero);
				}
			}

			/// <summary>
			/// Calculates arguments average.
			/// </summary>
			/// <param name="arguments">Function arguments</param>
			/// <returns>Average value of the function arguments</returns>
			public static object AVERAGE(IEnumerable<object> arguments)
			{
				double sum = 0;
				int count = 0;

				foreach (object value in arguments)
				{
					// Only these five types are counted. Logical and other Numeric types are
					// excluded from both the sum and the count, so average(2, 4, TRUE) = 6 / 2 =
					// 3.
					if (value is Number || value is Percent || value is Currency ||
						value is Date || value is Time)
					{
						sum += ((Numeric)value).Value;
						count++;
					}
				}

				// If 0 values passed, return error
				if (count == 0)
				{
					// An average over no numeric values is a divide-by-zero error, not 0.
					return Error.Div0.Format(Resources.DivideByZero);
				}

				double result = (sum / count);
				return new Number(result);
			}

			/// <summary>
			/// Calculates arguments population standard deviation.
			/// </summary>
			/// <param name="arguments">Function arguments</param>
			/// <returns>Population standard deviation of the function arguments</returns>
			public static object STDEVP(IEnumerable<object> arguments)
			{
				IEnumerable<double> values = arguments.Where(i => i is Numeric)
					.Select(i => ((Numeric)i).Value);

				// Unlike the other deviation functions, there is no count check here; an empty
				// list is left to the helper and its DivideByZeroException catch.
				List<double> nums = values.ToList();

				try
				{
					double sd = MiscHelper.PopulationStandardDeviation(nums);
					return new Number(sd);
				}
				catch (DivideByZeroException)
				{
					return Error.Div0.Format(Resources.DivideByZero);
				}
			}

			/// <summary>
			/// Creates number according specified type.
			/// </summary>
			/// <param name="value">Numeric value.</param>
			/// <param name="type">Type of the desired result.</param>
			/// <returns>New <see cref="Number"/> object instance.</returns>
			private static Numeric MakeNumeric(double value, Type type)
			{
				// The type must match exactly; a subclass of one of these types falls through to
				// null.
				if (type == typeof(Number))
					return new Number(value);
				if (type == typeof(Currency))
					return new Currency(value);
				if (type == typeof(Percent))
					return new Percent(value);
				if (type == typeof(Time))
					return new Time(value);
				if (type == typeof(Date))
					return new Date(value);

				return null;
			}
		}
	}
}
