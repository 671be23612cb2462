using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;

namespace A
{
	/// <summary>
	/// Formula exception type, built with the same constructors as ExpressionException.
	/// </summary>
	internal class FormulaException : ExpressionException
	{
		public FormulaException()
		{
		}

		public FormulaException(string message) : base(message)
		{
		}

		public FormulaException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
