/*
 * Splits formula text into FormulaToken objects lazily. Each ReadNext call consumes one token at
 * the cursor, trying a fixed list of character and regex readers in order, and throws when none
 * matches. Every token goes into allTokens, while whitespace and prefix tokens are kept out of
 * tokens, the list that TokenSequence exposes. The indexer of TokenSequence calls ReadNext until
 * the requested index exists, so all sequences share the tokenizer's cursor and cached tokens.
 * Transform and ToString work on the complete token list. The number pattern depends on the
 * culture's decimal separator.
 */
using System.Text.RegularExpressions;

namespace A
{
	class FormulaTokenizer
	{
		public FormulaTokenizer(string text, System.Globalization.CultureInfo culture)
		{
			position = 0;
			this.text = text;
			this.culture = culture;
			numberRegex = GetNumberRegex(culture.NumberFormat.NumberDecimalSeparator);
			tokens = new System.Collections.Generic.List<FormulaToken>();
			allTokens = new System.Collections.Generic.List<FormulaToken>();
		}
		/// <summary>
		/// Used by Transform. The empty text makes Done true from the start, so the result never
		/// reads and holds only the tokens copied into it.
		/// </summary>
		private FormulaTokenizer(int tokenCapacity, int allTokenCapacity, System.Globalization.CultureInfo culture)
		{
			text = "";
			this.culture = culture;
			numberRegex = GetNumberRegex(culture.NumberFormat.NumberDecimalSeparator);
			tokens = new System.Collections.Generic.List<FormulaToken>(tokenCapacity);
			allTokens = new System.Collections.Generic.List<FormulaToken>(allTokenCapacity);
		}
		private bool ReadNext()
		{
			if (Done)
				return false;

			// The prefix pattern is tried again on each call until it first fails; from then on
			// prefixDone keeps it from being tried at all.
			if (!prefixDone)
			{
				int length;
				if (Peek(prefixRegex, out length))
				{
					AddToken(new FormulaToken(this.text.Substring(this.position, length), KOC.V, this.position));
					this.position += length;
					return true;
				}
				prefixDone = true;
			}
			// The first reader that matches wins, so order decides ties. Number and literal are
			// tried before reference, function name, sheet name, identifier and keyword, and the
			// two-character comparison readers run before the single <, > and = readers.
			if (ReadWhitespace())
				return true;
			if (ReadOpenParen())
				return true;
			if (ReadCloseParen())
				return true;
			if (ReadOpenBrace())
				return true;
			if (ReadCloseBrace())
				return true;
			if (ReadPipe())
				return true;
			if (ReadNumber())
				return true;
			if (ReadLiteral())
				return true;
			if (ReadString())
				return true;
			if (ReadAmpersand())
				return true;
			if (ReadCaret())
				return true;
			if (ReadPlus())
				return true;
			if (ReadMinus())
				return true;
			if (ReadAsterisk())
				return true;
			if (ReadSlash())
				return true;
			if (ReadPercent())
				return true;
			if (ReadLessOrEqual())
				return true;
			if (ReadGreaterOrEqual())
				return true;
			if (ReadNotEqual())
				return true;
			if (ReadLess())
				return true;
			if (ReadGreater())
				return true;
			if (ReadEquals())
				return true;
			if (ReadSheetSeparator())
				return true;
			if (ReadColon())
				return true;
			if (ReadComma())
				return true;
			if (ReadSemicolon())
				return true;
			if (ReadReference())
				return true;
			if (ReadFunctionName())
				return true;
			if (ReadSheetName())
				return true;
			if (ReadIdentifier())
				return true;
			if (ReadKeyword())
				return true;

			// Reached only when no reader matched at the cursor. The message includes the
			// offending character, its position and the whole text.
			throw new IxvoTran.Spreadsheet.Wpf.Expressions.ExpressionException(string.Format(MLC.W(50631), this.text[this.position], this.position, this.text));
		}
		public FormulaTokenizer Transform(System.Func<FormulaToken, FormulaToken> transform)
		{
			// Enumerating the full sequence forces every remaining token to be read, so both lists
			// are complete before copying.
			if (!Done)
				System.Linq.Enumerable.ToList(this.GetTokens());

			FormulaTokenizer result = new FormulaTokenizer(this.tokens.Count, this.allTokens.Count, this.culture);
			using (var enumerator = this.allTokens.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FormulaToken token = enumerator.Current;
					FormulaToken newToken = transform(token);
					// The transform must return a new instance, because the re-indexing below sets
					// Index on the result's tokens and would otherwise change this tokenizer's
					// tokens too.
					if (newToken == token)
						throw new System.InvalidOperationException(MLC.W(50797));

					result.allTokens.Add(newToken);
					// The lookup is by reference, so only tokens the parser would see, not
					// whitespace or prefix tokens, go into the result's significant list.
					if (this.tokens.Contains(token))
						result.tokens.Add(newToken);
				}
			}

