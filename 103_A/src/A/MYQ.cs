/*
 * Resolves a bare expression identifier by trying two reserved words first, then an error value
 * whose text matches, then a workbook named range, and otherwise returns null.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Collections.Generic;

namespace A {
    sealed partial class MYQ : IExpressionEvaluator {
        static LNQ YY;
        static Error[] errorValues;
        private static Dictionary<string, FYQ> functions;

        public MYQ() {
        }

        /// <summary>
        /// Dictionary.Add throws if a function with the same Name is already registered.
        /// </summary>
        private static void RegisterFunction(FYQ function) {
            functions.Add( function.Name, function );
        }

        public object EvaluateIdentifier(IExpressionEvaluatorContext context, string identifier) {
            if ( context == null ) {
                throw new System.ArgumentNullException( SBQ.I( 34857 ) );
            }

            // Reserved words and named ranges are matched on the lowercased name, but error values
            // are compared with the original text, so only they are case-sensitive.
            string name = identifier.ToLower();
            if ( name == SBQ.I( 5775 ) ) {
                return Logical.PY;
            }
            if ( name == SBQ.I( 2459 ) ) {
                return Logical.YY;
            }

            foreach ( Error error in errorValues ) {
                if ( error.ToString() == identifier ) {
                    return error;
                }
            }

            // A found range becomes a Reference to its cells.
            IxvoTran.Spreadsheet.Wpf.NamedRange namedRange = context.Workbook.NamedRanges[name];
            if ( namedRange != null ) {
                return new IxvoTran.Spreadsheet.Wpf.Expressions.Reference( namedRange.CellRef );
            }

            return null;
        }
    }
}
