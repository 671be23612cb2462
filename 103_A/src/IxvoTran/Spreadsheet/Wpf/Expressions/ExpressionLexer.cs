using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
    class ExpressionLexer
    {
        static Regex localAddress;
        static Regex globalAddress;
        static Regex sheetName;
        static Regex sheetReference;
        static Regex functionName;
        static Regex stringLiteral;
        static Regex booleanLiteral;
        static Regex errorLiteral;
        static Regex colReference;
        static Regex rowReference;
        static Dictionary<string, Regex> numLiterals = new Dictionary<string, Regex>();
        static Regex emptyCell; // {empty}
        static Regex blankCell; // {blank}

        static ExpressionLexer()
        {
            var options = RegexOptions.None;

#if !WASM
            options = RegexOptions.Compiled;
#endif
            
            localAddress = new Regex(@"^\$?(?<column>[a-zA-Z]{1,3})\$?(?<row>[1-9][0-9]*)", options);
            globalAddress = new Regex(@"^'[^']*'![^![\-+* /():;,=<>&%\^]+", options);
            sheetName = new Regex(@"^((?<name>[^![\-+* /()\[\]:;,=<>&%\^\.']+)|'(?<quoted>([^']|'')+)')(?=!)", options);
            sheetReference = new Regex(@"^\$?((?<name>[^![\-+* /()\[\]:;,=<>&%\^\.']+)|'(?<quoted>([^']|'')+)')(?=\.)", options);
            functionName = new Regex(@"^[a-zA-Z]+", options);
            stringLiteral = new Regex(@"^[""]([^""]|[""][""])*[""]", options);
            booleanLiteral = new Regex(@"^(true|false)", options);
            errorLiteral = new Regex(@"^(#(ref|value|name\?|null|div/0)!?)|(#(n/a))", options);
            colReference = new Regex(@"^'[^']*'\.\$?(?<column>[a-zA-Z]{1,3})((?=[^0-9!])|$)", options);
            rowReference = new Regex(@"^'[^']*'\.\$?(?<row>[1-9][0-9]*)((?=[^0-9!])|$)", options);
            emptyCell = new Regex(@"^\{empty\}", options);
            blankCell = new Regex(@"^\{blank\}", options);
        }

        ExpressionLexer(int numberCapacity, int typeCapacity, CultureInfo culture)
        {
            this.end = "";
            this.culture = culture;
            this.decimalSep = GetDecimalSeparatorRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.numbers = new List<ExpressionToken>(numberCapacity);
            this.types = new List<ExpressionToken>(typeCapacity);
        }

        public ExpressionLexer(string expression, CultureInfo culture)
        {
            this.index = 0;
            this.end = expression;
            this.culture = culture;
            this.decimalSep = GetDecimalSeparatorRegex(culture.NumberFormat.NumberDecimalSeparator);
            this.numbers = new List<ExpressionToken>();
            this.types = new List<ExpressionToken>();
        }

        bool Next()
        {
            if (Done)
                return false;

            if (!this.endReached)
            {
                int count = 0;
                if (CheckChar(blankCell, out count))
                {
                    AddToken(new ExpressionToken(this.end.Substring(this.index, count), ExpressionType.BlankCell, this.index));
                    this.index += count;
                    return true;
                }

                this.endReached = true;
            }

            if (ParseEmptyCell())
                return true;

            if (ParseLParen())
                return true;

            if (ParseRParen())
                return true;

            if (ParseLCurly())
                return true;

            if (ParseRCurly())
                return true;

            if (ParsePipe())
                return true;

            if (ParseNumLiteral())
                return true;

            if (ParseBooleanLiteral())
                return true;

            if (ParseStringLiteral())
                return true;

            if (ParseAmp())
                return true;

            if (ParseCaret())
                return true;

            if (ParsePlus())
                return true;

            if (ParseMinus())
                return true;

            if (ParseStar())
                return true;

            if (ParseSlash())
                return true;

            if (ParsePercent())
                return true;

            if (ParseLessEq())
                return true;

            if (ParseGreaterEq())
                return true;

            if (ParseBangEq())
                return true;

            if (ParseLess())
                return true;

            if (ParseGreater())
                return true;

            if (ParseEq())
                return true;

            if (ParseExclamation())
                return true;

            if (ParseColon())
                return true;

            if (ParseComma())
                return true;

            if (ParseSemi())
                return true;

            if (ParseCellAddress())
                return true;

            if (ParseGlobalColReference())
                return true;

            if (ParseGlobalRowReference())
                return true;

            if (ParseSheetReference())
                return true;

            if (ParseSheetName())
                return true;

            if (ParseFunctionName())
                return true;

            if (ParseError())
                return true;

            throw new ExpressionException(
                string.Format(
                    Strings.InvalidExpressionText,
                    this.end[this.index],
                    this.index,
                    this.end));
        }

        /// <summary>
        /// Substitutes all tokens with a pair of token for which a substitution should be made.
        /// </summary>
        public ExpressionLexer Substitute(Func<ExpressionToken, ExpressionToken> substitutor)
        {
            if (!this.Done)
                this.GetEnumerable().ToList();

            var newExp = new ExpressionLexer(this.numbers.Count, this.types.Count, this.culture);

            foreach (var item in this.types)
            {
                var sub = substitutor(item);

                if (sub == item)
                    throw new InvalidOperationException(Strings.ExpressionSubstitutionError);

                newExp.types.Add(sub);

                if (this.numbers.Contains(item))
                    newExp.numbers.Add(sub);
            }

            int index = 0;
            foreach (var item in newExp.types)
            {
                item.Index = index;
                index += item.Text.Length + (item.Type == ExpressionType.Literal ? 2 : 0);
            }

            return newExp;
        }

        public override string ToString()
        {
            if (!this.Done)
                return Strings.ParsingNotFinished;

            var sb = new StringBuilder();

            foreach (var item in this.types)
            {
                if (item.Type == ExpressionType.Literal)
                    sb.Append("\"");

                sb.Append(item.Text);

                if (item.Type == ExpressionType.Literal)
                    sb.Append("\"");
            }

            return sb.ToString();
        }
       
        void AddToken(ExpressionToken token)
        {
            if (token.Type != ExpressionType.EmptyCell && token.Type != ExpressionType.BlankCell)
                this.numbers.Add(token);

            this.types.Add(token);
        }

        bool CheckChar(char myChar)
        {
            if (this.index >= this.end.Length)
                return false;

            return this.end[this.index] == myChar;
        }

        bool CheckChar(string myString)
        {
            if (this.index + myString.Length > this.end.Length)
                return false;

            for (int i = 0; i < myString.Length; i++)
            {
                if (this.end[this.index + i] != myString[i])
                    return false;
            }

            return true;
        }

        Match CheckChar(Regex regEx)
        {
            var match = regEx.Match(this.end, this.index, this.end.Length - this.index);

            if (match == null)
                return null;

            if (match.Length == 0)
                return null;

            if (match.Index != this.index)
                return null;

            return match;
        }

        bool CheckChar(Regex regEx, out int count)
        {
            count = 0;
            var match = CheckChar(regEx);

            if (match == null)
                return false;

            count = match.Length;

            return true;
        }

        bool ParseEmptyCell()
        {
            int count = 0;
            if (CheckChar(emptyCell, out count))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, count), ExpressionType.EmptyCell, this.index));
                this.index += count;
                return true;
            }

            return false;
        }

        bool ParseLParen()
        {
            if (CheckChar('('))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.LParen, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseRParen()
        {
            if (CheckChar(')'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.RParen, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseLCurly()
        {
            if (CheckChar('{'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.LCurly, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseRCurly()
        {
            if (CheckChar('}'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.RCurly, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParsePipe()
        {
            if (CheckChar('|'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Pipe, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseAmp()
        {
            if (CheckChar('&'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Amp, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseCaret()
        {
            if (CheckChar('^'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Caret, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParsePlus()
        {
            if (CheckChar('+'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Plus, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseMinus()
        {
            if (CheckChar('-'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Minus, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseStar()
        {
            if (CheckChar('*'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Star, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseSlash()
        {
            if (CheckChar('/'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Slash, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParsePercent()
        {
            if (CheckChar('%'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Percent, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseLess()
        {
            if (CheckChar('<'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Less, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseGreater()
        {
            if (CheckChar('>'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Greater, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseEq()
        {
            if (CheckChar('='))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Eq, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseBangEq()
        {
            if (CheckChar("<>"))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 2), ExpressionType.BangEq, this.index));
                this.index += 2;
                return true;
            }

            return false;
        }

        bool ParseLessEq()
        {
            if (CheckChar("<="))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 2), ExpressionType.LessEq, this.index));
                this.index += 2;
                return true;
            }

            return false;
        }

        bool ParseGreaterEq()
        {
            if (CheckChar(">="))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 2), ExpressionType.GreaterEq, this.index));
                this.index += 2;
                return true;
            }

            return false;
        }

        bool ParseExclamation()
        {
            if (CheckChar('!') || CheckChar('.'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Exclamation, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseColon()
        {
            if (CheckChar(':'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Colon, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseComma()
        {
            if (CheckChar(','))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Comma, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseSemi()
        {
            if (CheckChar(';'))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, 1), ExpressionType.Semi, this.index));
                this.index++;
                return true;
            }

            return false;
        }

        bool ParseSheetName()
        {
            var match = CheckChar(sheetName);
            if (match != null)
            {
                int count = 0;
                string name = null;

                var group = match.Groups["name"];
                if (group.Success)
                {
                    name = group.Value;
                    count = group.Length;
                }
                else
                {
                    group = match.Groups["quoted"];
                    if (group.Success)
                    {
                        name = group.Value.Replace("''", "'");
                        count = group.Length + 2;
                    }
                }

                if (!string.IsNullOrEmpty(name))
                {
                    AddToken(new ExpressionToken(name, ExpressionType.SheetName, this.index));
                    this.index += count;
                    return true;
                }
            }

            return false;
        }

        bool ParseSheetReference()
        {
            var match = CheckChar(sheetReference);
            if (match != null)
            {
                int count = 0;
                string name = null;

                var group = match.Groups["name"];
                if (group.Success)
                {
                    name = group.Value;
                    count = group.Length;
                }
                else
                {
                    group = match.Groups["quoted"];
                    if (group.Success)
                    {
                        name = group.Value.Replace("''", "'");
                        count = group.Length + 2;
                    }
                }

                if (match.Value.StartsWith("$"))
                    count++;

                if (!string.IsNullOrEmpty(name))
                {
                    AddToken(new ExpressionToken(name, ExpressionType.SheetReference, this.index));
                    this.index += count;
                    return true;
                }
            }

            return false;
        }

        bool ParseCellAddress()
        {
            var match = CheckChar(globalAddress);
            if (match != null)
            {
                AddToken(new ExpressionToken(match.Value.TrimEnd(), ExpressionType.LocalCell, this.index));

                this.index += match.Length;

                return true;
            }

            match = CheckChar(localAddress);
            if (match != null)
            {
                if (CellIndex.GetColumnIndex(match.Groups["column"].Value) >= Constants.MaxColumn)
                    return false;

                int row;
                if (!int.TryParse(match.Groups["row"].Value, out row) || row > Constants.MaxRow)
                    return false;

                AddToken(new ExpressionToken(match.Value.TrimEnd(), ExpressionType.LocalCell, this.index));

                this.index += match.Length;

                return true;
            }

            return false;
        }

        bool ParseGlobalColReference()
        {
            var match = CheckChar(colReference);
            if (match != null)
            {
                if (CellIndex.GetColumnIndex(match.Groups["column"].Value) >= Constants.MaxColumn)
                    return false;

                AddToken(new ExpressionToken(match.Value.TrimEnd(), ExpressionType.ColReference, this.index));

                this.index += match.Length;

                return true;
            }

            return false;
        }

        bool ParseGlobalRowReference()
        {
            var match = CheckChar(rowReference);
            if (match != null)
            {
                int refValue;
                if (!int.TryParse(match.Groups["row"].Value, out refValue) ||
                    refValue < 1 ||
                    refValue > Constants.MaxRow)
                {
                    return false;
                }

                AddToken(new ExpressionToken(match.Value.TrimEnd(), ExpressionType.RowReference, this.index));

                this.index += match.Length;

                return true;
            }

            return false;
        }

        bool ParseFunctionName()
        {
            int count = 0;
            if (CheckChar(functionName, out count))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, count), ExpressionType.FunctionName, this.index));
                this.index += count;
                return true;
            }

            return false;
        }

        bool ParseStringLiteral()
        {
            int count = 0;
            if (CheckChar(stringLiteral, out count))
            {
                string literal = this.end.Substring(this.index, count);
                literal = literal.Substring(1, literal.Length - 2);
                literal = literal.Replace("\"\"", "\"");

                AddToken(new ExpressionToken(literal, ExpressionType.Literal, this.index));
                this.index += count;
                return true;
            }

            return false;
        }

        bool ParseBooleanLiteral()
        {
            int count = 0;
            if (CheckChar(booleanLiteral, out count))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, count), ExpressionType.BooleanLiteral, this.index));
                this.index += count;
                return true;
            }

            return false;
        }

        bool ParseError()
        {
            int count = 0;
            if (CheckChar(errorLiteral, out count))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, count).ToUpper(), ExpressionType.Error, this.index));
                this.index += count;
                return true;
            }

            return false;
        }

        bool ParseNumLiteral()
        {
            int count = 0;
            if (CheckChar(this.decimalSep, out count))
            {
                AddToken(new ExpressionToken(this.end.Substring(this.index, count), ExpressionType.NumLiteral, this.index));
                this.index += count;
                return true;
            }

            return false;
        }

        static Regex GetDecimalSeparatorRegex(string decimalSeparator)
        {
            Regex result;
            if (numLiterals.TryGetValue(decimalSeparator, out result))
                return result;

            var options = RegexOptions.None;

#if !WASM
            options = RegexOptions.Compiled;
#endif

            result = new Regex(string.Format(@"^(\d+{0}\d*|{0}\d+|\d+)([Ee][-+]?\d+)?", Regex.Escape(decimalSeparator)), options);
            numLiterals.Add(decimalSeparator, result);

            return result;
        }

        public EnumerableExpressionLexer GetEnumerable()
        {
            return new EnumerableExpressionLexer(this);
        }

        public bool Done
        {
            get { return this.index >= this.end.Length; }
        }

        public class EnumerableExpressionLexer : IEnumerable<ExpressionToken>
        {
            ExpressionLexer parser;

            public EnumerableExpressionLexer(ExpressionLexer parser)
            {
                this.parser = parser;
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
                    while (index >= this.parser.numbers.Count)
                    {
                        if (!this.parser.Next())
                            return null;
                    }

                    return this.parser.numbers[index];
                }
            }

            public bool Done
            {
                get { return this.parser.Done; }
            }

            class Enumerator : IEnumerator<ExpressionToken>
            {
                EnumerableExpressionLexer wrapper;
                int currentIndex;

                public Enumerator(EnumerableExpressionLexer wrapper)
                {
                    this.wrapper = wrapper;
                    this.currentIndex = -1;
                }

                public void Dispose()
                {
                    
                }

                public bool MoveNext()
                {
                    this.currentIndex++;

                    return this.wrapper[this.currentIndex] != null;
                }

                public void Reset()
                {
                    this.currentIndex = -1;
                }

                public ExpressionToken Current
                {
                    get { return this.wrapper[this.currentIndex]; }
                }

                object System.Collections.IEnumerator.Current
                {
                    get { return Current; }
                }
            }
        }

        List<ExpressionToken> numbers;
        List<ExpressionToken> types;
        int index;
        string end;
        bool endReached;
        CultureInfo culture;
        Regex decimalSep;
    }
}