			// Each token starts where the previous one's Text ends, for example tokens of length
			// 1, 2 and 1 get indexes 0, 1 and 3. String tokens count with their quotes here.
			int index = 0;
			using (System.Collections.Generic.List<FormulaToken>.Enumerator enumerator2 = result.allTokens.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					FormulaToken token = enumerator2.Current;
					token.Index = index;
					index += token.Type == KOC.BV ? token.Text.Replace("\"", "\"\"").Length + 2 : token.Text.Length;
				}
			}
			return result;
		}
		public override string ToString()
		{
			// Before tokenizing has finished, a fixed message is returned instead of partial text.
			if (!Done)
				return MLC.W(50874);

			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			using (System.Collections.Generic.List<FormulaToken>.Enumerator enumerator = this.allTokens.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					FormulaToken token = enumerator.Current;
					if (token.Type == KOC.BV)
						stringBuilder.Append('"');

					// String tokens are written back with their surrounding quotes and with each
					// inner quote doubled. For example, the Text a"b comes out as "a""b".
					stringBuilder.Append(token.Type == KOC.BV ? token.Text.Replace("\"", "\"\"") : token.Text);
					if (token.Type == KOC.BV)
						stringBuilder.Append('"');
				}
			}
			return stringBuilder.ToString();
		}
		private void AddToken(FormulaToken token)
		{
			// Whitespace and prefix tokens are kept only in allTokens, so ToString and Transform
			// can rebuild the full text while the parser never sees them.
			if (token.Type != KOC.W && token.Type != KOC.V)
				this.tokens.Add(token);

			this.allTokens.Add(token);
		}
		private bool Peek(char value)
		{
			return this.position < this.text.Length && this.text[this.position] == value;
		}
		private bool Peek(string value)
		{
			// The bounds check keeps a match attempt near the end of the text from indexing past
			// it.
			if (this.position + value.Length > this.text.Length)
				return false;

			for (int i = 0; i < value.Length; i++)
				if (this.text[this.position + i] != value[i])
					return false;

			return true;
		}
		private Match Peek(Regex regex)
		{
			// Regex.Match searches forward from the cursor. The checks below accept only a
			// non-empty match that starts exactly at the cursor, which anchors every pattern
			// there.
			Match match = regex.Match(this.text, this.position);
			if (match == null)
				return null;

			if (match.Length == 0)
				return null;

			if (match.Index != this.position)
				return null;

			return match;
		}
		private bool Peek(Regex regex, out int length)
		{
			length = 0;
			Match match = this.Peek(regex);
			if (match == null)
				return false;

			length = match.Length;
			return true;
		}
		private bool ReadWhitespace()
		{
			int length;
			if (Peek(whitespaceRegex, out length))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, length), KOC.W, this.position));
				this.position += length;
				return true;
			}
			return false;
		}
		private bool ReadOpenParen()
		{
			if (Peek('('))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.O, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadCloseParen()
		{
			if (Peek(')'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.U, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadOpenBrace()
		{
			if (Peek('{'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.P, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadCloseBrace()
		{
			if (Peek('}'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.I, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadPipe()
		{
			if (Peek('|'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.K, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadAmpersand()
		{
			if (Peek('&'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.WV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadCaret()
		{
			if (Peek('^'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.OV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadPlus()
		{
			if (Peek('+'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.MV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadMinus()
		{
			if (Peek('-'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.LV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadAsterisk()
		{
			if (Peek('*'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.YV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadSlash()
		{
			if (Peek('/'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.XV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadPercent()
		{
			if (Peek('%'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.UV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadLess()
		{
			if (Peek('<'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.GV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadGreater()
		{
			if (Peek('>'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.PV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadEquals()
		{
			if (Peek('='))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.QV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadNotEqual()
		{
			if (Peek(MLC.W(780)))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 2), KOC.NV, this.position));
				this.position += 2;
				return true;
			}
			return false;
		}
		private bool ReadLessOrEqual()
		{
			if (Peek(MLC.W(904)))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 2), KOC.IV, this.position));
				this.position += 2;
				return true;
			}
			return false;
		}
		private bool ReadGreaterOrEqual()
		{
			if (Peek(MLC.W(848)))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 2), KOC.DV, this.position));
				this.position += 2;
				return true;
			}
			return false;
		}
		private bool ReadDot()
		{
			if (Peek('.'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.KV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadSheetSeparator()
		{
			if (Peek('!') || Peek('.'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.JV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadColon()
		{
			if (Peek(':'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.FV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadComma()
		{
			if (Peek(','))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.EC, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		private bool ReadSemicolon()
		{
			if (Peek(';'))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, 1), KOC.HV, this.position));
				this.position++;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Text holds the name taken from a named group, while the cursor advances by the group's
		/// length. For the second group two more characters are consumed.
		/// </summary>
		private bool ReadSheetName()
		{
			Match match = Peek(sheetNameRegex);
			if (match != null)
			{
				int length = 0;
				string name = null;
				Group group = match.Groups[MLC.W(2512)];
				if (group.Success)
				{
					name = group.Value;
					length = group.Length;
				}
				else
				{
					group = match.Groups[MLC.W(14344)];
					if (group.Success)
					{
						name = group.Value.Replace(MLC.W(14355), MLC.W(12327));
						length = group.Length + 2;
					}
				}
				if (!string.IsNullOrEmpty(name))
				{
					AddToken(new FormulaToken(name, KOC.RV, this.position));
					this.position += length;
					return true;
				}
			}
			return false;
		}
		private bool ReadFunctionName()
		{
			Match match = Peek(functionRegex);
			if (match != null)
			{
				int length = 0;
				string name = null;
				Group group = match.Groups[MLC.W(2512)];
				if (group.Success)
				{
					name = group.Value;
					length = group.Length;
				}
				else
				{
					group = match.Groups[MLC.W(14344)];
					if (group.Success)
					{
						name = group.Value.Replace(MLC.W(14355), MLC.W(12327));
						length = group.Length + 2;
					}
				}
				// A match starting with that text consumes one more character than the name group
				// covers.
				if (match.Value.StartsWith(MLC.W(3290)))
					length++;

				if (!string.IsNullOrEmpty(name))
				{
					AddToken(new FormulaToken(name, KOC.AV, this.position));
					this.position += length;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The reference pattern is tried first; the cell pattern is tried next and accepted only
		/// within the column and row limits. A reference beyond the limits is left to the later
		/// readers.
		/// </summary>
		private bool ReadReference()
		{
			Match match = Peek(referenceRegex);
			if (match != null)
			{
				// TrimEnd with an empty array removes trailing white space from Text, but the
				// cursor still moves past the whole match, so that white space gets no token of
				// its own.
				AddToken(new FormulaToken(match.Value.TrimEnd(new char[0]), KOC.SV, this.position));
				this.position += match.Length;
				return true;
			}
			match = Peek(cellRegex);
			if (match != null)
			{
				if (IxvoTran.Spreadsheet.Wpf.CellIndex.GetColumnIndex(match.Groups[MLC.W(50901)].Value) >= GVC.V)
					return false;

				// A row number too large for an int is rejected like any row beyond the limit.
				int row;
				if (!int.TryParse(match.Groups[MLC.W(50906)].Value, out row) || row > GVC.O)
					return false;

				AddToken(new FormulaToken(match.Value.TrimEnd(new char[0]), KOC.SV, this.position));
				this.position += match.Length;
				return true;
			}
			return false;
		}
		private bool ReadIdentifier()
		{
			int length;
			if (Peek(identifierRegex, out length))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, length), KOC.VV, this.position));
				this.position += length;
				return true;
			}
			return false;
		}
		private bool ReadString()
		{
			int length;
			if (Peek(stringRegex, out length))
			{
				string value = this.text.Substring(this.position, length);
				// Drops the first and last characters of the match before the replace, so Text
				// holds only the inner content.
				value = value.Substring(1, value.Length - 2);
				value = value.Replace(MLC.W(50911), MLC.W(21316));
				AddToken(new FormulaToken(value, KOC.BV, this.position));
				this.position += length;
				return true;
			}
			return false;
		}
		private bool ReadLiteral()
		{
			int length;
			if (Peek(literalRegex, out length))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, length), KOC.ZV, this.position));
				this.position += length;
				return true;
			}
			return false;
		}
		private bool ReadKeyword()
		{
			int length;
			if (Peek(keywordRegex, out length))
			{
				// Keywords are stored upper-cased with the invariant culture, so their case in the
				// source text is not kept.
				AddToken(new FormulaToken(this.text.Substring(this.position, length).ToUpperInvariant(), KOC.CV, this.position));
				this.position += length;
				return true;
			}
			return false;
		}
		private bool ReadNumber()
		{
			int length;
			if (Peek(numberRegex, out length))
			{
				AddToken(new FormulaToken(this.text.Substring(this.position, length), KOC.TV, this.position));
				this.position += length;
				return true;
			}
			return false;
		}
		/// <summary>
		/// One compiled regex per decimal separator, shared by all instances. The cache is locked,
		/// since tokenizers may be made on several threads.
		/// </summary>
		private static Regex GetNumberRegex(string decimalSeparator)
		{
			lock (numberRegexCache)
			{
				Regex regex;
				if (numberRegexCache.TryGetValue(decimalSeparator, out regex))
					return regex;

				// Regex.Escape makes a '.' separator match only a dot and not any character.
				regex = new Regex(string.Format(MLC.W(50916), Regex.Escape(decimalSeparator)), System.Text.RegularExpressions.RegexOptions.Compiled);
				numberRegexCache.Add(decimalSeparator, regex);
				return regex;
			}
		}
		public FormulaTokenizer.TokenSequence GetTokens()
		{
			return new FormulaTokenizer.TokenSequence(this);
		}
		public bool Done
		{
			get
			{
				// Empty text counts as done at once, so it produces no tokens.
				return this.position >= this.text.Length;
			}
		}
		/// <summary>
		/// These patterns are static and compiled once for all instances; only the number pattern
		/// varies, per culture.
		/// </summary>
		private static System.Text.RegularExpressions.Regex sheetNameRegex = new Regex(MLC.W(50985), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex functionRegex = new Regex(MLC.W(51104), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex identifierRegex = new Regex(MLC.W(51229), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex stringRegex = new Regex(MLC.W(51290), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex literalRegex = new Regex(MLC.W(51315), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex keywordRegex = new Regex(MLC.W(51328), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex referenceRegex = new Regex(MLC.W(51411), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex cellRegex = new Regex(MLC.W(51573), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Collections.Generic.Dictionary<string, System.Text.RegularExpressions.Regex> numberRegexCache = new System.Collections.Generic.Dictionary<string, System.Text.RegularExpressions.Regex>();
		private static System.Text.RegularExpressions.Regex whitespaceRegex = new Regex(MLC.W(51694), System.Text.RegularExpressions.RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex prefixRegex = new Regex(MLC.W(51705), System.Text.RegularExpressions.RegexOptions.Compiled);
		private System.Globalization.CultureInfo culture;
		private System.Text.RegularExpressions.Regex numberRegex;
		private System.Collections.Generic.List<FormulaToken> tokens;
		private System.Collections.Generic.List<FormulaToken> allTokens;
		private int position;
		private string text;
		private bool prefixDone;

		/// <summary>
		/// A lazy, indexable view of the tokenizer's significant tokens. Each new sequence or
		/// enumerator starts at index 0 but shares the tokens already read.
		/// </summary>
		public class TokenSequence : System.Collections.Generic.IEnumerable<FormulaToken>, System.Collections.IEnumerable
		{
			public TokenSequence(FormulaTokenizer tokenizer)
			{
				this.tokenizer = tokenizer;
			}
			public System.Collections.Generic.IEnumerator<FormulaToken> GetEnumerator()
			{
				return new FormulaTokenizer.TokenSequence.TokenEnumerator(this);
			}
			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
			public FormulaToken this[int index]
			{
				get
				{
					// Reads ahead until the index exists, or returns null once the text is
					// exhausted. A token read once stays cached, so the same index always yields
					// the same token.
					while (index >= this.tokenizer.tokens.Count)
					{
						if (!this.tokenizer.ReadNext())
							return null;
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
			private FormulaTokenizer tokenizer;
			private class TokenEnumerator : System.Collections.Generic.IEnumerator<FormulaToken>, System.IDisposable, System.Collections.IEnumerator
			{
				public TokenEnumerator(FormulaTokenizer.TokenSequence sequence)
				{
					this.sequence = sequence;
					this.index = -1;
				}
				public void Dispose()
				{
				}
				public bool MoveNext()
				{
					this.index++;
					// Ends the enumeration at the first null, which marks the end of the text.
					return this.sequence[this.index] != null;
				}
				public void Reset()
				{
					this.index = -1;
				}
				public FormulaToken Current
				{
					get
					{
						// Valid only after MoveNext has returned true; at index -1 the list lookup
						// fails.
						return this.sequence[this.index];
					}
				}
				object System.Collections.IEnumerator.Current
				{
					get
					{
						return Current;
					}
				}
				private FormulaTokenizer.TokenSequence sequence;
				private int index;
			}
		}
	}
}
