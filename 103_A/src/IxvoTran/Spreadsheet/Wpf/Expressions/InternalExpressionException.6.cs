/*
 * Declares an exception type derived from ExpressionException, whose three constructors pass any
 * message and inner exception straight to the base.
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
