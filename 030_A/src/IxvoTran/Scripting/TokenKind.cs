namespace IxvoTran.Scripting
{
	/// <summary>
	/// Kind of a script token. Tokenizer, Parser and ByteCode each name the kinds in their own
	/// words; the names that mean the same token are aliases of one value. Tokenizer reads every
	/// number as Number, so numbers are parsed and pushed as doubles.
	/// </summary>
	internal enum TokenKind
	{
		/// <summary>Text outside square brackets, pushed as it is.</summary>
		Text,
		Name = Text,

		/// <summary>The four-character keyword.</summary>
		Null,
		Keyword = Null,

		Osb,
		OpenBracket = Osb,
		LeftSquare = Osb,

		Csb,
		CloseBracket = Csb,
		RightSquare = Csb,

		Ob,
		OpenParen = Ob,
		LeftParen = Ob,

		Cb,
		CloseParen = Cb,
		RightParen = Cb,

		Identifier,

		/// <summary>Set by the parser on an identifier followed by an argument list.</summary>
		FunctionCall,
		Function = FunctionCall,

		FloatNumber,
		Float = FloatNumber,
		Number = FloatNumber,

		IntNumber,
		Integer = IntNumber,

		String,

		/// <summary>A literal resolved through EvaluationContext.ParseObject.</summary>
		Color,
		RawQuantity = Color,
		DateTime = Color,

		OpAdd,
		Plus = OpAdd,

		OpSubtract,
		Minus = OpSubtract,

		OpMultiply,
		Multiply = OpMultiply,
		Star = OpMultiply,

		OpDivide,
		Divide = OpDivide,
		ForwSlash = OpDivide,

		OpMod,
		Modulo = OpMod,
		Percent = OpMod,

		OpLess,
		LessThan = OpLess,
		Less = OpLess,

		OpGreater,
		GreaterThan = OpGreater,
		Greater = OpGreater,

		OpEqual,
		EqualsTo = OpEqual,
		Equal = OpEqual,

		OpNotEqual,
		NotEqualsTo = OpNotEqual,
		NotEquals = OpNotEqual,

		OpLessOrEqual,
		LessThanOrEqualsTo = OpLessOrEqual,
		LessEqual = OpLessOrEqual,

		OpGreaterOrEqual,
		BiggerThanOrEqualsTo = OpGreaterOrEqual,
		GreaterEqual = OpGreaterOrEqual,

		OpNot,
		LogicalNot = OpNot,
		Exclamation = OpNot,

		/// <summary>Bitwise "&amp;".</summary>
		OpAnd,
		LogicalAnd = OpAnd,
		BitAnd = OpAnd,

		OpXor,
		Xor = OpXor,
		BitXor = OpXor,

		OpPower,
		Pow = OpPower,
		Caret = OpPower,

		/// <summary>Bitwise "|".</summary>
		OpOr,
		LogicalOr = OpOr,
		BitOr = OpOr,

		/// <summary>"&amp;&amp;".</summary>
		OpConditionalAnd,
		And = OpConditionalAnd,
		LogicAnd = OpConditionalAnd,

		/// <summary>"||".</summary>
		OpConditionalOr,
		Or = OpConditionalOr,
		LogicOr = OpConditionalOr,

		OpDot,
		FullStop = OpDot,
		Dot = OpDot,

		/// <summary>"!" when CompileOptions.InterpretExclamationAsReference is set.</summary>
		OpReference,
		MajorEvaluationOperator = OpReference,
		Reference = OpReference,

		OpAssign,
		Assign = OpAssign,

		Comma,
		Separator = Comma,

		/// <summary>"@": formats the value before it.</summary>
		OpFormat,
		AtSymbol = OpFormat,
		FormatText = OpFormat,

		/// <summary>The quoted format string after "@".</summary>
		Format,
		MemberCall = Format,
		FormatString = Format,

		/// <summary>"!" after "@": no format.</summary>
		Discard,
		MemberExclamation = Discard,
		EmptyFormat = Discard,

		/// <summary>":" after "@".</summary>
		OpCulture,
		ColonSymbol = OpCulture,
		Colon = OpCulture,

		/// <summary>The quoted culture name after ":".</summary>
		Culture,
		TypeReference = Culture,

		/// <summary>";" between statements.</summary>
		OpExpressionSeparator,
		EndOfStatement = OpExpressionSeparator,
		Semicolon = OpExpressionSeparator,

		Hash,
		End,
	}
}
