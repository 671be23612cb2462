/*
 * An internal ExpressionException subtype whose three constructors add nothing and pass any
 * message and inner exception straight to the base.
 */
namespace IxvoTran.Spreadsheet.Wpf.Internal
{
	using System;

	internal class InternalExpressionException : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionException
	{
		public InternalExpressionException() { }

		public InternalExpressionException(string message) : base(message) { }

		public InternalExpressionException(string message, Exception innerException) : base(message, innerException) { }
	}
}
