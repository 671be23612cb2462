using System;
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Operators which can be used in expressions.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Operators
    {
        /// <summary>
        /// Multiplies two numbers.
        /// </summary>
        [Category("Arithmetic")]
        [Description("Multiplies two numbers.")]
        [OperatorSymbol("*")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void Mul() { }

        /// <summary>
        /// Divides two numbers.
        /// </summary>
        [Category("Arithmetic")]
        [Description("Divides two numbers.")]
        [OperatorSymbol("/")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void Div() { }

        /// <summary>
        /// Divides two numbers and returns only the remainder.
        /// </summary>
        [Category("Arithmetic")]
        [Description("Divides two numbers and returns only the remainder.")]
        [OperatorSymbol("%")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void Mod() { }

        /// <summary>
        /// Adds two numbers. Also used to concatenate two strings.
        /// </summary>
        [Category("Arithmetic;Concatenation")]
        [Description("Adds two numbers. Also used to concatenate two strings.")]
        [OperatorSymbol("+")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void Add() { }

        /// <summary>
        /// Subtracts two numbers or indicates the negative value of a numeric expression.
        /// </summary>
        [Category("Arithmetic")]
        [Description("Subtracts two numbers or indicates the negative value of a numeric expression.")]
        [OperatorSymbol("-")]
        [OperatorExample("[expr1 {0} expr2]\n[{0}expr]")]
        public void Sub() { }

        /// <summary>
        /// Checks if the left operand is less than the right operand.
        /// </summary>
        [Description("Checks if the left operand is less than the right operand.")]
        [Category("Comparison")]
        [OperatorSymbol("<")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void LessThan() { }

        /// <summary>
        /// Checks if the left operand is less than or equal to the right operand.
        /// </summary>
        [Category("Comparison")]
        [Description("Checks if the left operand is less than or equal to the right operand.")]
        [OperatorSymbol("<=")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void LessThanOrEqual() { }

        /// <summary>
        /// Checks if the left operand is greater than the right operand.
        /// </summary>
        [Description("Checks if the left operand is greater than the right operand.")]
        [Category("Comparison")]
        [OperatorSymbol(">")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void GreaterThan() { }

        /// <summary>
        /// Checks if the left operand is greater than or equal to the right operand.
        /// </summary>
        [Category("Comparison")]
        [Description("Checks if the left operand is greater than or equal to the right operand.")]
        [OperatorSymbol(">=")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void GreaterThanOrEqual() { }

        /// <summary>
        /// Checks if the two operands are equal.
        /// </summary>
        [Category("Comparison")]
        [Description("Checks if the two operands are equal.")]
        [OperatorSymbol("==")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void Equal() { }

        /// <summary>
        /// Checks if the two operands are not equal.
        /// </summary>
        [Category("Comparison")]
        [Description("Checks if the two operands are not equal.")]
        [OperatorSymbol("!=")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void NotEqual() { }

        /// <summary>
        /// Performs logical negation on a boolean expression.
        /// </summary>
        [Description("Performs logical negation on a boolean expression.")]
        [Category("Logical/Bitwise")]
        [OperatorSymbol("!")]
        [OperatorExample("[{0}expr]")]
        public void Not() { }

        /// <summary>
        /// Performs bitwise conjunction on two numeric expressions.
        /// </summary>
        [Category("Logical/Bitwise")]
        [Description("Performs bitwise conjunction on two numeric expressions.")]
        [OperatorSymbol("&")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void And() { }

        /// <summary>
        /// Performs bitwise disjunction on two numeric expressions.
        /// </summary>
        [Category("Logical/Bitwise")]
        [Description("Performs bitwise disjunction on two numeric expressions.")]
        [OperatorSymbol("|")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void Or() { }

        /// <summary>
        /// Performs bitwise exclusion on two numeric expressions.
        /// </summary>
        [Category("Logical/Bitwise")]
        [Description("Performs bitwise exclusion on two numeric expressions.")]
        [OperatorSymbol("^")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void Xor() { }

        /// <summary>
        /// Performs a logical conjunction on two Boolean expressions.
        /// </summary>
        [Category("Logical/Bitwise")]
        [Description("Performs a logical conjunction on two Boolean expressions.")]
        [OperatorSymbol("&&")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void ConditionalAnd() { }

        /// <summary>
        /// Performs a logical disjunction on two Boolean expressions.
        /// </summary>
        [Category("Logical/Bitwise")]
        [Description("Performs a logical disjunction on two Boolean expressions.")]
        [OperatorSymbol("||")]
        [OperatorExample("[expr1 {0} expr2]")]
        public void ConditionalOr() { }

        /// <summary>
        /// Performs formatting on an expression.
        /// </summary>
        [Category("Formatting")]
        [Description("Performs formatting on an expression.")]
        [OperatorSymbol("@")]
        [OperatorExample("[expr {0} \"formattingString\"]")]
        public void Format() { }
    }
}
