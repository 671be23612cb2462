/*
 * Splits a formula string into tokens lazily, one token per ReadNextToken call, by trying a fixed
 * order of readers at the current position. Each token goes into allTokens, and every token whose
 * type is not ECH.I or the enum default also goes into tokens. Consumers pull tokens through
 * GetTokens, whose TokenSequence indexer reads ahead only as far as the requested index. Every
 * sequence and enumerator built from one instance therefore shares its position, lists and
 * leadingRead flag. Regexes are compiled once per type, and number patterns are cached per decimal
 * separator. Transform and ToString both work on the full allTokens list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    class FormulaTokenizer
    {
        /// <summary>
        /// Starts at position 0 with empty lists, and nothing is read until tokens are requested.
        /// The number regex comes from the culture's decimal separator, so the same text can split
        /// differently under two cultures.
        /// </summary>
        public FormulaTokenizer(string text, CultureInfo culture)
        {
            position = 0;
            this.text = text;
            this.culture = culture;

            this.numberRegex = GetNumberRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.tokens = new List<GPE>();
            this.allTokens = new List<GPE>();
        }

        /// <summary>
        /// Only Transform calls this. Because text is empty, Done is true at once, so ReadNextToken
        /// never runs on this instance. Transform fills the lists directly, and the capacities
        /// presize them to the source counts.
        /// </summary>
        private FormulaTokenizer(int tokenCapacity, int allTokenCapacity, CultureInfo culture)
        {
            text = "";
            this.culture = culture;

            this.numberRegex = GetNumberRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.tokens = new List<GPE>(tokenCapacity);
            this.allTokens = new List<GPE>(allTokenCapacity);
        }

        /// <summary>
        /// Runs before the first instance is built, so numberRegexCache exists before any
        /// constructor calls GetNumberRegex. Every instance shares these compiled regexes.
        /// </summary>
        static FormulaTokenizer()
        {
            RegexOptions options = RegexOptions.None;
            options = RegexOptions.Compiled;

            FormulaTokenizer.nameRegex = new Regex(WSH.I(42834), options);
            FormulaTokenizer.prefixedNameRegex = new Regex(WSH.I(42953), options);
            FormulaTokenizer.symbolRegex = new Regex(WSH.I(43078), options);
            FormulaTokenizer.stringRegex = new Regex(WSH.I(43123), options);
            FormulaTokenizer.literalRegex = new Regex(WSH.I(43148), options);
            FormulaTokenizer.keywordRegex = new Regex(WSH.I(43161), options);
            FormulaTokenizer.referenceRegex = new Regex(WSH.I(43244), options);
            FormulaTokenizer.cellRegex = new Regex(WSH.I(43406), options);
            FormulaTokenizer.numberRegexCache = new Dictionary<string, Regex>();
            FormulaTokenizer.whitespaceRegex = new Regex(WSH.I(43527), options);
            FormulaTokenizer.leadingRegex = new Regex(WSH.I(43538), options);
        }

        /// <summary>
        /// Adds exactly one token, or returns false once Done. Each reader consumes at least one
        /// character before returning true, so position strictly grows and the loop in the indexer
        /// ends.
        /// </summary>
        private bool ReadNextToken()
        {
            if (this.Done)
            {
                return false;
            }

            // The leading pattern is retried on each call while it keeps matching. Its first miss
            // sets leadingRead, and after that it is never tried again, even if later text would
            // match it.
            if (!leadingRead)
            {
                int length = 0;
                if (MatchAt(leadingRegex, out length))
                {
                    GPE token = new GPE(text.Substring(position, length), ECH.J, position);
                    this.AddToken(token);
                    position += length;
                    return true;
                }
                leadingRead = true;
            }

            // Short-circuiting means the first reader that matches wins, so the order is a rule.
            // The two-character readers run before the single <, > and = readers, and
            // TryReadNumber runs before TryReadSheetSeparator, which also claims '.'. Cell
            // references are tried before prefixed names, names, symbols and keywords.
            if (TryReadWhitespace() || TryReadOpenParen() || 
				TryReadCloseParen() || TryReadOpenBrace() || TryReadCloseBrace() || TryReadBar() ||
                TryReadNumber() || TryReadLiteral() || TryReadString() || TryReadAmpersand() || TryReadCaret() || 
                TryReadPlus() || TryReadMinus() || TryReadAsterisk() || TryReadSlash() || TryReadPercent() || 
                TryReadTwoCharOperatorA() || TryReadTwoCharOperatorB() || TryReadTwoCharOperatorC() || TryReadLess() || TryReadGreater() || TryReadEquals() || 
                TryReadSheetSeparator() || TryReadColon() || TryReadComma() || TryReadSemicolon() || TryReadCellReference() || 
                TryReadPrefixedName() || TryReadName() || TryReadSymbol() || TryReadKeyword())
                return true;

            // Reached only when no reader matched. Done was false, so text[position] is in range
            // for the message.
            throw new ExpressionException(string.Format(WSH.I(42480), text[position], position, text));
        }

        /// <summary>
        /// Builds a new tokenizer whose lists hold the transformed tokens, and leaves this
        /// instance's lists as they were. The callback must return a different object for every
        /// token, or InvalidOperationException is thrown partway through.
        /// </summary>
        public FormulaTokenizer Transform(Func<GPE, GPE> transform)
        {
            // Enumerating GetTokens to its end drives ReadNextToken until Done, so allTokens
            // covers the whole text before it is copied.
            if (!this.Done)
            {
                List<GPE> readTokens = this.GetTokens().ToList<GPE>();
            }

            FormulaTokenizer result = new FormulaTokenizer(tokens.Count, allTokens.Count, culture);
            foreach (GPE token in allTokens)
            {
                GPE original = token;
                GPE transformed = transform(original);
                if (ReferenceEquals(transformed, original))
                {
                    throw new InvalidOperationException(WSH.I(42646));
                }

                result.allTokens.Add(transformed);
                // List.Contains uses GPE's equality. A transformed token joins result.tokens only
                // when its original was in tokens, which keeps the split between the two lists.
                if (tokens.Contains(original))
                    result.tokens.Add(transformed);
            }

            // Indexes are recomputed as offsets into the result's ToString output. Example: for
            // "=", a string token holding a"b, then "+", the indexes are 0, 1 and 7, because a"b
            // becomes a""b (4 characters) plus 2 quotes.
            int index = 0;
            foreach (GPE token in result.allTokens)
            {
                token.Index = index;
                index += token.Type == ECH.IE ? token.Text.Replace("\"", "\"\"").Length + 2 : token.Text.Length;
            }

            return result;
        }

        /// <summary>
        /// Rebuilds text from allTokens, whitespace included. Output can differ from the source:
        /// keywords come back upper-cased, and name and prefixed-name tokens hold only their
        /// extracted name.
        /// </summary>
        public override string ToString()
        {
            // Before all text is read, a fixed WSH.I string is returned instead of a partial
            // rebuild.
            if (!this.Done)
            {
                return WSH.I(42723);
            }

            StringBuilder builder = new StringBuilder();
            foreach (GPE token in allTokens)
            {
                // String tokens store their value without the surrounding quotes, so the quotes
                // are added back here. Inner quotes that TryReadString collapsed are doubled again.
                if (token.Type == ECH.IE)
                    builder.Append('"');

                builder.Append(token.Type == ECH.IE ? token.Text.Replace("\"", "\"\"") : token.Text);

                if (token.Type == ECH.IE)
                    builder.Append('"');
            }
            return builder.ToString();
        }

        /// <summary>
        /// Tokens of type ECH.I, or of the enum default, are kept only in allTokens. The indexer
        /// and enumerator therefore never see them, but ToString and Transform do.
        /// </summary>
        private void AddToken(GPE token)
        {
            if (token.Type != ECH.I && token.Type != default(ECH))
            {
                tokens.Add(token);
            }
            allTokens.Add(token);
        }
        /// <summary>
        /// Returns false past the end, so single-character readers need no bounds check of their
        /// own.
        /// </summary>
        private bool IsAt(char c)
        {
            if (position >= text.Length)
            {
                return false;
            }

            return text[position] == c;
        }
        /// <summary>
        /// Compares ordinally, character by character, and fails if value would run past the end of
        /// text.
        /// </summary>
        private bool IsAt(string value)
        {
            if (position + value.Length > text.Length)
            {
                return false;
            }

            for (int i = 0; i < value.Length; i++)
            {
                if (text[position + i] != value[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Regex.Match searches from position onward and may find a match further on, so Index must
        /// equal position to anchor it. Zero-length matches are rejected, so every reader that
        /// succeeds moves position forward.
        /// </summary>
        private Match MatchAt(Regex regex)
        {
            Match match = regex.Match(text, position);
            if (match == null)
            {
                return null;
            }

            if (match.Length == 0)
            {
                return null;
            }

            if (match.Index != position)
            {
                return null;
            }

            return match;
        }

        /// <summary>
        /// On failure length stays 0 and the caller must not advance.
        /// </summary>
        private bool MatchAt(Regex regex, out int length)
        {
            length = 0;
            Match match = this.MatchAt(regex);
            if (match == null)
            {
                return false;
            }

            length = match.Length;
            return true;
        }

        /// <summary>
        /// Its tokens get type ECH.I, which AddToken keeps out of tokens.
        /// </summary>
        private bool TryReadWhitespace()
        {
            int length = 0;
            if (MatchAt(whitespaceRegex, out length))
            {
                GPE token = new GPE(text.Substring(position, length), ECH.I, position);
                this.AddToken(token);
                position += length;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Every single-character reader follows this shape: the token text is the one character,
        /// its Index is the start position, and position advances by one.
        /// </summary>
        private bool TryReadOpenParen()
        {
            if (IsAt('('))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.K, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }
        private bool TryReadCloseParen()
        {
            if (IsAt(')'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.V, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadOpenBrace()
        {
            if (IsAt('{'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.W, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadCloseBrace()
        {
            if (IsAt('}'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.O, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same single-character pattern, for '|'.
        /// </summary>
        private bool TryReadBar()
        {
            if (IsAt('|'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.U, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadAmpersand()
        {
            if (IsAt('&'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.TE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadCaret()
        {
            if (IsAt('^'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.KE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadPlus()
        {
            if (IsAt('+'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.ZE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadMinus()
        {
            if (IsAt('-'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.QE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }


        private bool TryReadAsterisk()
        {
            if (IsAt('*'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.RE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadSlash()
        {
            if (IsAt('/'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.VE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadPercent()
        {
            if (IsAt('%'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.WE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadLess()
        {
            if (IsAt('<'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.NE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadGreater()
        {
            if (IsAt('>'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.OE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }
        private bool TryReadEquals()
        {
            if (IsAt('='))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.BE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches a two-character WSH.I string; the token spans both characters and position moves
        /// by 2.
        /// </summary>
        private bool TryReadTwoCharOperatorC()
        {
            if (IsAt(WSH.I(1579)))
            {
                GPE token = new GPE(text.Substring(position, 2), ECH.ME, position);
                this.AddToken(token);
                position += 2;
                return true;
            }

            return false;
        }
        private bool TryReadTwoCharOperatorA()
        {
            if (IsAt(WSH.I(1571)))
            {
                GPE token = new GPE(text.Substring(position, 2), ECH.DE, position);
                this.AddToken(token);
                position += 2;
                return true;
            }

            return false;
        }
        private bool TryReadTwoCharOperatorB()
        {
            if (IsAt(WSH.I(1563)))
            {
                GPE token = new GPE(text.Substring(position, 2), ECH.UE, position);
                this.AddToken(token);
                position += 2;
                return true;
            }

            return false;
        }

        private bool TryReadDot()
        {
            if (IsAt('.'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.PE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// '!' and '.' give the same token type, and the token text keeps whichever character
        /// appeared.
        /// </summary>
        private bool TryReadSheetSeparator()
        {
            if (IsAt('!') || IsAt('.'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.XE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }
        private bool TryReadColon()
        {
            if (IsAt(':'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.YE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Comma and semicolon get distinct types, so callers can tell the two separators apart.
        /// </summary>
        private bool TryReadComma()
        {
            if (IsAt(','))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.FH, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        private bool TryReadSemicolon()
        {
            if (IsAt(';'))
            {
                GPE token = new GPE(text.Substring(position, 1), ECH.AE, position);
                this.AddToken(token);
                position++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A regex hit alone does not produce a token: one of the two named groups must supply a
        /// non-empty name.
        /// </summary>
        private bool TryReadName()
        {
            Match match = MatchAt(FormulaTokenizer.nameRegex);
            if (match != null)
            {
                int length = 0;
                string name = null;

                Group group = match.Groups[WSH.I(5785)];
                if (group.Success)
                {
                    name = group.Value;
                    length = group.Length;
                }
                else
                {
                    // The second group's value has WSH.I(12539) replaced by WSH.I(3135) before it
                    // becomes the token text.
                    group = match.Groups[WSH.I(12528)];
                    if (group.Success)
                    {
                        name = group.Value.Replace(WSH.I(12539), WSH.I(3135));
                        // Two characters beyond the group are counted. Position advances by this
                        // length, not by match.Length, so any part of the match outside the group
                        // and those two characters is left for the next read.
                        length = group.Length + 2;
                    }
                }

                // When neither group succeeds, or the name is empty, this returns false even
                // though the regex matched, and later readers get the text.
                if (!string.IsNullOrEmpty(name))
                {
                    GPE token = new GPE(name, ECH.JE, position);
                    this.AddToken(token);
                    position += length;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Extracts the name just as TryReadName does, with one more character counted for a
        /// prefix.
        /// </summary>
        private bool TryReadPrefixedName()
        {
            Match match = MatchAt(FormulaTokenizer.prefixedNameRegex);
            if (match != null)
            {
                int length = 0;
                string name = null;

                Group group = match.Groups[WSH.I(5785)];
                if (group.Success)
                {
                    name = group.Value;
                    length = group.Length;
                }
                else
                {
                    group = match.Groups[WSH.I(12528)];
                    if (group.Success)
                    {
                        name = group.Value.Replace(WSH.I(12539), WSH.I(3135));
                        length = group.Length + 2;
                    }
                }

                // When the match starts with WSH.I(3226), that character is consumed but kept out
                // of the token text.
                if (match.Value.StartsWith(WSH.I(3226)))
                {
                    length++;
                }

                if (!string.IsNullOrEmpty(name))
                {
                    GPE token = new GPE(name, ECH.LE, position);
                    this.AddToken(token);
                    position += length;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tries referenceRegex first and takes its whole match. Otherwise cellRegex must match and
        /// its column and row must fall within bounds.
        /// </summary>
        private bool TryReadCellReference()
        {
            Match match = MatchAt(FormulaTokenizer.referenceRegex);
            if (match != null)
            {
                // TrimEnd with an empty array strips trailing white space. Position still advances
                // by the full match, so any trailing white space matched here is consumed without
                // a whitespace token and does not come back in ToString.
                GPE token = new GPE(match.Value.TrimEnd(new char[] { }), ECH.CE, position);
                this.AddToken(token);
                position += match.Length;
                return true;
            }
            else
            {
                match = MatchAt(FormulaTokenizer.cellRegex);
                if (match != null)
                {
                    // The value from CellIndex.GE must be below JXE.J, and the row at most JXE.K.
                    // Otherwise the method returns false without consuming anything, so later
                    // readers such as names can still claim the text.
                    int column = CellIndex.GE(match.Groups[WSH.I(42750)].Value);
                    if (column >= JXE.J)
                    {
                        return false;
                    }

                    // int.TryParse fails if the row group does not hold digits, or holds a value too
                    // large for an int. The text is then left to a later reader as well.
                    int row;
                    if (!int.TryParse(match.Groups[WSH.I(42755)].Value, out row) || row > JXE.K)
                    {
                        return false;
                    }

                    GPE token = new GPE(match.Value.TrimEnd(new char[] { }), ECH.CE, position);
                    this.AddToken(token);
                    position += match.Length;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Symbol text is kept exactly as matched.
        /// </summary>
        private bool TryReadSymbol()
        {
            int length = 0;
            if (MatchAt(FormulaTokenizer.symbolRegex, out length))
            {
                GPE token = new GPE(text.Substring(position, length), ECH.EE, position);
                this.AddToken(token);
                position += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The token's Index is the opening quote's position, while its text excludes the quotes.
        /// The source span is therefore longer than the token text, which Transform's index
        /// arithmetic accounts for.
        /// </summary>
        private bool TryReadString()
        {
            int length = 0;
            if (MatchAt(FormulaTokenizer.stringRegex, out length))
            {
                string value = text.Substring(position, length);
                // Drops the first and last characters of the match.
                value = value.Substring(1, value.Length - 2);
                value = value.Replace(WSH.I(42760), WSH.I(1520));

                GPE token = new GPE(value, ECH.IE, position);
                this.AddToken(token);
                position += length;
                return true;
            }

            return false;
        }

        private bool TryReadLiteral()
        {
            int length = 0;
            if (MatchAt(FormulaTokenizer.literalRegex, out length))
            {
                GPE token = new GPE(text.Substring(position, length), ECH.SE, position);
                this.AddToken(token);
                position += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keyword text is upper-cased with the invariant culture, so it compares the same
        /// regardless of source casing or current culture.
        /// </summary>
        private bool TryReadKeyword()
        {
            int length = 0;
            if (MatchAt(FormulaTokenizer.keywordRegex, out length))
            {
                GPE token = new GPE(text.Substring(position, length).ToUpperInvariant(), ECH.HE, position);
                this.AddToken(token);
                position += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the instance's culture-specific regex and keeps the matched text as is.
        /// </summary>
        private bool TryReadNumber()
        {
            int length = 0;
            if (MatchAt(numberRegex, out length))
            {
                GPE token = new GPE(text.Substring(position, length), ECH.GE, position);
                this.AddToken(token);
                position += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The lock guards the shared static dictionary, since instances on different threads can
        /// be built with different cultures.
        /// </summary>
        private static Regex GetNumberRegex(string decimalSeparator)
        {
            lock (numberRegexCache)
            {
                Regex regex;
                if (numberRegexCache.TryGetValue(decimalSeparator, out regex))
                {
                    return regex;
                }

                RegexOptions options = RegexOptions.None;
                options = RegexOptions.Compiled;
                // The separator is escaped before being put into the pattern. For example, "."
                // becomes "\." and matches only a literal dot, not any character.
                regex = new Regex(string.Format(WSH.I(42765), Regex.Escape(decimalSeparator)), options);
                numberRegexCache.Add(decimalSeparator, regex);
                return regex;
            }
        }
        
        /// <summary>
        /// Each call wraps the same tokenizer, so sequences share read state and tokens already
        /// read.
        /// </summary>
        public FormulaTokenizer.TokenSequence GetTokens()
        {
            return new FormulaTokenizer.TokenSequence(this);
        }

        /// <summary>
        /// True at once for empty text. Otherwise it becomes true when position reaches the end,
        /// possibly before a caller has visited every token.
        /// </summary>
        public bool Done
        {
            get { return position >= text.Length; }
        }

        private static Regex nameRegex;
        private static Regex prefixedNameRegex;
        private static Regex symbolRegex;
        private static Regex stringRegex;
        private static Regex literalRegex;
        private static Regex keywordRegex;
        private static Regex referenceRegex;
        private static Regex cellRegex;
        private static Dictionary<string, Regex> numberRegexCache;
        private static Regex whitespaceRegex;
        private static Regex leadingRegex;

        public class TokenSequence : IEnumerable<GPE>, System.Collections.IEnumerable
        {
            public TokenSequence(FormulaTokenizer tokenizer)
            {
                this.tokenizer = tokenizer;
            }

            public IEnumerator<GPE> GetEnumerator()
            {
                return new TokenSequence.Enumerator(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>
            /// Reads tokens until tokens has more than index entries, so earlier tokens are never
            /// read twice. A negative index skips the loop, and List's indexer then throws.
            /// </summary>
            public GPE this[int index]
            {
                get
                {
                    while (index >= tokenizer.tokens.Count)
                    {
                        if (!tokenizer.ReadNextToken())
                        {
                            // Null marks the end of text instead of an out-of-range exception, and
                            // the enumerator relies on this.
                            return null;
                        }
                    }

                    return tokenizer.tokens[index];
                }
            }

            public bool Done
            {
                get { return tokenizer.Done; }
            }

            /// <summary>
            /// Keeps only an index into the shared sequence, so several enumerators can walk one
            /// tokenizer at once.
            /// </summary>
            private class Enumerator : IEnumerator<GPE>, System.Collections.IEnumerator
            {
                public Enumerator(TokenSequence sequence)
                {
                    this.sequence = sequence;
                    this.index = -1;
                }

                public void Dispose()
                {
                }

                /// <summary>
                /// Returns false exactly when the indexer returns null, that is, when the text has
                /// no further token.
                /// </summary>
                public bool MoveNext()
                {
                    this.index++;
                    return sequence[this.index] != null;
                }

                /// <summary>
                /// Tokens already read stay in the tokenizer's list, so a second pass reads no more
                /// text.
                /// </summary>
                public void Reset()
                {
                    this.index = -1;
                }

                /// <summary>
                /// Valid only after MoveNext returned true. With index -1, the indexer throws.
                /// </summary>
                public GPE Current
                {
                    get { return sequence[this.index]; }
                }

                object System.Collections.IEnumerator.Current
                {
                    get { return this.Current; }
                }

                private TokenSequence sequence;
                private int index;
            }

            private FormulaTokenizer tokenizer;
        }

        private CultureInfo culture;
        private Regex numberRegex;

        /// <summary>
        /// Every entry here has a type other than ECH.I and the enum default, in source order.
        /// </summary>
        private List<GPE> tokens;
        /// <summary>
        /// Every token in source order; ToString and Transform rely on it covering the text
        /// contiguously.
        /// </summary>
        private List<GPE> allTokens;

        /// <summary>
        /// Offset of the next unread character in text.
        /// </summary>
        private int position;
        private string text;
        /// <summary>
        /// Set once the leading pattern first fails, and never cleared.
        /// </summary>
        private bool leadingRead;
    }
}
