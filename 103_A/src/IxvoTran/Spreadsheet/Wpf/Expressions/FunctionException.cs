using System;
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    using System;

    /// <summary>
    /// Derives from ExpressionException, so a handler catching ExpressionException also receives
    /// these function errors. The constructors only pass their arguments on to the base.
    /// </summary>
    class FunctionException : IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionException
    {
        /// <summary>
        ///  Initializes a new instance of the FunctionException class
        /// </summary>
        public FunctionException()
        {
        }

        /// <summary>
        ///  Initializes a new instance of the FunctionException class
        /// </summary>
        public FunctionException(string message) : base(message)
        {
        }

        /// <summary>
        ///  Initializes a new instance of the FunctionException class
        /// </summary>
        public FunctionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
