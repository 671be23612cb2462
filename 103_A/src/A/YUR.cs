/*
 * Resolves a bare identifier in a spreadsheet expression to a value: it tries two logical
 * constants, then the static error list, then the workbook's named ranges, and returns null when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class YUR : IExpressionEvaluator
    {
        public object EvaluateIdentifier(IExpressionEvaluatorContext context, String identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(LKR.U(45879));
            }
            // The constants and named ranges are looked up by this lower-cased key, but errors are
            // matched against the identifier as written.
            string key = identifier.ToLower();
            if (key == LKR.U(6098))
            {
                return Logical.BQ;
            }
            if (key == LKR.U(2782))
            {
                return Logical.QQ;
            }
            foreach (Error error in errors)
            {
                if (error.ToString() == identifier)
                {
                    return error;
                }
            }
            var spreadsheet = context.Workbook;
            // A null entry falls through to the final null result.
            var namedRange = spreadsheet.NamedRanges[key];
            if (namedRange != null)
            {
                return new Reference(namedRange.CellRef);
            }
            return null;
        }

        static MDR state;
        static Error[] errors;
        static Dictionary<String, AGR> functions;

        static void AddFunction(AGR function)
        {
            // Dictionary.Add throws on a duplicate name.
            functions.Add(function.Name, function);
        }

    }
}
