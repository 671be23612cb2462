/*
 * Resolves a bare identifier in a spreadsheet expression to a value. It checks, in order, two
 * reserved names that map to logical constants, then the static error table, then the workbook's
 * named ranges. The error and function tables are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class VIK : IExpressionEvaluator
    {
        private static WFK state = null;
        private static Error[] errors = null;
        private static Dictionary<string, JDK> functions;

        public VIK()
        {
        }

        private static void AddFunction(JDK function)
        {
            // Dictionary.Add throws on a duplicate name, so each function name can be registered
            // only once.
            VIK.functions.Add(function.Name, function);
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(PTK.P(45836));
            }
            // Lowercasing makes the reserved-name and named-range lookups case-insensitive, but
            // the error loop compares the original identifier, so error names must match exactly.
            string name = identifier.ToLower();
            if (name == PTK.P(6098))
            {
                return Logical.NE;
            }
            if (name == PTK.P(2782))
            {
                return Logical.EE;
            }
            foreach (Error error in errors)
            {
                if (error.ToString() == identifier)
                {
                    return error;
                }
            }
            NamedRange namedRange = context.Workbook.NamedRanges[name];
            if (namedRange != null)
            {
                // A named range resolves to a reference to its cells rather than to their values.
                return new Reference(namedRange.CellRef);
            }
            // Null means the identifier matched nothing.
            return null;
        }
    }
}
