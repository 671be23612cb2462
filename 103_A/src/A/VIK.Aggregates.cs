/*
 * Aggregate and range helpers for the VIK evaluator. KIK.K picks an aggregate from a numeric
 * function code, treating codes n and n + 100 alike. Each helper keeps only Numeric values, and
 * some turn too few values or a DivideByZeroException from XFK into an error value. OIK and MIK
 * sum the numeric cells of a referenced range that pass a UFK test, reading cells and locale
 * through the WDK held in PIK; XIK applies the same test to a single value. The aj instance holds
 * small projections over Base, Numeric and RFK values, and NIK supplies enumeration for EIK.
 */
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using CellRef = IxvoTran.Spreadsheet.Wpf.CellRef;

namespace A {
	internal sealed partial class VIK :
		IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator {
		private partial class EIK : IEnumerable<Base> {
			private sealed partial class NIK : IEnumerable<object>, IEnumerator<object> {
				[System.Diagnostics.DebuggerHidden]
				IEnumerator<object> IEnumerable<object>.GetEnumerator() {
					NIK enumerator; if (this.K == -2 && this.O == System.
					 Environment.CurrentManagedThreadId) {
						this.K = 0;
						enumerator = this;
					} else {
						enumerator = new VIK.EIK.NIK(
						 0) { V = V };
					}
					enumerator.I = this.W; return enumerator;
				}
				[System.Diagnostics.DebuggerHidden]
				System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
					return (
					 (IEnumerable<object>) this).GetEnumerator();
				}
			}
		}
		private static class KIK {
			public static object K(
				string name, int function, List<object> values
			) {
				// Codes 1 to 11 and 101 to 111 route to the same helpers pairwise. Any other code
				// returns Error.VE.
				switch (function) {
				case 1:
				case 101:
					return EE(values);
				// Count takes only numeric values, leaving out text and logical values.
				case 2:
				case 102:
					return new Number(values.Count(v => v is Numeric && !(v is Logical)));
				// Unlike code 2, the count is taken over the list as given, not over numeric
				// values only.
				case 3:
				case 103:
					return new Number(values.Count);
				case 4:
				case 104:
					return NE(values);
				case 5:
				case 105:
					return J(values);
				case 6:
				case 106:
					return U(values);
				case 7:
				case 107:
					return W(name, values);
				case 8:
				case 108:
					return I(values);
				case 9:
				case 109:
					return V(values);
				case 10:
				case 110:
					return O(name, values);
				case 11:
				case 111:
					return P(name, values);
				default:
					return Error.VE;
				}
			}
			public static object P(
				string name, IEnumerable<object> values
			) {
				// Non-numeric values are dropped before counting. Fewer than one number returns an
				// error that carries the function name.
				List<double> numbers =
					values.Where(f => f is
					 Numeric).Select(
						c => ((Numeric) c).Value
					).ToList();
				if (numbers.Count < 1) {
					return Error.VE.WP(
						PTK.P(45872), new object[] { name }
					);
				}
				// A DivideByZeroException from XFK.FK becomes an error value instead of
				// propagating.
				try {
					return new Number(
						XFK.FK(numbers)
					);
				} catch (System.DivideByZeroException) {
					return
						Error.DE.WP(
							PTK.P(45416)
						);
				}
			}
			public static object O(
				string name, IEnumerable<object> values
			) {
				List<double> numbers =
					values.Where(f => f is
					 Numeric).Select(
						c => ((Numeric) c).Value
					).ToList();
				// Needs at least two numbers, so a single number returns the named error without
				// reaching XFK.IK.
				if (numbers.Count < 2) {
					return Error.VE.WP(
						PTK.P(45872), new object[] { name }
					);
				}
				try {
					return new Number(
						XFK.IK(numbers)
					);
				} catch (
					System.DivideByZeroException
				) {
					return
						Error.DE.WP(
							PTK.P(45416)
						);
				}
			}
			public static object V(
				IEnumerable<object> values
			) {
				// Sums every Numeric value, Logical included, and remembers the first one. For
				// values 2 and 3, the sum 5 is wrapped by KE according to the first value's type.
				// With no numeric values the result is a Number holding 0.
				Base first = null;
				double sum = 0;
				foreach (object value in values) {
					if (value is Numeric) {
						if (first == null) {
							first = (Base) value;
						}
						sum += ((Numeric) value).Value;
					}
				}
				// KE returns null for any type it does not list, so the sum falls back to a Number.
				if (first != null) {
					return KE(
						sum, first.GetType()
					) ?? new Number(sum);
				}
				return new Number(sum);
			}
			public static object I(
				IEnumerable<object> values
			) {
				// Unlike P, O and W, this checks no minimum count; an empty list goes straight to
				// XFK.DK. A DivideByZeroException from XFK.DK is turned into an error value.
				List<double> numbers =
					values.Where(v => v
					is Numeric).Select(c => ((Numeric) c).Value).ToList();
				try {
					return new Number(
						XFK.DK(numbers)
					);
				} catch (
					System.DivideByZeroException
				) {
					return
						Error.DE.WP(
							PTK.P(45416)
						);
				}
			}
			public static object W(
				string name,
				IEnumerable<object> values
			) {
				List<double>
					numbers = values.Where(
					c => c is
					 Numeric).Select(c => ((Numeric) c).Value).ToList();
				// Like O, requires two numbers before calling XFK.VK.
				if (numbers.Count < 2) {
					return Error.VE.WP(
						PTK.P(45872), new object[] { name }
					);
				}
				try {
					return new Number(
						XFK.VK(numbers)
					);
				} catch (
					System.DivideByZeroException
				) {
					return
						Error.DE.WP(
							PTK.P(45416)
						);
				}
			}
			public static object U(
				IEnumerable<object> values
			) {
				// The product starts unset, so the first number is taken as is and Logical values
				// are multiplied in too. With no numeric values, Number.K is returned.
				double? product = null;
				foreach (object value in values) {
					if (value is Numeric) {
						double number =
							((Numeric) value).Value;
						if (!product.HasValue) {
							product = number;
						} else {
							product = product.Value * number;
						}
					}
				}
				if (product.HasValue) {
					return new Number(product.Value);
				}
				return Number.K;
			}
			public static object J(
				IEnumerable<object> values
			) {
				// Logical values are skipped even though they are Numeric. For 4, 1 and 7 the
				// result is 1, and with nothing left Number.K is returned.
				double? minimum = null;
				foreach (object value in values) {
					if (
						value is Numeric
						 && !(value is Logical)
					) {
						double number = ((Numeric)
						 value).Value;
						if (!minimum.HasValue) {
							minimum = number;
						} else {
							minimum = System.Math.Min(
								minimum.Value, number
							);
						}
					}
				}
				if (minimum.HasValue) {
					return new Number(minimum.Value);
				}
				return Number.K;
			}
			public static object NE(
				IEnumerable<object> values
			) {
				// Same pattern as J but keeps the larger value with Math.Max; 4, 1 and 7 give 7.
				double? maximum = null;
				foreach (object value in values) {
					if (
						value is Numeric
						 && !(value is Logical)
					) {
						double number = ((Numeric)
						 value).Value;
						if (!maximum.HasValue) {
							maximum = number;
						} else {
							maximum = System.Math.Max(
								maximum.Value, number
							);
						}
					}
				}
				if (maximum.HasValue) {
					return new Number(maximum.Value);
				}
				return Number.K;
			}
			public static object EE(
				IEnumerable<object> values
			) {
				// Only Number, Percent, Currency, Date and Time values are counted, and all others
				// are skipped. Values 2 and 4 give 6 / 2 = 3. With none, an error is returned
				// instead of dividing by zero.
				double sum = 0; int
				 count = 0;
				foreach (object value in values) {
					if (!(value is Number || value is Percent ||
						value is Currency || value is
						 Date || value is Time)) {
						continue;
					}
					sum += ((Numeric) value).Value; ++count;
				}
				if (count == 0) {
					return
						Error.DE.WP(
							PTK.P(49547)
						);
				}
				return new Number(
					sum / count
				);
			}
			/// <summary>
			/// Compares the type against the AFK fields in order and builds the matching Numeric
			/// subclass. An unlisted type gives null.
			/// </summary>
			private static Numeric KE(
				double value,
				System.Type type
			) {
				if (type == AFK.O) {
					return new
					 Number(value);
				}
				if (type == AFK.J) {
					return new
					 Currency(value);
				}
				if (type == AFK.U) {
					return new
					 Percent(value);
				}
				if (type == AFK.I) {
					return new
					 Time(value);
				}
				if (type == AFK.V) {
					return new
					 Date(value);
				}
				return
					null;
			}
		}
		/// <summary>
		/// Holds the WDK used by the range helpers. BIK nests it, so OIK reaches the evaluator as
		/// P.P.K and its UFK test as P.K.
		/// </summary>
		private sealed class PIK {
			public WDK K;
		}
		private sealed class BIK {
			public UFK K;
			public VIK.PIK
			 P;
		}
		private sealed class OIK {
			public int K;
			public VIK.BIK P;
			/// <summary>
			/// Walks the range column by column and, within each column, row by row; columns 1 to 2
			/// with rows 1 to 3 read six cells. Numeric cells that pass the UFK test against the
			/// evaluator's locale are added to the sum and counted in K. K is not reset here, so it
			/// keeps growing across calls. A value that is not a Reference contributes 0.
			/// </summary>
			internal double O(object value) {
				if (value is Reference) {
					CellRef range = ((Reference) value).Value;
					double sum = 0; int column = range.Left; while (column <=
					 range.Right) {
						int row = range.Top; while (row <= range.Bottom) {
							Base cell =
							 this.P.P.K.VE(
								range.SheetRef, column, row
							) as Base; if (cell != null && cell is Numeric) {
								if (this.P.K.EE(
									cell, this.P.P.K.
									 Locale
								)) {
									sum += (
									 cell as Numeric).
									 Value;
									int count = this.K;
									this.K = count + 1;
								}
							}
							row++;
						}
						column++;
					}
					return sum;
				}
				return 0;
			}
		}
		private sealed class XIK {
			public UFK K;
			public VIK.PIK P;
			internal bool O(Base value) {
				// A null value never matches; otherwise the UFK test decides, using the
				// evaluator's locale.
				if (value == null) {
					return false;
				}
				return this.K.EE(value, this.P.K.Locale);
			}
		}
		private sealed class MIK {
			public UFK K;
			public VIK.PIK P;
			/// <summary>
			/// Same walk as OIK.O with one less level of nesting, since the evaluator is P.K, and
			/// no count is kept.
			/// </summary>
			internal double O(object value) {
				if (value is Reference) {
					CellRef range = ((Reference) value).Value;
					double sum = 0; int column = range.Left; while (column <=
					 range.Right) {
						int row = range.Top; while (row <= range.Bottom) {
							Base cell =
							 this.P.K.VE(
								range.SheetRef, column, row
							) as Base; if (cell != null && cell is Numeric) {
								if (this.K.EE(
									cell, this.P.K.
									 Locale
								)) {
									sum += (
									 cell as Numeric).
									 Value;
								}
							}
							row++;
						}
						column++;
					}
					return sum;
				}
				return 0;
			}
		}
		[System.Serializable]
		private sealed class aj {
			/// <summary>
			/// Shared static instance through which these projection methods are reached.
			/// </summary>
			public static readonly VIK.aj K = new VIK.aj();
			public static System.Func<Base, bool> P; public static System.Func<Base, double> O; public static
			 System.Func<Base, double> V;
			public static System.Func<RFK, int> I;
			public static System.Func<RFK, int> W; public static System.Func<RFK, int> U;
			public static System.Func<RFK, int> J; public static
			 System.Func<Numeric, double> NE; public static System.Func<Base, bool> EE;
			/// <summary>
			/// True for every value except Number and Currency.
			/// </summary>
			internal bool KE(Base value) {
				return !(value is Number || value is
				 Currency);
			} internal double PE(
				Base value
			) {
				// Casts to Numeric, so a non-Numeric value throws InvalidCastException; BE does
				// the same.
				return
				 ((Numeric) value).Value;
			}
			internal double BE(Base value) {
				return ((Numeric) value).Value;
			}
			/// <summary>
			/// OE and XE both return the column count, while ME and VE both return the row count.
			/// </summary>
			internal int OE(RFK value) {
				return value.Columns;
			} internal int
			 XE(RFK value) {
				return value.Columns;
			}
			internal int ME(RFK value) {
				return value.Rows;
			} internal int
			 VE(RFK value) {
				return value.Rows;
			}
			internal double DE(Numeric value) {
				return value.Value;
			}
			internal bool IE(Base value) {
				// The value must be a Logical; it is passed through HP and then LP.
				return Logical.LP(Logical.HP((Logical)
					value));
			}
		}
	}
	/// <summary>
	/// Adds no members of its own, and each constructor forwards its arguments unchanged to
	/// ExpressionException.
	/// </summary>
	internal class DIK : ExpressionException {
		public DIK() { }
		public DIK(string message) : base(
				message
			) {
		}
		public DIK(string message, System.Exception innerException) : base(
				message, innerException
			) {
		}
	}
}
