/*
 * Resolves a bare identifier to a value: two fixed names give logical constants, then known errors
 * are matched, then a workbook named range becomes a Reference, otherwise null.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;

namespace A {
    internal sealed partial class LKE : IExpressionEvaluator {
        static EYM provider;
        static Error[] knownErrors;
        static Dictionary<string, TKE> functions;
        public LKE() {
        }
        /// <summary>
        /// Dictionary.Add throws on a duplicate Name, so each function name registers once.
        /// </summary>
        static void AddFunction(TKE function) { functions.Add(function.Name, function); }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier) {
            if (context == null) {
                throw new ArgumentNullException(QAM.U(34857));
            }

            // Constant and range lookups use this lowercased name, while the error loop compares
            // the original identifier case-sensitively.
            var name = identifier.ToLower();
            if (name == QAM.U(5775)) { return Logical.YE; }
            if (name == QAM.U(2459)) { return Logical.EE; }

            foreach (var item in knownErrors) {
                if (item.ToString() == identifier) return item;
            }
            // A null result means no such range, so the identifier resolves to null.
            var namedRange = context.Workbook.NamedRanges[name];
            if (namedRange != null)
                return new Reference(namedRange.CellRef);
            return null;
        }
    }
}
