/*
 * An exception type derived from ExpressionException, whose three constructors pass their
 * arguments unchanged to the base constructors.
 */
using System;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    class LetException : ExpressionException
    {
        public LetException() : base() { }
        public LetException(string message) : base(message) { }
        public LetException(string message, Exception inner) : base(message, inner) { }


    }
}
