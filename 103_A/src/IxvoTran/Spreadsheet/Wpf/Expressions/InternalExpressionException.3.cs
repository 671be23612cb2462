/*
 * Declares an internal exception type derived from ExpressionException, whose three constructors
 * pass any message and inner exception straight to the base constructors.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions {
    internal class InternalExpressionException : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionException {
        public InternalExpressionException() {
        }
        public InternalExpressionException(string message) : base(message) {
        }
        public InternalExpressionException(string message, System.Exception innerException) : base(message, innerException) {
        }
    }
}
