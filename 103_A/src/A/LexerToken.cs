using System;
using System.Windows;

namespace         A
{
    /// <summary>
    /// A token resulting from the lexical analysis of an expression.
    /// </summary>
    internal class LexerToken : ICloneable
    {        
        /// <summary>
        /// Text can change after construction, while the type is fixed.
        /// </summary>
        private string text;
        private QIP tType;
        private int index;

        /// <summary>
        /// Initializes the token and sets its text and type.
        /// </summary>
        public LexerToken(string text, QIP type)
        {
            this.text = text;
            this.tType = type;
        }

        /// <summary>
        /// Initializes the token and sets its text, type and index.
        /// </summary>
        public LexerToken(string text, QIP type, int index)
        {
            this.text = text;
            this.tType = type;
            this.index = index;
        }       

        /// <summary>
        /// Returns a string representation of this token.
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0}, {1})", this.text, this.tType);
        }

        /// <summary>
        /// Calculates this token's hash code.
        /// </summary>
        /// <returns>An integer hash code.</returns>
        public override int GetHashCode()
        {
            // The index is not part of the hash, so the same text and type at different positions
            // hash the same.
            return this.text.GetHashCode() ^ this.tType.GetHashCode();
        }
        
        /// <summary>
        /// The copy keeps the index; the two-argument constructor leaves it at 0.
        /// </summary>
        public object Clone()
        {
            return new LexerToken(this.text, this.tType, this.index);
        }
               

        /// <summary>
        /// Gets or sets this token's text.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Gets this token's type.
        /// </summary>
        public QIP Type 
        {
            get 
            { 
                return tType;
            } 
        }
        
        /// <summary>
        /// Gets or sets token's index.
        /// </summary>
        public int Index 
        { 
            get 
            { 
                return index; 
            } 
            set 
            { 
             index = value;
            } 
        }
        
        /// <summary>
        /// Gets tokens length.
        /// </summary>
        public int Length
        {
            // String tokens hold their text without quotes, so two is added for the quotes in the
            // source: "abc" spans 5 characters.
            get
            {
                int res = text.Length;
                if (tType == QIP.IN)
                    res += 2;
                return res;
            }
        }

    
    }    
}
