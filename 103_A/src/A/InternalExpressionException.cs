/*
 * Declares an internal exception type, derived from ExpressionException, that adds no members of
 * its own and only forwards its constructor arguments to the base.
 */
namespace A
{
    using IxvoTran.Spreadsheet.Wpf.Expressions;
    using System;

    
    internal class InternalExpressionException: ExpressionException
    {
        
        public InternalExpressionException()
        {
        }

        
        public InternalExpressionException(string message)
            : base (message)
        {
        }

        
        /// <summary>
        /// Wraps a causing exception by passing it and the message unchanged to the
        /// ExpressionException constructor.
        /// </summary>
        public InternalExpressionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
