/*
 * Holds one token as its text, its type and its index.
 */
using System;

namespace IxvoTran.Spreadsheet.Wpf.ExpressionParser
{
    internal class Token : ICloneable
    {
        private string text;
        private TokenType type;
        private int index;

        /// <summary>
        /// Without an index argument the index stays 0.
        /// </summary>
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
            return string.Format(AMV.K(52189), this.text, this.type);
        }

        /// <summary>
        /// Hashes text and type only, so tokens that differ only in index get the same hash; text
        /// must not be null here.
        /// </summary>
        public override int GetHashCode()
        {
            return this.text.GetHashCode() ^ this.type.GetHashCode();
        }

        public object Clone()
        {
            return new Token(this.text, this.type, index);
        }

        public string Text { get { return this.text; } set { this.text = value; } }

        public TokenType Type { get { return this.type; } }

        public int Index { get { return this.index; } set { this.index = value; } }

        /// <summary>
        /// For a FunctionGroup token two is added to the text length, so 3 characters of text give
        /// 5; other types give the text length.
        /// </summary>
        public int Length
        {
            get {
                var len = this.text.Length;
                if (type == TokenType.FunctionGroup)
                    len += 2;
                return len;
            }
        }
    }

}
