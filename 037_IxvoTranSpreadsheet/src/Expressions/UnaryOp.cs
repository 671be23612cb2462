/*
 * Names the operators that apply to one operand: plus, minus and percent.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
	internal enum UnaryOp
	{
		Plus, Minus, Percent
	}
}
