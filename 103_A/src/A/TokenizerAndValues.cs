/*
 * Turns expression text into a lazily produced sequence of typed tokens, and supplies the value
 * types and string parsing used alongside them. Tokenizer moves a position through the text one
 * token at a time, trying a fixed chain of readers in which the first match wins; each match
 * records a Token with its text, type and start index and advances past what it consumed.
 * TokenCollection drives that reading on demand, so tokens are produced only as far as an index or
 * enumeration asks, and Transform builds a fully read copy with rewritten tokens. MatrixValue and
 * VectorValue wrap arrays of Base values, BaseTypes holds type handles and a priority table, and
 * ValueParser turns a plain string into a Base value by trying percent, number, currency, time and
 * date forms before logical and text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
	/// <summary>
	/// Keeps two lists: tokens holds only the significant tokens that the indexer hands out, while
	/// allTokens also keeps whitespace and prefix tokens so ToString and Transform can reproduce
	/// the full text.
	/// </summary>
	internal class Tokenizer
	{
        /// <summary>
        /// Shared patterns, compiled once in the static constructor and used by every instance;
        /// only the number pattern depends on the culture and so is kept per instance.
        /// </summary>
        private static Regex workbookRegex;

        private static Regex sheetRegex;

        private static Regex nameRegex;

        private static Regex stringRegex;

        private static Regex errorRegex;

        private static Regex logicalRegex;

        private static Regex referenceRegex;

        private static Regex cellReferenceRegex;

        /// <summary>
        /// Compiled number patterns keyed by decimal separator, so tokenizers for cultures with the
        /// same separator share one Regex.
        /// </summary>
        private static Dictionary<string, Regex> numberRegexCache;

        private static Regex whitespaceRegex;

        /// <summary>
        /// Tried only at the start of reading, ahead of every other reader, until it first fails to
        /// match.
        /// </summary>
        private static Regex prefixRegex;

		private CultureInfo culture;

        /// <summary>
        /// Number pattern for this instance's decimal separator, taken from the cache by
        /// GetNumberRegex.
        /// </summary>
        private Regex numberRegex;

        /// <summary>
        /// Significant tokens only, since AddToken leaves out whitespace and prefix tokens;
        /// TokenCollection indexes into this list.
        /// </summary>
        private List<Token> tokens;

        /// <summary>
        /// Every token in reading order, whitespace and prefix tokens included, used to rebuild
        /// text in ToString and to copy in Transform.
        /// </summary>
        private List<Token> allTokens;

        /// <summary>
        /// Index in text of the next character to read; Done compares it with the text length.
        /// </summary>
        private int position;

        private string text;

        /// <summary>
        /// Set once the prefix pattern stops matching, so later reads skip the prefix check.
        /// </summary>
        private bool prefixDone;

        static Tokenizer()
        {
            // Compiled here once, so the compile cost is paid on first use of the class and not
            // for each tokenizer.
            RegexOptions regexOptions = RegexOptions.Compiled;
            workbookRegex = new Regex(OED.K(50985), regexOptions);
            sheetRegex = new Regex(OED.K(51104), regexOptions);
            nameRegex = new Regex(OED.K(51229), regexOptions);
            stringRegex = new Regex(OED.K(51290), regexOptions);
            errorRegex = new Regex(OED.K(51315), regexOptions);
            logicalRegex = new Regex(OED.K(51328), regexOptions);
            referenceRegex = new Regex(OED.K(51411), regexOptions);
            cellReferenceRegex = new Regex(OED.K(51573), regexOptions);
            numberRegexCache = new Dictionary<string, Regex>();
            whitespaceRegex = new Regex(OED.K(51694), regexOptions);
            prefixRegex = new Regex(OED.K(51705), regexOptions);
        }

        /// <summary>
        /// Used only by Transform: text is empty and position 0, so Done is true at once and the
        /// copy never reads further; its lists are filled directly, with capacities matching the
        /// source.
        /// </summary>
        private Tokenizer(int tokenCapacity, int allTokenCapacity, CultureInfo culture)
        {
            this.text = "";
            this.culture = culture;
            this.numberRegex = Tokenizer.GetNumberRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.tokens = new List<Token>(tokenCapacity);
            this.allTokens = new List<Token>(allTokenCapacity);
        }

        /// <summary>
        /// Reads nothing yet; tokens are produced only when GetTokens is indexed or enumerated.
        /// </summary>
        public Tokenizer(string text, CultureInfo culture)
        {
            this.position = 0;
            this.text = text;
            this.culture = culture;
            this.numberRegex = Tokenizer.GetNumberRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.tokens = new List<Token>();
            this.allTokens = new List<Token>();
        }

        /// <summary>
        /// Reads exactly one token and returns true, or returns false when the text is used up.
        /// </summary>
        private bool ReadNext()
        {
            if (this.Done)
            {
                return false;
            }
            // Prefix tokens can repeat: each matching call returns at once, and only the first
            // non-matching call ends the prefix phase.
            if (!this.prefixDone)
            {
                int num;
                if (this.Peek(Tokenizer.prefixRegex, out num))
                {
                    this.AddToken(new Token(this.text.Substring(this.position, num), XUD.W, this.position));
                    this.position += num;
                    return true;
                }
                this.prefixDone = true;
            }
            // Readers are tried in this order and the first match wins, so the order sets
            // precedence. The two-character comparisons come before the single '<', '>' and '='
            // readers so a two-character operator is not split; numbers, errors and strings come
            // before the arithmetic and comparison operators; references come before the sheet,
            // workbook, name and logical readers, so text fitting both a reference and a name
            // pattern becomes a reference.
            if (this.ReadWhitespace() || this.ReadOpenParen() || this.ReadCloseParen() || this.ReadOpenBrace() || this.ReadCloseBrace() || this.ReadPipe() || this.ReadNumber() || this.ReadError() || this.ReadString() || this.ReadAmpersand() || this.ReadCaret() || this.ReadPlus() || this.ReadMinus() || this.ReadAsterisk() || this.ReadSlash() || this.ReadPercent() || this.ReadGreaterOrEqual() || this.ReadNotEqual() || this.ReadLessOrEqual() || this.ReadLess() || this.ReadGreater() || this.ReadEqual() || this.ReadSeparator() || this.ReadColon() || this.ReadComma() || this.ReadSemicolon() || this.ReadReference() || this.ReadSheet() || this.ReadWorkbook() || this.ReadName() || this.ReadLogical())
            {
                return true;
            }
            // Reached only when every reader fails at the current position, so tokenizing stops
            // with the offending character, its position and the text rather than skipping it.
            throw new ExpressionException(string.Format(OED.K(50631), this.text[this.position], this.position, this.text));
        }

        /// <summary>
        /// Returns a new tokenizer holding transform's result for each token of this one, keeping
        /// the split between significant and all tokens; the rest of the text is read first if
        /// needed.
        /// </summary>
        public Tokenizer Transform(Func<Token, Token> transform)
        {
            if (!this.Done)
            {
                // Enumerating to the end forces every remaining token to be read, so allTokens is
                // complete before copying.
                this.GetTokens().ToList<Token>();
            }
            Tokenizer tokenizer = new Tokenizer(this.tokens.Count, this.allTokens.Count, this.culture);
            foreach (Token token in this.allTokens)
            {
                Token token2 = transform(token);
                // The function must return a new Token, for example through Clone; returning the
                // same instance throws, which keeps this tokenizer's tokens from being renumbered
                // below.
                if (token2 == token)
                {
                    throw new InvalidOperationException(OED.K(50797));
                }
                tokenizer.allTokens.Add(token2);
                // A transformed token joins the copy's significant list only when its source token
                // was in this one's; Contains scans the list, so the cost grows with the square of
                // the token count.
                if (this.tokens.Contains(token))
                {
                    tokenizer.tokens.Add(token2);
                }
            }
            // Indices are rebuilt as running sums of token lengths, because transformed text may
            // differ in length. For example, "=", "A1", "+", "2" get indices 0, 1, 3, 4.
            int num = 0;
            using (List<Token>.Enumerator enumerator = tokenizer.allTokens.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    Token token3 = enumerator.Current;
                    token3.Index = num;
                    num += token3.Length;
                }
            }
            return tokenizer;
        }

        /// <summary>
        /// Rebuilds the text from allTokens, so whitespace and prefix tokens are kept; before
        /// reading is complete it returns a fixed string instead of partial text.
        /// </summary>
        public override string ToString()
        {
            if (!this.Done)
            {
                return OED.K(50874);
            }
            StringBuilder stringBuilder = new StringBuilder();
            foreach (Token token in this.allTokens)
            {
                // String tokens hold their text without the surrounding quotes, so the quotes are
                // written back here; Token.Length counts them for the same reason.
                if (token.Type == XUD.PB)
                {
                    stringBuilder.Append('"');
                }
                stringBuilder.Append(token.Text);
                if (token.Type == XUD.PB)
                {
                    stringBuilder.Append('"');
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Tokens of type K, which ReadWhitespace makes, and W, which the prefix step makes, go
        /// only to allTokens; all others go to both lists, keeping both in reading order.
        /// </summary>
        private void AddToken(Token token)
        {
            if (token.Type != XUD.K && token.Type != XUD.W)
            {
                this.tokens.Add(token);
            }
            this.allTokens.Add(token);
        }

        private bool Peek(char value)
        {
            return this.position < this.text.Length && this.text[this.position] == value;
        }

        /// <summary>
        /// Compares ordinally, character by character, at position; the length check first keeps
        /// indexing inside the text, so a value running past the end simply fails.
        /// </summary>
        private bool Peek(string value)
        {
            if (this.position + value.Length > this.text.Length)
            {
                return false;
            }
            for (int i = 0; i < value.Length; i++)
            {
                if (this.text[this.position + i] != value[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Match searches from position onward and may find a later match, so a match counts only
        /// when it is non-empty and starts exactly at position. Rejecting empty matches keeps every
        /// successful read advancing the position, so ReadNext cannot loop in place.
        /// </summary>
        private Match Peek(Regex regex)
        {
            Match match = regex.Match(this.text, this.position);
            if (match == null)
            {
                return null;
            }
            if (match.Length == 0)
            {
                return null;
            }
            if (match.Index != this.position)
            {
                return null;
            }
            return match;
        }

        /// <summary>
        /// Applies the same check as the Match overload and reports only the match length, which
        /// stays 0 on failure.
        /// </summary>
        private bool Peek(Regex regex, out int length)
        {
            length = 0;
            Match match = this.Peek(regex);
            if (match == null)
            {
                return false;
            }
            length = match.Length;
            return true;
        }

        private bool ReadWhitespace()
        {
            int num;
            if (this.Peek(Tokenizer.whitespaceRegex, out num))
            {
                this.AddToken(new Token(this.text.Substring(this.position, num), XUD.K, this.position));
                this.position += num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The single-character readers below share one shape: when their character is at position
        /// they add a one-character token of their type and advance by one.
        /// </summary>
        private bool ReadOpenParen()
        {
            if (this.Peek('('))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.P, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadCloseParen()
        {
            if (this.Peek(')'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.U, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadOpenBrace()
        {
            if (this.Peek('{'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.O, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadCloseBrace()
        {
            if (this.Peek('}'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.V, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadPipe()
        {
            if (this.Peek('|'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.J, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadAmpersand()
        {
            if (this.Peek('&'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.FB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadCaret()
        {
            if (this.Peek('^'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.UB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadPlus()
        {
            if (this.Peek('+'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.LB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadMinus()
        {
            if (this.Peek('-'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.EB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadAsterisk()
        {
            if (this.Peek('*'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.OB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadSlash()
        {
            if (this.Peek('/'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.VB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadPercent()
        {
            if (this.Peek('%'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.SB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadLess()
        {
            if (this.Peek('<'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.GB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadGreater()
        {
            if (this.Peek('>'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.RB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadEqual()
        {
            if (this.Peek('='))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.JB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The two-character readers add a token of the two matched characters and advance by two.
        /// </summary>
        private bool ReadLessOrEqual()
        {
            if (this.Peek(OED.K(780)))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 2), XUD.IB, this.position));
                this.position += 2;
                return true;
            }
            return false;
        }

        private bool ReadGreaterOrEqual()
        {
            if (this.Peek(OED.K(904)))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 2), XUD.YB, this.position));
                this.position += 2;
                return true;
            }
            return false;
        }

        private bool ReadNotEqual()
        {
            if (this.Peek(OED.K(848)))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 2), XUD.TB, this.position));
                this.position += 2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both '!' and '.' produce type XB, so later code sees either character under the same
        /// token type.
        /// </summary>
        private bool ReadSeparator()
        {
            if (this.Peek('!') || this.Peek('.'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.XB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadColon()
        {
            if (this.Peek(':'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.ZB, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadComma()
        {
            if (this.Peek(','))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.BD, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        private bool ReadSemicolon()
        {
            if (this.Peek(';'))
            {
                this.AddToken(new Token(this.text.Substring(this.position, 1), XUD.WD, this.position));
                this.position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the name from the first named group when it matched, consuming only that group's
        /// length; otherwise it takes the second named group, after a replacement in its value, and
        /// consumes the group plus two more characters. For a second-group match of length 5 the
        /// position advances by 7. An empty or missing name reports no match and leaves position
        /// unchanged.
        /// </summary>
        private bool ReadWorkbook()
        {
            Match match = this.Peek(Tokenizer.workbookRegex);
            if (match != null)
            {
                int num = 0;
                string text = null;
                Group group = match.Groups[OED.K(2512)];
                if (group.Success)
                {
                    text = group.Value;
                    num = group.Length;
                }
                else
                {
                    group = match.Groups[OED.K(14344)];
                    if (group.Success)
                    {
                        text = group.Value.Replace(OED.K(14355), OED.K(12327));
                        num = group.Length + 2;
                    }
                }
                if (!string.IsNullOrEmpty(text))
                {
                    this.AddToken(new Token(text, XUD.CB, this.position));
                    this.position += num;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the name the same way as ReadWorkbook, then moves one character further when the
        /// whole match begins with a particular leading string; for a first-group name of length 6
        /// in that case the position advances by 7. An empty name reports no match.
        /// </summary>
        private bool ReadSheet()
        {
            Match match = this.Peek(Tokenizer.sheetRegex);
            if (match != null)
            {
                int num = 0;
                string text = null;
                Group group = match.Groups[OED.K(2512)];
                if (group.Success)
                {
                    text = group.Value;
                    num = group.Length;
                }
                else
                {
                    group = match.Groups[OED.K(14344)];
                    if (group.Success)
                    {
                        text = group.Value.Replace(OED.K(14355), OED.K(12327));
                        num = group.Length + 2;
                    }
                }
                if (match.Value.StartsWith(OED.K(3290)))
                {
                    num++;
                }
                if (!string.IsNullOrEmpty(text))
                {
                    this.AddToken(new Token(text, XUD.MB, this.position));
                    this.position += num;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Accepts any match of the general reference pattern as it is. Otherwise a cell reference
        /// counts only when its column index is below ABD.W and its row number is at most ABD.P; a
        /// match outside those bounds returns false, so later readers such as ReadName get to try
        /// the same text.
        /// </summary>
        private bool ReadReference()
        {
            Match match = this.Peek(Tokenizer.referenceRegex);
            if (match != null)
            {
                // TrimEnd with no characters removes trailing whitespace from the token text,
                // while the position still advances past the full match, so trailing whitespace
                // caught by the pattern is consumed but not kept.
                this.AddToken(new Token(match.Value.TrimEnd(new char[0]), XUD.QB, this.position));
                this.position += match.Length;
                return true;
            }
            match = this.Peek(Tokenizer.cellReferenceRegex);
            if (match != null)
            {
                if (CellIndex.GetColumnIndex(match.Groups[OED.K(50901)].Value) >= ABD.W)
                {
                    return false;
                }
                if (int.Parse(match.Groups[OED.K(50906)].Value) > ABD.P)
                {
                    return false;
                }
                this.AddToken(new Token(match.Value.TrimEnd(new char[0]), XUD.QB, this.position));
                this.position += match.Length;
                return true;
            }
            return false;
        }

        private bool ReadName()
        {
            int num;
            if (this.Peek(Tokenizer.nameRegex, out num))
            {
                this.AddToken(new Token(this.text.Substring(this.position, num), XUD.BB, this.position));
                this.position += num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the first and last character of the match, the quotes that ToString restores, then
        /// replaces one sequence with another inside the content; the position still advances by
        /// the full match, quotes included.
        /// </summary>
        private bool ReadString()
        {
            int num;
            if (this.Peek(Tokenizer.stringRegex, out num))
            {
                string text = this.text.Substring(this.position, num);
                text = text.Substring(1, text.Length - 2);
                text = text.Replace(OED.K(50911), OED.K(21316));
                this.AddToken(new Token(text, XUD.PB, this.position));
                this.position += num;
                return true;
            }
            return false;
        }

        private bool ReadError()
        {
            int num;
            if (this.Peek(Tokenizer.errorRegex, out num))
            {
                this.AddToken(new Token(this.text.Substring(this.position, num), XUD.KB, this.position));
                this.position += num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the text upper-cased with the current culture, so differently cased input gives
        /// the same token text, while the index and consumed length follow the original.
        /// </summary>
        private bool ReadLogical()
        {
            int num;
            if (this.Peek(Tokenizer.logicalRegex, out num))
            {
                this.AddToken(new Token(this.text.Substring(this.position, num).ToUpper(), XUD.DB, this.position));
                this.position += num;
                return true;
            }
            return false;
        }

        private bool ReadNumber()
        {
            int num;
            if (this.Peek(this.numberRegex, out num))
            {
                this.AddToken(new Token(this.text.Substring(this.position, num), XUD.NB, this.position));
                this.position += num;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Escapes the separator before inserting it into the pattern format, so a separator such
        /// as '.' matches only itself and not any character. The first call for a separator
        /// compiles and caches the pattern; later calls from any instance return the cached one.
        /// </summary>
        private static Regex GetNumberRegex(string decimalSeparator)
        {
            Regex result;
            if (Tokenizer.numberRegexCache.TryGetValue(decimalSeparator, out result))
            {
                return result;
            }
            RegexOptions regexOptions = RegexOptions.Compiled;
            result = new Regex(string.Format(OED.K(50916), Regex.Escape(decimalSeparator)), regexOptions);
            Tokenizer.numberRegexCache.Add(decimalSeparator, result);
            return result;
        }

        /// <summary>
        /// Each call returns a new view over the same tokenizer; all views share its read position
        /// and token lists.
        /// </summary>
        public Tokenizer.TokenCollection GetTokens()
        {
            return new Tokenizer.TokenCollection(this);
        }

        /// <summary>
        /// True once position reaches the text length, so an empty text is done from the start.
        /// </summary>
        public bool Done
        {
            get
            {
                return this.position >= this.text.Length;
            }
        }

        public class TokenCollection : IEnumerable<Token>, IEnumerable
        {
            public TokenCollection(Tokenizer tokenizer)
            {
                this.tokenizer = tokenizer;
            }

            public IEnumerator<Token> GetEnumerator()
            {
                return new Tokenizer.TokenCollection.TokenEnumerator(this);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>
            /// Reads tokens until the significant list holds index + 1 entries, then returns the
            /// cached token, or null when the text runs out first. One ReadNext may add only a
            /// whitespace or prefix token, so the loop can run several times per new entry. Asking
            /// for a high index first reads every token before it, and those earlier indices are
            /// then served from the cache.
            /// </summary>
            public Token this[int index]
            {
                get
                {
                    while (index >= this.tokenizer.tokens.Count)
                    {
                        if (!this.tokenizer.ReadNext())
                        {
                            return null;
                        }
                    }
                    return this.tokenizer.tokens[index];
                }
            }

            public bool Done
            {
                get
                {
                    return this.tokenizer.Done;
                }
            }

            private Tokenizer tokenizer;

            private class TokenEnumerator : IEnumerator<Token>, IDisposable, IEnumerator
            {
                public TokenEnumerator(Tokenizer.TokenCollection collection)
                {
                    this.collection = collection;
                    this.index = -1;
                }

                public void Dispose()
                {
                }

                /// <summary>
                /// Advances and asks the collection for that index, which reads more text if
                /// needed; a null result, meaning the text is used up, ends enumeration.
                /// </summary>
                public bool MoveNext()
                {
                    this.index++;
                    return this.collection[this.index] != null;
                }

                /// <summary>
                /// Only rewinds the index; tokens already read stay cached, so a second pass
                /// replays them without reading again.
                /// </summary>
                public void Reset()
                {
                    this.index = -1;
                }

                public Token Current
                {
                    get
                    {
                        // Goes through the indexer again, which is served from the cached list
                        // once MoveNext has read the token.
                        return this.collection[this.index];
                    }
                }

                object IEnumerator.Current
                {
                    get
                    {
                        return this.Current;
                    }
                }

                private Tokenizer.TokenCollection collection;

                private int index;
            }
        }
    }

	/// <summary>
	/// Holds a token's text, type and start index in the source text; Transform relies on Index
	/// being settable, while Type stays fixed after construction.
	/// </summary>
	internal class Token : ICloneable
	{
        /// <summary>
        /// Leaves Index at 0.
        /// </summary>
        public Token(string text, XUD type)
        {
            this.text = text;
            this.type = type;
        }

		public Token(string text, XUD type, int index)
		{
			this.text = text;
			this.type = type;
			this.index = index;
		}

		public override string ToString()
		{
			return string.Format(OED.K(51714), this.text, this.type);
		}

		/// <summary>
		/// Combines the text and type hashes, so setting Text changes the hash; a token held in a
		/// hashed collection must not have its Text changed while there.
		/// </summary>
		public override int GetHashCode()
		{
			return this.text.GetHashCode() ^ this.type.GetHashCode();
		}

		/// <summary>
		/// Returns a new instance with the same text, type and index, which meets Transform's
		/// demand for a distinct token.
		/// </summary>
		public object Clone()
		{
			return new Token(this.text, this.type, this.index);
		}

		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public XUD Type
		{
			get
			{
				return this.type;
			}
		}

		public int Index
		{
			get
			{
				return this.index;
			}
			set
			{
				this.index = value;
			}
		}

		/// <summary>
		/// Length as written in the source: string tokens of type PB add 2 for the quotes that
		/// ReadString removes, so a quoted ab held as text ab has Length 4. Transform builds
		/// indices from this value.
		/// </summary>
		public int Length
		{
			get
			{
				int num = this.text.Length;
				if (this.type == XUD.PB)
				{
					num += 2;
				}
				return num;
			}
		}

		private string text;

		private XUD type;

		private int index;
	}

	/// <summary>
	/// Abstract base over ZUD&lt;T&gt; declaring O, which returns a bool, and V, which returns
	/// nothing, for subclasses to define.
	/// </summary>
	internal abstract class Handler<T> : ZUD<T>
	{
		public abstract bool O(T value);

		public abstract void V(T value);

		protected Handler()
		{
		}
	}

	/// <summary>
	/// Adapts an Action&lt;T&gt;: O runs the action and always returns true, and V does nothing. A
	/// null action is not checked here and fails only when O is called.
	/// </summary>
	internal class ActionHandler<T> : Handler<T>
	{
		public ActionHandler(Action<T> action)
		{
			this.action = action;
		}

		public override bool O(T value)
		{
			this.action(value);
			return true;
		}

		public override void V(T value)
		{
		}

		private Action<T> action;
	}

	/// <summary>
	/// Wraps a two-dimensional array of Base values without copying it; Value returns that same
	/// array, so changes made through it are seen by the matrix.
	/// </summary>
	internal class MatrixValue : Base
	{
		public MatrixValue(Base[,] values)
		{
			this.values = values;
		}

		/// <summary>
		/// Matrices cannot be ordered: any comparison throws InvalidOperationException.
		/// </summary>
		protected override int CompareTo(object obj)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Returns the instance itself, whereas VectorValue's RD builds a new matrix.
		/// </summary>
		protected override Base RD(IFormatProvider provider)
		{
			return this;
		}

		/// <summary>
		/// Shows only the element at [0, 0]; an array with no elements gives an empty string.
		/// </summary>
		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (this.values.Length == 0)
			{
				return string.Empty;
			}
			return this.values[0, 0].ToString(format, formatProvider);
		}

		public Base[,] Value
		{
			get
			{
				return this.values;
			}
		}

		/// <summary>
		/// The first dimension is read as columns and the second as rows, so an array created as
		/// [3, 1] has 3 columns and 1 row.
		/// </summary>
		public int Columns
		{
			get
			{
				return this.values.GetLength(0);
			}
		}

		public int Rows
		{
			get
			{
				return this.values.GetLength(1);
			}
		}

		/// <summary>
		/// A single shared 1 by 1 matrix holding Number.W; Value returns its array, so replacing
		/// that element would change Default for every user.
		/// </summary>
		public static readonly MatrixValue Default = new MatrixValue(new Base[,]
		{
			{
				Number.W
			}
		});

		private Base[,] values;
	}

	/// <summary>
	/// Enumerates the given sequence once and copies it into its own array, so later changes to the
	/// source are not seen.
	/// </summary>
	internal class VectorValue : Base
	{
		public VectorValue(IEnumerable<Base> values)
		{
			this.values = values.ToArray<Base>();
		}

		/// <summary>
		/// Vectors cannot be ordered: any comparison throws InvalidOperationException.
		/// </summary>
		protected override int CompareTo(object obj)
		{
			throw new InvalidOperationException();
		}

		public override string ToString(string format, IFormatProvider formatProvider)
		{
			if (this.values.Length == 0)
			{
				return string.Empty;
			}
			return this.values[0].ToString(format, formatProvider);
		}

		/// <summary>
		/// Builds an n by 1 array with element i at [i, 0], which MatrixValue reads as n columns
		/// and 1 row; three values give Columns 3 and Rows 1. An empty vector gives a 0 by 1 matrix
		/// whose ToString is empty.
		/// </summary>
		protected override Base RD(IFormatProvider provider)
		{
			Base[,] array = new Base[this.values.Length, 1];
			for (int i = 0; i < this.values.Length; i++)
			{
				array[i, 0] = this.values[i];
			}
			return new MatrixValue(array);
		}

		/// <summary>
		/// Returns the vector itself.
		/// </summary>
		protected override Base JD(IFormatProvider provider)
		{
			return this;
		}

		public Base[] Value
		{
			get
			{
				return this.values;
			}
		}

		public int Length
		{
			get
			{
				return this.values.Length;
			}
		}

		/// <summary>
		/// Shared zero-length vector; its ToString is an empty string.
		/// </summary>
		public static readonly VectorValue Empty = new VectorValue(new Base[0]);

		private Base[] values;
	}

	/// <summary>
	/// Static Type handles for the value classes, plus a priority table keyed by some of them.
	/// </summary>
	internal static class BaseTypes
	{
        /// <summary>
        /// Built on first access and reused after. Number, Date, Time, Percent and Currency share
        /// priority 1, Text has 2, Logical and Numeric have 3. Error, Blank, Reference, Matrix,
        /// Vector and AuxiliaryType have no entry, so reading them with the indexer throws
        /// KeyNotFoundException and TryGetValue is needed for them.
        /// </summary>
        public static Dictionary<Type, int> BaseTypesPriority
        {
            get
            {
                if (BaseTypes.priorities == null)
                {
                    BaseTypes.priorities = new Dictionary<Type, int>();
                    BaseTypes.priorities.Add(BaseTypes.NumberType, 1);
                    BaseTypes.priorities.Add(BaseTypes.TextType, 2);
                    BaseTypes.priorities.Add(BaseTypes.LogicalType, 3);
                    BaseTypes.priorities.Add(BaseTypes.NumericType, 3);
                    BaseTypes.priorities.Add(BaseTypes.DateType, 1);
                    BaseTypes.priorities.Add(BaseTypes.TimeType, 1);
                    BaseTypes.priorities.Add(BaseTypes.PercentType, 1);
                    BaseTypes.priorities.Add(BaseTypes.CurrencyType, 1);
                }
                return BaseTypes.priorities;
            }
        }

        public static readonly Type BaseType = typeof(Base);

        public static readonly Type NumericType = typeof(Numeric);

        public static readonly Type NumberType = typeof(Number);

        public static readonly Type DateType = typeof(Date);

        public static readonly Type TimeType = typeof(Time);

        public static readonly Type LogicalType = typeof(Logical);

        public static readonly Type PercentType = typeof(Percent);

        public static readonly Type CurrencyType = typeof(Currency);

        public static readonly Type TextType = typeof(Text);

        public static readonly Type ErrorType = typeof(Error);

        public static readonly Type BlankType = typeof(Blank);

        public static readonly Type ReferenceType = typeof(Reference);

        public static readonly Type MatrixType = typeof(MatrixValue);

        public static readonly Type VectorType = typeof(VectorValue);

        public static readonly Type AuxiliaryType = typeof(CLD);

		private static Dictionary<Type, int> priorities;
	}

	/// <summary>
	/// TryParse returns null when no percent, numeric, time or date form fits; Parse builds on it
	/// and always returns a value.
	/// </summary>
	internal static class ValueParser
	{
		/// <summary>
		/// Tries forms in a fixed order and returns the first that parses: percent, number,
		/// currency, time, then date. Text that fits several forms gets the earliest, so a string
		/// accepted by the number step becomes Number and never Currency. Null text gives Error.NB
		/// rather than null, and a null culture falls back to the current culture.
		/// </summary>
		public static Base TryParse(string text, CultureInfo culture)
		{
			if (text == null)
			{
				return Error.NB;
			}
			if (culture == null)
			{
				culture = CultureInfo.CurrentCulture;
			}
			double num;
			NumberFormatInfo instance = NumberFormatInfo.GetInstance(culture);
			// The percent check runs first and divides by 100, so with a percent symbol of '%' the
			// text 50% gives Percent 0.5. When the part before the symbol does not parse, the text
			// goes on through the other forms.
			if (text.EndsWith(instance.PercentSymbol))
			{
				if (double.TryParse(text.Substring(0, text.Length - instance.PercentSymbol.Length), NumberStyles.Any, culture, out num))
				{
					return new Percent(num / 100.0);
				}
			}
			if (XCD.K(text, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, culture, out num))
			{
				return new Number(num);
			}
			if (XCD.K(text, NumberStyles.Currency, culture, out num))
			{
				return new Currency(num);
			}
			TimeSpan timeSpan;
			if (EKD.K(text, culture, out timeSpan))
			{
				return new Time(timeSpan);
			}
			DateTime dateTime;
			if (CDD.P(text, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault, culture, out dateTime))
			{
				// A result whose date part equals DateTime.MinValue becomes a Time holding only
				// the time of day; any other result becomes a Date.
				if (dateTime.Date == DateTime.MinValue)
				{
					return new Time(dateTime.TimeOfDay);
				}
				return new Date(dateTime);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Null or empty text gives Blank.Instance, so TryParse's Error.NB for null is never
		/// reached from here. Text that no TryParse form accepts is checked for true or false in
		/// any letter case, giving Logical, and anything else becomes Text holding the original
		/// string.
		/// </summary>
		public static Base Parse(string text, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(text))
			{
				return Blank.Instance;
			}
			Base @base = ValueParser.TryParse(text, culture);
			if (@base != null)
			{
				return @base;
			}
			bool flag;
			if (bool.TryParse(text.ToLowerInvariant(), out flag))
			{
				return new Logical(flag);
			}
			return new Text(text);
		}
	}
}
