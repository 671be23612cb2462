/*
 * Implements the unary and binary operators used when spreadsheet formulas are evaluated, working
 * on value types such as Number, Text, Date, Time, Percent, Currency, Logical and Blank. The unary
 * Do converts Text to Number first and then applies minus, plus or percent. The binary Do passes
 * errors through and handles concatenation as text. It orders comparisons by value category. For
 * arithmetic it picks a common target type from the rank table built in the static constructor,
 * converts both operands to it through TypeConverter with the EvaluationContext, and dispatches to
 * that type's operators. Failures are returned as Error values carrying a message, and GetTypeName
 * formats the type names used in those messages.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    internal static class Calc
    {
        /// <summary>
        /// Builds the rank table once, before any Do call. The order of the index++ lines is the
        /// ranking, from Blank 0 up to Currency 7, so reordering them changes which operand type
        /// wins in arithmetic.
        /// </summary>
        static Calc()
        {
            dsl = new Dictionary<Type, int>();

            int index = 0;
            dsl[Types.Blank] = index++;
            dsl[Types.Text] = index++;
            dsl[Types.Logical] = index++;
            dsl[Types.Number] = index++;
            dsl[Types.Percent] = index++;
            dsl[Types.Time] = index++;
            dsl[Types.Date] = index++;
            dsl[Types.Currency] = index++;
        }

        public static object Do(object a, UnaryOp op, EvaluationContext context)
        {
            // A null operand yields null, not an error. Errors are returned as they are, so they
            // propagate through the formula.
            if (a == null)
                return null;

            if (a is Error)
                return a;

            Type inType = a.GetType();
            // A Text operand is converted to Number before any operator, so -"5" acts like -5.
            // Text that cannot be converted gives an Error.Value naming the value and both types.
            if (inType == Types.Text)
            {
                object ca;
                if (!TypeConverter.TryChangeType(a, Types.Number, context, out ca))
                    return Error.Value
                        .WithMessage("Can't convert '{0}' of type {1} to {2}", a, inType, Types.Number);
                a = ca;
            }

            switch (op)
            {
                case UnaryOp.Minus:
                    {
                        // A blank cell counts as zero under every unary operator, so minus of a
                        // blank gives Number 0.
                        if (a is Blank)
                            return new Number(0);

                        // Number, Date and Logical are negated through their Numeric form, while
                        // Time, Percent and Currency use their own negation. The Numeric negation
                        // operator decides the result type.
                        if (a is Number)
                            return -(Numeric)(Number)a;

                        if (a is Date)
                            return -(Numeric)(Date)a;

                        if (a is Time)
                            return -(Time)a;

                        if (a is Percent)
                            return -(Percent)a;

                        if (a is Currency)
                            return -(Currency)a;

                        if (a is Logical)
                            return -(Numeric)(Logical)a;

                        break;
                    }
                case UnaryOp.Plus:
                    {
                        // Plus returns any other value unchanged, including a Text that was
                        // already converted to Number above.
                        if (a is Blank)
                            return new Number(0);
                        else
                            return a;
                    }
                case UnaryOp.Percent:
                    {
                        if (a is Blank)
                            return new Number(0);

                        // Percent divides the numeric value by 100 and returns a plain Number
                        // whatever Numeric type came in, e.g. 50 gives Number 0.5.
                        if (a is Numeric)
                            return new Number(((Numeric)a).Value / 100);

                        break;
                    }
            }

            // Reached by minus or percent on a type not matched above, or by any other UnaryOp
            // value. The message uses the short name from GetTypeName.
            return Error.Value
                .WithMessage("Unary operator '{0}' is not supported for {1}", op, GetTypeName(a.GetType()));
        }

        public static object Do(object a, object b, BinaryOp op, EvaluationContext context)
        {
            Type ta = a.GetType();
            Type tb = b.GetType();

            // When both operands are errors, the left one is returned.
            if (ta == Types.Error)
                return a;
            if (tb == Types.Error)
                return b;

            // Concatenation bypasses the rank table. Each side is turned into a string by
            // TypeConverter and the two strings are joined into a new Text.
            if (op == BinaryOp.Concat)
            {
                if (TypeConverter.TryConvert(a, context, out string textA) == false)
                    return Error.Value
                        .WithMessage("Can't convert '{0}' of type {1} to {2}", a, ta, typeof(string));

                if (!TypeConverter.TryConvert(b, context, out string textB))
                    return Error.Value
                        .WithMessage("Can't convert '{0}' of type {1} to {2}", b, tb, typeof(string));

                return new Text(textA + textB);
            }

            // Both types must be in the rank table. A Reference, Matrix or other unranked operand
            // ends here with an error naming both types.
            if (!dsl.TryGetValue(ta, out int da) || !dsl.TryGetValue(tb, out int db))
                return Error.Value
                    .WithMessage("Binary operator '{0}' is not supported for {1} and {2}", op, GetTypeName(ta), GetTypeName(tb));

            Type type;
            // Comparisons never convert operands. They are ordered by category first and by value
            // only within the same category.
            if (op == BinaryOp.Equal || op == BinaryOp.Greater || op == BinaryOp.GreaterOrEqual ||
                op == BinaryOp.Less || op == BinaryOp.LessOrEqual || op == BinaryOp.NotEqual)
            {
                // Category ranks are Blank 0, Numeric 1, Text 2 and Logical 3. Logical is tested
                // before Numeric, so it keeps rank 3 even if it also passes the Numeric test.
                int dav;
                if (a is Blank)
                    dav = 0;
                else if (a is Logical)
                    dav = 3;
                else if (a is Numeric)
                    dav = 1;
                else if (a is Text)
                    dav = 2;
                else
                    return Error.Value;

                int dbv;
                if (b is Blank)
                    dbv = 0;
                else if (b is Logical)
                    dbv = 3;
                else if (b is Numeric)
                    dbv = 1;
                else if (b is Text)
                    dbv = 2;
                else
                    return Error.Value;

                // Operands of different categories are ordered by category alone, so any number is
                // less than any text and any text is less than a logical. For 5 < "a", dav is 1
                // and dbv is 2, so the result is true. Blank = 0 gives false, because blank is
                // category 0 and the number is category 1.
                if (dav != dbv)
                    return Compare(dav, dbv, op);

                // Values in the same category use Base's own CompareTo, e.g. a Number against a
                // Date, which are both Numeric.
                return Compare((Base)a, (Base)b, op);
            }
            else
            {
                // Arithmetic starts from the higher-ranked of the two types, e.g. Number (3) +
                // Date (6) gives Date.
                type = db > da ? tb : ta;

                // Two operands drawn from Blank, Text and Logical are computed as Numbers, e.g.
                // "2" * TRUE. Two Dates also give a Number. Otherwise Add and Subtract keep the
                // higher-ranked type.
                if ((ta == Types.Blank || ta == Types.Text || ta == Types.Logical) &&
                    (tb == Types.Blank || tb == Types.Text || tb == Types.Logical))
                    type = Types.Number;
                else if (ta == Types.Date && tb == Types.Date)
                    type = Types.Number;
                else if (op == BinaryOp.Add || op == BinaryOp.Subtract)
                {
                }
                else if (ta == Types.Date || ta == Types.Time)
                {
                    // For the other operators a Date or Time side gives way. Against another Date
                    // or Time the result is Number. Otherwise the other side's type is used,
                    // raised to Number when it ranks below Number: Date * Percent gives Percent,
                    // and Time / "3" gives Number.
                    if (tb == Types.Date || tb == Types.Time)
                    {
                        type = Types.Number;
                    }
                    else
                    {
                        type = tb;
                        if (db < dsl[Types.Number])
                            type = Types.Number;
                    }
                }
                else if (tb == Types.Date || tb == Types.Time)
                {
                    // Mirror case with Date or Time on the right only, e.g. Currency * Date gives
                    // Currency.
                    type = ta;
                    if (da < dsl[Types.Number])
                        type = Types.Number;
                }
            }

            object ca, cb;
            // Both operands are converted to the chosen type before dispatch. A failure names the
            // operand's original type, e.g. text that does not parse as a number.
            if (!TypeConverter.TryChangeType(a, type, context, out ca))
                return Error.Value
                    .WithMessage("Can't convert '{0}' of type {1} to {2}", a, ta, type);
            a = ca;

            if (!TypeConverter.TryChangeType(b, type, context, out cb))
                return Error.Value
                    .WithMessage("Can't convert '{0}' of type {1} to {2}", b, tb, type);
            b = cb;

            // Each branch casts both operands to the target type, relying on TryChangeType having
            // returned values of that type.
            if (type == Types.Number)
            {
                Number na = (Number)a, nb = (Number)b;
                switch (op)
                {
                    case BinaryOp.Add:
                        return (Numeric)na + (Numeric)nb;
                    case BinaryOp.Subtract:
                        return (Numeric)na - (Numeric)nb;
                    case BinaryOp.Multiply:
                        return (Numeric)na * (Numeric)nb;
                    case BinaryOp.Divide:
                        // A zero divisor yields Error.Div0 instead of performing the division.
                        if (nb.IsZero)
                            return Error.Div0
                                .WithMessage("Division by 0");

                        return (Numeric)na / (Numeric)nb;
                    case BinaryOp.Exponent:
                        // Power turns a NaN result into Error.Num.
                        return Power((Numeric)na, (Numeric)nb);
                    case BinaryOp.Equal:
                    case BinaryOp.Greater:
                    case BinaryOp.GreaterOrEqual:
                    case BinaryOp.Less:
                    case BinaryOp.LessOrEqual:
                    case BinaryOp.NotEqual:
                        return Compare(na, nb, op);
                }
            }
            else if (type == Types.Date)
            {
                Date da1 = (Date)a, db1 = (Date)b;
                switch (op)
                {
                    case BinaryOp.Add:
                        // Adding to a Date adds the right side as a plain Numeric, and Date's
                        // operator shapes the result. Multiply, divide and power below fall back
                        // to Numeric arithmetic.
                        return da1 + (Numeric)db1;
                    case BinaryOp.Subtract:
                        // Date minus Date uses Date's own subtraction operator, so its result type
                        // is decided there.
                        return da1 - db1;
                    case BinaryOp.Multiply:
                        return (Numeric)da1 * (Numeric)db1;
                    case BinaryOp.Divide:
                        // Here the zero test is done by Util.IsZero on the raw Value, while the
                        // Number branch uses the Number's own IsZero.
                        if (Util.IsZero(db1.Value))
                            return Error.Div0
                                .WithMessage("Division by 0");

                        return (Numeric)da1 / (Numeric)db1;
                    case BinaryOp.Exponent:
                        return Power((Numeric)da1, (Numeric)db1);
                    case BinaryOp.Equal:
                    case BinaryOp.Greater:
                    case BinaryOp.GreaterOrEqual:
                    case BinaryOp.Less:
                    case BinaryOp.LessOrEqual:
                    case BinaryOp.NotEqual:
                        return Compare(da1, db1, op);
                }
            }
            else if (type == Types.Time)
            {
                Time da1 = (Time)a, db1 = (Time)b;
                switch (op)
                {
                    // Time, like Percent below, uses its own operators only for add and subtract.
                    // The other operators go through Numeric.
                    case BinaryOp.Add:
                        return da1 + db1;
                    case BinaryOp.Subtract:
                        return da1 - db1;
                    case BinaryOp.Multiply:
                        return (Numeric)da1 * (Numeric)db1;
                    case BinaryOp.Divide:
                        if (Util.IsZero(db1.Value))
                            return Error.Div0
                                .WithMessage("Division by 0");

                        return (Numeric)da1 / (Numeric)db1;
                    case BinaryOp.Exponent:
                        return Power((Numeric)da1, (Numeric)db1);
                    case BinaryOp.Equal:
                    case BinaryOp.Greater:
                    case BinaryOp.GreaterOrEqual:
                    case BinaryOp.Less:
                    case BinaryOp.LessOrEqual:
                    case BinaryOp.NotEqual:
                        return Compare(da1, db1, op);
                }
            }
            else if (type == Types.Percent)
            {
                Percent da1 = (Percent)a, db1 = (Percent)b;
                switch (op)
                {
                    case BinaryOp.Add:
                        return da1 + db1;
                    case BinaryOp.Subtract:
                        return da1 - db1;
                    case BinaryOp.Multiply:
                        return (Numeric)da1 * (Numeric)db1;
                    case BinaryOp.Divide:
                        if (Util.IsZero(db1.Value))
                            return Error.Div0
                                .WithMessage("Division by 0");

                        return (Numeric)da1 / (Numeric)db1;
                    case BinaryOp.Exponent:
                        return Power((Numeric)da1, (Numeric)db1);
                    case BinaryOp.Equal:
                    case BinaryOp.Greater:
                    case BinaryOp.GreaterOrEqual:
                    case BinaryOp.Less:
                    case BinaryOp.LessOrEqual:
                    case BinaryOp.NotEqual:
                        return Compare(da1, db1, op);
                }
            }
            else if (type == Types.Currency)
            {
                Currency da1 = (Currency)a, db1 = (Currency)b;
                switch (op)
                {
                    case BinaryOp.Add:
                        return da1 + db1;
                    case BinaryOp.Subtract:
                        return da1 - db1;
                    case BinaryOp.Multiply:
                        // Currency keeps its own operators for all four arithmetic operations, and
                        // only power goes through Numeric.
                        return da1 * db1;
                    case BinaryOp.Divide:
                        if (Util.IsZero(db1.Value))
                            return Error.Div0
                                .WithMessage("Division by 0");

                        return da1 / db1;
                    case BinaryOp.Exponent:
                        return Power((Numeric)da1, (Numeric)db1);
                    case BinaryOp.Equal:
                    case BinaryOp.Greater:
                    case BinaryOp.GreaterOrEqual:
                    case BinaryOp.Less:
                    case BinaryOp.LessOrEqual:
                    case BinaryOp.NotEqual:
                        return Compare(da1, db1, op);
                }
            }
            else if (type == Types.Text)
            {
                // With Text as the target type only equality and inequality are evaluated, and
                // they compare the string values exactly.
                switch (op)
                {
                    case BinaryOp.Equal:
                        return new Logical(((Text)a).Value == ((Text)b).Value);
                    case BinaryOp.NotEqual:
                        return new Logical(((Text)a).Value != ((Text)b).Value);
                    default:
                        break;
                }
            }

            // Any operator that the chosen type's switch does not handle ends here, with an error
            // naming the original operand types.
            return Error.Value
                .WithMessage("Binary operator '{0}' is not supported for {1} and {2}", op, GetTypeName(ta), GetTypeName(tb));
        }

        /// <summary>
        /// Raises a to the power b. A NaN result, e.g. (-8)^0.5, is reported as #NUM!.
        /// </summary>
        static object Power(Numeric a, Numeric b)
        {
            // The ^ operator of Numeric produces a Number, which is checked for NaN before it is
            // returned.
            Number no = a ^ b;
            if (no.IsNaN)
                return Error.Num
                    .WithMessage("Invalid numeric value");

            return no;
        }

        /// <summary>
        /// Serves both the boxed int category ranks and Base values, turning the sign of CompareTo
        /// into a Logical.
        /// </summary>
        static object Compare(IComparable a, IComparable b, BinaryOp op)
        {
            switch (op)
            {
                case BinaryOp.Less:
                    return new Logical(a.CompareTo(b) < 0);
                case BinaryOp.LessOrEqual:
                    return new Logical(a.CompareTo(b) <= 0);
                case BinaryOp.Greater:
                    return new Logical(a.CompareTo(b) > 0);
                case BinaryOp.GreaterOrEqual:
                    return new Logical(a.CompareTo(b) >= 0);
                case BinaryOp.Equal:
                    return new Logical(a.CompareTo(b) == 0);
                case BinaryOp.NotEqual:
                    return new Logical(a.CompareTo(b) != 0);
            }

            // Only the six comparison operators are handled above. When called with category
            // ranks, GetTypeName falls back to the CLR name Int32 here.
            return Error.Value
                .WithMessage("Binary operator '{0}' is not supported for {1} and {2}", op, GetTypeName(a.GetType()), GetTypeName(b.GetType()));
        }

        /// <summary>
        /// Maps the known value types to fixed short names for error messages. Any other type falls
        /// back to its CLR Name.
        /// </summary>
        static string GetTypeName(Type t)
        {
			if (t == Types.Base)
				return "Base";

			if (t == Types.Numeric)
				return "Numeric";

			if (t == Types.Number)
				return "Number";

			if (t == Types.Date)
				return "Date";

			if (t == Types.Time)
				return "Time";

			if (t == Types.Logical)
				return "Logical";

			if (t == Types.Percent)
				return "Percent";

			if (t == Types.Currency)
				return "Currency";

			if (t == Types.Text)
				return "Text";

			if (t == Types.Error)
				return "Error";

			if (t == Types.Blank)
				return "Blank";

			if (t == Types.Reference)
				return "Reference";

			if (t == Types.Matrix)
				return "Matrix";

			if (t == Types.Sequence)
				return "Sequence";

			if (t == Types.Criterion)
				return "Criterion";

			return t.Name;
        }

        /// <summary>
        /// Arithmetic rank of each operand type, filled by the static constructor. A type missing
        /// from it cannot take part in non-concatenation binary operators.
        /// </summary>
        private static Dictionary<Type, int> dsl;
    }
}
