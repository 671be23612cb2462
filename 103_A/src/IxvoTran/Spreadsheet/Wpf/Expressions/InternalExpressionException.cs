/*
 * Declares an exception kind derived from ExpressionException, whose three constructors pass
 * nothing, a message, or a message with its cause to the base.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    class InternalExpressionException : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionException
    {
        public InternalExpressionException()
        {
        }
        public InternalExpressionException(string message) : base(message)
        {
        }
        public InternalExpressionException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
}
