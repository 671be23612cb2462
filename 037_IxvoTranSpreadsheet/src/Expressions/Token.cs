using System;

namespace IxvoTran.Spreadsheet.Expressions
{
	/// <summary>
	/// Contains a lexical token of a formula.
	/// </summary>
	internal class Token : ICloneable
	{
		/// <summary>
		/// Text of the token.
		/// </summary>
		private string text;

        private int index;

        /// <summary>
        /// Type of the token.
        /// </summary>
        private TokenType type;

		/// <summary>
		/// Creates a token.
		/// </summary>
		/// <param name="text">Text of the token.</param>
		/// <param name="type">Type of the token.</param>
		public Token(string text, TokenType type)
		{
            this.text = text;
            this.type = type;
		}

        /// <summary>
        /// The index is the token's position in the formula text. The two-argument constructor
        /// leaves it at 0.
        /// </summary>
        public Token(string text, TokenType type, int index)
        {
            this.text = text;
            this.type = type;
            this.index = index;
        }

		public override string ToString()
		{
			return String.Format("{0}: {1}", text, type);
		}
        public override int GetHashCode()
        {
            // Index is left out, so equal text and type hash the same at any position. Text must
            // not be null.
            return text.GetHashCode() ^ type.GetHashCode();
        }

		public object Clone()
		{
			return new Token(text, type, index);
		}

        /// <summary>
        /// Text of the token.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Type of the token.
        /// </summary>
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
				// String tokens hold their text without the surrounding quotes and with doubled
				// inner quotes made single, so both are counted back. For example, "a""b" gives 6.
				int result = text.Length;
				if (type == TokenType.String)
					result = text.Replace("\"", "\"\"").Length + 2;
				return result;
			}
		}

	}
}
