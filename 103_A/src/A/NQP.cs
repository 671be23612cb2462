/*
 * Resolves a bare identifier in a spreadsheet expression: two fixed words give logical true or
 * false, then an error value with matching text, then a workbook named range wrapped as a
 * reference, otherwise null. Functions are kept in a shared static table keyed by name.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class NQP : IExpressionEvaluator
    {
        #region static

        private static Error[] errorValues;
        private static Dictionary<string, NQP.FRP> functions;
        
        private static void RegisterFunction(NQP.FRP function)
        {
            // Dictionary.Add throws if a function with the same name is already registered.
            NQP.functions.Add(function.Name, function);
        }
        
        #endregion

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
            {
                throw new ArgumentNullException(YLP.P(45836));
            }
            // The lowercased copy drives the keyword checks and the named-range lookup, but error
            // matching below compares the original spelling.
            string text = identifier.ToLower();
            if (text == YLP.P(6098))
            {
                return Logical.True;
            }
            else if (text == YLP.P(2782))
            {
                return Logical.False;
            }

            foreach (Error error in NQP.errorValues)
            {
                if (error.ToString() == identifier)
                {
                    return error;
                }
            }
            NamedRange namedRange = context.Workbook.NamedRanges[text];
            if (namedRange != null)
            {
                return new Reference(namedRange.CellRef);
            }
            // Null signals that no keyword, error value or named range matched.
            return null;
        }
    }
}
