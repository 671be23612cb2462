/*
 * Turns a bare identifier from an expression into a value: true and false in any case become
 * logical constants, an exact text match in the shared error-literal table returns that error, and
 * otherwise a named range found by the lowercased name yields a reference to its cells.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf
{
    using Expressions;
    internal sealed partial class ExpressionEvaluator : IExpressionEvaluator
    {
        private static ExpressionParser s_parser;
        private static Error[] s_errorLiterals;
        private static Dictionary<string, ExpressionFunction> s_functions;

        private static void AddFunction(ExpressionFunction method)
        {
            // Dictionary.Add throws on a duplicate name, so each function name can be registered
            // only once.
            s_functions.Add(method.Name, method);
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            // Is it a reserved identifier?
            string id = identifier.ToLower();
            switch (id)
            {
                case ("true"):
                {
                    return Logical.True;
                }
                default:
                {
                    if (id == ("false"))
                    {
                        return Logical.False;
                    }
                    break;
                }
            }
            // Is it an error literal?
            foreach (Error err in s_errorLiterals)
            {
                // Compares with the original identifier, so unlike true and false this match is
                // case-sensitive.
                if (err.ToString() == identifier)
                {
                    return err;
                }
            }
            //Is it a named range?
            var namedRange = context.Workbook.NamedRanges[id];
            if (namedRange != null)
            {
                return new Reference(namedRange.CellRef);
            }
            // Null means the identifier matched none of the three kinds.
            return null;
        }
    }
}
