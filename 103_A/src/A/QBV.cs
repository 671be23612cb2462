using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;

namespace A
{
	/// <summary>
	/// Formula exception type, built with the same constructors as ExpressionException.
	/// </summary>
	internal class QBV : ExpressionException
	{
		public QBV()
		{
		}

		public QBV(string message) : base(message)
		{
		}

		public QBV(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
