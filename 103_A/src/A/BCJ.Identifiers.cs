/*
 * Resolves an expression identifier to a value by checking two keyword literals
 * case-insensitively, then error values by exact text, then the workbook's named ranges, and
 * otherwise returns null.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal sealed partial class BCJ : IExpressionEvaluator
    {
        static SVJ shared;
        static Error[] errorValues;

        static Dictionary<string, IWJ> functions;

        public BCJ()
        {
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name, so each function name can be registered only
        /// once.
        /// </summary>
        static void RegisterFunction(IWJ function) =>
            functions.Add(function.Name, function);

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier)
        {
            if (context == null)
                throw new ArgumentNullException(OMJ.U(45879));

            string lower = identifier.ToLower();
            if (lower == OMJ.U(6098))
                return Logical.AY;
            if (lower == OMJ.U(2782))
                return Logical.YY;

            // Compares against the original identifier, so error names are case-sensitive.
            foreach (var er in errorValues)
                if (er.ToString() == identifier)
                    return er;

            // Looks up the named range by the lowercased name.
            var r = context.Workbook.NamedRanges[lower];
            if (r != null) return new Reference(r.CellRef);
            return null;
        }
    }
}
