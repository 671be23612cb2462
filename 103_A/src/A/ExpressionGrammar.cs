/*
 * Splits a formula string into tokens on demand, scanning it one token at a time as callers index
 * into the token list. Iterate tries a fixed sequence of handlers at the current position; each
 * successful handler records an ExpressionToken with its start index and advances pos, and when
 * none match it throws an ExpressionException. Tokens are kept in two lists: every token in
 * originTokens, and whitespace and newlines left out of tokens, which is the list the parser sees.
 * TokensEnumerable exposes tokens lazily, Mapped builds a finished copy with rewritten tokens, and
 * ToString rebuilds source text from originTokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using IxvoTran.Spreadsheet.Wpf;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal class ExpressionGrammar
    {
        #region Regular expressions

        /// <summary>
        /// Matches a bare identifier, or a backquoted name where `` stands for one backquote, but
        /// only when a '!' or '.' follows; the lookahead is not consumed, so that character becomes
        /// its own token.
        /// </summary>
        private static Regex idRegex;
        
        /// <summary>
        /// A double-quoted literal in which "" stands for one quote character, e.g. "a""b".
        /// </summary>
        private static Regex stringRegex;

        private static Regex quotedIdRegex;

        private static Regex doubleRegex;

        /// <summary>
        /// A run of decimal digits.
        /// </summary>
        private static Regex longRegex;

        /// <summary>
        /// An identifier with an optional leading '$', e.g. "$rate" or "x_1".
        /// </summary>
        private static Regex varRegex;

        /// <summary>
        /// An identifier directly followed by '('; the parenthesis is only looked ahead at, not
        /// consumed.
        /// </summary>
        private static Regex funcRegex;

        /// <summary>
        /// Lowercase letters followed by digits, e.g. "ab12" gives colid "ab" and rowid "12"; there
        /// is no ignore-case flag, so "AB12" does not match here.
        /// </summary>
        private static Regex cellRegex;

        /// <summary>
        /// Case-insensitive true or false; the \b keeps "trueish" from matching as a boolean.
        /// </summary>
        private static Regex booleanRegex;

        /// <summary>
        /// Shared by all instances and keyed by the culture's decimal separator string, so grammars
        /// using the same separator reuse one compiled regex.
        /// </summary>
        private static Dictionary<string, Regex> decimalSeparatorRegexCache;

        /// <summary>
        /// Accepts "\n" or "\r\n" as a single newline token.
        /// </summary>
        private static Regex newlineRegex;

        private static Regex whitespaceRegex;

        private CultureInfo culture;

        /// <summary>
        /// Number pattern built for this culture's decimal separator; HandleDouble uses it.
        /// </summary>
        private Regex decimalRegex;

        /// <summary>
        /// Significant tokens only; the parser indexes this list and the indexer grows it on
        /// demand.
        /// </summary>
        private List<ExpressionToken> tokens;

        /// <summary>
        /// Every token in source order, whitespace and newlines included; ToString and Mapped work
        /// from this list.
        /// </summary>
        private List<ExpressionToken> originTokens;

        /// <summary>
        /// Index of the next unread character in expression; every successful handler moves it
        /// forward by the length it consumed.
        /// </summary>
        private int pos;

        private string expression;

        /// <summary>
        /// Every pattern is anchored with ^, and HandleToken also rejects matches that do not start
        /// at pos, so only text at the current position can be consumed.
        /// </summary>
        static ExpressionGrammar()
        {
            var flags = RegexOptions.None;
            flags = RegexOptions.Compiled;

            idRegex = new Regex(@"^((?<id>[a-zA-Z_]\w*)|`(?<quotedid>([^`]|``)*)`)(?=[!.])", flags);

            stringRegex = new Regex(@"^""([^""]|"""")*""", flags);

            quotedIdRegex = new Regex(@"^[`']([^`']|``)*[`']", flags);

            doubleRegex = new Regex(@"^\d*\.?\d+(e[\+\-]?\d+)?", flags);

            longRegex = new Regex(@"^\d+", flags);

            varRegex = new Regex(@"^\$?[a-zA-Z_]\w*", flags);

            funcRegex = new Regex(@"^(?<id>[a-zA-Z_]\w*)(?=\()", flags);

            cellRegex = new Regex(@"^(?<colid>[a-z]+)(?<rowid>\d+)", flags);

            booleanRegex = new Regex(@"^(?i:true|false)\b", flags);

            decimalSeparatorRegexCache = new Dictionary<string, Regex>();

            newlineRegex = new Regex(@"^\r?\n", flags);
            
            whitespaceRegex = new Regex(@"^[ \t]+", flags);
        }

        #endregion

        #region Public and private methods

        /// <summary>
        /// Used only by Mapped: expression is "" and pos stays 0, so Done is true at once, Iterate
        /// never scans, and the caller fills both lists directly.
        /// </summary>
        private ExpressionGrammar(int tokensCapacity, int originTokensCapacity, CultureInfo culture)
        {
            expression = "";
            this.culture = culture;
            this.decimalRegex = GetDecimalSeparatorRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.tokens = new List<ExpressionToken>(tokensCapacity);
            this.originTokens = new List<ExpressionToken>(originTokensCapacity);
        }

        /// <summary>
        /// Nothing is scanned here; the expression is only tokenized as Tokens() is enumerated or
        /// indexed.
        /// </summary>
        public ExpressionGrammar(string expression, CultureInfo culture)
        {
            this.pos = 0;
            this.expression = expression;
            this.culture = culture;
            this.decimalRegex = GetDecimalSeparatorRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.tokens = new List<ExpressionToken>();
            this.originTokens = new List<ExpressionToken>();
        }

        /// <summary>
        /// Consumes exactly one token per call and returns false once the end of the expression is
        /// reached. Handler order decides ambiguous input, so reordering the checks below changes
        /// how text is split.
        /// </summary>
        bool Iterate()
        {
            if (this.Done)
            {
                return false;
            }

            int length;
            // Whitespace goes into originTokens only, keeping the parser's list free of it.
            if (HandleToken(whitespaceRegex, out length))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, length), TokenKind.Whitespace, pos));
                pos += length;
                return true;
            }

            if (HandleNewLine())
                return true;

            if (HandleParenthesisOpen())
                return true;

            if (HandleParenthesisClose())
                return true;

            if (HandleCurlyOpen())
                return true;

            if (HandleCurlyClose())
                return true;

            if (HandlePipe())
                return true;

            // Numbers are tried before the single-character operators, so with "." as separator
            // "3.5" becomes one number instead of "3", a separator token and "5".
            if (HandleDouble())
                return true;

            if (HandleLong())
                return true;

            if (HandleShortString())
                return true;

            if (HandleAmpersand())
                return true;

            if (HandleHat())
                return true;

            if (HandlePlus())
                return true;

            if (HandleMinus())
                return true;

            if (HandleMultiplication())
                return true;

            if (HandleDivision())
                return true;

            if (HandleMod())
                return true;

            // The two-character operators come before '<', '>' and '=', otherwise "<=" would split
            // into Less and Equal, and "<>" into Less and More.
            if (HandleLessEqual())
                return true;

            if (HandleMoreEqual())
                return true;

            if (HandleLessGreater())
                return true;

            if (HandleLess())
                return true;

            if (HandleMore())
                return true;

            if (HandleEqual())
                return true;

            if (HandleExclamation())
                return true;

            if (HandleColon())
                return true;

            if (HandleComma())
                return true;

            if (HandleSemicolon())
                return true;

            // HandleCell runs before the sheet-name, boolean and identifier handlers, so lowercase
            // letters followed by digits are read as a cell; HandleBoolean comes before HandleId
            // so "TRUE" is not read as an identifier.
            if (HandleCell())
                return true;

            if (HandleFunction())
                return true;

            if (HandleSheetName())
                return true;

            if (HandleBoolean())
                return true;

            if (HandleId())
                return true;

            // Reached when no handler matches at pos, e.g. a stray '#'; the message includes the
            // character, its index and the whole expression.
            throw new ExpressionException(string.Format("Bad input char '{0}' at index {1}: {2}", expression[pos], pos, expression));
        }

        /// <summary>
        /// Returns a new, fully tokenized grammar in which each token is replaced by map(token);
        /// the tokens list of the copy keeps only the replacements of tokens that were significant
        /// in this one.
        /// </summary>
        public ExpressionGrammar Mapped(Func<ExpressionToken, ExpressionToken> map)
        {
            if (!Done)
            {
                // Enumerating all tokens drives Iterate to the end, so both lists are complete
                // before they are copied.
                var temp = Tokens().ToList();
            }

            var result = new ExpressionGrammar(tokens.Count, originTokens.Count, culture);

            foreach (var item in originTokens)
            {
                var newResult = map(item);
                // The copy must not share instances with this grammar, because token indices are
                // rewritten below.
                if (newResult == item)
                    throw new InvalidOperationException("The map function must not return the same instance.");

                result.originTokens.Add(newResult);

                // A replacement enters the significant list only if its source token was in it, so
                // whitespace stays out.
                if (tokens.Contains(item))
                    result.tokens.Add(newResult);
            }

            // Indices are recomputed from the new token texts so they match what ToString will
            // print. For a String token, inner quotes are doubled and 2 is added for the
            // surrounding quotes: text ab"c gives ab""c, length 5, plus 2, so the next token
            // starts 7 further on.
            int pos = 0;
            foreach (var token in result.originTokens)
            {
                token.Index = pos;
                pos += token.Type == TokenKind.String ? token.Text.Replace("\"", "\"\"").Length + 2 : token.Text.Length;
            }

            return result;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // A grammar that has not been fully enumerated returns a fixed message instead of
            // text. Otherwise the text is rebuilt from originTokens, whitespace included: string
            // tokens are requoted with inner quotes doubled, and the rest use their stored text,
            // so identifiers come back uppercased.
            if (!Done)
            {
                return "Expression is not fully parsed";
            }

            StringBuilder sb = new StringBuilder();
            foreach (var item in originTokens)
            {
                if (item.Type == TokenKind.String)
                    sb.Append('"');

                sb.Append(item.Type == TokenKind.String ? item.Text.Replace("\"", "\"\"") : item.Text);

                if (item.Type == TokenKind.String)
                    sb.Append('"');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Every token goes into originTokens; only significant kinds go into tokens.
        /// </summary>
        void AddToken(ExpressionToken token)
        {
            if (token.Type != TokenKind.NewLine && token.Type != TokenKind.Whitespace)
            {
                this.tokens.Add(token);
            }

            this.originTokens.Add(token);
        }

        /// <summary>
        /// Compares a single character at pos; returns false at the end of the input.
        /// </summary>
        bool HandleToken(char c)
        {
            if (pos >= expression.Length)
            {
                return false;
            }

            return expression[pos] == c;
        }

        /// <summary>
        /// Ordinal character-by-character comparison at pos; fails if the token would run past the
        /// end of the input.
        /// </summary>
        bool HandleToken(string token)
        {
            if (pos + token.Length > expression.Length)
            {
                return false;
            }

            for (int i = 0; i < token.Length; i++)
            {
                if (this.expression[pos + i] != token[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The Match overload that takes a start and a length searches only that slice, so ^
        /// anchors at pos. Zero-length matches are rejected so that no handler can succeed without
        /// advancing, and a match starting elsewhere is discarded.
        /// </summary>
        Match HandleToken(Regex regex)
        {
            Match result = regex.Match(this.expression, pos, this.expression.Length - pos);
            if (result == null)
            {
                return null;
            }

            if (result.Length == 0)
            {
                return null;
            }

            if (result.Index != pos)
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Same check as above, reporting only the match length.
        /// </summary>
        bool HandleToken(Regex regex, out int length)
        {
            length = 0;
            Match result = HandleToken(regex);
            if (result == null)
            {
                return false;
            }

            length = result.Length;
            return true;
        }

        bool HandleNewLine()
        {
            int length;
            if (this.HandleToken(newlineRegex, out length))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, length), TokenKind.NewLine, pos));
                pos += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each single-character handler below follows this pattern: test the character at pos,
        /// record a one-character token starting at pos, and advance pos by 1.
        /// </summary>
        bool HandleParenthesisOpen()
        {
            if (this.HandleToken('('))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.ParenthesisOpen, pos));
                pos++;
                return true;
            }

            return false;
        }

        bool HandleParenthesisClose()
        {
            if (this.HandleToken(')'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.ParenthesisClose, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleCurlyOpen()
        {
            if (this.HandleToken('{'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.CurlyOpen, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleCurlyClose()
        {
            if (this.HandleToken('}'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.CurlyClose, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandlePipe()
        {
            if (this.HandleToken('|'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Pipe, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleAmpersand()
        {
            if (this.HandleToken('&'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Ampersand, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleHat()
        {
            if (this.HandleToken('^'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Hat, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandlePlus()
        {
            if (this.HandleToken('+'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Plus, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleMinus()
        {
            if (this.HandleToken('-'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Minus, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleMultiplication()
        {
            if (this.HandleToken('*'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Multiplication, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleDivision()
        {
            if (this.HandleToken('/'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Division, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleMod()
        {
            if (this.HandleToken('%'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Mod, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleLess()
        {
            if (this.HandleToken('<'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Less, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleMore()
        {
            if (this.HandleToken('>'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.More, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleEqual()
        {
            if (this.HandleToken('='))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Equal, pos)); pos++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The two-character handlers record a two-character token and advance pos by 2.
        /// </summary>
        bool HandleLessEqual()
        {
            if (this.HandleToken("<="))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 2), TokenKind.LessEqual, pos)); pos += 2;
                return true;
            }

            return false;
        }

        bool HandleMoreEqual()
        {
            if (this.HandleToken(">="))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 2), TokenKind.MoreEqual, pos)); pos += 2;
                return true;
            }

            return false;
        }

        bool HandleLessGreater()
        {
            if (this.HandleToken("<>"))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 2), TokenKind.NotEqual, pos)); pos += 2;
                return true;
            }

            return false;
        }

        bool HandleExclamation()
        {
            // Both '!' and '.' produce an Exclamation token, which matches the two characters
            // idRegex accepts after a sheet name.
            if (this.HandleToken('!') || this.HandleToken('.'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Exclamation, pos));
                pos++;
                return true;
            }

            return false;
        }

        bool HandleColon()
        {
            if (this.HandleToken(':'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Colon, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleSemicolon()
        {
            if (this.HandleToken(';'))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Semicolon, pos)); pos++;
                return true;
            }

            return false;
        }

        bool HandleComma()
        {
            if (this.HandleToken(','))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, 1), TokenKind.Comma, pos)); pos++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// For a bare name the token text is the identifier. For a quoted one, doubled backquotes
        /// are unescaped and 2 is added to the consumed length for the enclosing quotes:
        /// `My``Sheet` gives text My`Sheet with length 9 + 2 = 11. An empty quoted name yields an
        /// empty value, and the handler then fails.
        /// </summary>
        bool HandleSheetName()
        {
            Match m = HandleToken(idRegex);
            if (m != null)
            {
                int length = 0;
                string value = null;
                var id = m.Groups["id"];
                if (id.Success)
                {
                    value = id.Value;
                    length = id.Length;
                }
                else
                {
                    id = m.Groups["quotedid"];
                    if (id.Success)
                    {
                        value = id.Value.Replace("``", "`");
                        length = id.Length + 2;
                    }
                }

                if (!string.IsNullOrEmpty(value))
                {
                    AddToken(new ExpressionToken(value, TokenKind.SheetName, pos));
                    pos += length;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Records a Function token holding the identifier alone; pos advances only past the name,
        /// so the following '(' becomes its own token on the next call.
        /// </summary>
        bool HandleFunction()
        {
            Match m = HandleToken(funcRegex);
            if (m != null)
            {
                int length = 0;
                string value = null;
                var id = m.Groups["id"];
                if (id.Success)
                {
                    value = id.Value;
                    length = id.Length;
                }
                else
                {
                    id = m.Groups["quotedid"];
                    if (id.Success)
                    {
                        value = id.Value.Replace("``", "`");
                        length = id.Length + 2;
                    }
                }

                if (m.Value.StartsWith("`"))
                {
                    length += 1;
                }

                if (!string.IsNullOrEmpty(value))
                {
                    AddToken(new ExpressionToken(value, TokenKind.Function, pos));
                    pos += length;
                    return true;
                }
            }

            return false;
        }

        bool HandleLong()
        {
            int length = 0;
            if (this.HandleToken(longRegex, out length))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, length), TokenKind.Long, pos));
                pos += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// An identifier followed by '(' is taken as a Function token first, e.g. "sum(" yields
        /// Function "sum". Otherwise a lowercase cell such as "b7" is checked against the sheet
        /// limits; out-of-range cells return false so later handlers, usually HandleId, can take
        /// the text. A row with more digits than an int can hold makes int.Parse throw.
        /// </summary>
        bool HandleCell()
        {
            Match m = HandleToken(funcRegex);
            if (m != null)
            {
                AddToken(new ExpressionToken(m.Value.TrimEnd(), TokenKind.Function, pos));
                pos += m.Length;
                return true;
            }

            m = HandleToken(cellRegex);
            if (m != null)
            {
                int col = CellIndex.ColumnFromName(m.Groups["colid"].Value);
                if (col >= SheetLimits.MaxColumns)
                    return false;

                int row = int.Parse(m.Groups["rowid"].Value);
                if (row > SheetLimits.MaxRows)
                    return false;

                AddToken(new ExpressionToken(m.Value.TrimEnd(), TokenKind.CellReference, pos));
                pos += m.Length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Strips the outer quotes and unescapes doubled quotes: "say ""hi""" becomes say "hi". The
        /// token index stays at the opening quote.
        /// </summary>
        bool HandleShortString()
        {
            int length = 0;
            if (this.HandleToken(stringRegex, out length))
            {
                string value = this.expression.Substring(pos, length);
                value = value.Substring(1, value.Length - 2);
                value = value.Replace("\"\"", "\"");
                AddToken(new ExpressionToken(value, TokenKind.String, pos));
                pos += length;
                return true;
            }

            return false;
        }

        bool HandleBoolean()
        {
            int length = 0;
            if (this.HandleToken(booleanRegex, out length))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, length), TokenKind.Boolean, pos));
                pos += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the culture-specific pattern, so a digit run with or without a fractional part and
        /// exponent, e.g. "12" or "1.5e3" with "." as separator, becomes a Double token.
        /// </summary>
        bool HandleDouble()
        {
            int length = 0;
            if (this.HandleToken(decimalRegex, out length))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, length), TokenKind.Double, pos));
                pos += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The text is uppercased, e.g. "$rate" becomes "$RATE", so later stages and ToString see
        /// the uppercase form.
        /// </summary>
        bool HandleId()
        {
            int length = 0;
            if (this.HandleToken(varRegex, out length))
            {
                AddToken(new ExpressionToken(this.expression.Substring(pos, length).ToUpper(), TokenKind.Id, pos)); pos += length;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds a regex that defines a valid double value for the specified decimal separator.
        /// </summary>
        /// <param name="decimalSeparator">The decimal separator that is currently in use.</param>
        /// <returns>
        /// A regex object that defines a valid double value.
        /// </returns>
        private static Regex GetDecimalSeparatorRegex(string decimalSeparator)
        {
            Regex result;
            // Return the cached regex if this separator has already been seen.
            if (decimalSeparatorRegexCache.TryGetValue(decimalSeparator, out result))
            {
                return result;
            }

            var flags = RegexOptions.None;
            flags = RegexOptions.Compiled;

            // The escaped separator is placed in a character class and is optional. For "," this
            // builds ^\d*[,]?\d+([Ee][+-]?\d+)?, which matches all of "1,5E3" and also a plain
            // "15".
            result = new Regex(string.Format(@"^\d*[{0}]?\d+([Ee][+-]?\d+)?", Regex.Escape(decimalSeparator)), flags);
            decimalSeparatorRegexCache.Add(decimalSeparator, result);

            return result;
        }

        /// <summary>
        /// Each call returns a new view over the same grammar, so all views share one set of token
        /// lists and one scan position.
        /// </summary>
        public TokensEnumerable Tokens()
        {
            return new TokensEnumerable(this);
        }

        /// <summary>
        /// True once pos has reached the end of the expression, i.e. nothing is left to tokenize.
        /// </summary>
        public bool Done
        {
            get
            {
                return this.pos >= this.expression.Length;
            }
        }

        /// <summary>
        /// A lazily filled, indexable sequence of significant tokens; indexing past what has been
        /// scanned makes the grammar tokenize further.
        /// </summary>
        public class TokensEnumerable : IEnumerable<ExpressionToken>
        {
            ExpressionGrammar grammar;

            public TokensEnumerable(ExpressionGrammar grammar)
            {
                this.grammar = grammar;
            }

            public IEnumerator<ExpressionToken> GetEnumerator()
            {
                return new Enumerator(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public ExpressionToken this[int index]
            {
                get
                {
                    // Calls Iterate until the list is long enough. Whitespace-only steps add no
                    // significant token, so several iterations may be needed per index. Bad input
                    // makes Iterate throw from here.
                    while (index >= grammar.tokens.Count)
                    {
                        if (!grammar.Iterate())
                        {
                            // Past the last significant token the result is null rather than an
                            // exception; the enumerator and the parser both rely on this.
                            return null;
                        }
                    }
                    return grammar.tokens[index];
                }
            }

            public bool Done
            {
                get
                {
                    return grammar.Done;
                }
            }

            /// <summary>
            /// Enumerates by index through the indexer, so it stops at the first null and restarts
            /// from index 0 after Reset.
            /// </summary>
            class Enumerator : IEnumerator<ExpressionToken>
            {
                TokensEnumerable grammar;
                int index;

                public Enumerator(TokensEnumerable grammar)
                {
                    this.grammar = grammar;
                    this.index = -1;
                }

                public void Dispose()
                {
                }

                public bool MoveNext()
                {
                    index++;
                    // Advancing may tokenize more of the expression; false means no significant
                    // token exists at the new index.
                    return grammar[index] != null;
                }

                public void Reset()
                {
                    index = -1;
                }

                public ExpressionToken Current
                {
                    get
                    {
                        // Reads through the indexer again; the list only grows, so the same index
                        // always yields the same token.
                        return grammar[index];
                    }
                }

                object System.Collections.IEnumerator.Current
                {
                    get
                    {
                        return this.Current;
                    }
                }
            }
        }
        #endregion
    }
}
