/*
 * Supplies the aggregate and helper parts of SBV. YDV is a resumable enumerator that flattens the
 * list in ODV into single values: references are resolved through U, matrices are walked cell by
 * cell, and JWV arrays item by item. LDV maps numeric aggregate codes to routines that fold those
 * values, and also computes 360-day date differences. The small classes after LDV hold a shared
 * EvaluationContext, a criterion and sort signs so that they can act as delegates for range sums,
 * filters and sort comparisons.
 */
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace A
{
	internal sealed partial class SBV : IExpressionEvaluator
	{
		private partial class ODV : IEnumerable<Base>, IEnumerable
		{
			private sealed partial class YDV : IEnumerable<object>, IEnumerable, IEnumerator<object>, IDisposable, IEnumerator
			{
				object IEnumerator<object>.Current
				{
					[DebuggerHidden]
					get
					{
						return this.K;
					}
				}

				object IEnumerator.Current
				{
					[DebuggerHidden]
					get
					{
						return this.K;
					}
				}

				/// <summary>
				/// The sequence cannot be restarted; callers need a new enumerator from
				/// GetEnumerator.
				/// </summary>
				[DebuggerHidden]
				void IEnumerator.Reset()
				{
					throw new NotSupportedException();
				}

				/// <summary>
				/// If Advance throws, the enumerator disposes itself before the exception leaves,
				/// so an open inner enumerator in SQ is not left behind.
				/// </summary>
				bool IEnumerator.MoveNext()
				{
					bool completed = false;
					try
					{
						bool result = this.Advance();
						completed = true;
						return result;
					}
					finally
					{
						if (!completed)
						{
							((IDisposable)this).Dispose();
						}
					}
				}

				/// <summary>
				/// Advance resumes from the state in V. Each positive state records the kind of
				/// value last yielded (1 single referenced value, 2 item of a referenced
				/// enumerable, 3 matrix cell, 4 JWV item, 5 plain value). The enumerator returns to
				/// that source first and then continues through the list from index I.
				/// </summary>
				private bool Advance()
				{
					ODV oDV = this.W;
					switch (this.V)
					{
					case 0:
						this.V = -1;
						this.I = 0;
						break;
					// Single values have nothing more to give, so the walk just moves to the next
					// list entry.
					case 1:
					case 5:
						this.V = -1;
						this.I++;
						break;
					// -3 marks that an inner enumerator is open, so disposal knows SQ needs
					// cleanup.
					case 2:
						this.V = -3;
						if (this.NextValue())
						{
							return true;
						}
						this.I++;
						break;
					// Steps to the next index along the second matrix dimension; NextCell wraps to
					// the next first-dimension index when this runs past the bound.
					case 3:
						this.V = -1;
						this.KQ++;
						if (this.NextCell())
						{
							return true;
						}
						this.I++;
						break;
					case 4:
						this.V = -1;
						this.NQ++;
						if (this.NextItem())
						{
							return true;
						}
						this.I++;
						break;
					// Any other state, such as a finished or disposed one, ends the sequence.
					default:
						return false;
					}
					while (this.I < oDV.V.Count)
					{
						object obj = oDV.V[this.I];
						if (obj is Reference)
						{
							CellRef value = ((Reference)obj).Value;
							// An invalid reference ends the whole enumeration, not just this
							// entry, so any values after it in the list are never yielded.
							if (!value.IsValid)
							{
								return false;
							}
							this.P = this.U.DQ(value);
							IEnumerable enumerable = this.P as IEnumerable;
							// A resolved value that is not enumerable is yielded once, as a single
							// value.
							if (enumerable == null)
							{
								this.K = this.P;
								this.V = 1;
								return true;
							}
							this.SQ = enumerable.GetEnumerator();
							this.V = -3;
							if (this.NextValue())
							{
								return true;
							}
						}
						else
						{
							TWV tWV = obj as TWV;
							if (tWV != null)
							{
								// The bounds are read from the array, so matrices whose lower
								// bounds are not zero are walked correctly. NQ here holds the
								// upper bound of the second dimension.
								this.QQ = tWV.Value;
								this.VQ = this.QQ.GetUpperBound(0);
								this.NQ = this.QQ.GetUpperBound(1);
								this.HQ = this.QQ.GetLowerBound(0);
								this.KQ = this.QQ.GetLowerBound(1);
								if (this.NextCell())
								{
									return true;
								}
							}
							else
							{
								JWV jWV = obj as JWV;
								if (jWV != null)
								{
									this.CQ = jWV.Value;
									// NQ is reused as the item index for JWV arrays, so it no
									// longer holds a matrix bound at this point.
									this.NQ = 0;
									if (this.NextItem())
									{
										return true;
									}
								}
								else
								{
									this.K = obj;
									this.V = 5;
									return true;
								}
							}
						}
						// Reached only when a reference, matrix or array yielded nothing, for
						// example an empty JWV array; the walk moves on to the next entry.
						this.I++;
					}
					return false;
				}

				private bool NextValue()
				{
					if (this.SQ.MoveNext())
					{
						this.K = this.SQ.Current;
						this.V = 2;
						return true;
					}
					// Once the inner sequence is exhausted, its enumerator is disposed and cleared
					// so that the next list entry starts fresh.
					this.WQ();
					this.SQ = null;
					this.P = null;
					return false;
				}

				/// <summary>
				/// Walks the matrix so that every second-dimension index is visited for one
				/// first-dimension index before moving to the next. For a 2x2 array the order is
				/// [0,0], [0,1], [1,0], [1,1].
				/// </summary>
				private bool NextCell()
				{
					while (this.HQ <= this.VQ)
					{
						if (this.KQ <= this.NQ)
						{
							this.K = this.QQ[this.HQ, this.KQ];
							this.V = 3;
							return true;
						}
						this.HQ++;
						this.KQ = this.QQ.GetLowerBound(1);
					}
					// Clearing QQ marks that no matrix walk is in progress.
					this.QQ = null;
					return false;
				}

				private bool NextItem()
				{
					if (this.NQ < this.CQ.Length)
					{
						this.K = this.CQ[this.NQ];
						this.V = 4;
						return true;
					}
					this.CQ = null;
					return false;
				}

				/// <summary>
				/// Resets the state to -1 before disposing, so a later call to Advance does not
				/// treat SQ as still open.
				/// </summary>
				private void WQ()
				{
					this.V = -1;
					IDisposable disposable = this.SQ as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}

				[DebuggerHidden]
				IEnumerator<object> IEnumerable<object>.GetEnumerator()
				{
					SBV.ODV.YDV enumerator;
					// The instance reuses itself only when it is still unstarted (-2) and the call
					// comes from the thread that created it (J). Otherwise it returns a fresh
					// enumerator in state 0 over the same ODV. In both cases U is copied from O.
					if (this.V == -2 && this.J == Environment.CurrentManagedThreadId)
					{
						this.V = 0;
						enumerator = this;
					}
					else
					{
						enumerator = new SBV.ODV.YDV(0);
						enumerator.W = this.W;
					}
					enumerator.U = this.O;
					return enumerator;
				}

				[DebuggerHidden]
				IEnumerator IEnumerable.GetEnumerator()
				{
					return ((IEnumerable<object>)this).GetEnumerator();
				}
			}
		}

		private static class LDV
		{
			/// <summary>
			/// Codes 1–11 and 101–111 select the same routines in pairs; any other code returns
			/// Error.TQ.
			/// </summary>
			public static object V(string name, int function, List<object> values)
			{
				switch (function)
				{
				case 1:
				case 101:
					return SBV.LDV.QQ(values);
				case 2:
				case 102:
					// Count returns the number of numeric values, leaving out text and logicals.
					return new Number(values.Count(value => value is Numeric && !(value is Logical)));
				case 3:
				case 103:
					// Code 3 counts every collected value, including text and logicals, unlike
					// code 2.
					return new Number(values.Count);
				case 4:
				case 104:
					return SBV.LDV.SQ(values);
				case 5:
				case 105:
					return SBV.LDV.P(values);
				case 6:
				case 106:
					return SBV.LDV.I(values);
				case 7:
				case 107:
					return SBV.LDV.O(name, values);
				case 8:
				case 108:
					return SBV.LDV.U(values);
				case 9:
				case 109:
					return SBV.LDV.W(values);
				case 10:
				case 110:
					return SBV.LDV.J(name, values);
				case 11:
				case 111:
					return SBV.LDV.K(name, values);
				default:
					return Error.TQ;
				}
			}

			/// <summary>
			/// Logical values also pass the Numeric filter here, as they do in J, U and O. At least
			/// one number is required, otherwise the error message is formatted with the caller's
			/// function name.
			/// </summary>
			public static object K(string name, IEnumerable<object> values)
			{
				List<double> list = (from value in values
				where value is Numeric
				select ((Numeric)value).Value).ToList<double>();
				if (list.Count < 1)
				{
					return Error.TQ.AN(AMV.K(46163), new object[]
					{
						name
					});
				}
				object result;
				try
				{
					result = new Number(EBV.BV(list));
				}
				catch (DivideByZeroException)
				{
					result = Error.JQ.AN(AMV.K(45707));
				}
				return result;
			}

			public static object J(string name, IEnumerable<object> values)
			{
				List<double> list = (from value in values
				where value is Numeric
				select ((Numeric)value).Value).ToList<double>();
				// EBV.DV is only called with at least two numbers; fewer returns Error.TQ with the
				// function name.
				if (list.Count < 2)
				{
					return Error.TQ.AN(AMV.K(46163), new object[]
					{
						name
					});
				}
				object result;
				try
				{
					result = new Number(EBV.DV(list));
				}
				catch (DivideByZeroException)
				{
					result = Error.JQ.AN(AMV.K(45707));
				}
				return result;
			}

			/// <summary>
			/// Sums all numeric values, logicals included, and gives the result the type of the
			/// first numeric value found. For example, Currency 2 then Number 3 gives Currency 5.
			/// </summary>
			public static object W(IEnumerable<object> values)
			{
				Base @base = null;
				double num = 0.0;
				using (IEnumerator<object> enumerator = values.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						Numeric numeric = current as Numeric;
						if (numeric != null)
						{
							if (@base == null)
							{
								@base = numeric;
							}
							num += numeric.Value;
						}
					}
				}
				if (@base == null)
				{
					return new Number(num);
				}
				// Types that CreateNumeric does not map, such as a Logical found first, fall back
				// to a plain Number. With no numeric input at all, the result is Number 0.
				return SBV.LDV.CreateNumeric(num, @base.GetType()) ?? new Number(num);
			}

			/// <summary>
			/// Unlike K, J and O, this passes the list to EBV.JV without a minimum count, even when
			/// it is empty.
			/// </summary>
			public static object U(IEnumerable<object> values)
			{
				List<double> list = (from value in values
				where value is Numeric
				select ((Numeric)value).Value).ToList<double>();
				object result;
				try
				{
					result = new Number(EBV.JV(list));
				}
				catch (DivideByZeroException)
				{
					result = Error.JQ.AN(AMV.K(45707));
				}
				return result;
			}

			/// <summary>
			/// Like J, this requires at least two numeric values before calling EBV.TV.
			/// </summary>
			public static object O(string name, IEnumerable<object> values)
			{
				List<double> list = (from value in values
				where value is Numeric
				select ((Numeric)value).Value).ToList<double>();
				if (list.Count < 2)
				{
					return Error.TQ.AN(AMV.K(46163), new object[]
					{
						name
					});
				}
				object result;
				try
				{
					result = new Number(EBV.TV(list));
				}
				catch (DivideByZeroException)
				{
					result = Error.JQ.AN(AMV.K(45707));
				}
				return result;
			}

			/// <summary>
			/// Multiplies all numeric values, logicals included. With no numeric input it returns
			/// Number.V rather than 0 or 1.
			/// </summary>
			public static object I(IEnumerable<object> values)
			{
				double? num = null;
				using (IEnumerator<object> enumerator = values.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Numeric numeric = enumerator.Current as Numeric;
						if (numeric != null)
						{
							double value = numeric.Value;
							if (num == null)
							{
								num = new double?(value);
							}
							else
							{
								double? num2 = num;
								double num3 = value;
								num = ((num2 == null) ? null : new double?(num2.GetValueOrDefault() * num3));
							}
						}
					}
				}
				if (num != null)
				{
					return new Number(num.Value);
				}
				return Number.V;
			}

			/// <summary>
			/// Minimum over numeric values, excluding logicals; returns Number.V when none qualify.
			/// SQ below is the same for the maximum.
			/// </summary>
			public static object P(IEnumerable<object> values)
			{
				double? num = null;
				using (IEnumerator<object> enumerator = values.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (current is Numeric && (!(current is Logical)))
						{
							double value = ((Numeric)current).Value;
							if (num == null)
							{
								num = new double?(value);
							}
							else
							{
								num = new double?(Math.Min(num.Value, value));
							}
						}
					}
				}
				if (num != null)
				{
					return new Number(num.Value);
				}
				return Number.V;
			}

			public static object SQ(IEnumerable<object> values)
			{
				double? num = null;
				using (IEnumerator<object> enumerator = values.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						Numeric numeric = current as Numeric;
						if (numeric != null && (!(current is Logical)))
						{
							double value = numeric.Value;
							if (num == null)
							{
								num = new double?(value);
							}
							else
							{
								num = new double?(Math.Max(num.Value, value));
							}
						}
					}
				}
				if (num != null)
				{
					return new Number(num.Value);
				}
				return Number.V;
			}

			/// <summary>
			/// Average over Number, Percent, Currency, Date and Time values only. Logicals and
			/// other Numeric subtypes are skipped. For example, 2, 4 and a text value give 3.
			/// </summary>
			public static object QQ(IEnumerable<object> values)
			{
				double num = 0.0;
				int num2 = 0;
				using (IEnumerator<object> enumerator = values.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (!(current is Number) && !(current is Percent) && !(current is Currency) && !(current is Date) && !(current is Time))
						{
							continue;
						}
						num += ((Numeric)current).Value;
						num2++;
					}
				}
				// With nothing to average, this returns Error.JQ instead of dividing by zero.
				if (num2 == 0)
				{
					return Error.JQ.AN(AMV.K(49965));
				}
				return new Number(num / (double)num2);
			}

			/// <summary>
			/// Maps a runtime type to the matching numeric wrapper using the WWV type fields. It
			/// returns null for unmapped types, and W relies on that to fall back to Number.
			/// </summary>
			private static Numeric CreateNumeric(double value, Type type)
			{
				if (type == WWV.J)
				{
					return new Number(value);
				}
				if (type == WWV.P)
				{
					return new Currency(value);
				}
				if (type == WWV.I)
				{
					return new Percent(value);
				}
				if (type == WWV.U)
				{
					return new Time(value);
				}
				if (type == WWV.W)
				{
					return new Date(value);
				}
				return null;
			}

			/// <summary>
			/// Counts days on a 360-day year, 30-day month basis using only the date parts. Month
			/// and day values are not normalised, and none need to be: a month pushed to 13 still
			/// adds 13*30, which equals one year plus one month.
			/// </summary>
			internal static int NQ(Date start, Date end, int method, CultureInfo culture)
			{
				DateTime dateTime = start.DN().Date;
				DateTime dateTime2 = end.DN().Date;
				int num;
				int day = dateTime.Day;
				int num2 = dateTime.Month;
				int year = dateTime.Year;
				int day2 = dateTime2.Day;
				int num3 = dateTime2.Month;
				int year2 = dateTime2.Year;
				// Method 0 does not swap the dates, so a start after the end simply gives a
				// negative count. The start day becomes 30 if it is the 31st or the culture
				// calendar's last day of February.
				if (method == 0)
				{
					num = 1;
					if (day == 31)
					{
						day = 30;
					}
					else if (num2 == 2 && day == culture.Calendar.GetDaysInMonth(year, num2))
					{
						day = 30;
					}
					// Uses the already adjusted start day. For example, start Jan 15 and end Mar
					// 31: day2 becomes April 1, giving (4*30+1)-(1*30+15)=76.
					if (day2 == 31)
					{
						if (day == 30)
						{
							day2 = 30;
						}
						else
						{
							day2 = 1;
							num3++;
						}
					}
				}
				else
				{
					// For other methods, after the swap both 31sts become 30. For example, Jan 31
					// to Mar 31 gives (3*30+30)-(1*30+30)=60.
					num = 1;
					// The dates are swapped and the sign set to -1, and the day, month and year
					// fields are reloaded from the swapped dates.
					if (dateTime > dateTime2)
					{
						num = -1;
						DateTime dateTime3 = dateTime;
						dateTime = dateTime2;
						dateTime2 = dateTime3;
						day = dateTime.Day;
						num2 = dateTime.Month;
						year = dateTime.Year;
						day2 = dateTime2.Day;
						num3 = dateTime2.Month;
						year2 = dateTime2.Year;
					}
					if (day == 31)
					{
						day = 30;
					}
					if (day2 == 31)
					{
						day2 = 30;
					}
				}
				return num * (year2 * 360 + num3 * 30 + day2 - (year * 360 + num2 * 30 + day));
			}
		}

		private struct ADV
		{
			public ADV(int width, int height)
			{
				this.Width = width;
				this.Height = height;
			}

			public int Width { get; set; }

			public int Height { get; set; }
		}

		/// <summary>
		/// Holds the EvaluationContext that RDV, GDV and EDV read through their shared IDV field.
		/// </summary>
		private sealed class IDV
		{
			public EvaluationContext V;
		}

		/// <summary>
		/// Sums the numeric cells of a range that meet a criterion, and counts the matching cells.
		/// </summary>
		private sealed class RDV
		{
			public DWV V;

			/// <summary>
			/// K is never reset here, so it keeps increasing across calls on the same instance; a
			/// caller wanting an average reads it together with the returned sums.
			/// </summary>
			public int K;

			public SBV.IDV J;

			/// <summary>
			/// Visits each column from Left to Right and each row from Top to Bottom. A cell counts
			/// only if it is Numeric and V.QQ accepts it under the context locale. Anything that is
			/// not a Reference contributes 0.
			/// </summary>
			internal double W(object value)
			{
				if (value is Reference)
				{
					CellRef cellRef = ((Reference)value).Value;
					double num = 0.0;
					for (int i = cellRef.Left; i <= cellRef.Right; i++)
					{
						for (int j = cellRef.Top; j <= cellRef.Bottom; j++)
						{
							Base @base = this.J.V.JQ(cellRef.SheetRef, i, j) as Base;
							if (@base != null && @base is Numeric && this.V.QQ(@base, this.J.V.Locale))
							{
								num += (@base as Numeric).Value;
								int k = this.K;
								this.K = k + 1;
							}
						}
					}
					return num;
				}
				return 0.0;
			}
		}

		private sealed class GDV
		{
			public DWV V;

			public SBV.IDV K;

			/// <summary>
			/// Filter predicate: null values are rejected before the criterion is checked.
			/// </summary>
			internal bool J(Base value)
			{
				return value != null && this.V.QQ(value, this.K.V.Locale);
			}
		}

		/// <summary>
		/// Same range walk as RDV.W, but it only sums and does not count matches.
		/// </summary>
		private sealed class EDV
		{
			public DWV V;

			public SBV.IDV K;

			internal double J(object value)
			{
				if (value is Reference)
				{
					CellRef cellRef = ((Reference)value).Value;
					double num = 0.0;
					for (int i = cellRef.Left; i <= cellRef.Right; i++)
					{
						for (int j = cellRef.Top; j <= cellRef.Bottom; j++)
						{
							Base @base = this.K.V.JQ(cellRef.SheetRef, i, j) as Base;
							if (@base != null && @base is Numeric && this.V.QQ(@base, this.K.V.Locale))
							{
								num += (@base as Numeric).Value;
							}
						}
					}
					return num;
				}
				return 0.0;
			}
		}

		/// <summary>
		/// Comparers for sorting a Base matrix by one line, with V as the direction multiplier (1
		/// keeps the SBV.VV order, -1 reverses it).
		/// </summary>
		private sealed class PDV
		{
			public int V;

			public Base[,] K;

			public int J;

			/// <summary>
			/// Fixes the first index at J and compares the entries at second indices first and
			/// second.
			/// </summary>
			internal int W(int first, int second)
			{
				return this.V * SBV.VV(this.K[this.J, first], this.K[this.J, second]);
			}

			/// <summary>
			/// Fixes the second index at J and compares the entries at first indices first and
			/// second.
			/// </summary>
			internal int U(int first, int second)
			{
				return this.V * SBV.VV(this.K[first, this.J], this.K[second, this.J]);
			}
		}

		/// <summary>
		/// One shared instance provides the methods, and the static fields hold delegates to them
		/// so they can be reused.
		/// </summary>
		[Serializable]
		private sealed class aj
		{
			public static readonly SBV.aj V = new SBV.aj();

			public static Comparison<QQV> K;

			public static Func<Base, bool> J;

			public static Func<Base, double> W;

			public static Func<Base, double> U;

			public static Comparison<QQV> O;

			public static Comparison<QQV> I;

			public static Comparison<QQV> P;

			public static Func<TWV, int> SQ;

			public static Func<TWV, int> QQ;

			public static Func<TWV, int> VQ;

			public static Func<TWV, int> NQ;

			public static Func<Numeric, double> HQ;

			public static Func<Base, bool> KQ;

			internal int CQ(QQV first, QQV second)
			{
				int column = first.Column;
				return column.CompareTo(second.Column);
			}

			/// <summary>
			/// True for any value that is neither a Number nor a Currency, logicals and other
			/// numeric types included.
			/// </summary>
			internal bool ZQ(Base value)
			{
				return !(value is Number) && !(value is Currency);
			}

			/// <summary>
			/// The cast throws InvalidCastException for a non-Numeric value, so callers must filter
			/// first; JQ has the same requirement.
			/// </summary>
			internal double TQ(Base value)
			{
				return ((Numeric)value).Value;
			}

			internal double JQ(Base value)
			{
				return ((Numeric)value).Value;
			}

			internal int DQ(QQV first, QQV second)
			{
				return first.Row.CompareTo(second.Row);
			}

			internal int BQ(QQV first, QQV second)
			{
				int row = first.Row;
				return row.CompareTo(second.Row);
			}

			internal int WQ(QQV first, QQV second)
			{
				int column = first.Column;
				return column.CompareTo(second.Column);
			}

			internal int MQ(TWV matrix)
			{
				return matrix.Columns;
			}

			internal int XQ(TWV matrix)
			{
				return matrix.Columns;
			}

			internal int UQ(TWV matrix)
			{
				return matrix.Rows;
			}

			internal int YQ(TWV matrix)
			{
				return matrix.Rows;
			}

			internal double OQ(Numeric value)
			{
				return value.Value;
			}

			/// <summary>
			/// The cast requires a Logical argument.
			/// </summary>
			internal bool LQ(Base value)
			{
				return Logical.XN(Logical.UN((Logical)value));
			}
		}

		/// <summary>
		/// Row or column comparison for QQV items, with V as the sign: -1 sorts in descending
		/// order.
		/// </summary>
		private sealed class FDV
		{
			public int V;

			internal int K(QQV first, QQV second)
			{
				return this.V * first.Row.CompareTo(second.Row);
			}

			internal int J(QQV first, QQV second)
			{
				return this.V * first.Column.CompareTo(second.Column);
			}
		}
	}
}
