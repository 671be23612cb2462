/*
 * Declares an internal subclass of ExpressionException that adds no members and passes each of its
 * three constructors straight to the matching base constructor.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;

namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal class ExpressionEvaluationException : ExpressionException
    {
        public ExpressionEvaluationException()
            : base()
        {
        }

        public ExpressionEvaluationException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Passes the causing exception to the base class so callers can read it as the inner
        /// exception.
        /// </summary>
        public ExpressionEvaluationException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
