/*
 * Resolves identifiers in formulas and reads operand values for the evaluator. EvaluateIdentifier
 * tries the two logical keywords first, then the error constants held in QQ, then the workbook's
 * named ranges, and returns null when none match. YQ turns a value into text. OQ gives a value's
 * size and LQ reads one cell of it by offset, so callers can walk a reference or array cell by
 * cell.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Globalization;
using System.Collections.Generic;

namespace A
{
    internal sealed partial class SBV : IExpressionEvaluator
    {
        private static JWV SQ;
        private static Error[] QQ;
        /// <summary>
        /// Function table keyed by name; UQ fills it, and Dictionary.Add throws if a name is
        /// already present.
        /// </summary>
        private static Dictionary<string, BDV> VQ;

        public SBV()
        {
        }

        static void UQ(BDV function)
        {
            VQ.Add(function.Name, function);
        }

        // IExpressionEvaluator implementation.

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(AMV.K(46127));
            }

            // Keywords are matched after lowering the identifier. The error names below compare
            // against the original identifier, so their case must match exactly.
            string name = identifier.ToLower();
            if (name == AMV.K(6098))
                return Logical.SQ;
            if (name == AMV.K(2782))
                return Logical.QQ;

            foreach (Error constant in QQ)
            {
                if (constant.ToString() == identifier)
                {
                    return constant;
                }
            }

            // Named ranges are looked up by the lowercased name, so this lookup ignores case.
            NamedRange range = context.Workbook.NamedRanges[identifier.ToLower()];
            if (range != null)
            {
                return new Reference(range.CellRef);
            }

            return null;
        }

        private string YQ(object value)
        {
            if (value == null || value is Blank)
                return "";

            if (value is Numeric)
            {
                // For example, 3.0 prints as "3" and 2.5 as "2.5". Invariant culture keeps '.' as
                // the decimal point whatever the user's locale.
                double number = ((Numeric)value).Value;

                // convert to integer only if the integer part has no precision loss
                if (number == (long)number)
                {
                    long longValue = (long)number;
                    return longValue.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return number.ToString(CultureInfo.InvariantCulture);
                }
            }
            else
                return value.ToString();
        }

        private SBV.ADV OQ(object value, EvaluationContext context)
        {
            if (value is IxvoTran.Spreadsheet.Wpf.Expressions.Reference)
            {
                CellRef CellRef = ((IxvoTran.Spreadsheet.Wpf.Expressions.Reference)value).Value;
                // Width is passed before height, the same column-then-row order used for arrays
                // below.
                return new SBV.ADV(CellRef.Width, CellRef.Height);
            }
            else if (value is TWV)
            {
                TWV array = (TWV)value;
                return new SBV.ADV(array.Columns, array.Rows);
            }
            // Any other value counts as a single 1 by 1 cell.
            return new SBV.ADV(1, 1);
        }

        private Base LQ(object value, EvaluationContext context, int column, int row)
        {
            if (value is IxvoTran.Spreadsheet.Wpf.Expressions.Reference)
            {
                CellRef CellRef = ((IxvoTran.Spreadsheet.Wpf.Expressions.Reference)value).Value;
                // Column and row are zero-based offsets from the reference's top-left cell, so
                // offset (0,0) reads the cell at Left, Top.
                return (Base)context.JQ(CellRef.SheetRef, CellRef.Left + column, CellRef.Top + row);
            }
            else if (value is TWV)
            {
                return ((TWV)value).Value[column, row];
            }
            return null;
        }
    }
}
