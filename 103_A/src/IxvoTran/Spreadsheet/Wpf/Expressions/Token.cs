/*
 * Holds one lexer token: its text, its type and an integer Index that the parser copies onto
 * synthetic matrix nodes. Clone copies all three, while ToString and the hash use text and type
 * only.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class Token : ICloneable
	{
		public Token(string text, TokenType type)
		{
			this.text = text;
			this.type = type;
		}

		public Token(string text, TokenType type, int index)
		{
			this.text = text;
			this.type = type;
			this.index = index;
		}

		public override string ToString()
		{
			return string.Format("{0}  {1}", text, type);
		}

		public override int GetHashCode()
		{
			return text.GetHashCode() ^ type.GetHashCode();
		}

		public object Clone()
		{
			return new Token(text, type, index);
		}

		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public TokenType Type
		{
			get { return type; }
		}

		public int Index
		{
			get { return index; }
			set { index = value; }
		}

		public int Length
		{
			get
			{
				// A String token counts two characters beyond its text, so the text abc gives
				// Length 5.
				int length = text.Length;

				if (type == TokenType.String)
					length += 2;
				return length;
			}
		}

		private string text;
		private TokenType type;
		private int index;
	}
}
