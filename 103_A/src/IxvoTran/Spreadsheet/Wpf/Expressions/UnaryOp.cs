/*
 * Lists the unary operators: sign plus, sign minus and percent.
 */
namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal enum UnaryOp
	{
		Plus,
		Minus,
		Percent
	}
}
