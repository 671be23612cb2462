namespace A 
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using IxvoTran.Spreadsheet.Wpf;
    using IxvoTran.Spreadsheet.Wpf.Expressions;

    /// <summary>
    /// Represents a lexer for expressions.
    /// </summary>
    class Tokenizer
    {
        static Regex sheetRegex;
        static Regex functionRegex;
        static Regex numberRegex;
        static Regex stringRegex;
        static Regex rangeRegex;
        static Regex nameRegex;
        static Regex referenceRegex;
        static Regex boundedReferenceRegex;
        static Dictionary<string, Regex> decimalRegexDictionary;
        static Regex whitespaceRegex;
        static Regex commentRegex;

        CultureInfo culture;
        Regex decimalRegex;
        List<Token> tokens;
        List<Token> expressionTokens;
        int position;
        string expr;
        bool commentChecked;

        static Tokenizer() 
        {
            RegexOptions options = RegexOptions.None;
            #if !SILVERLIGHT
            options |= RegexOptions.Compiled;
            #endif
            sheetRegex = new Regex(@"(#(\#|(N/?A)|(VALUE|DIV)/?O|(REF|NULL|NAME)[!?]|NUM[!?])|('(?<ConstWithEscQs>((?<EscQ>'')|[^']+)+)')|((?<1stConst>[\p{L}_][0-9\p{L}\._]*)))", options);
            functionRegex = new Regex(@"(@?(?<1stConst>[_Ā-､c][_Ȁ-㹿0-9Ⰰ-\ufaff.0-9]*))", options);
            numberRegex = new Regex(@"([-+]?\d*\.?\d+([eE]([-+]?\d+))?)", options);
            stringRegex = new Regex(@"""((""(?<EscQ>"")|[^""]+))+""", options);
            rangeRegex = new Regex(@"((?<Sheet>(('((?<EscQ>'')|[^']+))+')|((?<1stP>[\p{L}_][0-9\p{L}\._]*)))#)?((?<StartRef>[A-Z]{1,4}[1-9]\d*)|(?<StartRef>R(?<RefRow>(\[[+-]\d+\])|(\d+))C(?<RefCol>(\[[+-]\d+\])|(\d+)))):((?<EndRef>[A-Z]{1,4}[1-9]\d*)|(?<EndRef>R(?<RefRow>(\[[+-]\d+\])|(\d+))C(?<RefCol>(\[[+-]\d+\])|(\d+))))", options);
            nameRegex = new Regex(@"((?<Sheet>(('((?<EscQ>'')|[^']+))+')|((?<1stP>[\p{L}_][0-9\p{L}\._]*)))#)?(?<Ref>([A-Z]{1,4}[1-9]\d*)|(R(?<RefRow>(\[[+-]\d+\])|(\d+))C(?<RefCol>(\[[+-]\d+\])|(\d+))))", options);
            referenceRegex = new Regex(@"(?<Name>(('((?<EscQ>'')|[^']+))+')|((?<1stP>[\p{L}_][0-9\p{L}\._]*)))#", options);
            boundedReferenceRegex = new Regex(@"\[[\p{L}_][0-9\p{L}\._]*\]", options);
            decimalRegexDictionary = new Dictionary<string, Regex>();
            whitespaceRegex = new Regex(@"\s+", options);
            commentRegex = new Regex(@"("")((""(?<EscQ>"")|[^""]+))+("")", options);
        }

        private Tokenizer(int capacity, int tokenCapacity, CultureInfo culture)
        {
            this.expr = "";
            this.culture = culture;
            this.decimalRegex = BuildDecimalRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.tokens = new List<Token>(capacity);
            this.expressionTokens = new List<Token>(tokenCapacity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Tokenizer"/> class.
        /// </summary>
        /// <param name="expr">The string to parse.</param>
        /// <param name="culture">The culture used to parse the expression.</param>
        public Tokenizer(string expr, CultureInfo culture) 
        {
            position = 0;
            this.expr = expr;
            this.culture = culture;
            this.decimalRegex = BuildDecimalRegex(culture.NumberFormat.NumberDecimalSeparator);
            tokens = new List<Token>();
            expressionTokens = new List<Token>();
        }

        bool Next()
        {
            if (this.Done)
                return false;
            if (!commentChecked)
            {
                int length = 0;
                if (Contains(commentRegex, out length))
                {
                    Add(new Token(this.expr.Substring(position, length), TokenType.Comment, position));
                    position += length;
                    return true;
                }
                else
                    commentChecked = true;
            }
            if (Whitespace())
                return true;
            if (LParen())
                return true;
            if (RParen())
                return true;
            if (ArrayStart())
                return true;
            if (ArrayEnd())
                return true;
            if (RowSeparator())
                return true;
            if (Decimal())
                return true;
            if (Range())
                return true;
            if (StringLiteral())
                return true;
            if (Concat())
                return true;
            if (Power())
                return true;
            if (Plus())
                return true;
            if (Minus())
                return true;
            if (Multiply())
                return true;
            if (Divide())
                return true;
            if (Percent())
                return true;
            if (GtE())
                return true;
            if (NEq())
                return true;
            if (LtE())
                return true;
            if (Lt())
                return true;
            if (Gt())
                return true;
            if (EQ())
                return true;
            if (Bang())
                return true;
            if (Colon())
                return true;
            if (List())
                return true;
            if (Semicolon())
                return true;
            if (CellReference())
                return true;
            if (Function())
                return true;
            if (Sheet())
                return true;
            if (Number())
                return true;
            if (Name())
                return true;
            throw new ExpressionException(String.Format(CultureInfo.CurrentCulture, "Unknown token '{0}' at position {1} in expression {2}.", expr[position], position, expr));
        }

        /// <summary>
        /// Replaces each encountered token with the result of the 
        /// specified projection function.
        /// </summary>
        /// <param name="projection">The function to apply to each token.</param>
        /// <returns>A new <see cref="Tokenizer"/> containing the results of the 
        /// value returned by the projection function.</returns>
        public Tokenizer Select(Func<Token, Token> projection)
        {
            if (!Done)
                GetTokens().ToList();

            Tokenizer expression = new Tokenizer(tokens.Count, expressionTokens.Count, culture);

            foreach (Token token in expressionTokens)
            {
                Token projectedToken = projection(token);
                if (projectedToken == token)
                    throw new InvalidOperationException("Null projections are not supported.");

                expression.expressionTokens.Add(projectedToken);
                if (tokens.Contains(token))
                    expression.tokens.Add(projectedToken);
            }

            int index = 0;
            foreach (Token token in expression.expressionTokens)
            {
                token.Index = index;
                index += token.Length;
            }

            return expression;
        }

        /// <summary>
        /// Returns the string representation of this expression.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents
        /// this <see cref="Tokenizer"/>.</returns>
        public override string ToString()
        {
            if (!Done)
                return "expression tokenizer not done";

            StringBuilder exprString = new StringBuilder();
            foreach (Token token in expressionTokens)
            {
                if (token.Type == TokenType.String)
                    exprString.Append('"');
                exprString.Append(token.Type == TokenType.String ? token.Text.Replace("\"", "\"\"") : token.Text);
                if (token.Type == TokenType.String)
                    exprString.Append('"');
            }
            return exprString.ToString();
        }

        void Add(Token token)
        {
            if (token.Type != TokenType.Comment && token.Type != TokenType.Space)
                tokens.Add(token);
            expressionTokens.Add(token);
        }

        bool Contains(char c)
        {
            if (position >= expr.Length)
                return false;
                
            return expr[position] == c;
        }

        bool Contains(string s)
        {
            if (position + s.Length > expr.Length)
                return false;

            for (int i = 0; i < s.Length; i++)
            {
                if (expr[position + i] != s[i])
                    return false;
            }

            return true;
        }

        Match Contains(Regex pattern)
        {
            Match m = pattern.Match(expr, position);
            if (m == null)
                return null;
            if (m.Length == 0)
                return null;
            if (m.Index != position)
                return null;
            return m;
        }

        bool Contains(Regex pattern, out int tokenLength)
        {
            tokenLength = 0;
            Match m = Contains(pattern);
            if (m == null)
                return false;
            tokenLength = m.Length;
            return true;
        }

        bool Whitespace()
        {
            int length = 0;
            if (Contains(whitespaceRegex, out length))
            {
                Add(new Token(this.expr.Substring(position, length), TokenType.Space, position));
                position += length;
                return true;
            }
            return false;
        }

        bool LParen()
        {
            if (Contains('('))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.LParen, position));
                position++;
                return true;
            }
            return false;
        }

        bool RParen()
        {
            if (Contains(')'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.RParen, position));
                position++;
                return true;
            }
            return false;
        }

        bool ArrayStart()
        {
            if (Contains('{'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.ArrayConstantStart, position));
                position++;
                return true;
            }
            return false;
        }

        bool ArrayEnd()
        {
            if (Contains('}'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.ArrayConstantEnd, position));
                position++;
                return true;
            }
            return false;
        }

        bool RowSeparator()
        {
            if (Contains('|'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.ArrayRowSeparator, position));
                position++;
                return true;
            }
            return false;
        }

        bool Concat()
        {
            if (Contains('&'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Concat, position));
                position++;
                return true;
            }
            return false;
        }

        bool Power()
        {
            if (Contains('^'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Power, position));
                position++;
                return true;
            }
            return false;
        }

        bool Plus()
        {
            if (Contains('+'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Plus, position));
                position++;
                return true;
            }
            return false;
        }

        bool Minus()
        {
            if (Contains('-'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Minus, position));
                position++;
                return true;
            }
            return false;
        }

        bool Multiply()
        {
            if (Contains('*'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Multiply, position));
                position++;
                return true;
            }
            return false;
        }

        bool Divide()
        {
            if (Contains('/'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Divide, position));
                position++;
                return true;
            }
            return false;
        }

        bool Percent()
        {
            if (Contains('%'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Percent, position));
                position++;
                return true;
            }
            return false;
        }

        bool Lt()
        {
            if (Contains('<'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Lt, position));
                position++;
                return true;
            }
            return false;
        }

        bool Gt()
        {
            if (Contains('>'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Gt, position));
                position++;
                return true;
            }
            return false;
        }

        bool EQ()
        {
            if (Contains('='))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Eq, position));
                position++;
                return true;
            }
            return false;
        }

        bool LtE()
        {
            if (Contains("<="))
            {
                Add(new Token(this.expr.Substring(position, 2), TokenType.LtE, position));
                position += 2;
                return true;
            }
            return false;
        }

        bool GtE()
        {
            if (Contains(">="))
            {
                Add(new Token(this.expr.Substring(position, 2), TokenType.GtE, position));
                position += 2;
                return true;
            }
            return false;
        }

        bool NEq()
        {
            if (Contains("<>"))
            {
                Add(new Token(this.expr.Substring(position, 2), TokenType.NEq, position));
                position += 2;
                return true;
            }
            return false;
        }

        bool Bang()
        {
            if (Contains('!') || Contains('.'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Bang, position));
                position++;
                return true;
            }
            return false;
        }

        bool Colon()
        {
            if (Contains(':'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.Colon, position));
                position++;
                return true;
            }
            return false;
        }

        bool List()
        {
            if (Contains(','))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.FunctionArgSep, position));
                position++;
                return true;
            }
            return false;
        }

        bool Semicolon()
        {
            if (Contains(';'))
            {
                Add(new Token(this.expr.Substring(position, 1), TokenType.FunctionArg2DimSep, position));
                position++;
                return true;
            }
            return false;
        }

        bool Sheet()
        {
            Match m = Contains(sheetRegex);
            if (m != null)
            {
                int length = 0;
                string text = null;
                Group g = m.Groups["1stConst"];
                if (g.Success)
                {
                    text = g.Value;
                    length = g.Length;
                }
                else
                {
                    g = m.Groups["ConstWithEscQs"];
                    if (g.Success)
                    {
                        text = g.Value.Replace(@"''", @"'");
                        length = g.Length + 2;
                    }
                }

                if (!string.IsNullOrEmpty(text))
                {
                    Add(new Token(text, TokenType.Sheet, position));
                    position += length;
                    return true;
                }
            }

            return false;
        }

        bool Function()
        {
            Match m = Contains(functionRegex);
            if (m != null)
            {
                int length = 0;
                string text = null;
                Group g = m.Groups["1stConst"];
                if (g.Success)
                {
                    text = g.Value;
                    length = g.Length;
                }
                else
                {
                    g = m.Groups["ConstWithEscQs"];
                    if (g.Success)
                    {
                        text = g.Value.Replace(@"''", @"'");
                        length = g.Length + 2;
                    }
                }

                if (m.Value.StartsWith("@"))
                    length++;

                if (!string.IsNullOrEmpty(text))
                {
                    Add(new Token(text, TokenType.Function, position));
                    position += length;
                    return true;
                }
            }

            return false;
        }

        bool CellReference()
        {
            Match m = Contains(referenceRegex);
            if (m != null)
            {
                Add(new Token(m.Value.TrimEnd(), TokenType.CellReference, position));
                position += m.Length;
                return true;
            }

            m = Contains(boundedReferenceRegex);
            if (m != null)
            {
                Add(new Token(m.Value.TrimEnd(), TokenType.CellReference, position));
                position += m.Length;
                return true;
            }

            return false;
        }

        bool Number()
        {
            int length = 0;
            if (Contains(numberRegex, out length))
            {
                Add(new Token(this.expr.Substring(position, length), TokenType.Number, position));
                position += length;
                return true;
            }
            return false;
        }

        bool StringLiteral()
        {
            int length = 0;
            if (Contains(stringRegex, out length))
            {
                string text = this.expr.Substring(position, length);
                text = text.Substring(1, text.Length - 2);
                text = text.Replace(@"""""", "\"");
                Add(new Token(text, TokenType.String, position));
                position += length;
                return true;
            }
            return false;
        }

        bool Range()
        {
            int length = 0;
            if (Contains(rangeRegex, out length))
            {
                Add(new Token(this.expr.Substring(position, length), TokenType.Range, position));
                position += length;
                return true;
            }
            return false;
        }

        bool Name()
        {
            int length = 0;
            if (Contains(nameRegex, out length))
            {
                Add(new Token(this.expr.Substring(position, length).ToUpper(), TokenType.Name, position));
                position += length;
                return true;
            }
            return false;
        }

        bool Decimal()
        {
            int length = 0;
            if (Contains(decimalRegex, out length))
            {
                Add(new Token(this.expr.Substring(position, length), TokenType.Decimal, position));
                position += length;
                return true;
            }
            return false;
        }

        static Regex BuildDecimalRegex(string decimalSeparator)
        {
            Regex x;
            if (decimalRegexDictionary.TryGetValue(decimalSeparator, out x))
                return x;
            RegexOptions options = RegexOptions.None;
            #if !SILVERLIGHT
            options |= RegexOptions.Compiled;
            #endif
            x = new Regex(String.Format(CultureInfo.InvariantCulture, @"\d*{0}\d+([eE][-+]?\d+)?", Regex.Escape(decimalSeparator)), options);
            decimalRegexDictionary.Add(decimalSeparator, x);
            return x;
        }

        /// <summary>
        /// Returns an enumerable collection of the tokens
        /// in this <see cref="Tokenizer"/>.
        /// </summary>
        /// <returns>A <see cref="TokenEnumerable"/> for this
        /// <see cref="Tokenizer"/>.</returns>
        public TokenEnumerable GetTokens()
        {
            return new TokenEnumerable(this);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="Tokenizer"/>
        /// is done.
        /// </summary>
        public bool Done
        {
            get { return position >= expr.Length; }
        }

        /// <summary>
        /// Represents an enumerable collection of tokens in a
        /// <see cref="Tokenizer"/>.
        /// </summary>
        public class TokenEnumerable : IEnumerable<Token>
        {
            Tokenizer tokenizer;

            /// <summary>
            /// Initializes a new instance of the <see cref="TokenEnumerable"/> class.
            /// </summary>
            /// <param name="tokenizer">The <see cref="Tokenizer"/> for which to
            /// provide an enumerator.</param>
            public TokenEnumerable(Tokenizer tokenizer)
            {
                this.tokenizer = tokenizer;
            }

            /// <summary>
            /// Returns an enumerator that iterates through the tokens
            /// in this expression.
            /// </summary>
            /// <returns>An enumerator for the collection of tokens.</returns>
            public IEnumerator<Token> GetEnumerator()
            {
                return new TokenEnumerator(this);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            /// <summary>
            /// Gets the token at the specified index. When index
            /// is greater than the current count of tokens in the
            /// expression, reads further tokens until the token is
            /// available; a null value is returned if no more tokens
            /// exist in the expression.
            /// </summary>
            /// <value>The <see cref="Token"/> at the specified index.</value>
            public Token this[int index]
            {
                get
                {
                    while (index >= tokenizer.tokens.Count)
                    {
                        if (!tokenizer.Next())
                            return null;
                    }
                    return tokenizer.tokens[index];
                }
            }

            /// <summary>
            /// Gets a value indicating whether this
            /// <see cref="TokenEnumerable"/> is done.
            /// </summary>
            /// <value><c>true</c> if done; otherwise, <c>false</c>.</value>
            public bool Done
            {
                get { return tokenizer.Done; }
            }

            /// <summary>
            /// Represents an enumerator for a TokenEnumerable object.
            /// </summary>
            class TokenEnumerator : IEnumerator<Token>
            {
                TokenEnumerable enumerable;
                int index;

                /// <summary>
                /// Initializes a new instance of the <see cref="TokenEnumerator"/> class.
                /// </summary>
                /// <param name="enumerable">The <see cref="TokenEnumerable"/> to
                /// enumerate.</param>
                public TokenEnumerator(TokenEnumerable enumerable)
                {
                    this.enumerable = enumerable;
                    this.index = -1;
                }

                public void Dispose()
                {
                }

                public bool MoveNext()
                {
                    index++;
                    return enumerable[index] != null;
                }

                public void Reset()
                {
                    index = -1;
                }

                public Token Current
                {
                    get { return enumerable[index]; }
                }

                object IEnumerator.Current
                {
                    get { return this.Current; }
                }
            }
        }
    }
}
