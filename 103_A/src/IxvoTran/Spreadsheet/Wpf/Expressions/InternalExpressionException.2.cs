/*
 * Declares an ExpressionException subtype whose three constructors pass nothing, a message, or a
 * message plus inner exception straight to the base.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    class InternalExpressionException : ExpressionException
    {
        public InternalExpressionException()
            : base()
        {
        }

        public InternalExpressionException(string message)
			: base(message)
		{
		}

		public InternalExpressionException(string message, Exception ex)
			: base(message, ex)
		{
		}
    }
}
