/*
 * An ExpressionException subtype with empty, message-only and message-with-cause constructors that
 * forward their arguments to the base class.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions.Internal
{
    /// <summary>
    /// With no access modifier, the class is internal, so only its own assembly can see it.
    /// </summary>
    class InternalExpressionException : ExpressionException
    {
        public InternalExpressionException()
        {
        }

        public InternalExpressionException(String message) : base(message)
        {

        }
        public InternalExpressionException(String message, Exception innerException) : base(message, innerException)
        {
        }


    }
}
