/*
 * Evaluates unary and binary spreadsheet operators on boxed operand values and returns either a
 * result value or an Error object instead of throwing. The binary path passes operand errors
 * through first, joins strings for concatenation, ranks comparison operands by kind before
 * comparing them, and for arithmetic picks one result type from a precedence table plus date and
 * time rules, converts both operands into it, then dispatches on that type. The static constructor
 * fills the precedence table that every binary call reads, and typeDisplayName supplies type names
 * for error messages.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
	internal static class Calc
	{
		/// <summary>
		/// Rank of each operand type; when arithmetic mixes types, the higher rank becomes the
		/// result type, so Number (3) with Currency (7) yields Currency. Any type not among these
		/// eight keys is rejected by the binary Do.
		/// </summary>
		private static Dictionary<Type, int> precedence;

		static Calc()
		{
			precedence = new Dictionary<Type, int>();
			// p counts up, so the order of the assignments below sets the ranks: Blank 0, Text 1,
			// Logical 2, Number 3, Percent 4, Time 5, Date 6, Currency 7.
			int p = 0;

			precedence[Types.Blank] = p++;
			precedence[Types.Text] = p++;
			precedence[Types.Logical] = p++;
			precedence[Types.Number] = p++;
			precedence[Types.Percent] = p++;
			precedence[Types.Time] = p++;
			precedence[Types.Date] = p++;
			precedence[Types.Currency] = p++;

		}

		/// <summary>
		/// A null operand gives null and an Error passes through unchanged. Text is converted to a
		/// Number first, so minus on text that converts negates the converted value, and text that
		/// does not convert gives a Value error.
		/// </summary>
		public static object Do(object a, UnaryOp op, EvaluationContext context)
		{
			if (a == null)
				return null;

			if (a is Error)
				return (Error)a;

			Type at = a.GetType();
			if (at == Types.Text)
			{
				object ca;
				if (!TypeConverter.TryChangeType(a, Types.Number, context, out ca))
					return Error.Value.WithMessage(ig.fkn(49416), new object[] { a, at, (Type)Types.Number });
				a = ca;
			}

			if (op == UnaryOp.Minus)
			{
				// Blank acts as zero for minus, plus and percent alike. Any operand type not
				// matched by a branch falls through to the Value error at the end.
				if (a is Blank)
					return new Number(0.0);

				if (a is Number)
					return -(Number)a;

				if (a is Date)
					return -(Date)a;

				if (a is Time)
					return -(Time)a;

				if (a is Percent)
					return -(Percent)a;

				if (a is Currency)
					return -(Currency)a;

				if (a is Logical)
					return -(Logical)a;
			}
			else
			{
				if (op == UnaryOp.Plus)
				{
					if (a is Blank)
						return new Number(0.0);

					// Plus returns the operand unchanged, so a Date or Currency keeps its type.
					return a;
				}
				else
				{
					if (op == UnaryOp.Percent)
					{
						if (a is Blank)
							return new Number(0.0);

						// Percent always yields a plain Number, so 50 becomes 0.5 and a Currency
						// or Date loses its type.
						if (a is Numeric)
							return new Number(((Numeric)a).Value / 100.0);
					}
				}
			}


			return Error.Value.WithMessage(ig.fkn(49353), new object[] { op, typeDisplayName(a.GetType()) });
		}

		/// <summary>
		/// Both operands must be non-null, because GetType is called on them before any other
		/// check.
		/// </summary>
		public static object Do(object a, object b, BinaryOp op, EvaluationContext context)
		{
			Type at = a.GetType();
			Type bt = b.GetType();

			// When both operands are errors, the error from a wins.
			if (at == Types.Error)
				return (Error)a;

			if (bt == Types.Error)
				return (Error)b;

			if (op == BinaryOp.Concat)
			{
				string sa;
				// Concatenation accepts any operand that converts to string and joins a's text
				// before b's, without using the precedence table.
				if (!TypeConverter.TryConvert<string>(a, context, out sa))
					return Error.Value.WithMessage(ig.fkn(49292), new object[] { a, at, typeof(string) });

				string sb;
				if (!TypeConverter.TryConvert<string>(b, context, out sb))
					return Error.Value.WithMessage(ig.fkn(49292), new object[] { b, bt, typeof(string) });

				return new Text(sa + sb);
			}

			int prec, bprec;
			// Both types must be keys of the precedence table before any operator, including the
			// comparisons, is attempted.
			if (!precedence.TryGetValue(at, out prec) || !precedence.TryGetValue(bt, out bprec))
				return Error.Value.WithMessage(ig.fkn(49229), new object[] { op, typeDisplayName(at), typeDisplayName(bt) });

			switch (op)
			{
				case BinaryOp.Equal:
				case BinaryOp.Greater:
				case BinaryOp.GreaterOrEqual:
				case BinaryOp.Less:
				case BinaryOp.LessOrEqual:
				case BinaryOp.NotEqual:
					{
						// Comparisons rank values by kind: Blank 0, Numeric 1, Text 2, Logical 3.
						// The order of the checks decides the rank of a value that matches more
						// than one test.
						int arank;
						if (a is Blank)
							arank = 0;
						else if (a is Logical)
							arank = 3;
						else if (a is Numeric)
							arank = 1;
						else if (a is Text)
							arank = 2;
						else
							return Error.Value;

						int brank;
						if (b is Blank)
							brank = 0;
						else if (b is Logical)
							brank = 3;
						else if (b is Numeric)
							brank = 1;
						else if (b is Text)
							brank = 2;
						else
							return Error.Value;

						// Values of different kinds compare by rank alone, so any number is less
						// than any text and any text is less than any logical; for example 5 < "a"
						// yields true.
						if (arank != brank)
							return compareValues(arank, brank, op);

						// Values of the same kind compare through their own IComparable
						// implementation.
						return compareValues((Base)a, (Base)b, op);
					}
				default:
					{
						// Equal ranks keep a's type as the default result type.
						Type rt = bprec > prec ? bt : at;

						if ((at == Types.Blank || at == Types.Text || at == Types.Logical) &&
							(bt == Types.Blank || bt == Types.Text || bt == Types.Logical))
						{
							// Two operands drawn from Blank, Text and Logical compute as Numbers,
							// so "2" + "3" works on the converted numbers.
							rt = Types.Number;
						}
						else if (at == Types.Date && bt == Types.Date)
						{
							// Two Dates always compute as Numbers, for every arithmetic operator.
							rt = Types.Number;
						}
						else if (op != BinaryOp.Add && op != BinaryOp.Subtract)
						{
							// For operators other than add and subtract, Date and Time mixed only
							// with each other become Number. Add and subtract keep the precedence
							// result, so Date + Number stays a Date.
							if ((at == Types.Date || at == Types.Time) && (bt == Types.Date || bt == Types.Time))
							{
								rt = Types.Number;
							}
							else if (at == Types.Date || at == Types.Time)
							{
								// A Date or Time with another type takes that type, so Date *
								// Currency is Currency; if the other type ranks below Number, as
								// Text does, the result is a Number.
								rt = bt;

								if (bprec < precedence[Types.Number])
									rt = (Type)Types.Number;
							}
							else if (bt == Types.Date || bt == Types.Time)
							{
								rt = at;

								if (prec < precedence[Types.Number])
									rt = (Type)Types.Number;
							}
						}

						// The original operand of a failing conversion sits in the message.
						object ca, cb;
						// A failed conversion reports the operand as it was before conversion,
						// with its type and the target type.
						if (!TypeConverter.TryChangeType(a, rt, context, out ca))
							return Error.Value.WithMessage(ig.fkn(49292), new object[] { a, at, rt });
						a = ca;

						if (!TypeConverter.TryChangeType(b, rt, context, out cb))
							return Error.Value.WithMessage(ig.fkn(49292), new object[] { b, bt, rt });
						b = cb;

						if (rt == Types.Number)
						{
							Number na = (Number)a;
							Number nb = (Number)b;
							switch (op)
							{
								case BinaryOp.Add: return na + nb;
								case BinaryOp.Subtract: return na - nb;
								case BinaryOp.Multiply: return na * nb;
								case BinaryOp.Divide:
									// Division checks for a zero divisor first and returns a Div0
									// error instead of dividing.
									if (nb.IsZero)
										return Error.Div0.WithMessage(ig.fkn(49157));
									return na / nb;
								case BinaryOp.Exponent: return exponent(na, nb);
							}
						}
						else if (rt == Types.Date)
						{
							Date da = (Date)a;
							Date db = (Date)b;
							switch (op)
							{
								case BinaryOp.Add: return da + db;
								case BinaryOp.Subtract: return da - db;
								case BinaryOp.Multiply: return da * db;
								case BinaryOp.Divide:
									if (Util.IsZero(db.Value))
										return Error.Div0.WithMessage(ig.fkn(49157));

									return da / db;
								case BinaryOp.Exponent: return exponent(da, db);
							}
						}
						else if (rt == Types.Time)
						{
							Time sa = (Time)a;
							Time sb = (Time)b;
							switch (op)
							{
								case BinaryOp.Add: return sa + sb;
								case BinaryOp.Subtract: return sa - sb;
								case BinaryOp.Multiply: return sa * sb;
								case BinaryOp.Divide:
									if (Util.IsZero(sb.Value))
										return Error.Div0.WithMessage(ig.fkn(49157));

									return sa / sb;
								case BinaryOp.Exponent: return exponent(sa, sb);
							}
						}
						else if (rt == Types.Percent)
						{
							Percent pa = (Percent)a;
							Percent pb = (Percent)b;
							switch (op)
							{
								case BinaryOp.Add: return pa + pb;
								case BinaryOp.Subtract: return pa - pb;
								case BinaryOp.Multiply: return pa * pb;
								case BinaryOp.Divide:
									if (Util.IsZero(pb.Value))
										return Error.Div0.WithMessage(ig.fkn(49157));

									return pa / pb;
								case BinaryOp.Exponent: return exponent(pa, pb);
							}
						}
						else if (rt == Types.Currency)
						{
							Currency ua = (Currency)a;
							Currency ub = (Currency)b;
							switch (op)
							{
								case BinaryOp.Add: return ua + ub;
								case BinaryOp.Subtract: return ua - ub;
								case BinaryOp.Multiply: return ua * ub;
								case BinaryOp.Divide:
									if (Util.IsZero(ub.Value))
										return Error.Div0.WithMessage(ig.fkn(49157));

									return ua / ub;
								case BinaryOp.Exponent: return exponent(ua, ub);
							}
						}
						else
						{
							if (rt == Types.Text)
							{
								Text ta = (Text)a;
								Text tb = (Text)b;
								switch (op)
								{
									case BinaryOp.Equal: return new Logical(ta.Value == tb.Value);
									case BinaryOp.NotEqual: return new Logical(ta.Value != tb.Value);
								}
							}
						}

						break;
					}
			}

			// Reached by any operator and result type pair that no branch above returns for.
			return Error.Value.WithMessage(ig.fkn(49229), new object[] { op, typeDisplayName(at), typeDisplayName(bt) });
		}

		/// <summary>
		/// Raises a to the power b for every numeric result type. A NaN result, such as a negative
		/// base with a fractional exponent, becomes a Num error.
		/// </summary>
		private static object exponent(Numeric a, Numeric b)
		{
			// The power is always held as a Number, so Currency ^ Currency does not come back as
			// Currency.
			Number nc = a ^ b;
			if (nc.IsNaN)
				return Error.Num.WithMessage(ig.fkn(49203));

			return nc;
		}

		/// <summary>
		/// Serves both the kind ranks, boxed as ints, and same-kind values; a non-comparison
		/// operator gives a Value error.
		/// </summary>
		private static object compareValues(System.IComparable a, System.IComparable b, BinaryOp op)
		{
			switch (op)
			{
				case BinaryOp.Less: return new Logical(a.CompareTo(b) < 0);
				case BinaryOp.LessOrEqual: return new Logical(a.CompareTo(b) <= 0);
				case BinaryOp.Greater: return new Logical(a.CompareTo(b) > 0);
				case BinaryOp.GreaterOrEqual: return new Logical(a.CompareTo(b) >= 0);
				case BinaryOp.Equal: return new Logical(a.CompareTo(b) == 0);
				case BinaryOp.NotEqual: return new Logical(a.CompareTo(b) != 0);
				default:
					return Error.Value.WithMessage(ig.fkn(50880), new object[] { op, typeDisplayName(a.GetType()), typeDisplayName(b.GetType()) });
			}
		}

		/// <summary>
		/// Known types map to message names, and any other type falls back to its plain Type.Name.
		/// </summary>
		private static string typeDisplayName(Type t)
		{
			if (t == Types.Base)
				return ig.fkn(47516);

			if (t == Types.Numeric)
				return ig.fkn(47511);

			if (t == Types.Number)
				return ig.fkn(47499);

			if (t == Types.Date)
				return ig.fkn(47492);

			if (t == Types.Time)
				return ig.fkn(47547);

			if (t == Types.Logical)
				return ig.fkn(47542);

			if (t == Types.Percent)
				return ig.fkn(47527);

			if (t == Types.Currency)
				return ig.fkn(47455);

			if (t == Types.Text)
				return ig.fkn(47442);

			if (t == Types.Error)
				return ig.fkn(47437);

			if (t == Types.Blank)
				return ig.fkn(47431);

			if (t == Types.Reference)
				return ig.fkn(47483);

			if (t == Types.Matrix)
				return ig.fkn(47473);

			if (t == Types.Sequence)
				return ig.fkn(47466);

			if (t == Types.Criterion)
				return ig.fkn(47457);

			return t.Name;
		}
	}
}
