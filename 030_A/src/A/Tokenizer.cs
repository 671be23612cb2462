/*
 * Turns an expression string into a flat list of TokenizerToken values, which Tokens exposes once
 * the constructor returns. Each loop pass at the current index tries the Is recognizers. A
 * recognizer that matches appends a token, advances index and returns true; one that does not
 * match changes no state. Three flags carry context between passes: '[' opens a bracket region,
 * '@' marks a reference, ':' after '@' starts value search, and ']' clears all three.
 * CompileOptions decides which token kinds '!' and '^' produce.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace A
{
    /// <summary>
    /// Splits expression text into TokenizerToken tokens in one pass, done entirely in the constructor. The
    /// fixed order of the checks in the loop decides which rule wins when several could match at
    /// the same position.
    /// </summary>
    class Tokenizer
    {
        #region Patterns
        /// <summary>
        /// Built once in the static constructor from StringTable entries and shared by all
        /// instances.
        /// </summary>
        static Regex idRegex;
        static Regex numberRegex;
        static Regex idIndexerRegex;
        static Regex regionIdRegex;
        static Regex regionTokenRegex;
        static Regex skipRegex;
        #endregion

        List<TokenizerToken> tokens;
        /// <summary>
        /// Position of the next unread character; every recognizer that matches moves it past its
        /// token.
        /// </summary>
        int index;
        IxvoTran.Scripting.CompileOptions options;
        string curExpression;
        /// <summary>
        /// True between '[' and ']'. Inside the region numbers are not recognized and quoted text
        /// becomes IY tokens.
        /// </summary>
        bool plusRegion;
        /// <summary>
        /// Set by '@' and cleared only by ']'. It enables the BQ and GQ rules and disables IsRef.
        /// </summary>
        bool currentIsRef;
        /// <summary>
        /// Set by ':' after '@' and cleared by ']'. It turns quoted text into UQ tokens and
        /// switches off the IY, BQ and GQ rules.
        /// </summary>
        bool strSearch;

        #region Construction
        static Tokenizer()
        {
            // Compiled patterns cost more when the type is first used but match faster on every
            // expression after that.
            RegexOptions opts = RegexOptions.None;
            opts |= RegexOptions.Compiled;
            idRegex = new Regex(StringTable.Get(414), opts);
            numberRegex = new Regex(StringTable.Get(459), opts);
            idIndexerRegex = new Regex(StringTable.Get(472), opts);
            regionIdRegex = new Regex(StringTable.Get(485), opts);
            regionTokenRegex = new Regex(StringTable.Get(552), opts);

            skipRegex = new Regex(StringTable.Get(579), opts);
        }

        public Tokenizer(string expression, IxvoTran.Scripting.CompileOptions options)
        {
            // The options are read on every pass. InterpretExclamationAsReference sends '!' to
            // IsPower instead of IsRef, and InterpretCircumflexAsPower sends '^' to IsLXor instead
            // of IsXor.
            this.options = options;
            index = 0;
            curExpression = expression;

            plusRegion = false;
            currentIsRef = false;
            strSearch = false;

            tokens = new List<TokenizerToken>();

            // Every pass either consumes at least one character or throws, so the loop always
            // ends. IsMixedId comes before IsId, so the keyword wins over a general identifier.
            // IsGe, IsNot and IsLe come before IsLt and IsGt, so their two-character forms are
            // taken whole when they match. When nothing matches, the exception reports the
            // offending character, its index and the whole expression.
            while (index < expression.Length)
            {
                // parse token
                if (IsNumber()) ;
                else if (IsSkipped()) ;
                else if (IsArr()) ;
                else if (IsCloseArr()) ;
                else if (IsOpenBrace()) ;
                else if (IsCloseBrace()) ;
                else if (IsMixedId()) ;
                else if (IsId()) ;
                else if (IsIdTokenRegion()) ;
                else if (IsContextId()) ;
                else if (IsRegionToken()) ;
                else if (IsStringTokenArr()) ;
                else if (IsPlus()) ;
                else if (IsMinus()) ;
                else if (IsMul()) ;
                else if (IsDiv()) ;
                else if (IsMod()) ;
                else if (IsGe()) ;
                else if (IsNot()) ;
                else if (IsLe()) ;
                else if (IsLt()) ;
                else if (IsGt()) ;
                else if (IsNe()) ;
                else if (options.InterpretExclamationAsReference == false && IsRef()) ;
                else if (IsPointer()) ;
                else if (IsAnd()) ;
                else if (IsIndexerPointer()) ;
                else if (IsOr()) ;
                else if (options.InterpretCircumflexAsPower == false && IsXor()) ;
                else if (options.InterpretCircumflexAsPower && IsLXor()) ;
                else if (options.InterpretExclamationAsReference && IsPower()) ;
                else if (IsComa()) ;
                else if (IsEq()) ;
                else if (IsArgSep()) ;
                else if (IsRefId()) ;
                else if (IsStringLiteralWithBraces()) ;
                else if (IsStringLiteralTokenArr()) ;
                else if (IsRefTableId()) ;
                else if (IsStringTokenValue()) ;
                else if (IsSemicolon()) ;
                else
                    throw new Exception(String.Format(StringTable.Get(590), expression[index], index, expression));
            }
        }
        #endregion

        #region Char handling
        /// <summary>
        /// Callers run only while index is below the length, so the indexer stays in range.
        /// </summary>
        bool IsChar(char ch)
        {
            return curExpression[index] == ch;
        }

        /// <summary>
        /// Compares the rest of the expression using StartsWith(string), which uses the current
        /// culture.
        /// </summary>
        bool IsChar(string s)
        {
            return curExpression.Substring(index).StartsWith(s);
        }

        /// <summary>
        /// Regex.Match with a start offset searches forward from index, so a match found later in
        /// the text is rejected. Only a non-empty match beginning exactly at index counts: with
        /// index 3 and a first match at 5, the result is false and matchLen stays 0.
        /// </summary>
        bool IsRegex(Regex regex, out int matchLen)
        {
            matchLen = 0;
            Match m = regex.Match(curExpression, index);
            if (m == null)
                return false;

            if (m.Length == 0)
                return false;

            if (m.Index != index)
                return false;

            matchLen = m.Length;
            return true;
        }
        #endregion

        #region Is..
        /// <summary>
        /// Consumes a single character even when the match is longer. A run of skipped characters
        /// therefore takes one loop pass each, as long as the pattern keeps matching at the new
        /// position.
        /// </summary>
        bool IsSkipped()
        {
            int len;
            if (IsRegex(skipRegex, out len))
            {
                index++;
                return true;
            }

            return false;
        }

        bool IsOpenBrace()
        {
            if (IsChar('('))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.K));
                index++;
                return true;
            }

            return false;
        }

        bool IsCloseBrace()
        {
            if (IsChar(')'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.J));
                index++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// A '[' opens a region only while no region is open; a second '[' inside a region falls
        /// through to the later rules.
        /// </summary>
        bool IsArr()
        {
            if (plusRegion == false)
                if (IsChar('['))
                {
                    tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.U));
                    index++;
                    plusRegion = true;
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Closing a region also ends any reference or value search started inside it, so the three
        /// flags always drop back together.
        /// </summary>
        bool IsCloseArr()
        {
            if (plusRegion)
                if (IsChar(']'))
                {
                    tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.W));
                    index++;
                    plusRegion = false;
                    currentIsRef = false;
                    strSearch = false;
                    return true;
                }

            return false;
        }

        /// <summary>
        /// Each single-character operator rule from here to IsEq appends one token of a fixed kind
        /// and consumes exactly one character.
        /// </summary>
        bool IsPlus()
        {
            if (IsChar('+'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.HY));
                index++;
                return true;
            }

            return false;
        }

        bool IsMinus()
        {
            if (IsChar('-'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.BY));
                index++;
                return true;
            }

            return false;
        }


        bool IsMul()
        {
            if (IsChar('*'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.GY));
                index++;
                return true;
            }

            return false;
        }

        bool IsDiv()
        {
            if (IsChar('/'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.LY));
                index++;
                return true;
            }

            return false;
        }

        bool IsMod()
        {
            if (IsChar('%'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.UY));
                index++;
                return true;
            }

            return false;
        }

        bool IsLt()
        {
            if (IsChar('<'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.WY));
                index++;
                return true;
            }

            return false;
        }

        bool IsGt()
        {
            if (IsChar('>'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.EY));
                index++;
                return true;
            }

            return false;
        }

        bool IsEq()
        {
            if (IsChar('='))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.IQ));
                index++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The two-character rules take their constant from StringTable but always consume exactly
        /// two characters, so each constant must be two characters long to keep tokens aligned.
        /// </summary>
        bool IsNe()
        {
            if (IsChar(StringTable.Get(372)))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 2), TokenizerTokenKind.ZY));
                index += 2;
                return true;
            }

            return false;
        }

        bool IsLe()
        {
            if (IsChar(StringTable.Get(377)))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 2), TokenizerTokenKind.KY));
                index += 2;
                return true;
            }

            return false;
        }

        bool IsGe()
        {
            if (IsChar(StringTable.Get(382)))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 2), TokenizerTokenKind.SY));
                index += 2;
                return true;
            }

            return false;
        }

        bool IsNot()
        {
            if (IsChar(StringTable.Get(387)))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 2), TokenizerTokenKind.AY));
                index += 2;
                return true;
            }

            return false;
        }

        /// <summary>
        /// After '@' this rule stands aside and leaves '!' to IsStringLiteralWithBraces, which
        /// yields GQ unless value search is on.
        /// </summary>
        bool IsRef()
        {
            if (currentIsRef)
                return false;

            if (IsChar('!'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.TY));
                index++;
                return true;
            }

            return false;
        }

        bool IsPointer()
        {
            if (IsChar(StringTable.Get(392)))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 2), TokenizerTokenKind.YQ));
                index += 2;
                return true;
            }

            return false;
        }

        bool IsIndexerPointer()
        {
            if (IsChar(StringTable.Get(397)))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 2), TokenizerTokenKind.QQ));
                index += 2;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reached only when InterpretExclamationAsReference is on; then '!' becomes DQ even after
        /// '@', because this check comes before IsStringLiteralWithBraces.
        /// </summary>
        bool IsPower()
        {
            if (IsChar('!'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.DQ));
                index++;
                return true;
            }

            return false;
        }

        bool IsAnd()
        {
            if (IsChar('&'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.JY));
                index++;
                return true;
            }

            return false;
        }

        bool IsOr()
        {
            if (IsChar('|'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.PQ));
                index++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// IsXor and IsLXor both match '^', but the constructor tries only one of them, so '^'
        /// yields OY or MY depending on InterpretCircumflexAsPower.
        /// </summary>
        bool IsXor()
        {
            if (IsChar('^'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.OY));
                index++;
                return true;
            }

            return false;
        }

        bool IsLXor()
        {
            if (IsChar('^'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.MY));
                index++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The '.' token, of kind NQ, is what IsContextId and IsIdTokenRegion look back at to
        /// classify the identifier after it.
        /// </summary>
        bool IsComa()
        {
            if (IsChar('.'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.NQ));
                index++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets currentIsRef whether or not a bracket region is open; only ']' clears it.
        /// </summary>
        bool IsRefId()
        {
            if (IsChar('@'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.HQ));
                index++;
                currentIsRef = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// ':' is a token only after '@', and it starts value search, in which quoted text becomes
        /// UQ.
        /// </summary>
        bool IsRefTableId()
        {
            if (currentIsRef)
            {
                if (IsChar(':'))
                {
                    tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.LQ));
                    index++;
                    strSearch = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches ';' or the alternate StringTable entry, but always consumes a single character.
        /// </summary>
        bool IsSemicolon()
        {
            if (IsChar(';') || IsChar(StringTable.Get(402)))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.FQ));
                index++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// ',' separates arguments; '.' is handled by IsComa.
        /// </summary>
        bool IsArgSep()
        {
            if (IsChar(','))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.VQ));
                index++;
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Switched off inside a bracket region, where digit text has to come out through the
        /// region rules instead.
        /// </summary>
        bool IsNumber()
        {
            if (plusRegion)
                return false;

            int matched;
            if (IsRegex(numberRegex, out matched))
            {
                // Found "a number"
                tokens.Add(new TokenizerToken(curExpression.Substring(index, matched), TokenizerTokenKind.P));
                index += matched;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Produces kind O, and a token of this kind makes IsIdTokenRegion refuse the next
        /// position.
        /// </summary>
        bool IsId()
        {
            int matched;
            if (IsRegex(idRegex, out matched))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, matched), TokenizerTokenKind.O));
                index += matched;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The same identifier-indexer match is tagged QY right after a '.' token and VY everywhere
        /// else. In a.b, the second name would be QY if it reaches this rule.
        /// </summary>
        bool IsContextId()
        {
            bool prevIsMemberId = false;
            TokenizerToken plt = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
            if (plt != null)
            {
                if (plt.Type == TokenizerTokenKind.NQ)
                {
                    prevIsMemberId = true;
                }
            }

            int matched;
            if (IsRegex(idIndexerRegex, out matched))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, matched), (prevIsMemberId) ? TokenizerTokenKind.QY : TokenizerTokenKind.VY));
                index += matched;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The keyword counts only as a whole word: it must be followed by the end of the text or a
        /// non-letter. When a letter follows, nothing is added and index stays put, so IsId can
        /// read the longer name. The token is always four characters.
        /// </summary>
        bool IsMixedId()
        {
            int len = 4;
            if (curExpression.Substring(index).StartsWith(StringTable.Get(405)))
            {
                if (curExpression.Length == index + len || char.IsLetter(curExpression[index + len]) == false)
                {
                    tokens.Add(new TokenizerToken(curExpression.Substring(index, len), TokenizerTokenKind.I));
                    index += len;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inside a bracket region, with no '@' in effect, a double-quoted run becomes an IY token
        /// without its quotes, and the next quote always ends it. Example: at index 1 of ["ab"] the
        /// closing quote is at 4, so the token is Substring(2, 2), which is ab, and index moves to
        /// 5. An unterminated quote returns false and leaves index unchanged.
        /// </summary>
        bool IsStringTokenArr()
        {
            if (plusRegion == false || currentIsRef || strSearch)
                return false;

            // A quote in the last position cannot open a string and is left to later rules; the
            // other quoted-string rules apply the same check.
            if (index == curExpression.Length - 1)
                return false;

            if (curExpression[index] != '"')
                return false;

            int i = index + 1;
            while (true)
            {
                if (i == curExpression.Length)
                    return false;

                if (curExpression[i] == '"')
                {
                    tokens.Add(new TokenizerToken(curExpression.Substring(index + 1, i - 1 - index), TokenizerTokenKind.IY));
                    index = i + 1;
                    return true;
                }

                ++i;
            }
        }

        /// <summary>
        /// Refuses right after an O identifier or a '.', leaving those positions to IsContextId and
        /// the rules after it; elsewhere the region-id pattern yields QY tokens.
        /// </summary>
        bool IsIdTokenRegion()
        {
            TokenizerToken plt = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
            if (plt != null)
            {
                if (plt.Type == TokenizerTokenKind.O ||
                    plt.Type == TokenizerTokenKind.NQ)
                    return false;
            }

            int matched;
            if (IsRegex(regionIdRegex, out matched))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, matched), TokenizerTokenKind.QY));
                index += matched;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Produces VY tokens from a second pattern, independent of the previous token and of the
        /// flags.
        /// </summary>
        bool IsRegionToken()
        {
            int matched = 0;
            if (IsRegex(regionTokenRegex, out matched))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, matched), TokenizerTokenKind.VY));
                index += matched;
                return true;
            }
            return false;
        }

        /// <summary>
        /// After '@' but before ':', quoted text becomes a BQ token that keeps both quotes, unlike
        /// IY: "x" gives a three-character token.
        /// </summary>
        bool IsStringLiteralTokenArr()
        {
            if (currentIsRef == false || strSearch)
                return false;

            if (index == curExpression.Length - 1)
                return false;

            if (curExpression[index] != '"')
                return false;

            int i = index + 1;
            while (true)
            {
                if (i == curExpression.Length)
                    return false;

                if (curExpression[i] == '"')
                {
                    tokens.Add(new TokenizerToken(curExpression.Substring(index, i + 1 - index), TokenizerTokenKind.BQ));
                    index = i + 1;
                    return true;
                }

                ++i;
            }
        }

        /// <summary>
        /// After '@' and before ':', '!' becomes GQ; this is reached only when IsRef and IsPower
        /// have not claimed the character.
        /// </summary>
        bool IsStringLiteralWithBraces()
        {
            if (currentIsRef == false || strSearch)
                return false;

            if (IsChar('!'))
            {
                tokens.Add(new TokenizerToken(curExpression.Substring(index, 1), TokenizerTokenKind.GQ));
                index++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Once ':' has started value search, each quoted run becomes a UQ token with its quotes
        /// kept, until ']' ends the region.
        /// </summary>
        bool IsStringTokenValue()
        {
            if (strSearch == false)
                return false;

            if (index == curExpression.Length - 1)
                return false;

            if (curExpression[index] != '"')
                return false;

            int i = index + 1;
            while (true)
            {
                if (i == curExpression.Length)
                    return false;

                if (curExpression[i] == '"')
                {
                    tokens.Add(new TokenizerToken(curExpression.Substring(index, i + 1 - index), TokenizerTokenKind.UQ));
                    index = i + 1;
                    return true;
                }

                ++i;
            }
        }
        #region Properties
        /// <summary>
        /// Returns the live list, not a copy, so changes made by one holder are seen by every other
        /// holder.
        /// </summary>
        public List<TokenizerToken> Tokens
        {
            get { return tokens; }
        }
        #endregion 
    }
}
