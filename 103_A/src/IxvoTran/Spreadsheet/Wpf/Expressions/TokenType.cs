namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	/// <summary>
	/// Tokens for formula text. Spaces have two kinds: Special for a space outside a range or
	/// matrix, and Ws for other spaces. The two-character operators &lt;&gt;, &lt;= and &gt;= each
	/// have their own kind.
	/// </summary>
	internal enum TokenType
	{
		Special, //space that is not in a range or matrix
		Ws, //spaces
		Ob, //(
		Cb, //)
		Ocb, //{
		Ccb, //}
		Vline, //vertical line used to delimit the args in a function call
		Matrix, //a matrix
		MatrixRow, //a matrix internal representation of a row
		Identifier, //a named value
		Error,
		CellIndex,
		ColumnIndex,
		RowIndex,
		SheetRef,
		FunctionCall,
		FloatNumber,
		IntNumber,
		String,
		OpConcat, //'&'
		OpExponent, //'^'
		OpPlus, //'+'
		OpMinus, //'-'
		OpMultiply, //'*'
		OpDivide, //'/'
		OpPercent, //'%'
		OpLess, //'<'
		OpGreater, //'>'
		OpEqual, //'='
		OpNotEqual, //'<>'
		OpLessOrEqual, //'<='
		OpGreaterOrEqual, //'>='
		OpDot, //'.' dereferencing
		OpSheetRef, //'!' reference to a different sheet
		OpCellRange, //':' reference to a range of cells
		Semicolon,
		Comma
	}
}
