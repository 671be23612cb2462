/*
 * An ExpressionException subtype whose three constructors pass their arguments unchanged to the
 * matching base constructors.
 */
using System;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions 
{
	/// <summary>
	/// With no access modifier, this class is internal to its assembly.
	/// </summary>
	class InternalExpressionException : ExpressionException
	{
		public InternalExpressionException() : base() {}
		public InternalExpressionException(string message) : base(message) {}
		public InternalExpressionException(string message, Exception innerException) : base(message, innerException) {}
	}
}
