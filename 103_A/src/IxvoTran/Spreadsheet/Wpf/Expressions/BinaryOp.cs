/*
 * Lists the binary operators an expression can apply to two operands.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal enum BinaryOp
	{
		Divide,
		Dot,
		Equal,
		Greater,
		GreaterOrEqual,
		Less,
		LessOrEqual,
		Multiply,
		NotEqual,
		Add,
		Subtract,
		Concat,
		Exponent
	}
}
