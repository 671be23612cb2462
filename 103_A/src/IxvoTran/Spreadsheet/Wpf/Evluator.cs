/*
 * Computes the results of spreadsheet formula operators on typed values such as Blank, Text,
 * Logical, Number, Percent, Time, Date, Currency and Error. SingleOperation handles unary plus,
 * percent and no-op. BinaryOperation first passes Error operands through and handles
 * concatenation. Comparisons rank the operands by value category. For arithmetic it picks a target
 * type from typeSequence plus date/time rules, converts both sides with ValueConverter, and
 * dispatches to that type's helpers. Failures come back as Error values rather than exceptions,
 * and the static constructor fills the ranking before any call.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Defines methods for evaluation of operations.
    /// </summary>
    static class Evluator
    {
        // The type with the higher sequence number is used in arithmetic operations
        private static Dictionary<Type, int> typeSequence;

        /// <summary>
        /// Initializes the seqence rule
        /// </summary>
        static Evluator()
        {
            // Ranks are assigned in insertion order: Blank 0, Text 1, Logical 2, Number 3, Percent
            // 4, Time 5, Date 6, Currency 7. Reordering these lines changes which type wins in
            // mixed arithmetic, and a type missing from the table is rejected by BinaryOperation.
            typeSequence = new Dictionary<Type, int>();

            int seq = 0;
            typeSequence[typeof(Blank)] = seq++;
            typeSequence[typeof(Text)] = seq++;
            typeSequence[typeof(Logical)] = seq++;
            typeSequence[typeof(Number)] = seq++;
            typeSequence[typeof(Percent)] = seq++;
            typeSequence[typeof(Time)] = seq++;
            typeSequence[typeof(Date)] = seq++;
            typeSequence[typeof(Currency)] = seq++;
        }

        /// <summary>
        /// Evaluates single operand operation.
        /// </summary>
        /// <param name="operand">Operand.</param>
        /// <param name="opr">Operation.</param>
        /// <param name="formatter">NumberFormatter instance to handle number conversions.</param>
        public static object SingleOperation(object operand, UnaryOperator opr, IFormatter formatter)
        {
            // A null operand yields null, not an error. An Error operand is returned unchanged, so
            // the first error propagates through nested operations.
            if (operand == null)
                return null;

            if (operand is Error)
                return operand;

            // if possible as number
            if (opr == UnaryOperator.Plus)
            {
                // Unary plus returns a copy of numeric-like values. Number, Date and Logical use
                // Numeric.Copy, while Time, Percent and Currency use their own type's Copy. Text
                // and Blank fall through to the #VALUE error below.
                if (operand is Number)
                    return Numeric.Copy((Number)operand);
                else if (operand is Date)
                    return Numeric.Copy((Date)operand);
                else if (operand is Time)
                    return Time.Copy((Time)operand);
                else if (operand is Percent)
                    return Percent.Copy((Percent)operand);
                else if (operand is Currency)
                    return Currency.Copy((Currency)operand);
                else if (operand is Logical)
                    return Numeric.Copy((Logical)operand);
            }
            else if (opr == UnaryOperator.None)
            {
                // No operator returns the same instance rather than a copy.
                return operand;
            }
            else if (opr == UnaryOperator.Percent)
            {
                // The percent operator divides any Numeric value by 100 and yields a plain Number,
                // e.g. 50 becomes 0.5. Non-numeric operands fall through to the error.
                if (operand is Numeric)
                    return new Number(((Numeric)operand).Value / 100d);
            }

            // Reached for every operand and operator pair not handled above. The message names the
            // operator and the localized type name.
            Error err = Error.VALUE.WithMessage("Unable to handle '{0}' with the '{1}'", opr, GetTypeString(operand.GetType()));
            return err;
        }


        /// <summary>
        /// Evaluates two operand operation.
        /// </summary>
        /// <param name="lhs">Left-hand operand.</param>
        /// <param name="rhs">Right-hand operand.</param>
        /// <param name="opr">Operation.</param>
        /// <param name="formatter">NumberFormatter instance to handle number conversions.</param>
        public static object BinaryOperation(object lhs, object rhs, Operator opr, IFormatter formatter)
        {
            // Both operands must be non-null here, unlike in SingleOperation, because GetType is
            // called on them directly.
            Type ltp = lhs.GetType();
            Type rtp = rhs.GetType();

            // The check is an exact type match. When both sides are errors, the left one wins.
            if (ltp == typeof(Error)) return lhs;
            if (rtp == typeof(Error)) return rhs;

            // string concatenation
            if (opr == Operator.Concatenate)
            {
                // Concatenation is handled before the type ranking, so any pair that
                // ValueConverter can turn into strings (using formatter) is joined into a Text.
                // The other operand is not inspected once one side fails.
                string lhstext;
                if (!ValueConverter.TryConvert<string>(lhs, formatter, out lhstext))
                {
                    Error err = Error.VALUE.WithMessage("The value '{0}' of type '{1}' was not able to be converted to '{2}'", lhs, ltp, typeof(string));
                    return err;
                }

                string rhstext;
                if (!ValueConverter.TryConvert<string>(rhs, formatter, out rhstext))
                {
                    Error err = Error.VALUE.WithMessage("The value '{0}' of type '{1}' was not able to be converted to '{2}'", rhs, rtp, typeof(string));
                    return err;
                }
                return new Text(lhstext + rhstext);
            }

            int l;
            int r;
            // Both runtime types must appear exactly in typeSequence; anything else, such as
            // ranges or references, gives #VALUE. The l and r ranks found here drive the
            // arithmetic type choice further down.
            if (!Evluator.typeSequence.TryGetValue(ltp, out l) ||
                !Evluator.typeSequence.TryGetValue(rtp, out r))
            {
                Error err = Error.VALUE.WithMessage("Unable to handle '{0}' between '{1}' and '{2}'.", opr, Evluator.GetTypeString(ltp), Evluator.GetTypeString(rtp));
                return err;
            }

            // compare
            if (opr == Operator.Equal ||
                opr == Operator.Less ||
                opr == Operator.LessEqual ||
                opr == Operator.Greater ||
                opr == Operator.GreaterEqual ||
                opr == Operator.NotEqual)
            {
                // For comparisons, l and r are overwritten with a category rank that differs from
                // typeSequence: Blank 0, Numeric 1, Text 2, Logical 3. The checks run in this
                // order.
                if (lhs is Blank)
                    l = 0;
                else if (lhs is Logical)
                    l = 3;
                else if (lhs is Numeric)
                    l = 1;
                else if (lhs is Text)
                    l = 2;
                else
                    return Error.VALUE;


                if (rhs is Blank)
                    r = 0;
                else if (rhs is Logical)
                    r = 3;
                else if (rhs is Numeric)
                    r = 1;
                else if (rhs is Text)
                    r = 2;
                else
                    return Error.VALUE;

                // When the categories differ, only the category ranks are compared. For example,
                // Number 5 < Text "a" compares 1 with 2 and yields TRUE, Text < Logical is always
                // TRUE, and Equal is always FALSE.
                if (l != r)
                    // handle incompatible types
                    return Compare((IComparable)l, (IComparable)r, opr);

                // Within one category the values are compared through Base's IComparable. All
                // Numeric kinds share category 1, so a Date compares directly with a Number.
                return Compare((Base)lhs, (Base)rhs, opr);
            }

            // determine the type which will be used for the conversion
            Type type = r > l ? rtp : ltp;

            // Blank, Text and Logical
            if ((ltp == typeof(Blank) || ltp == typeof(Text) || ltp == typeof(Logical)) &&
                (rtp == typeof(Blank) || rtp == typeof(Text) || rtp == typeof(Logical)))
            {
                // The default target type is the higher-ranked operand's type, with the left side
                // winning ties, e.g. Number + Currency uses Currency. Pairs made only of Blank,
                // Text and Logical compute as Number instead, so TRUE + "2" converts both sides to
                // Number.
                type = typeof(Number);
            }
            // Date and Date
            else if (ltp == typeof(Date) && rtp == typeof(Date))
            {
                // Date with Date is computed as Number, so Date − Date yields a plain Number
                // rather than a Date.
                type = typeof(Number);
            }
            // Operations other than addition and subtraction with dates and times
            else if (opr != Operator.Plus && opr != Operator.Minus)
            {
                // Only operators other than Plus and Minus reach this branch; the comparisons have
                // already returned. A Date or Time paired with another Date or Time becomes
                // Number.
                if ((ltp == typeof(Date) || ltp == typeof(Time)) &&
                    (rtp == typeof(Date) || rtp == typeof(Time)))
                {
                    type = typeof(Number);
                }
                else if (ltp == typeof(Date) || ltp == typeof(Time))
                {
                    // When a Date or Time is on the left, the right operand's type is used, but it
                    // is raised to Number if it ranks below Number. For example, Date * Currency
                    // uses Currency, Time * Percent uses Percent, and Time * Text uses Number.
                    type = rtp;
                    if (r < typeSequence[typeof(Number)])
                        type = typeof(Number);
                }
                else if (rtp == typeof(Date) || rtp == typeof(Time))
                {
                    // Mirror of the previous case for a Date or Time on the right, taking the left
                    // operand's type instead.
                    type = ltp;
                    if (l < typeSequence[typeof(Number)])
                        type = typeof(Number);
                }
            }

            // convert 'lhs' and 'rhs'
            object lorig = lhs, rorig = rhs;
            // The out argument overwrites lhs and rhs with the converted values. lorig and rorig
            // keep the originals so the error message reports what was actually supplied.
            if (!ValueConverter.TryConvert(lhs, type, formatter, out lhs))
            {
                Error err = Error.VALUE.WithMessage("The value '{0}' of type '{1}' was not able to be converted to '{2}'", lorig, ltp, type);
                return err;
            }

            if (!ValueConverter.TryConvert(rhs, type, formatter, out rhs))
            {
                Error err = Error.VALUE.WithMessage("The value '{0}' of type '{1}' was not able to be converted to '{2}'", rorig, rtp, type);
                return err;
            }


            if (type == typeof(Number))
            {
                // Both values are now Numbers, so the casts hold.
                Number lnum = (Number)lhs;
                Number rnum = (Number)rhs;
                switch (opr)
                {
                    case Operator.Plus:
                        return Numeric.Add(lnum, rnum);
                    case Operator.Minus:
                        return Numeric.Sub(lnum, rnum);
                    case Operator.Power:
                        return Numeric.Power(lnum, rnum);
                    case Operator.Divide:
                        // A zero divisor is checked before dividing and yields #DIV/0!.
                        if (rnum.IsZero)
                            return Error.DIV0.WithMessage("Attempting to divide by zero.");
                        else
                            return Numeric.Divide(lnum, rnum);
                    case Operator.Multiply:
                        // Only the Number multiply checks for NaN, which it reports as #NUM!.
                        Number answ = Numeric.Multiply(lnum, rnum);
                        if (answ.IsNaN)
                            return Error.NUM.WithMessage("Calculation is not a number");
                        else
                            return answ;
                    case Operator.Equal:
                    case Operator.Less:
                    case Operator.LessEqual:
                    case Operator.Greater:
                    case Operator.GreaterEqual:
                    case Operator.NotEqual:
                        return Compare(lnum, rnum, opr);
                }
            }
            else if (type == typeof(Date))
            {
                // This branch is reached e.g. for Date + Number, where the Number is converted to
                // Date first. Plus and Minus use Date's own Add and Sub; the other arithmetic goes
                // through Numeric helpers.
                Date ldate = (Date)lhs;
                Date rdate = (Date)rhs;
                switch (opr)
                {
                    case Operator.Plus:
                        return Date.Add(ldate, rdate);
                    case Operator.Minus:
                        return Date.Sub(ldate, rdate);
                    case Operator.Power:
                        return Numeric.Power(ldate, rdate);
                    case Operator.Divide:
                        if (MathHelper.IsZero(rdate.Value))
                            return Error.DIV0.WithMessage("Attempting to divide by zero.");
                        else
                            return Numeric.Divide(ldate, rdate);
                    case Operator.Multiply:
                        return Numeric.Multiply(ldate, rdate);
                    case Operator.Equal:
                    case Operator.Less:
                    case Operator.LessEqual:
                    case Operator.Greater:
                    case Operator.GreaterEqual:
                    case Operator.NotEqual:
                        return Compare(ldate, rdate, opr);

                }
            }
            else if (type == typeof(Time))
            {
                // Time keeps its own Add and Sub, and the other arithmetic goes through Numeric
                // helpers, like Date.
                Time ltime = (Time)lhs;
                Time rtime = (Time)rhs;
                switch (opr)
                {
                    case Operator.Plus:
                        return Time.Add(ltime, rtime);
                    case Operator.Minus:
                        return Time.Sub(ltime, rtime);
                    case Operator.Power:
                        return Numeric.Power(ltime, rtime);
                    case Operator.Divide:
                        if (MathHelper.IsZero(rtime.Value))
                            return Error.DIV0.WithMessage("Attempting to divide by zero.");
                        else
                            return Numeric.Divide(ltime, rtime);
                    case Operator.Multiply:
                        return Numeric.Multiply(ltime, rtime);
                    case Operator.Equal:
                    case Operator.Less:
                    case Operator.LessEqual:
                    case Operator.Greater:
                    case Operator.GreaterEqual:
                    case Operator.NotEqual:
                        return Compare(ltime, rtime, opr);

                }
            }
            else if (type == typeof(Percent))
            {
                // Percent uses its own Add and Sub; power, divide and multiply share the Numeric
                // helpers.
                Percent lperc = (Percent)lhs;
                Percent rperc = (Percent)rhs;
                switch (opr)
                {
                    case Operator.Plus:
                        return Percent.Add(lperc, rperc);
                    case Operator.Minus:
                        return Percent.Sub(lperc, rperc);
                    case Operator.Power:
                        return Numeric.Power(lperc, rperc);
                    case Operator.Divide:
                        if (MathHelper.IsZero(rperc.Value))
                            return Error.DIV0.WithMessage("Attempting to divide by zero.");
                        else
                            return Numeric.Divide(lperc, rperc);
                    case Operator.Multiply:
                        return Numeric.Multiply(lperc, rperc);
                    case Operator.Equal:
                    case Operator.Less:
                    case Operator.LessEqual:
                    case Operator.Greater:
                    case Operator.GreaterEqual:
                    case Operator.NotEqual:
                        return Compare(lperc, rperc, opr);

                }
            }
            else if (type == typeof(Currency))
            {
                // Currency uses its own Add, Sub, Power and Divide, while multiplication goes
                // through Numeric.Multiply.
                Currency lcurr = (Currency)lhs;
                Currency rcurr = (Currency)rhs;
                switch (opr)
                {
                    case Operator.Plus:
                        return Currency.Add(lcurr, rcurr);
                    case Operator.Minus:
                        return Currency.Sub(lcurr, rcurr);
                    case Operator.Power:
                        return Currency.Power(lcurr, rcurr);
                    case Operator.Divide:
                        if (MathHelper.IsZero(rcurr.Value))
                            return Error.DIV0.WithMessage("Attempting to divide by zero.");
                        else
                            return Currency.Divide(lcurr, rcurr);
                    case Operator.Multiply:
                        return Numeric.Multiply(lcurr, rcurr);
                    case Operator.Equal:
                    case Operator.Less:
                    case Operator.LessEqual:
                    case Operator.Greater:
                    case Operator.GreaterEqual:
                    case Operator.NotEqual:
                        return Compare(lcurr, rcurr, opr);

                }
            }
            else if (type == typeof(Text))
            {
                Text ltext= (Text)lhs;
                Text rtext= (Text)rhs;
                switch (opr)
                {
                    case Operator.Equal:
                        return new Logical(ltext.Value == rtext.Value);
                    case Operator.NotEqual:
                        return new Logical(ltext.Value != rtext.Value);
                }
            }

            // Reached when the chosen type's switch has no case for the operator.
            Error err1 = Error.VALUE.WithMessage("Unable to handle '{0}' between '{1}' and '{2}'.", opr, Evluator.GetTypeString(ltp), Evluator.GetTypeString(rtp));
            return err1;
        }

        /// <summary>
        /// Maps the sign of CompareTo to a Logical. It is called both with boxed category ranks and
        /// with same-type values. Any non-comparison operator yields #VALUE.
        /// </summary>
        private static object Compare(IComparable lhs, IComparable rhs, Operator opr)
        {
            switch (opr)
            {
                case Operator.Less: return new Logical(lhs.CompareTo(rhs) < 0);
                case Operator.LessEqual: return new Logical(lhs.CompareTo(rhs) <= 0);
                case Operator.Greater: return new Logical(lhs.CompareTo(rhs) > 0);
                case Operator.GreaterEqual: return new Logical(lhs.CompareTo(rhs) >= 0);
                case Operator.Equal: return new Logical(lhs.CompareTo(rhs) == 0);
                case Operator.NotEqual: return new Logical(lhs.CompareTo(rhs) != 0);
                default:
                    Error err = Error.VALUE.WithMessage("Unable to handle '{0}' between '{1}' and '{2}'.", opr, Evluator.GetTypeString(lhs.GetType()), Evluator.GetTypeString(rhs.GetType()));
                    return err;
            }
        }

        /// <summary>
        /// Maps an exact runtime type to its localized display name from Resources. Unlisted types,
        /// including subclasses of the listed ones, fall back to the CLR type name.
        /// </summary>
        private static string GetTypeString(Type type)
        {
            if (type == typeof(Cell))
                return Resources.Cell;
            if (type == typeof(Numeric))
                return Resources.Numeric;
            if (type == typeof(Number))
                return Resources.Number;
            if (type == typeof(Date))
                return Resources.Date;
            if (type == typeof(Time))
                return Resources.Time;
            if (type == typeof(Logical))
                return Resources.Logical;
            if (type == typeof(Percent))
                return Resources.Percent;
            if (type == typeof(Currency))
                return Resources.Currency;
            if (type == typeof(Text))
                return Resources.Text;
            if (type == typeof(Error))
                return Resources.Error;
            if (type == typeof(Blank))
                return Resources.Empty;
            if (type == typeof(Reference))
                return Resources.Reference;
            if (type == typeof(Matrix))
                return Resources.Matrix;
            if (type == typeof(Database))
                return Resources.Database;
            if (type == typeof(Range))
                return Resources.Range;
            return type.Name;
        }
    }
}
