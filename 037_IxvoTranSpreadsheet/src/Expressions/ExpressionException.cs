using System;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Represents a runtime error during evaluation of a formula.
	/// </summary>
	internal class ExpressionException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the ExpressionException class with no message.
		/// </summary>
		public ExpressionException() { }

		/// <summary>
		/// Initializes a new instance of the ExpressionException class with the specified message.
		/// </summary>
		public ExpressionException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the ExpressionException class with the specified message and inner exception.
		/// </summary>
		public ExpressionException(string message, Exception innerException) : base(message, innerException) { }
	}

	/// <summary>
	/// Is thrown when at runtime an undefined function is referenced in a formula.
	/// </summary>
	internal class FunctionNotFoundException : ExpressionException
	{
		/// <summary>
		/// Initializes a new instance of the FunctionNotFoundException class with no message.
		/// </summary>
		public FunctionNotFoundException() { }

		/// <summary>
		/// Initializes a new instance of the FunctionNotFoundException class with the specified message.
		/// </summary>
		/// <param name="message"></param>
		public FunctionNotFoundException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the FunctionNotFoundException class with the specified message and inner exception.
		/// </summary>
		public FunctionNotFoundException(string message, Exception innerException) : base(message, innerException) { }
	}
}
