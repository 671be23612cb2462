using System;

namespace IxvoTran.Scripting
{
	/// <summary>
	/// Some members, such as Ws and ExpressionList, are never produced by Parser. FunctionCall is
	/// only assigned after parsing, never matched against input.
	/// </summary>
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
		OpPower,
		OpOr,
		OpConditionalAnd,
		OpConditionalOr,
		OpDot,
		OpReference,
		OpAssign,
		Comma,
		OpFormat,
		Format,
		Discard,
		OpCulture,
		Culture,
		OpExpressionSeparator,
    }


	internal class Token
	{
        
        public Token( string text, TokenType type )
        {
            this.text = text;
            this.type = type;
        }

		public override string ToString()
		{
			return String.Format( "\"{0}\" [{1}]", text, type );    
		}


        public string Text
        {
            get { return text; }
        }

        public TokenType Type
        {
            get { return type; }
            // Setter exists so that Parser can retag an identifier as FunctionCall once it sees a
            // call.
            set { type = value; }
        }

        // fields
        private string text;
        private TokenType type;
    }
}
