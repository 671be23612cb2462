using System;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    /// <summary>
    /// An internal expression exception.
    /// </summary>
    class InternalExpressionException : ExpressionException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalExpressionException" /> class.
        /// </summary>
        public InternalExpressionException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalExpressionException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InternalExpressionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalExpressionException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public InternalExpressionException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
