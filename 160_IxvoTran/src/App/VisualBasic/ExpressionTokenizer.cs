/*
 * Splits an expression string into a list of tokens in one pass, all inside the constructor. The
 * constructor loop tries a fixed sequence of matcher methods at the current position. Each matcher
 * either consumes characters, appends a token and returns true, or leaves everything unchanged and
 * returns false. Three flags for square brackets, format and culture change which matchers can
 * fire, and the compile options decide how '!' and '^' are read. If no matcher accepts a
 * character, an exception is thrown, so a finished object always holds the tokens for the whole
 * input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using IxvoTran.Scripting;

namespace App.VisualBasic
{
    class ExpressionTokenizer
    {
        /// <summary>
        /// Patterns compiled once per type. Every pattern starts with '^' so it only matches at the
        /// position Matches(Regex, out int) starts searching from.
        /// </summary>
        static Regex s_identifierRegex;
        static Regex s_textRegex;
        static Regex s_numberRegex;
        static Regex s_floatRegex;
        static Regex s_colorRegex;
        static Regex s_whiteSpaceRegex;

        /// <summary>
        /// RegexOptions.None makes all patterns case-sensitive, which is why the hex and letter
        /// classes list upper and lower case separately.
        /// </summary>
        static ExpressionTokenizer()
        {
            RegexOptions options = RegexOptions.None;

            s_identifierRegex = new Regex(
                @"^[a-zA-Z_][a-zA-Z_0-9]*",
                options);

            // \p{L} takes any Unicode letter, while the identifier pattern above is ASCII only.
            // Any text the identifier pattern matches, this one matches too.
            s_textRegex = new Regex(
                @"^[\p{L}_][\p{L}_0-9]*",
                options);

            // Numbers with a leading zero stop after the zero or its fraction, so "07" matches
            // only "0". Examples: "12" and "12e3" match in full, and "3." matches with an empty
            // fraction.
            s_numberRegex = new Regex(
                @"^((([1-9][0-9]*(\.[0-9]*)?)|(0(\.[0-9]*)?))((e|E)(\+|-)?[0-9]+)?)",
                options);

            // Needs at least one digit after the dot: ".5" and "0.25" match, but "3." does not.
            s_floatRegex = new Regex(
                @"^([0-9]*\.[0-9]+)",
                options);

            // The 8-digit form is tried before the 6-digit one. The lookahead rejects a following
            // letter or underscore but not a digit, so "#1234567" matches "#123456" and leaves
            // "7".
            s_colorRegex = new Regex(
                @"^((#([0-9]|[a-f]|[A-F]){8})|(#([0-9]|[a-f]|[A-F]){6}))(?![a-z]|_|[A-Z])",
                options);
            
            s_whiteSpaceRegex = new Regex(
                @"^(\s)+",
                options);
        }

        /// <summary>
        /// All tokenizing happens here, and a bad character throws before the constructor returns.
        /// A null input fails at input.Length.
        /// </summary>
        public ExpressionTokenizer(string input, CompileOptions options)
        {
            m_options = options;

            m_current = 0;

            m_input = input;

            m_in_brackets = false;
            m_in_format = false;
            m_in_culture = false;

            m_tokens = new List<Token>();
            // Each matcher that returns true has advanced m_current by at least one character, so
            // the loop always ends or throws.
            while (m_current < input.Length)
            {
                // Text runs first and is only turned off inside brackets. Outside brackets every
                // word becomes Text, so Null and Identifier can only produce tokens between '['
                // and ']'.
                if (Text())
                {
                    continue;
                }

                if (WhiteSpace())
                {
                    continue;
                }

                // LsBracket only fires when not already in brackets, so a nested '[' is left for
                // the later matchers.
                if (LsBracket())
                {
                    continue;
                }

                // RsBracket only fires while in brackets, so a ']' outside brackets is not
                // consumed here.
                if (RsBracket() || Lbracket())
                {
                    continue;
                }

                if (Rbracket() || Null() || Identifier())
                {
                    continue;
                }

                // Float runs before Int, so "1.5" becomes one FloatNumber even though the number
                // pattern would also accept it. When Float declines after an Identifier or dot,
                // Int may still take the digits.
                if (Float())
                {
                    continue;
                }

                if (Int())
                {
                    continue;
                }

                if (Color())
                {
                    continue;
                }

                // String only fires inside brackets when neither format nor culture mode is set.
                if (String() || Plus())
                {
                    continue;
                }

                if (Minus())
                {
                    continue;
                }

                if (Multiply())
                {
                    continue;
                }

                if (Div())
                {
                    continue;
                }

                if (Mod())
                {
                    continue;
                }

                // The two-character comparisons run before Less and Greater, so "<=", ">=" and
                // "<>" are not split into single-character tokens.
                if (EqLess())
                {
                    continue;
                }

                if (EqGreater())
                {
                    continue;
                }

                if (NotEqual())
                {
                    continue;
                }

                if (Less())
                {
                    continue;
                }

                if (Greater())
                {
                    continue;
                }

                // Equality runs long before Equal, so its two-character match wins over the single
                // '='.
                if (Equality())
                {
                    continue;
                }

                // When '!' is not read as a reference, Not takes it outside format mode. Inside
                // format mode Not declines and Discard picks '!' up further down.
                if (!options.InterpretExclamationAsReference && Not())
                {
                    continue;
                }

                // This matches "&&" and LogicalOrDouble matches "||". Each is checked before its
                // single-character form, so a doubled operator stays one token.
                if (This() || LogicalAnd() || LogicalOrDouble() || LogicalOr())
                {
                    continue;
                }

                // The option picks exactly one meaning for '^': power or exclusive-or. The other
                // matcher is never tried.
                if (options.InterpretCircumflexAsPower)
                {
                    if (Power())
                    {
                        continue;
                    }
                }
                else if (LogicalXor())
                {
                    continue;
                }

                // In reference mode '!' is always taken here, before Discard is reached, even
                // inside format mode.
                if (options.InterpretExclamationAsReference && Reference())
                {
                    continue;
                }

                if (Dot())
                {
                    continue;
                }

                if (Equal())
                {
                    continue;
                }

                if (Comma() || Format() || Discard())
                {
                    continue;
                }

                if (StringFormat())
                {
                    continue;
                }

                if (Culture())
                {
                    continue;
                }

                if (StringCulture())
                {
                    continue;
                }

                if (Expressionseparator())
                {
                    continue;
                }

                // The resource text is formatted with the offending character, its index and the
                // whole input.
                throw new Exception(
                    string.Format(
                    BasicReader.BasicReader.m_resourceManager.GetString("ExInvalidChar"),
                    input[m_current],
                    m_current,
                    input));
            }
        }

        /// <summary>
        /// The caller guarantees m_current &lt; m_input.Length, because the constructor loop only
        /// runs under that condition.
        /// </summary>
        private bool Matches(char c)
        {
            return m_input[m_current] == c;
        }

        private bool Matches(string c)
        {
            // Compares the rest of the input against the string, so it is also true for matches
            // that run to the very end.
            return m_input.Substring(m_current).StartsWith(c);
        }

        private bool Matches(Regex regex, out int length)
        {
            length = 0;

            // With the (input, start, length) overload, the anchored pattern is tested from
            // m_current as if that were the start of the string.
            Match match = regex.Match(m_input, m_current, m_input.Length - m_current);

            if (match == null) return false;

            // Rejecting empty matches keeps a matcher from returning true without consuming
            // anything.
            if (match.Length == 0) return false;

            if (match.Index != m_current) return false;

            length = match.Length;

            return true;
        }

        /// <summary>
        /// Advances one character even when the match is longer. The loop's next passes consume any
        /// further whitespace one character at a time.
        /// </summary>
        private bool WhiteSpace()
        {
            int length = 0;
            if (Matches(s_whiteSpaceRegex, out length))
            {
                m_current++;

                return true;
            }

            return false;
        }

        private bool Lbracket()
        {
            if (Matches('('))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.Ob));
                m_current += 1;
                return true;
            }
            return false;
        }

        private bool Rbracket()
        {
            if (Matches(')'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.Cb));
                m_current += 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opening a bracket enables the bracket-only matchers (String, Null via Identifier
        /// ordering) and disables Text.
        /// </summary>
        private bool LsBracket()
        {
            if (!m_in_brackets)
            {
                if (Matches('['))
                {
                    m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.Osb));
                    m_current += 1;
                    m_in_brackets = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Closing a bracket clears all three mode flags at once. This is the only place format and
        /// culture mode end.
        /// </summary>
        private bool RsBracket()
        {
            if (m_in_brackets)
            {
                if (Matches(']'))
                {
                    m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.Csb));

                    m_current += 1;

                    m_in_brackets = false;
                    m_in_format = false;
                    m_in_culture = false;

                    return true;
                }
            }
            return false;
        }

        private bool Plus()
        {
            if (Matches('+'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpAdd));
                m_current += 1;
                return true;
            }
            return false;
        }

        private bool Minus()
        {
            if (Matches('-'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpSubtract));
                m_current += 1;
                return true;
            }
            return false;
        }

        private bool Multiply()
        {
            if (Matches('*'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpMultiply));
                m_current += 1;
                return true;
            }
            return false;
        }

        private bool Div()
        {
            if (Matches('/'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpDivide));
                m_current += 1;
                return true;
            }
            return false;
        }

        private bool Mod()
        {
            if (Matches('%'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpMod));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool Less()
        {
            if (Matches('<'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpLess));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool Greater()
        {
            if (Matches('>'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpGreater));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool Equal()
        {
            if (Matches('='))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpAssign));

                m_current += 1;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares against the string returned by Messages.c2b662e40c8e87fdcf0f61e1cf73977ce(1458)
        /// and consumes two characters on a match.
        /// </summary>
        private bool Equality()
        {
            if (Matches(Messages.c2b662e40c8e87fdcf0f61e1cf73977ce(1458)))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 2), TokenType.OpEqual));

                m_current += 2;

                return true;
            }
            return false;
        }

        private bool NotEqual()
        {
            if (Matches("<>"))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 2), TokenType.OpNotEqual));

                m_current += 2;

                return true;
            }
            return false;
        }

        private bool EqLess()
        {
            if (Matches("<="))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 2), TokenType.OpLessOrEqual));

                m_current += 2;

                return true;
            }
            return false;
        }

        private bool EqGreater()
        {
            if (Matches(">="))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 2), TokenType.OpGreaterOrEqual));

                m_current += 2;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Declines inside format mode so '!' there can become a Discard token.
        /// </summary>
        private bool Not()
        {
            if (m_in_format)
            {
                return false;
            }

            if (Matches('!'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpNot));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool LogicalAnd()
        {
            if (Matches('&'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpAnd));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool LogicalOr()
        {
            if (Matches('|'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpOr));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool LogicalXor()
        {
            if (Matches('^'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpXor));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool Power()
        {
            if (Matches('^'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpPower));

                m_current += 1;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Produces OpConditionalAnd for "&amp;&amp;". It must run before LogicalAnd, which would
        /// otherwise take the first '&amp;'.
        /// </summary>
        private bool This()
        {
            if (Matches("&&"))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 2), TokenType.OpConditionalAnd));

                m_current += 2;

                return true;
            }
            return false;
        }

        private bool LogicalOrDouble()
        {
            if (Matches("||"))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 2), TokenType.OpConditionalOr));

                m_current += 2;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Only called when InterpretExclamationAsReference is set.
        /// </summary>
        private bool Reference()
        {
            if (Matches('!'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpReference));

                m_current += 1;

                return true;
            }
            return false;
        }

        private bool Dot()
        {
            if (Matches('.'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpDot));

                m_current += 1;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets format mode whether or not brackets are open. The mode lasts until a ']' is
        /// consumed by RsBracket.
        /// </summary>
        private bool Format()
        {
            if (Matches('@'))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpFormat));

                m_current += 1;
                m_in_format = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A ':' is only a culture marker after '@'. Afterwards StringCulture takes quoted text,
        /// and StringFormat and Discard decline.
        /// </summary>
        private bool Culture()
        {
            if (m_in_format)
            {
                if (Matches(':'))
                {
                    m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpCulture));

                    m_current += 1;
                    m_in_culture = true;
                    return true;
                }
            }
            return false;
        }

        private bool Expressionseparator()
        {
            // On "::" both characters are consumed here as one separator.
            if (Matches(';') || Matches("::"))
            {
                // The token text is always the single first character, either ';' or ':', even
                // when two characters are consumed.
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.OpExpressionSeparator));

                m_current += Matches(';') ? 1 : 2;

                return true;
            }
            return false;
        }

        private bool Comma()
        {
            if (Matches(','))
            {
                m_tokens.Add(new Token(m_input.Substring(m_current, 1), TokenType.Comma));

                m_current += 1;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Disabled inside brackets so that words there go through Null and Identifier instead.
        /// </summary>
        private bool Text()
        {
            if (m_in_brackets)
            {
                return false;
            }

            int length = 0;
            if (Matches(s_textRegex, out length))
            {
                m_tokens.Add(new Token(
                    m_input.Substring(m_current, length),
                    TokenType.Text));

                m_current += length;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Only reached inside brackets, because outside them Text matches everything this pattern
        /// would.
        /// </summary>
        private bool Identifier()
        {
            int length = 0;
            if (Matches(s_identifierRegex, out length))
            {
                m_tokens.Add(new Token(
                    m_input.Substring(m_current, length),
                    TokenType.Identifier));

                m_current += length;

                return true;
            }
            return false;
        }

        /// <summary>
        /// A number right after a dot is tagged Property instead of Int. For example, in "[a.5]"
        /// the "5" follows OpDot and becomes Property "5".
        /// </summary>
        private bool Int()
        {
            int length = 0;
            if (Matches(s_numberRegex, out length))
            {
                bool dot_before_number = false;
                Token last =
                    m_tokens.Count > 0 ?
                    m_tokens[m_tokens.Count - 1] :
                    null;

                if (last != null)
                {
                    if (last.Type == TokenType.OpDot)
                    {
                        dot_before_number = true;
                    }
                }
                
                m_tokens.Add(new Token(
                    m_input.Substring(m_current, length),
                    dot_before_number ? TokenType.Property : TokenType.Int));

                m_current += length;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false without consuming anything when the previous token is an Identifier or a
        /// dot. In "[a.5]", ".5" is not a float, so Dot and then Int handle it.
        /// </summary>
        private bool Float()
        {
            int length = 0;
            if (Matches(s_floatRegex, out length))
            {
                Token last =
                    m_tokens.Count > 0 ?
                    m_tokens[m_tokens.Count - 1] :
                    null;

                if (last != null)
                {
                    if (last.Type == TokenType.Identifier ||
                        last.Type == TokenType.OpDot)
                    {
                        return false;
                    }
                }
                
                m_tokens.Add(new Token(
                    m_input.Substring(m_current, length),
                    TokenType.FloatNumber));

                m_current += length;

                return true;
            }
            return false;
        }

        private bool Null()
        {
            // The keyword is accepted only at the end of the input or when the next character is
            // not a letter, digit or underscore. So "nullx" and "null1" are not Null.
            var length = 4;

            if (m_input.Substring(m_current).StartsWith("null"))
            {
                // The length test comes first, so the character index is only read when a
                // character follows "null".
                if (m_input.Length == m_current + length ||
                    (char.IsLetterOrDigit(m_input[m_current + length]) == false &&
                    m_input[m_current + length] != '_'))
                {
                    m_tokens.Add(new Token(
                        m_input.Substring(m_current, length),
                        TokenType.Null));

                    m_current += length;

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Produces a String token whose text excludes the quotes. There is no escape handling: the
        /// first closing quote ends the literal.
        /// </summary>
        private bool String()
        {
            if (m_in_brackets == false || m_in_format || m_in_culture)
            {
                return false;
            }

            // A quote as the last character cannot start a literal, so the method declines.
            if (m_current == m_input.Length - 1)
            {
                return false;
            }

            if (m_input[m_current] != '"')
            {
                return false;
            }

            int ptr = m_current + 1;
            while (true)
            {
                // An unterminated literal makes the method decline without consuming anything. The
                // quote then falls through to the remaining matchers.
                if (ptr == m_input.Length)
                {
                    return false;
                }

                if (m_input[ptr] == '"')
                {
                    // Example: for input "\"ab\"" with m_current 0, the closing quote is at ptr 3.
                    // The length is (3 - 1) - 0 = 2, giving "ab", and m_current moves to 4.
                    m_tokens.Add(new Token(
                        m_input.Substring(m_current + 1, (ptr - 1) - m_current),
                        TokenType.String));

                    m_current = ptr + 1;

                    return true;
                }
                ptr++;
            }
        }

        /// <summary>
        /// Accepts '#' with 6 or 8 hex digits, for example "#FF00FF". Text matching is not reached
        /// for '#', so "#FF00FFx" fails here and ends in the invalid-character exception unless a
        /// later matcher takes '#'.
        /// </summary>
        private bool Color()
        {
            int length = 0;
            if (Matches(s_colorRegex, out length))
            {
                m_tokens.Add(new Token(
                    m_input.Substring(m_current, length),
                    TokenType.Color));

                m_current += length;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Same scan as String, but the token keeps both quotes. Quoted "ab" yields the 4-character
        /// text including quotes.
        /// </summary>
        private bool StringFormat()
        {
            if (m_in_format == false || m_in_culture)
            {
                return false;
            }

            if (m_current == m_input.Length - 1)
            {
                return false;
            }

            if (m_input[m_current] != '"')
            {
                return false;
            }

            int ptr = m_current + 1;
            while (true)
            {
                if (ptr == m_input.Length)
                {
                    return false;
                }

                if (m_input[ptr] == '"')
                {
                    // Length (ptr + 1) - m_current spans from the opening quote through the
                    // closing quote.
                    m_tokens.Add(new Token(
                        m_input.Substring(m_current, ((ptr + 1) - m_current)),
                        TokenType.Format));

                    m_current = ptr + 1;

                    return true;
                }
                ptr++;
            }
        }

        /// <summary>
        /// In format mode, outside culture mode, '!' becomes a Discard token, unless reference mode
        /// already took it.
        /// </summary>
        private bool Discard()
        {
            if (m_in_format == false)
            {
                return false;
            }

            if (m_in_culture)
            {
                return false;
            }

            if (Matches('!'))
            {
                m_tokens.Add(new Token(
                    m_input.Substring(m_current, 1),
                    TokenType.Discard));

                m_current += 1;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only active after a ':' in format mode. Like StringFormat, the token keeps its quotes,
        /// and an unterminated literal makes the method decline.
        /// </summary>
        private bool StringCulture()
        {
            if (m_in_culture == false)
            {
                return false;
            }

            if (m_current == m_input.Length - 1)
            {
                return false;
            }

            if (m_input[m_current] != '"')
            {
                return false;
            }

            int ptr = m_current + 1;
            while (true)
            {
                if (ptr == m_input.Length)
                {
                    return false;
                }

                if (m_input[ptr] == '"')
                {
                    m_tokens.Add(new Token(
                        m_input.Substring(m_current, ((ptr + 1) - m_current)),
                        TokenType.Culture));

                    m_current = ptr + 1;

                    return true;
                }
                ptr++;
            }

        }

        /// <summary>
        /// Returns the tokenizer's own list instance, so changes by a caller are visible through
        /// this property.
        /// </summary>
        public List<Token> Tokens
        {
            get
            {
                return m_tokens;
            }
        }

        List<Token> m_tokens;

        /// <summary>
        /// Index of the next unread character in m_input. Matchers only advance it on success.
        /// </summary>
        int m_current;

        CompileOptions m_options;

        string m_input;

        /// <summary>
        /// True between a consumed '[' and the next consumed ']'. It enables String and RsBracket
        /// and disables Text and LsBracket.
        /// </summary>
        bool m_in_brackets;

        /// <summary>
        /// Set by '@' and cleared only by ']'. It enables Culture, StringFormat and Discard, and
        /// makes Not and String decline.
        /// </summary>
        bool m_in_format;

        /// <summary>
        /// Set by ':' in format mode and cleared only by ']'. It enables StringCulture and disables
        /// String, StringFormat and Discard.
        /// </summary>
        bool m_in_culture;
    }
}
