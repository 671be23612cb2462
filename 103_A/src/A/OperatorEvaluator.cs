/*
 * Applies unary and binary operators to typed values and returns either a new value or an Error
 * built through Error.CQ.AN. The binary path first handles WWV.QQ operands and string
 * concatenation, then looks up each operand's rank in typeRanks. Comparison operators regroup the
 * operands into four groups and decide across groups by group number. The other operators pick a
 * common target type, convert both operands with MWV.J, and dispatch on that type. Compare turns
 * CompareTo into a Logical, Explain names a type for error messages, and typeRanks is filled once
 * by the static constructor and only read afterwards.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    static class OperatorEvaluator
    {
        /// <summary>
        /// Maps each operand type accepted by the binary path to a rank. Types absent from the map
        /// make Evaluate return an error before any conversion, and the higher rank wins when a
        /// common target type is chosen.
        /// </summary>
        private static Dictionary<System.Type, int> typeRanks;

        static OperatorEvaluator()
        {
            typeRanks = new Dictionary<System.Type, int>();

            // Ranks follow insertion order: WWV.VQ 0, WWV.SQ 1, WWV.O 2, WWV.J 3, WWV.I 4, WWV.U
            // 5, WWV.W 6, WWV.P 7. Reordering these lines changes which type binary operators
            // convert to.
            int i = 0;
            typeRanks[WWV.VQ] = i++;
            typeRanks[WWV.SQ] = i++;
            typeRanks[WWV.O] = i++;
            typeRanks[WWV.J] = i++;
            typeRanks[WWV.I] = i++;
            typeRanks[WWV.U] = i++;
            typeRanks[WWV.W] = i++;
            typeRanks[WWV.P] = i++;
        }

        /// <summary>
        /// Applies op to one operand. Null gives null, and an Error is passed through unchanged, so
        /// failures from earlier steps propagate.
        /// </summary>
        public static object Evaluate(object value, UnaryOperatorKind op, EvaluationContext context)
        {
            if (value == null)
                return null;

            if (value is Error)
                return value;

            var valueType = value.GetType();
            // A WWV.SQ operand is converted to WWV.J before any operator is applied. If MWV.J
            // fails, the error reports the original value and its type rather than the partly
            // converted one.
            if (valueType == WWV.SQ)
            {
                var originalValue = value;
                if (!MWV.J(value, WWV.J, context, out value))
                    return Error.CQ.AN(AMV.K(45317), new object[] { originalValue, valueType, WWV.J });
            }

            // Each supported type goes to its own EV method. A type with no match falls out of
            // this branch to the error at the end.
            if (op == UnaryOperatorKind.K)
            {
                // Blank counts as zero under each of the three handled operators, so the checks
                // after it never see Blank.
                if (value is Blank)
                    return new Number(0d);

                if (value is Number)
                    return Numeric.EV((Number)value);
                if (value is Date)
                    return Numeric.EV((Date)value);
                if (value is Time)
                    return Time.EV((Time)value);
                if (value is Percent)
                    return Percent.EV((Percent)value);
                if (value is Currency)
                    return Currency.EV((Currency)value);
                if (value is Logical)
                    return Numeric.EV((Logical)value);
            }
            else if (op == default(UnaryOperatorKind))
            {
                if (value is Blank)
                    return new Number(0d);

                // Any other value is returned unchanged, including types the UnaryOperatorKind.K branch rejects.
                return value;
            }
            else if (op == UnaryOperatorKind.J)
            {
                if (value is Blank)
                    return new Number(0d);
                // Any Numeric is divided by 100 and returned as a plain Number whatever its
                // subtype. For example, 50 becomes 0.5.
                if (value is Numeric)
                    return new Number(((Numeric)value).Value / 100d);
            }

            // Reached by an op with no branch, or by a value type the chosen branch does not
            // handle. Explain supplies the readable type name.
            return Error.CQ.AN(AMV.K(45442), new object[] { op, Explain(value.GetType()) });
        }

        /// <summary>
        /// Applies op to two operands. Both must be non-null, because GetType is called on each
        /// before any check.
        /// </summary>
        public static object Evaluate(object left, object right, BinaryOperatorKind op, EvaluationContext context)
        {
            var leftType = left.GetType();
            var rightType = right.GetType();

            // A WWV.QQ operand is returned as is, left checked before right, so when both sides
            // are WWV.QQ the left one wins.
            if (leftType == WWV.QQ)
                return left;

            if (rightType == WWV.QQ)
                return right;

            // Concatenation runs before the rank lookup, so any operand MWV.U can turn into a
            // string is accepted, even types missing from typeRanks. The result is always Text.
            if (op == BinaryOperatorKind.NQ)
            {
                string x, c;
                if (!MWV.U<string>(left, context, out x))
                    return Error.CQ.AN(AMV.K(45317), new object[] { left, leftType, typeof(string) });

                if (!MWV.U<string>(right, context, out c))
                    return Error.CQ.AN(AMV.K(45317), new object[] { right, rightType, typeof(string) });

                return new Text(x + c);
            }

            int leftRank, rightRank;
            // Both operands must have a rank, including for the comparison operators below, even
            // though comparisons then ignore these ranks.
            if (!typeRanks.TryGetValue(leftType, out leftRank) || !typeRanks.TryGetValue(rightType, out rightRank))
                return Error.CQ.AN(AMV.K(45563), new object[] { op, Explain(leftType), Explain(rightType) });

            // Every comparison operator returns inside this block without converting either
            // operand.
            if (op == BinaryOperatorKind.J ||
                op == BinaryOperatorKind.W ||
                op == BinaryOperatorKind.U ||
                op == BinaryOperatorKind.O ||
                op == BinaryOperatorKind.I ||
                op == BinaryOperatorKind.SQ)
            {
                // Comparisons reassign each operand a group: Blank 0, Numeric 1, Text 2, Logical
                // 3. Logical is tested before Numeric, so a value passing both tests lands in
                // group 3. A ranked value in no group returns the bare Error.CQ.
                if (left is Blank)
                    leftRank = 0;
                else if (left is Logical)
                    leftRank = 3;
                else if (left is Numeric)
                    leftRank = 1;
                else if (left is Text)
                    leftRank = 2;
                else
                    return Error.CQ;

                if (right is Blank)
                    rightRank = 0;
                else if (right is Logical)
                    rightRank = 3;
                else if (right is Numeric)
                    rightRank = 1;
                else if (right is Text)
                    rightRank = 2;
                else
                    return Error.CQ;

                // Operands of different groups never reach CompareTo; the group numbers decide the
                // result. For example, Numeric (1) < Text (2) yields true for BinaryOperatorKind.O.
                if (leftRank != rightRank)
                    return Compare(leftRank, rightRank, op);

                // Within one group the operands are cast to Base and compared by their own
                // CompareTo, with no conversion to a shared type.
                return Compare((Base)left, (Base)right, op);
            }

            // The default target is the operand type with the higher rank. For example, WWV.J (3)
            // with WWV.P (7) gives WWV.P. On equal ranks the left type is kept, and both sides
            // then share it.
            var targetType = rightRank > leftRank ? rightType : leftType;

            // Two operands drawn from WWV.VQ, WWV.SQ and WWV.O in any mix are computed as WWV.J,
            // as are two WWV.W operands.
            if ((leftType == WWV.VQ ||
                leftType == WWV.SQ ||
                leftType == WWV.O) &&
                (rightType == WWV.VQ ||
                rightType == WWV.SQ ||
                rightType == WWV.O))
            {
                targetType = WWV.J;
            }
            else if (leftType == WWV.W && rightType == WWV.W)
            {
                targetType = WWV.J;
            }
            else if (op != BinaryOperatorKind.QQ &&
                op != BinaryOperatorKind.VQ)
            {
                // For operators other than QQ and VQ, a WWV.W or WWV.U operand takes the other
                // side's type, raised to WWV.J when that type ranks below it. For example, WWV.U
                // with WWV.P gives WWV.P, while WWV.U with WWV.SQ (rank 1) gives WWV.J. Under QQ
                // and VQ the higher-rank default stands, so WWV.W with WWV.J stays WWV.W.
                if (leftType == WWV.W ||
                    leftType == WWV.U)
                {
                    if (rightType == WWV.W || rightType == WWV.U)
                        targetType = WWV.J;
                    else
                    {
                        targetType = rightType;
                        if (rightRank < typeRanks[WWV.J])
                            targetType = WWV.J;
                    }
                }
                else if (rightType == WWV.W || rightType == WWV.U)
                {
                    targetType = leftType;
                    if (leftRank < typeRanks[WWV.J])
                        targetType = WWV.J;
                }
            }

            // Both operands are converted to targetType in place. The originals are kept so that a
            // failed conversion can report the pre-conversion value and type.
            var originalLeft = left;
            if (!MWV.J(left, targetType, context, out left))
                return Error.CQ.AN(AMV.K(45317), new object[] { originalLeft, leftType, targetType });

            var originalRight = right;
            if (!MWV.J(right, targetType, context, out right))
                return Error.CQ.AN(AMV.K(45317), new object[] { originalRight, rightType, targetType });

            // Each typed branch casts both converted operands to the class matching targetType, so
            // MWV.J must return that class for the target type.
            if (targetType == WWV.J)
            {
                var leftNumber = (Number)left;
                var rightNumber = (Number)right;

                switch (op)
                {
                    case BinaryOperatorKind.QQ: return Numeric.RV(leftNumber, rightNumber);
                    case BinaryOperatorKind.VQ: return Numeric.PV(leftNumber, rightNumber);
                    case BinaryOperatorKind.P: return Numeric.SN(leftNumber, rightNumber);
                    case BinaryOperatorKind.V:
                        // Division checks for a zero divisor first and returns an Error.JQ value
                        // instead of calling QN.
                        if (rightNumber.IsZero)
                            return Error.JQ.AN(AMV.K(45707));

                        return Numeric.QN(leftNumber, rightNumber);
                    case BinaryOperatorKind.HQ:
                        // Only this branch inspects the HQ result for NaN, turning it into an
                        // Error.ZQ value.
                        var result = Numeric.NN(leftNumber, rightNumber);
                        if (result.IsNaN)
                            return Error.ZQ.AN(AMV.K(45742));

                        return result;

                    case BinaryOperatorKind.J:
                    case BinaryOperatorKind.W:
                    case BinaryOperatorKind.U:
                    case BinaryOperatorKind.O:
                    case BinaryOperatorKind.I:
                    case BinaryOperatorKind.SQ:
                        return Compare(leftNumber, rightNumber, op);

                    default:
                        break;
                }
            }
            else if (targetType == WWV.W)
            {
                var leftDate = (Date)left;
                var rightDate = (Date)right;

                switch (op)
                {
                    // Date uses its own RV and PV for QQ and VQ but Numeric's SN, QN and NN for P,
                    // V and HQ. The Time and Percent branches follow the same split.
                    case BinaryOperatorKind.QQ: return Date.RV(leftDate, rightDate);
                    case BinaryOperatorKind.VQ: return Date.PV(leftDate, rightDate);
                    case BinaryOperatorKind.P: return Numeric.SN(leftDate, rightDate);
                    case BinaryOperatorKind.V:
                        // XWV.V tests the divisor's raw Value here, where the WWV.J branch uses
                        // IsZero.
                        if (XWV.V(rightDate.Value))
                            return Error.JQ.AN(AMV.K(45707));

                        return Numeric.QN(leftDate, rightDate);
                    case BinaryOperatorKind.HQ: return Numeric.NN(leftDate, rightDate);

                    case BinaryOperatorKind.J:
                    case BinaryOperatorKind.W:
                    case BinaryOperatorKind.U:
                    case BinaryOperatorKind.O:
                    case BinaryOperatorKind.I:
                    case BinaryOperatorKind.SQ:
                        return Compare(leftDate, rightDate, op);

                    default:
                        break;
                }
            }
            else if (targetType == WWV.U)
            {
                var leftTime = (Time)left;
                var rightTime = (Time)right;

                switch (op)
                {
                    case BinaryOperatorKind.QQ: return Time.RV(leftTime, rightTime);
                    case BinaryOperatorKind.VQ: return Time.PV(leftTime, rightTime);
                    case BinaryOperatorKind.P: return Numeric.SN(leftTime, rightTime);
                    case BinaryOperatorKind.V:
                        if (XWV.V(rightTime.Value))
                            return Error.JQ.AN(AMV.K(45707));

                        return Numeric.QN(leftTime, rightTime);
                    case BinaryOperatorKind.HQ: return Numeric.NN(leftTime, rightTime);

                    case BinaryOperatorKind.J:
                    case BinaryOperatorKind.W:
                    case BinaryOperatorKind.U:
                    case BinaryOperatorKind.O:
                    case BinaryOperatorKind.I:
                    case BinaryOperatorKind.SQ:
                        return Compare(leftTime, rightTime, op);

                    default:
                        break;
                }
            }
            else if (targetType == WWV.I)
            {
                var leftPercent = (Percent)left;
                var rightPercent = (Percent)right;

                switch (op)
                {
                    case BinaryOperatorKind.QQ: return Percent.RV(leftPercent, rightPercent);
                    case BinaryOperatorKind.VQ: return Percent.PV(leftPercent, rightPercent);
                    case BinaryOperatorKind.P: return Numeric.SN(leftPercent, rightPercent);
                    case BinaryOperatorKind.V:
                        if (XWV.V(rightPercent.Value))
                            return Error.JQ.AN(AMV.K(45707));

                        return Numeric.QN(leftPercent, rightPercent);
                    case BinaryOperatorKind.HQ: return Numeric.NN(leftPercent, rightPercent);

                    case BinaryOperatorKind.J:
                    case BinaryOperatorKind.W:
                    case BinaryOperatorKind.U:
                    case BinaryOperatorKind.O:
                    case BinaryOperatorKind.I:
                    case BinaryOperatorKind.SQ:
                        return Compare(leftPercent, rightPercent, op);

                    default:
                        break;
                }
            }
            else if (targetType == WWV.P)
            {
                var leftCurrency = (Currency)left;
                var rightCurrency = (Currency)right;

                switch (op)
                {
                    // Currency keeps its own RV, PV, SN and QN, and uses Numeric.NN only for HQ.
                    case BinaryOperatorKind.QQ: return Currency.RV(leftCurrency, rightCurrency);
                    case BinaryOperatorKind.VQ: return Currency.PV(leftCurrency, rightCurrency);
                    case BinaryOperatorKind.P: return Currency.SN(leftCurrency, rightCurrency);
                    case BinaryOperatorKind.V:
                        if (XWV.V(rightCurrency.Value))
                            return Error.JQ.AN(AMV.K(45707));

                        return Currency.QN(leftCurrency, rightCurrency);
                    case BinaryOperatorKind.HQ: return Numeric.NN(leftCurrency, rightCurrency);

                    case BinaryOperatorKind.J:
                    case BinaryOperatorKind.W:
                    case BinaryOperatorKind.U:
                    case BinaryOperatorKind.O:
                    case BinaryOperatorKind.I:
                    case BinaryOperatorKind.SQ:
                        return Compare(leftCurrency, rightCurrency, op);

                    default:
                        break;
                }
            }
            else if (targetType == WWV.SQ)
            {
                var leftText = (Text)left;
                var rightText = (Text)right;

                switch (op)
                {
                    // Text only supports BinaryOperatorKind.J and BinaryOperatorKind.SQ, compared by string ==, which is ordinal
                    // and case-sensitive. Any other operator falls through to the type error.
                    case BinaryOperatorKind.J: return new Logical(leftText.Value == rightText.Value);
                    case BinaryOperatorKind.SQ: return new Logical(leftText.Value != rightText.Value);
                    default:
                        break;
                }
            }

            // Reached when the chosen target type has no case for op, or when targetType matches
            // none of the branches above.
            return Error.CQ.AN(AMV.K(45563), new object[] { op, Explain(leftType), Explain(rightType) });
        }

        private static object Compare(IComparable left, IComparable right, BinaryOperatorKind op)
        {
            switch (op)
            {
                case BinaryOperatorKind.O: return new Logical(left.CompareTo(right) < 0);
                case BinaryOperatorKind.I: return new Logical(left.CompareTo(right) <= 0);
                case BinaryOperatorKind.W: return new Logical(left.CompareTo(right) > 0);
                case BinaryOperatorKind.U: return new Logical(left.CompareTo(right) >= 0);
                case BinaryOperatorKind.J: return new Logical(left.CompareTo(right) == 0);
                case BinaryOperatorKind.SQ: return new Logical(left.CompareTo(right) != 0);
                default:
                    break;
            }

            return Error.CQ.AN(AMV.K(45563), new object[] { op, Explain(left.GetType()), Explain(right.GetType()) });
        }

        /// <summary>
        /// Returns the AMV.K string for each listed type and falls back to the CLR type name, so
        /// unlisted types still get a label in error messages.
        /// </summary>
        private static string Explain(System.Type type)
        {
            if (type == WWV.V)
                return AMV.K(45783);

            if (type == WWV.K)
                return AMV.K(45792);

            if (type == WWV.J)
                return AMV.K(16698);

            if (type == WWV.W)
                return AMV.K(16758);

            if (type == WWV.U)
                return AMV.K(16767);

            if (type == WWV.O)
                return AMV.K(45807);

            if (type == WWV.I)
                return AMV.K(16711);

            if (type == WWV.P)
                return AMV.K(16610);

            if (type == WWV.SQ)
                return AMV.K(13149);

            if (type == WWV.QQ)
                return AMV.K(45822);

            if (type == WWV.VQ)
                return AMV.K(2224);

            if (type == WWV.NQ)
                return AMV.K(45833);

            if (type == WWV.HQ)
                return AMV.K(45852);

            if (type == WWV.KQ)
                return AMV.K(45865);

            if (type == WWV.CQ)
                return AMV.K(45882);

            return type.Name;
        }
    }
}
