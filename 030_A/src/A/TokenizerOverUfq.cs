/*
 * Turns expression text into a list of UFQ tokens with YFQ kinds, entirely inside the constructor,
 * reading from position until the text is used up. Each Read method checks the current position;
 * on a match it appends a token, advances position and may update the inBrackets, afterAt and
 * afterColon flags that later reads depend on. The first method in the chain to return true takes
 * the position. CompileOptions chooses which kinds '!' and '^' produce. A character no rule
 * accepts throws with its position and the full text.
 */
namespace A {
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using IxvoTran.Scripting;

    internal class Tokenizer
    {
        /// <summary>
        /// Patterns are compiled once per process and shared by all tokenizers.
        /// </summary>
        static Tokenizer()
        {
            var regexOptions = RegexOptions.Compiled;
            referencePattern = new Regex(AFQ.K(149), regexOptions);
            unbracketedPattern = new Regex(AFQ.K(194), regexOptions);
            identifierPattern = new Regex(AFQ.K(207), regexOptions);
            numberPattern = new Regex(AFQ.K(220), regexOptions);
            literalPattern = new Regex(AFQ.K(287), regexOptions);
            skipPattern = new Regex(AFQ.K(314), regexOptions);
        }

        public Tokenizer(string text, CompileOptions options)
        {
            this.options = options;
            position = 0;
            this.text = text;
            inBrackets = false;
            afterAt = false;
            afterColon = false;
            tokens = new List<UFQ>();
            // Every branch either consumes at least one character or throws, so the loop always
            // ends. ReadComparisonOperator3, 4 and 2 run before ReadLess and ReadGreater, and
            // ReadLogicalOperator1 and 2 run before ReadAmpersand and ReadPipe. A two-character
            // operator is therefore taken whole whenever its constant matches.
            while (position < text.Length) {
                if (ReadUnbracketedPattern() || SkipWhitespace() || ReadOpenBracket() || ReadCloseBracket() ||
                    ReadOpenParenthesis() || ReadCloseParenthesis() || ReadKeyword() || ReadReference() ||
                    ReadNumber() || ReadIdentifier() || ReadLiteral() || ReadBracketText() ||
                    ReadPlus() || ReadMinus() || ReadMultiply() || ReadDivide() || ReadModulo() ||
                    ReadComparisonOperator3() || ReadComparisonOperator4() || ReadComparisonOperator2() ||
                    ReadLess() || ReadGreater() || ReadComparisonOperator1()) {
                    continue;
                }
                // When '!' is not reserved for references, it becomes OQ here unless afterAt is
                // set; in that case it can fall through to ReadAtExclamation below.
                if (!options.InterpretExclamationAsReference && ReadNot()) {
                    continue;
                }
                if (ReadLogicalOperator1() || ReadAmpersand() || ReadLogicalOperator2() || ReadPipe()) {
                    continue;
                }
                // Only one of the two '^' rules is tried, so '^' is IQ when
                // InterpretCircumflexAsPower is set and AQ otherwise.
                if (options.InterpretCircumflexAsPower ? ReadPower() : ReadXor()) {
                    continue;
                }
                // With the option on, '!' always becomes FQ here, ahead of ReadAtExclamation, even
                // after '@'.
                if (options.InterpretExclamationAsReference && ReadReferenceExclamation()) {
                    continue;
                }
                if (ReadDot() || ReadEquals() || ReadComma() || ReadAt() || ReadAtExclamation() ||
                    ReadAtQuoted() || ReadColon() || ReadColonQuoted() || ReadSeparator()) {
                    continue;
                }
                // The message receives the offending character, its position and the whole text.
                throw new System.Exception(string.Format(AFQ.K(325), text[position], position, text));
            }
        }

        private bool Matches(char value)
        {
            return text[position] == value;
        }

        /// <summary>
        /// Compares the rest of the text from position using StartsWith(string), which uses the
        /// current culture.
        /// </summary>
        private bool Matches(string value)
        {
            var rest = text.Substring(position);
            return rest.StartsWith(value);
        }

