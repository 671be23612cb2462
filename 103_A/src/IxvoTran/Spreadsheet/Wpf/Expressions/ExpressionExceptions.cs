/*
 * Declares the expression exception types: a serializable base with optional message and inner
 * exception, and FunctionNotFoundException derived from it, each forwarding its constructors to
 * Exception.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	[Serializable]
	internal class ExpressionException : Exception
	{
		public ExpressionException()
		{
		}

		public ExpressionException(string message)
			: base(message)
		{
		}

		public ExpressionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}

	/// <summary>
	/// Derives from ExpressionException, so handlers for the base also catch it.
	/// </summary>
	internal class FunctionNotFoundException : ExpressionException
	{
		public FunctionNotFoundException()
		{
		}

		public FunctionNotFoundException(string message)
			: base(message)
		{
		}

		public FunctionNotFoundException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
