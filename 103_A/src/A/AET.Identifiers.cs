/*
 * Turns a bare identifier in an expression into a value by trying, in order, the boolean literals,
 * the error values and the workbook's named ranges, and returns null when none matches. Add puts a
 * function into the shared table, keyed by its name.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace A
{
    /// <summary>
    /// Evaluates expressions.
    /// </summary>
    internal sealed partial class AET: IExpressionEvaluator
    {
        private static HCT sharedState;
        private static Error[] errors;
        private static Dictionary<string, FET> Functions;

        public object EvaluateIdentifier(
            IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var lowerIdentifier = identifier.ToLower();
            switch (lowerIdentifier)
            {
                case "true":
                    return Logical.TRUE;
                case "false":
                    return Logical.FALSE;
            }

            // Errors are compared with the original identifier, not the lowercased one, so this
            // match is case-sensitive, unlike true and false.
            foreach (Error error in errors)
            {
                if (error.ToString() == identifier)
                {
                    return error;
                }
            }

            // The lowercased identifier is the key here, so a hit yields a Reference to that
            // name's cell reference.
            var name = context.Workbook.NamedRanges[lowerIdentifier];
            if (name != null)
            {
                return new Reference(name.CellRef);
            }

            return null;
        }

        private static void Add(FET function)
        {
            // Dictionary.Add throws on a duplicate key, so each function name can be added only
            // once.
            Functions.Add(function.Name, function);
        }
    }
}