        /// <summary>
        /// A search from position may find a match further on, but only a non-empty match that
        /// starts at position is accepted. With position 2 and a match at 4, the result is false
        /// and length stays 0.
        /// </summary>
        private bool Matches(Regex pattern, out int length)
        {
            length = 0;
            var match = pattern.Match(text, position);
            if (match == null) {
                return false;
            }
            if (match.Length == 0) {
                return false;
            }
            if (match.Index != position) {
                return false;
            }
            length = match.Length;
            return true;
        }

        /// <summary>
        /// Moves one character per match, so a longer skippable run is consumed over several passes
        /// when the pattern matches again at each new position.
        /// </summary>
        private bool SkipWhitespace()
        {
            var length = 0;
            if (Matches(skipPattern, out length)) {
                position++;
                return true;
            }
            return false;
        }

        private bool ReadOpenParenthesis()
        {
            if (Matches('(')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.O));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadCloseParenthesis()
        {
            if (Matches(')')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.I));
                position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only a '[' outside a region opens one; a '[' inside an open region is left to the other
        /// rules.
        /// </summary>
        private bool ReadOpenBracket()
        {
            if (!inBrackets) {
                if (Matches('[')) {
                    tokens.Add(new UFQ(text.Substring(position, 1), YFQ.W));
                    position++;
                    inBrackets = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Leaving the region also ends any '@' reference and ':' value search begun in it.
        /// </summary>
        private bool ReadCloseBracket()
        {
            if (inBrackets) {
                if (Matches(']')) {
                    tokens.Add(new UFQ(text.Substring(position, 1), YFQ.U));
                    position++;
                    inBrackets = false;
                    afterAt = false;
                    afterColon = false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The single-character operators from here to ReadEquals each append one token of a fixed
        /// kind and advance by one.
        /// </summary>
        private bool ReadPlus()
        {
            if (Matches('+')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.CQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadMinus()
        {
            if (Matches('-')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.ZQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadMultiply()
        {
            if (Matches('*')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.TQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadDivide()
        {
            if (Matches('/')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.JQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadModulo()
        {
            if (Matches('%')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.DQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadLess()
        {
            if (Matches('<')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.BQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadGreater()
        {
            if (Matches('>')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.WQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadEquals()
        {
            if (Matches('=')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.SV));
                position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The token is always two characters, so each of the four AFQ comparison constants must be
        /// two characters long.
        /// </summary>
        private bool ReadComparisonOperator1()
        {
            if (Matches(AFQ.K(107))) {
                tokens.Add(new UFQ(text.Substring(position, 2), YFQ.MQ));
                position += 2;
                return true;
            }
            return false;
        }

        private bool ReadComparisonOperator2()
        {
            if (Matches(AFQ.K(112))) {
                tokens.Add(new UFQ(text.Substring(position, 2), YFQ.XQ));
                position += 2;
                return true;
            }
            return false;
        }

        private bool ReadComparisonOperator3()
        {
            if (Matches(AFQ.K(117))) {
                tokens.Add(new UFQ(text.Substring(position, 2), YFQ.UQ));
                position += 2;
                return true;
            }
            return false;
        }

        private bool ReadComparisonOperator4()
        {
            if (Matches(AFQ.K(122))) {
                tokens.Add(new UFQ(text.Substring(position, 2), YFQ.YQ));
                position += 2;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Declines after '@', so the character can become an HV token in ReadAtExclamation.
        /// </summary>
        private bool ReadNot()
        {
            if (afterAt) {
                return false;
            }
            if (Matches('!')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.OQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadAmpersand()
        {
            if (Matches('&')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.LQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadPipe()
        {
            if (Matches('|')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.RQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadXor()
        {
            if (Matches('^')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.AQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadPower()
        {
            if (Matches('^')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.IQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadLogicalOperator1()
        {
            if (Matches(AFQ.K(127))) {
                tokens.Add(new UFQ(text.Substring(position, 2), YFQ.GQ));
                position += 2;
                return true;
            }
            return false;
        }

        private bool ReadLogicalOperator2()
        {
            if (Matches(AFQ.K(132))) {
                tokens.Add(new UFQ(text.Substring(position, 2), YFQ.EQ));
                position += 2;
                return true;
            }
            return false;
        }

        private bool ReadReferenceExclamation()
        {
            if (Matches('!')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.FQ));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadDot()
        {
            if (Matches('.')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.PQ));
                position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets afterAt whether or not brackets are open; only ']' clears it.
        /// </summary>
        private bool ReadAt()
        {
            if (Matches('@')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.VV));
                position++;
                afterAt = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// ':' is a token only after '@', and it starts value search.
        /// </summary>
        private bool ReadColon()
        {
            if (afterAt) {
                if (Matches(':')) {
                    tokens.Add(new UFQ(text.Substring(position, 1), YFQ.KV));
                    position++;
                    afterColon = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches ';' or the alternate AFQ entry, but always consumes one character.
        /// </summary>
        private bool ReadSeparator()
        {
            if (Matches(';') || Matches(AFQ.K(137))) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.ZV));
                position++;
                return true;
            }
            return false;
        }

        private bool ReadComma()
        {
            if (Matches(',')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.QV));
                position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// First in the chain outside brackets, so text this pattern accepts wins there over
        /// whitespace, keywords, numbers and identifiers.
        /// </summary>
        private bool ReadUnbracketedPattern()
        {
            if (inBrackets) {
                return false;
            }
            int length;
            if (Matches(unbracketedPattern, out length)) {
                tokens.Add(new UFQ(text.Substring(position, length), YFQ.V));
                position += length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// P tokens from this pattern also stop ReadNumber from matching at the next position.
        /// </summary>
        private bool ReadReference()
        {
            int length;
            if (Matches(referencePattern, out length)) {
                tokens.Add(new UFQ(text.Substring(position, length), YFQ.P));
                position += length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A name right after '.' is tagged P, the same kind ReadReference produces; otherwise it
        /// is NQ.
        /// </summary>
        private bool ReadIdentifier()
        {
            var afterDot = false;
            var lastToken = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
            if (lastToken != null) {
                if (lastToken.Type == YFQ.PQ) {
                    afterDot = true;
                }
            }
            int length;
            if (Matches(identifierPattern, out length)) {
                tokens.Add(new UFQ(text.Substring(position, length), afterDot ? YFQ.P : YFQ.NQ));
                position += length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The four-character keyword counts only as a whole word, followed by the end of the text
        /// or a non-letter. With the keyword matched and a letter at position + 4, nothing is added
        /// and position stays put, leaving the longer name to ReadReference and ReadIdentifier.
        /// </summary>
        private bool ReadKeyword()
        {
            var length = 4;
            if (text.Substring(position).StartsWith(AFQ.K(140))) {
                if (text.Length == position + length || !char.IsLetter(text[position + length])) {
                    tokens.Add(new UFQ(text.Substring(position, length), YFQ.K));
                    position += length;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inside brackets and before any '@', a quoted run becomes HQ without its quotes, and the
        /// next quote always ends it. Example: at position 1 of ["ab"] the closing quote is at 4,
        /// so the token is ab and position moves to 5.
        /// </summary>
        private bool ReadBracketText()
        {
            if (!inBrackets || (afterAt || afterColon)) {
                return false;
            }
            // A quote in the last position cannot start a string, and an unterminated quote also
            // returns false without moving position; ReadAtQuoted and ReadColonQuoted share both
            // rules.
            if (position == text.Length - 1) {
                return false;
            }
            if (text[position] != '"') {
                return false;
            }
            var next = position + 1;
            while (true) {
                if (next == text.Length) {
                    return false;
                }
                if (text[next] == '"') {
                    tokens.Add(new UFQ(text.Substring(position + 1, next - 1 - position), YFQ.HQ));
                    position = next + 1;
                    return true;
                }
                next++;
            }
        }

        /// <summary>
        /// Refuses right after a P token or a '.', so digits there go on to ReadIdentifier; after
        /// x. the following digits never become a VQ number.
        /// </summary>
        private bool ReadNumber()
        {
            var lastToken = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
            if (lastToken != null) {
                if (lastToken.Type == YFQ.P || lastToken.Type == YFQ.PQ) {
                    return false;
                }
            }
            int length;
            if (Matches(numberPattern, out length)) {
                tokens.Add(new UFQ(text.Substring(position, length), YFQ.VQ));
                position += length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs before ReadBracketText and the quoted '@' rules, so literalPattern gets the first
        /// look at any text they could also accept.
        /// </summary>
        private bool ReadLiteral()
        {
            int length;
            if (Matches(literalPattern, out length)) {
                tokens.Add(new UFQ(text.Substring(position, length), YFQ.KQ));
                position += length;
                return true;
            }
            return false;
        }

        /// <summary>
        /// After '@' and before ':', quoted text becomes NV with its quotes kept.
        /// </summary>
        private bool ReadAtQuoted()
        {
            if (!afterAt || afterColon) {
                return false;
            }
            if (position == text.Length - 1) {
                return false;
            }
            if (text[position] != '"') {
                return false;
            }
            var next = position + 1;
            while (true) {
                if (next == text.Length) {
                    return false;
                }
                if (text[next] == '"') {
                    tokens.Add(new UFQ(text.Substring(position, next + 1 - position), YFQ.NV));
                    position = next + 1;
                    return true;
                }
                next++;
            }
        }

        /// <summary>
        /// After '@' and before ':', '!' becomes HV; this is reached only when the earlier '!'
        /// rules have declined.
        /// </summary>
        private bool ReadAtExclamation()
        {
            if (!afterAt || afterColon) {
                return false;
            }
            if (Matches('!')) {
                tokens.Add(new UFQ(text.Substring(position, 1), YFQ.HV));
                position++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// After ':', quoted text becomes CV with its quotes kept. afterColon stays set until ']',
        /// so every following quoted run is CV too.
        /// </summary>
        private bool ReadColonQuoted()
        {
            if (!afterColon) {
                return false;
            }
            if (position == text.Length - 1) {
                return false;
            }
            if (text[position] != '"') {
                return false;
            }
            var next = position + 1;
            while (true) {
                if (next == text.Length) {
                    return false;
                }
                if (text[next] == '"') {
                    tokens.Add(new UFQ(text.Substring(position, next + 1 - position), YFQ.CV));
                    position = next + 1;
                    return true;
                }
                next++;
            }
        }

        /// <summary>
        /// The live list, not a copy.
        /// </summary>
        public List<UFQ> Tokens
        {
            get => tokens;
        }

        /// <summary>
        /// Built once in the static constructor from AFQ entries and shared by all instances.
        /// </summary>
        private static Regex referencePattern;

        private static Regex unbracketedPattern;

        private static Regex identifierPattern;

        private static Regex numberPattern;

        private static Regex literalPattern;

        private static Regex skipPattern;

        private List<UFQ> tokens;

        /// <summary>
        /// Index of the next unread character; each successful Read moves it forward by at least
        /// one.
        /// </summary>
        private int position;

        private CompileOptions options;

        private string text;

        /// <summary>
        /// True from '[' to ']'; it switches off ReadUnbracketedPattern and enables
        /// ReadBracketText.
        /// </summary>
        private bool inBrackets;

        /// <summary>
        /// Set by '@' and cleared only by ']'. It blocks ReadNot and enables ReadColon,
        /// ReadAtQuoted and ReadAtExclamation.
        /// </summary>
        private bool afterAt;

        /// <summary>
        /// Set by ':' after '@' and cleared by ']'. It routes quoted text to CV and blocks the
        /// bracket-text and '@' quoted and '!' rules.
        /// </summary>
        private bool afterColon;
    }
}
