/*
 * Names the operators that combine two operands in an expression.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
	internal enum BinaryOp
	{
		Divide, Dot, Equal, Greater, GreaterOrEqual, Less,
		LessOrEqual, Multiply, NotEqual, Add, Subtract, Concat, Exponent
	}
}
