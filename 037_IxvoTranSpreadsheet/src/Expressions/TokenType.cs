/*
 * Names the token kinds found in expression text, including identifiers, errors, cell, column and
 * row indexes, float and integer numbers, strings, and operators.
 */
namespace IxvoTran.Spreadsheet.Expressions
{
	internal enum TokenType
	{
		Special,
		Ws,
		Ob,
		Cb,
		Ocb,
		Ccb,
		Vline,
		Matrix,
		MatrixRow,
		Identifier,
		Error,
		CellIndex,
		ColumnIndex,
		RowIndex,
		SheetRef,
		FunctionCall,
		FloatNumber,
		IntNumber,
		String,
		OpConcat,
		OpExponent,
		OpPlus,
		OpMinus,
		OpMultiply,
		OpDivide,
		OpPercent,
		OpLess,
		OpGreater,
		OpEqual,
		OpNotEqual,
		OpLessOrEqual,
		OpGreaterOrEqual,
		OpDot,
		OpSheetRef,
		OpCellRange,
		Semicolon,
		Comma
	}
}
