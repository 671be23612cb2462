/*
 * Resolves a spreadsheet identifier to a value: two fixed keywords become logical constants, known
 * error names become their error objects, and workbook named ranges become cell references.
 * Anything else yields null.
 */
namespace A {

    using System;
    using System.Collections.Generic;

    internal sealed partial class KKD : IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluator {

    #region Private static fields

        /// <summary>
        /// Keyed by each definition's Name and, being static, shared by every instance.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, KKD.SCD> definitions;

        private static XRD state;

        private static IxvoTran.Spreadsheet.Wpf.Expressions.Error[] errors;

    #endregion

    #region Constructors

        public KKD() {}

    #endregion

    #region Private static methods

        /// <summary>
        /// Dictionary.Add throws on a Name already present, so duplicates are rejected rather than
        /// replaced.
        /// </summary>
        private static void AddDefinition(KKD.SCD definition) { definitions.Add(definition.Name, definition);}

    #endregion

    #region Methods

        public object EvaluateIdentifier(IxvoTran.Spreadsheet.Wpf.Expressions.IExpressionEvaluatorContext context, string identifier) {
            if (context == null) {
                throw new System.ArgumentNullException(BYD.U(45879));
            }
            // The keyword tests and named-range lookup use this lowercased form.
            string i = identifier.ToLower();
            if (i == BYD.U(6098)) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.FQ;
            }
            if (i == BYD.U(2782)) {
                return IxvoTran.Spreadsheet.Wpf.Expressions.Logical.QQ;
            }
            // Errors are compared with the original identifier, so this match stays
            // case-sensitive.
            foreach (IxvoTran.Spreadsheet.Wpf.Expressions.Error V in errors) {
                if (V.ToString() == identifier) {
                    return V;
                }
            }
            IxvoTran.Spreadsheet.Wpf.NamedRange d = context.Workbook.NamedRanges[i];
            if (d != null) {
                return new IxvoTran.Spreadsheet.Wpf.Expressions.Reference(d.CellRef);
            }
            // Reached when no keyword, error or named range matches.
            return null;
        }

    #endregion
    }
}
