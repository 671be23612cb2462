using System.Collections;
using System.Windows;
using IxvoTran.Common.Wpf;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Text
{
    /// <summary>
    /// Represents a text token.
    /// </summary>
    public class Word
    {
        /// <summary>
        /// Shared measuring area of 10000 by 10000 used for every word measurement.
        /// </summary>
        private static Rect srect;
        private string val;
        private double width;

        static Word()
        {
            srect = new Rect(0, 0, 10000, 10000);
        }

        /// <summary>
        /// Initializes Word.
        /// </summary>
        /// <param name="val">Value for the word.</param>
        public Word(string val)
        {
            this.val = val;
            width = 0;
        }

        /// <summary>
        /// Gets whether the value of this word is whitespace.
        /// </summary>
        public bool IsWhitespace
        {
            // Only the first character is checked, so an empty value throws
            // IndexOutOfRangeException. The same holds for IsLineBreak. Split never yields empty
            // tokens.
            get { return val[0] == ' ' || val[0] == '\t'; }
        }

        /// <summary>
        /// Gets whether the value of this word is line break.
        /// </summary>
        public bool IsLineBreak
        {
            get { return val[0] == '\r' || val[0] == '\n'; }
        }

        /// <summary>
        /// Gets the <see cref="Value"/>
        /// </summary>
        public string Value
        {
            get { return val; }
        }

        /// <summary>
        /// Gets the <see cref="Width"/>
        /// </summary>
        public double Width
        {
            get { return width; }
        }

        /// <summary>
        /// Width stays 0 until this is called, and it must be called again when the font changes.
        /// </summary>
        public virtual void UpdateMeasures(ITextAttributes textAttributes)
        {
            if (this.IsWhitespace)
            {
                // Whitespace is measured between dashes so that leading and trailing blanks count,
                // and then the width of "----" alone is subtracted. A tab counts as four spaces.
                // For example, if "--  --" measures 30 and "----" measures 22, the two spaces are
                // 8 wide.
                Size outerSize = DrawingHelpers.MeasureTextInSize(("--" + val + "--").Replace("\t", "    "), textAttributes, srect.Size);
                Size innerSize = DrawingHelpers.MeasureTextInSize("----", textAttributes, srect.Size);
                width = outerSize.Width - innerSize.Width;
            }
            else
            {
                Size size = DrawingHelpers.MeasureTextInSize(val, textAttributes, srect.Size);
                width = size.Width;
            }
        }

        /// <summary>
        /// Returns the attributes unchanged. Subclasses can supply formatting for a single word.
        /// </summary>
        public virtual ITextAttributes CreateFont(ITextAttributes attributes)
        {
            return attributes;
        }

        public static Rect SRect
        {
            get { return srect; }
        }
    }

    /// <summary>
    /// Represents a collection of tokens.
    /// </summary>
    public class WordList : ReadOnlyCollectionBase
    {
        /// <summary>
        /// Creates a new list of tokens.
        /// </summary>
        /// <param name="values">Tokens to be stored in the new list.</param>
        public WordList(ICollection values)
        {
            InnerList.AddRange(values);
        }

        /// <summary>
        /// Gets whether the list contains a specified token.
        /// </summary>
        /// <param name="word">The token to look for.</param>
        /// <returns>True if the token has been found in the list.</returns>
        public bool Contains(Word word)
        {
            return InnerList.Contains(word);
        }

        /// <summary>
        /// Gets a token stored at a specified position.
        /// </summary>
        /// <param name="index">Index of the token to retrieve.</param>
        /// <returns>The retrieved token.</returns>
        public Word this[int index]
        {
            get { return InnerList[index] as Word; }
        }
    }
}
