/*
 * Turns a string into a list of measured Word tokens. Setup stores the raw text, clears the token
 * list, lets the subclass's ProcessText fill it, then snapshots it into a WordList and measures
 * each token with the given attributes. PlainText fills the list with the runs produced by Split:
 * non-whitespace characters, spaces and tabs, and line breaks.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Common.Wpf;
using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Text
{
    /// <summary>
    /// Represents a string of characters.
    /// </summary>
    public abstract class Text
    {
        protected abstract void ProcessText();

        /// <summary>
        /// Creates a new Text instance.
        /// </summary>
        protected Text()
        {
            this.rawText = "";
            // Starts empty so Words and Height are usable before Setup is first called.
            this.innerWords = new ArrayList(256);
            this.words = new WordList(this.innerWords);
            this.height = 0;
        }

        /// <summary>
        /// Sets up the Text.
        /// </summary>
        /// <param name="text">Text to split.</param>
        /// <param name="textAttributes">Text attributes</param>
        public void Setup(string text, ITextAttributes textAttributes)
        {
            rawText = text;
            // Clearing first matters because ProcessText only appends to innerWords.
            innerWords.Clear();

            ProcessText();
            // WordList copies the items when it is built, so it must be rebuilt after ProcessText
            // or Words would still show the previous tokens.
            words = new WordList(innerWords);
            foreach (Word word in innerWords)
                word.UpdateMeasures(textAttributes);

            // Height is taken as the font size, not measured from the tokens.
            height = textAttributes.FontSize;

            // When this flag is off, RightToLeft keeps whatever value it had before.
            if (Diagram.RightToLeftStyledText)
                RightToLeft = TextUtils.FirstLetterRightToLeft(this.PlainText);
        }

        /// <summary>
        /// Example: "ab  c\r\nd" gives "ab", "  ", "c", "\r\n", "d".
        /// </summary>
        public static string[] Split(string fragment)
        {
            ArrayList tokens = new ArrayList();
            // An empty string returns an empty array, which also avoids reading fragment[0].
            if (fragment.Length == 0)
                return (string[])tokens.ToArray(Type.GetType("System.String"));

            int pos = 0;
            string word = "" + fragment[pos];

            while (++pos < fragment.Length)
            {
                char ch = fragment[pos];
                if (ch == '\n')
                {
                    if (word.Length > 0)
                    {
                        // A pending "\r" absorbs the '\n' to form one "\r\n" token; otherwise the
                        // pending run and the "\n" become two tokens.
                        if (word[0] != '\r')
                        {
                            tokens.Add(word);
                            tokens.Add("" + ch);
                        }
                        else
                        {
                            word += ch;
                            tokens.Add(word);
                        }
                    }
                    else
                        tokens.Add("" + ch);

                    // After a line break nothing is pending, so the next character starts a new
                    // token.
                    word = "";
                }
                else if (ch == '\r')
                {
                    if (word.Length > 0)
                        tokens.Add(word);
                    // A '\r' is held as the pending token so a following '\n' can join it.
                    word = "" + ch;
                }
                else if (ch == ' ' || ch == '\t')
                {
                    if (word.Length > 0)
                    {
                        // Consecutive spaces and tabs collect into a single whitespace token.
                        if (word[0] == ' ' || word[0] == '\t')
                            word += ch;
                        else
                        {
                            tokens.Add(word);
                            word = "" + ch;
                        }
                    }
                    else
                        word += ch;
                }
                else
                {
                    if (word.Length > 0)
                    {
                        // A visible character after pending whitespace or a line break flushes
                        // that token, so each run holds a single kind of character.
                        if (
                            word[0] == ' ' ||
                            word[0] == '\t' ||
                            word[0] == '\r' ||
                            word[0] == '\n')
                        {
                            tokens.Add(word);
                            word = "";
                        }
                    }

                    word += ch;
                }
            }

            // Flushes the last run, which the loop only adds when a different kind of character
            // follows it.
            if (word.Length > 0)
                tokens.Add(word);

            return (string[])tokens.ToArray(Type.GetType("System.String"));
        }

        /// <summary>
        /// Gets the list of words.
        /// </summary>
        public WordList Words
        {
            get { return words; }
        }

        /// <summary>
        /// Gets the plain text.
        /// </summary>
        public string RawText
        {
            get { return rawText; }
        }

        /// <summary>
        /// Gets the plain text
        /// </summary>
        public virtual string PlainText
        {
            get { return rawText; }
        }

        protected string rawText = "";

        protected ArrayList InnerWords
        {
            get { return innerWords; }
        }

        public double Height
        {
            get { return height; }
        }

        bool rightToLeft = false;
        internal bool RightToLeft
        {
            get { return rightToLeft; }
            set { rightToLeft = value; }
        }

        ArrayList innerWords;
        WordList words;
        double height;
    }

    public class PlainText : Text
    {
        public PlainText()
            : base()
        {
        }

        protected override void ProcessText()
        {
            // Each token from Split becomes one Word.
            string[] words = Text.Split(this.RawText);
            foreach (string word in words)
                InnerWords.Add(new Word(word));
        }
    }
}
