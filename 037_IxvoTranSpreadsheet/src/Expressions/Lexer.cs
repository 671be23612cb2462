using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IxvoTran.Spreadsheet.Expressions
{
	class Lexer
	{
		static Lexer()
		{
			var defaultOptions = RegexOptions.IgnoreCase;
#if DEBUG_refpatterns
			defaultOptions |= RegexOptions.Debug;
#else
			defaultOptions |= RegexOptions.Compiled;
#endif
			s_quotedSheetName = new Regex("^('((?!').)+'|'((?!!).)+'?!|'((?!\\.).)+'?\\.)", defaultOptions);
			s_sheetRef = new Regex(@"^((?<Unqouted>((([_A-Z0-9]|([+]?[0-9]*\.[0-9]+([Ee][+-]?[0-9+]+)?)|([0-9]+))|[\u007F-\uFFFF])+))|'(?<Qouted>([^']|'')+)') ?!", defaultOptions);
			s_functionCall = new Regex(@"^((?<Unqouted>[_A-Z][_A-Z0-9.]*)|`(?<Qouted>(\\`|[^`])+)`)(?=[ \t]*[(])", defaultOptions);
			s_identifier = new Regex(@"^([_A-Z]+)(?![ \t]*[(])", defaultOptions);
			s_string = new Regex(@"^""([^""]|"""")*""", defaultOptions);
			s_constants = new Regex(@"^[0-9]+", defaultOptions);
			s_error = new Regex(@"^#((N/A)|(NAME[?])|(NULL[!])|(NUM!)|(VALUE!)|([R]EF!)|([D]IV/0!))", defaultOptions);
			s_cellRef0 = new Regex(@"^\$?[A-Z]+\$?[1-9][0-9]*(?![\w($@])", defaultOptions);
			s_cellRef1 = new Regex(@"^[A-Z]+[\$][0-9]+", defaultOptions);
			s_columnRef = new Regex(@"^[\$]?[A-Z]+(?![a-zA-Z1-9]+|[ \t]*[(])", defaultOptions);
			s_rowRef = new Regex(@"^[\$][1-9][0-9]*(?![a-zA-Z_1-9]+)", defaultOptions);
			s_separatorsCache = new Dictionary<string, Regex>();
			s_ws = new Regex(@"^[ \t\r\n]+", defaultOptions);
		}

		private Lexer(int tokensCapacity, int fragmentsCapacity, CultureInfo locale)
		{
			m_input = "";
			m_locale = locale;
			m_floatNumber = MakeFloatNumberRegex(locale.NumberFormat.NumberDecimalSeparator);
			m_tokens = new List<Token>(tokensCapacity);
			m_fragments = new List<Token>(fragmentsCapacity);
		}

		public Lexer(string input, CultureInfo locale)
		{
			m_pos = 0;
			m_input = input;
			m_locale = locale;
			m_floatNumber = MakeFloatNumberRegex(locale.NumberFormat.NumberDecimalSeparator);
			m_tokens = new List<Token>();
			m_fragments = new List<Token>();
		}

		private bool Lex()
		{
			if (Done)
				return false;

			if (!m_firstRun)
			{
				// The leading "=" of a formula is kept as text but is not a token.
				if (m_pos == 0 && Match('='))
				{
					AddToken(new Token("=", TokenType.Special, m_pos));
					m_pos++;
					m_firstRun = true;
					return true;
				}

				int sheetNameLength;
				if (Match(s_quotedSheetName, out sheetNameLength))
				{
					AddToken(new Token(m_input.Substring(m_pos, sheetNameLength), TokenType.Special, m_pos));
					m_pos += sheetNameLength;
					return true;
				}

				m_firstRun = true;
			}

			if (Whitespace() ||
				Ob() ||
				Cb() ||
				Ocb() ||
				Ccb() ||
				Vline() ||
				FloatNumber() ||
				IntNumber() ||
				String() ||
				OpConcat() ||
				OpExponent() ||
				OpPlus() ||
				OpMinus() ||
				OpMultiply() ||
				OpDivide() ||
				OpPercent() ||
				OpLessOrEqual() ||
				OpGreaterOrEqual() ||
				OpNotEqual() ||
				OpLess() ||
				OpGreater() ||
				OpEqual() ||
				OpSheetRef() ||
				OpCellRange() ||
				Comma() ||
				Semicolon() ||
				CellRef() ||
				ColumnRef() ||
				RowRef() ||
				FunctionCall() ||
				SheetRef() ||
				Identifier() ||
				Error()
				)
				return true;

			throw new ExpressionException(string.Format(
				"Unexpected '{0}' at position {1} of ({2}).", m_input[m_pos], m_pos, m_input));
		}

		public Lexer Transform(Func<Token, Token> t)
		{
			if (!Done)
				GetTokens().ToList();

			Lexer transformed = new Lexer(m_tokens.Count, m_fragments.Count, m_locale);

			foreach (var fragment in m_fragments)
			{
				Token transform = t(fragment);
				if (transform == fragment)
					throw new InvalidOperationException("Can't return token being transformed.");

				transformed.m_fragments.Add(transform);
				if (m_tokens.Contains(fragment))
					transformed.m_tokens.Add(transform);
			}

			int idx = 0;
			foreach (var fragment in transformed.m_fragments)
			{
				fragment.Index = idx;
				idx += fragment.Length;
			}

			return transformed;
		}

		public override string ToString()
		{
			if (!Done)
				return "";

			var sb = new StringBuilder();
			foreach (Token token in m_fragments)
			{
				if (token.Type == TokenType.String)
					sb.Append('"').Append(token.Text.Replace("\"", "\"\"")).Append('"');
				else
					sb.Append(token.Text);
			}

			return sb.ToString();
		}

		public class TokenList : IEnumerable<Token>
		{
			public TokenList(Lexer lexer)
			{
				Lexer = lexer;
			}

			public IEnumerator<Token> GetEnumerator()
			{
				return new TokenListEnumerator(this);
			}


			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public Token this[int index]
			{
				get
				{
					while (index >= Lexer.m_tokens.Count)
						if (!Lexer.Lex())
							return null;

					return Lexer.m_tokens[index];
				}
			}

			public bool Done { get { return Lexer.Done; } }

			private Lexer Lexer;

			internal class TokenListEnumerator : IEnumerator<Token>
			{
				public TokenListEnumerator(TokenList list)
				{
					m_list = list;
					m_index = -1;
				}

				public void Dispose()
				{
				}

				public bool MoveNext()
				{
					++m_index;
					return m_list[m_index] != null;
				}

				public void Reset()
				{
					m_index = -1;
				}

				public Token Current { get { return m_list[m_index]; } }

				object IEnumerator.Current { get { return Current; } }

				private TokenList m_list;
				private int m_index;
			}
		}

		public TokenList GetTokens()
		{
			return new TokenList(this);
		}

		void AddToken(Token t)
		{
			if (t.Type == TokenType.Ws || 
				t.Type == TokenType.Special)
			{
				// ignore
			}
			else
			{
				m_tokens.Add(t);
			}

			m_fragments.Add(t);
		}

		private bool Match(char c)
		{
			if (m_pos >= m_input.Length)
				return false;

			return m_input[m_pos] == c;
		}

		private bool Match(string s)
		{
			if (m_pos + s.Length > m_input.Length)
				return false;

			for (int i = 0; i < s.Length; ++i)
				if (m_input[m_pos + i] != s[i])
					return false;

			return true;

		}

		private Match Match(Regex regex)
		{
			Match match = regex.Match(m_input, m_pos, m_input.Length - m_pos);

			if (match == null)
				return null;

			if (match.Length == 0)
				return null;

			if (match.Index != m_pos)
				return null;

			return match;
		}

		private bool Match(Regex regex, out int length)
		{
			length = 0;

			Match match = Match(regex);
			if (match == null)
				return false;

			length = match.Length;
			return true;
		}

		private bool Whitespace()
		{
			int length = 0;
			if (Match(s_ws, out length))
			{
				AddToken(new Token(m_input.Substring(m_pos, length), TokenType.Ws, m_pos));
				m_pos += length;
				return true;
			}

			return false;
		}

		private bool Ob()
		{
			if (Match('('))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.Ob, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool Cb()
		{
			if (Match(')'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.Cb, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool Ocb()
		{
			if (Match('{'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.Ocb, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool Ccb()
		{
			if (Match('}'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.Ccb, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool Vline()
		{
			if (Match('|'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.Vline, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpConcat()
		{
			if (Match('&'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpConcat, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpExponent()
		{
			if (Match('^'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpExponent, m_pos));
				++m_pos;
				return true;
			}

			return false;

		}

		private bool OpPlus()
		{
			if (Match('+'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpPlus, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpMinus()
		{
			if (Match('-'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpMinus, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpMultiply()
		{
			if (Match('*'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpMultiply, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpDivide()
		{
			if (Match('/'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpDivide, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpPercent()
		{
			if (Match('%'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpPercent, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpLess()
		{
			if (Match('<'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpLess, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpGreater()
		{
			if (Match('>'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpGreater, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpEqual()
		{
			if (Match('='))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpEqual, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpNotEqual()
		{
			if (Match("<>"))
			{
				AddToken(new Token(m_input.Substring(m_pos, 2), TokenType.OpNotEqual, m_pos));
				m_pos += 2;
				return true;
			}

			return false;
		}

		private bool OpLessOrEqual()
		{
			if (Match("<="))
			{
				AddToken(new Token(m_input.Substring(m_pos, 2), TokenType.OpLessOrEqual, m_pos));
				m_pos += 2;
				return true;
			}

			return false;
		}

		private bool OpGreaterOrEqual()
		{
			if (Match(">="))
			{
				AddToken(new Token(m_input.Substring(m_pos, 2), TokenType.OpGreaterOrEqual, m_pos));
				m_pos += 2;
				return true;
			}

			return false;
		}

		private bool OpSheetRef()
		{
			if (Match('!') || Match('.'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpSheetRef, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool OpCellRange()
		{
			if (Match(':'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.OpCellRange, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool Comma()
		{
			if (Match(','))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.Comma, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool Semicolon()
		{
			if (Match(';'))
			{
				AddToken(new Token(m_input.Substring(m_pos, 1), TokenType.Semicolon, m_pos));
				++m_pos;
				return true;
			}

			return false;
		}

		private bool SheetRef()
		{
			const int singleQuotes = 1;

			Match m = Match(s_sheetRef);
			if (m != null)
			{
				string name = null;
				int length = 0;

				Group g = m.Groups["Unqouted"];
				if (g.Success)
				{
					name = g.Value;
					length = g.Length;
				}
				else
				{
					g = m.Groups["Qouted"];
					if (g.Success)
					{
						name = g.Value.Replace("''", "'");
						length = g.Length + singleQuotes * 2;
					}
				}

				if (!(string.IsNullOrEmpty(name)))
				{
					AddToken(new Token(name, TokenType.SheetRef, m_pos));
					m_pos += length;
					return true;
				}
			}

			return false;
		}

		private bool FunctionCall()
		{
			const int quotes = 1;

			Match m = Match(s_functionCall);
			if (m != null)
			{
				string name = null;
				int length = 0;

				Group g = m.Groups["Unqouted"];
				if (g.Success)
				{
					name = g.Value;
					length = g.Length;
				}
				else
				{
					g = m.Groups["Qouted"];
					if (g.Success)
					{
						name = g.Value.Replace(@"\`", "`");
						length = g.Length + quotes * 2;
					}
				}

				if (m.Value.StartsWith("_xlfn."))
					++length;

				if (!(string.IsNullOrEmpty(name)))
				{
					AddToken(new Token(name, TokenType.FunctionCall, m_pos));
					m_pos += length;
					return true;
				}
			}

			return false;
		}

		private bool CellRef()
		{
			Match m = Match(s_cellRef0);
			if (m != null)
			{
				AddToken(new Token(m.Value.TrimEnd(), TokenType.CellIndex, m_pos));
				m_pos += m.Length;
				return true;
			}

			m = Match(s_cellRef1);
			if (m != null)
			{
				if (CellIndex.GetColumnIndex(m.Groups["Column"].Value) >= Constants.MaxColumn)
					return false;
				int row;
				if (!int.TryParse(m.Groups["Row"].Value, out row) || row > Constants.MaxRow)
					return false;

				AddToken(new Token(m.Value.TrimEnd(), TokenType.CellIndex, m_pos));
				m_pos += m.Length;
				return true;
			}

			return false;
		}

		private bool ColumnRef()
		{
			Match m = Match(s_columnRef);
			if (m != null)
			{
				if (CellIndex.GetColumnIndex(m.Value.Substring(1)) >= Constants.MaxColumn)
					return false;
				AddToken(new Token(m.Value.TrimEnd(), TokenType.ColumnIndex, m_pos));
				m_pos += m.Length;
				return true;
			}

			return false;
		}

		private bool RowRef()
		{
			Match m = Match(s_rowRef);
			if (m != null)
			{
				int row;
				if (!int.TryParse(m.Value.Substring(1), out row))
					return false;
				if (row < 1 || row > Constants.MaxRow)
					return false;
				AddToken(new Token(m.Value.TrimEnd(), TokenType.RowIndex, m_pos));
				m_pos += m.Length;
				return true;
			}

			return false;
		}

		private bool Identifier()
		{
			int length = 0;
			if (Match(s_identifier, out length))
			{
				AddToken(new Token(
					m_input.Substring(m_pos, length), TokenType.Identifier, m_pos));
				m_pos += length;
				return true;
			}

			return false;
		}

		private bool String()
		{
			int length = 0;
			//unescapes strings
			if (Match(s_string, out length))
			{
				string value = m_input.Substring(m_pos, length);
				value = value.Substring(1, value.Length - 2);
				value = value.Replace("\"\"", "\"");
				AddToken(new Token(value, TokenType.String, m_pos));
				m_pos += length;
				return true;
			}

			return false;
		}

		private bool IntNumber()
		{
			int length = 0;
			if (Match(s_constants, out length))
			{
				AddToken(new Token(
					m_input.Substring(m_pos, length), TokenType.IntNumber, m_pos));
				m_pos += length;
				return true;
			}

			return false;
		}

		private bool Error()
		{
			int length = 0;
			if (Match(s_error, out length))
			{
				AddToken(new Token(
					m_input.Substring(m_pos, length).ToUpperInvariant(), TokenType.Error, m_pos));
				m_pos += length;
				return true;
			}

			return false;
		}

		private bool FloatNumber()
		{
			int length = 0;
			if (Match(m_floatNumber, out length))
			{
				AddToken(new Token(
					m_input.Substring(m_pos, length), TokenType.FloatNumber, m_pos));
				m_pos += length;
				return true;
			}

			return false;
		}

		private static Regex MakeFloatNumberRegex(string decimalSeparator)
		{
			lock (s_separatorsCache)
			{
				Regex regex;

				if (s_separatorsCache.TryGetValue(decimalSeparator, out regex))
					return regex;

				var defaultOptions = RegexOptions.None;
#if DEBUG_refpatterns
				defaultOptions |= RegexOptions.Debug;
#else
				defaultOptions |= RegexOptions.Compiled;
#endif
				regex = new Regex(
					string.Format(@"^(((([0-9]+{0}[0-9]*)|({0}[0-9]+)|([0-9]+)))([Ee][+-]?[0-9+]+)?)", Regex.Escape(decimalSeparator)),
					defaultOptions);
				s_separatorsCache.Add(decimalSeparator, regex);

				return regex;
			}
		}

		public bool Done { get { return m_pos >= m_input.Length; } }

		private List<Token> m_tokens; //m_tokens.count always <= m_fragments.count
		private List<Token> m_fragments;

		static Regex s_quotedSheetName;
		static Regex s_sheetRef;
		static Regex s_functionCall;
		static Regex s_identifier;
		static Regex s_string;
		static Regex s_constants;
		Regex m_floatNumber;
		static Regex s_error;
		static Regex s_cellRef0;
		static Regex s_cellRef1;
		static Regex s_columnRef;
		static Regex s_rowRef;
		static Regex s_ws;
		static Dictionary<string, Regex> s_separatorsCache;

		CultureInfo m_locale;
		int m_pos;
		string m_input;
		bool m_firstRun;
	}
}
