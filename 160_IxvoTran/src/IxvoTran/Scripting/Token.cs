using System;

namespace IxvoTran.Scripting
{
	internal enum TokenType
	{
		Text,
		Null,
		Ws,

		Osb,
		Csb,
		Ob,
		Cb,
		Identifier,
		FunctionCall,
		ExpressionList,
		
		FloatNumber,
		IntNumber,
		String,
		Color,

		OpAdd,
		OpSubtract,
		OpMultiply,
		OpDivide,
		OpMod,
		OpLess,
		OpGreater,
		OpEqual,
		OpNotEqual,
		OpLessOrEqual,
		OpGreaterOrEqual,
		OpNot,
		OpAnd,
		OpXor,
		OpOr,
		OpConditionalAnd,
		OpConditionalOr,
		OpDot,
		OpAssign,

		Comma,

		OpFormat,
		Format,
		Discard,

		OpCulture,
		Culture,

		OpExpressionSeparator
	}

	internal class Token
	{
		string text;
		TokenType type;

		public Token(string text, TokenType type)
		{
			this.text = text;
			this.type = type;
		}

		public string Text { get { return text; } }
		/// <summary>
		/// Settable because Parser changes Identifier to FunctionCall in place.
		/// </summary>
		public TokenType Type { get { return type; } set { type = value; } }

		public override string ToString()
		{
			return string.Format("\"{0}\" [{1}]", text, type);
		}
	}
}
