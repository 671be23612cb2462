/*
 * Turns a template string into a token list in one pass inside the constructor. Text outside
 * square brackets becomes Text tokens, and inside brackets a small expression language is
 * recognised. Each loop step tries the recognisers in a fixed order; the first that matches
 * appends a token and advances pos, and if none matches an exception is thrown with the character,
 * its position and the expression as format arguments. Three flags carry state between steps: '['
 * sets braced, '@' sets atTokenStarted, ':' after '@' sets memberTokenStarted, and ']' clears all
 * three. CompileOptions decide whether '^' is power or xor and how '!' is read.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace IxvoTran.Scripting
{
	class Tokenizer
	{
		public Tokenizer(string expr, CompileOptions options)
		{
			opts = options;

			pos = 0;

			exprStr = expr;
			braced = false;
			atTokenStarted = false;
			memberTokenStarted = false;

			tokens = new List<Token>();
			while (pos < expr.Length)
			{
				// Order matters: two-character operators come before their one-character prefixes,
				// such as "<=" and "<>" before "<", "==" before "=" and "&&" before "&"; the
				// keyword and function tests run before plain identifiers, and a date is tried
				// before a number so its digit groups stay one token.
				if (
					!RecognizeWhiteSpace() &&
					!RecognizeInlineComment() &&
					!RecognizeOpenBracket() &&
					!RecognizeCloseBracket() &&
					!RecognizeOpenParen() &&
					!RecognizeCloseParen() &&
					!RecognizeKeyword() &&
					!RecognizeFunctionCall() &&
					!RecognizeVariable() &&
					!RecognizeDateTime() &&
					!RecognizeNumber() &&
					!RecognizeString() &&
					!RecognizePlus() &&
					!RecognizeMinus() &&
					!RecognizeMultiply() &&
					!RecognizeDivide() &&
					!RecognizeModulo() &&
					!RecognizeLessThanOrEqualsTo() &&
					!RecognizeNotEqualsTo() &&
					!RecognizeBiggerThanOrEqualsTo() &&
					!RecognizeLessThan() &&
					!RecognizeGreaterThan() &&
					!RecognizeEqualsTo() &&
					(options.InterpretExclamationAsReference || !RecognizeLogicalNot()) &&
					!RecognizeAnd() &&
					!RecognizeLogicalAnd() &&
					!RecognizeOr() &&
					!RecognizeLogicalOr() &&
					(options.InterpretCircumflexAsPower ? !RecognizePow() : !RecognizeXor()) &&
					(!options.InterpretExclamationAsReference || !RecognizeExclamation()) &&
					!RecognizeMemberAccess() &&
					!RecognizeAssign() &&
					!RecognizeSeparator() &&
					!RecognizeMemberAccessEvaluation() &&
					!RecognizeMemberExclamation() &&
					!RecognizeMemberCall() &&
					!RecognizeMemberTypeName() &&
					!RecognizeMemberTypeReference() &&
					!RecognizeSemicolon()
					)
					throw new Exception(string.Format(Strings.InvalidTokenFound, expr[pos], pos, expr));
			}
		}

		private bool Match(char p)
		{
			// Callers keep pos inside the string; the constructor loop only runs while pos is
			// below the length.
			return exprStr[pos] == p;
		}

		private bool MatchString(string p)
		{
			return exprStr.Substring(pos).StartsWith(p);
		}

		private bool MatchRegEx(Regex r, out int length)
		{
			length = 0;
			// Regex.Match searches forward from pos, so a match found further on is rejected by
			// the index check; \b anchors still see the characters before pos.
			Match match = r.Match(exprStr, pos);
			if (match == null)
				return false;
			if (match.Length == 0)
				return false;
			if (match.Index != pos)
				return false;

			length = match.Length;
			return true;
		}

		/// <summary>
		/// Skips one whitespace character between the tokens inside brackets (outside them
		/// RecognizeWhiteSpace takes it first); the loop calls again for the rest.
		/// </summary>
		private bool RecognizeInlineComment()
		{
			int length = 0;
			if (MatchRegEx(regexWs, out length))
			{
				// skip the white space
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeOpenParen()
		{
			if (Match('('))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.OpenParen));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeCloseParen()
		{
			if (Match(')'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.CloseParen));
				pos++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only one level of brackets: a '[' while braced is not taken here.
		/// </summary>
		private bool RecognizeOpenBracket()
		{
			if (!braced)
			{
				if (Match('['))
				{
					tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.OpenBracket));
					pos++;
					braced = true;
					return true;
				}
			}
			return false;
		}

		private bool RecognizeCloseBracket()
		{
			// Closing a bracket resets the '@' and ':' states so the next bracketed group starts
			// fresh.
			if (braced)
			{
				if (Match(']'))
				{
					tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.CloseBracket));
					pos++;
					braced = false;
					atTokenStarted = false;
					memberTokenStarted = false;
					return true;
				}
			}
			return false;
		}

		private bool RecognizePlus()
		{
			if (Match('+'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Plus));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeMinus()
		{
			if (Match('-'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Minus));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeMultiply()
		{
			if (Match('*'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Multiply));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeDivide()
		{
			if (Match('/'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Divide));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeModulo()
		{
			if (Match('%'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Modulo));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeLessThan()
		{
			if (Match('<'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.LessThan));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeGreaterThan()
		{
			if (Match('>'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.GreaterThan));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeAssign()
		{
			if (Match('='))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Assign));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeEqualsTo()
		{
			if (MatchString("=="))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 2), TokenKind.EqualsTo));
				pos += 2;
				return true;
			}
			return false;
		}

		private bool RecognizeBiggerThanOrEqualsTo()
		{
			if (MatchString(">="))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 2), TokenKind.BiggerThanOrEqualsTo));
				pos += 2;
				return true;
			}
			return false;
		}

		private bool RecognizeLessThanOrEqualsTo()
		{
			if (MatchString("<="))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 2), TokenKind.LessThanOrEqualsTo));
				pos += 2;
				return true;
			}
			return false;
		}

		private bool RecognizeNotEqualsTo()
		{
			if (MatchString("<>"))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 2), TokenKind.NotEqualsTo));
				pos += 2;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Declines after '@' so that '!' reaches RecognizeMemberExclamation; when
		/// InterpretExclamationAsReference is on, the constructor skips this test and
		/// RecognizeExclamation yields MajorEvaluationOperator instead.
		/// </summary>
		private bool RecognizeLogicalNot()
		{
			if (atTokenStarted)
				return false;

			if (Match('!'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.LogicalNot));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeLogicalAnd()
		{
			if (Match('&'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.LogicalAnd));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeLogicalOr()
		{
			if (Match('|'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.LogicalOr));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeXor()
		{
			if (Match('^'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Xor));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizePow()
		{
			if (Match('^'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Pow));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeAnd()
		{
			if (MatchString("&&"))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 2), TokenKind.And));
				pos += 2;
				return true;
			}
			return false;
		}

		private bool RecognizeOr()
		{
			if (MatchString("||"))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 2), TokenKind.Or));
				pos += 2;
				return true;
			}
			return false;
		}

		private bool RecognizeExclamation()
		{
			if (Match('!'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.MajorEvaluationOperator));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeMemberAccess()
		{
			if (Match('.'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.FullStop));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeMemberAccessEvaluation()
		{
			if (Match('@'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.AtSymbol));
				pos++;
				// From here until ']' quoted text is read as a MemberCall rather than a String,
				// and '!' as MemberExclamation.
				atTokenStarted = true;
				return true;
			}
			return false;
		}

		private bool RecognizeMemberTypeName()
		{
			if (atTokenStarted)
			{
				if (Match(':'))
				{
					tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.ColonSymbol));
					pos++;
					// After ':' quoted text is read as a TypeReference instead of a MemberCall.
					memberTokenStarted = true;
					return true;
				}
			}
			return false;
		}

		private bool RecognizeSemicolon()
		{
			if (Match(';') || MatchString("<!"))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.EndOfStatement));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeSeparator()
		{
			if (Match(','))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.Separator));
				pos++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Outside brackets, the text up to the next "[" (white space included) is one Text
		/// token, pushed as it is.
		/// </summary>
		private bool RecognizeWhiteSpace()
		{
			if (braced)
				return false;

			int length = 0;
			if (MatchRegEx(regexText, out length))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, length), TokenKind.Text));
				pos += length;
				return true;
			}
			return false;
		}

		private bool RecognizeVariable()
		{
			int length = 0;
			if (MatchRegEx(regexId, out length))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, length), TokenKind.Identifier));
				pos += length;
				return true;
			}
			return false;
		}

		private bool RecognizeFunctionCall()
		{
			bool recognized = false;
			Token previousToken = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;

			// A name right after '.' is typed Identifier even when '(' follows, so a.b(1) yields
			// Identifier, FullStop, Identifier, OpenParen rather than a Function token.
			if (previousToken != null && previousToken.Type == TokenKind.FullStop)
				recognized = true;

			int length = 0;
			// The lookahead in regexFn checks for '(' after optional whitespace without consuming
			// it, so the paren becomes its own OpenParen token next.
			if (MatchRegEx(regexFn, out length))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, length), recognized ? TokenKind.Identifier : TokenKind.Function));
				pos += length;
				return true;
			}
			return false;
		}

		private bool RecognizeKeyword()
		{
			int length = 4;
			if (this.exprStr.Substring(pos).StartsWith("????"))
			{
				// Takes the four-character literal only when it ends the text or is followed by a
				// non-letter, so a longer word starting with it is left to the name recognisers.
				if (this.exprStr.Length == pos + length || !char.IsLetter(this.exprStr[pos + length]))
				{
					tokens.Add(new Token(this.exprStr.Substring(pos, length), TokenKind.Keyword));
					pos += length;
					return true;
				}
			}
			return false;
		}

		private bool RecognizeNumber()
		{
			int length = 0;
			// A number must begin at a word boundary, so "0.5" is one token but ".5" after a space
			// is not: the match would start at the 5, and the '.' becomes a FullStop.
			if (MatchRegEx(regexNum, out length))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, length), TokenKind.Number));
				pos += length;
				return true;
			}
			return false;
		}

		private bool RecognizeString()
		{
			// Strings exist only inside brackets and outside the '@' states; the token text drops
			// both quotes and ends at the next '"', with no escape, so [x = "ab"] yields String
			// ab. A quote as the last character, or one with no closing quote, is not taken here.
			if (!braced || atTokenStarted || memberTokenStarted)
				return false;
			if (pos == this.exprStr.Length - 1)
				return false;
			if (this.exprStr[pos] != '"')
				return false;
			for (int i = pos + 1; ; )
			{
				if (i == this.exprStr.Length)
					return false;

				if (exprStr[i] == '"')
				{
					tokens.Add(new Token(this.exprStr.Substring(pos + 1, i - 1 - pos), TokenKind.String));
					pos = i + 1;
					return true;
				}
				i++;
			}
		}

		private bool RecognizeMemberCall()
		{
			if (!atTokenStarted || memberTokenStarted)
				return false;
			if (pos == this.exprStr.Length - 1)
				return false;
			if (this.exprStr[pos] != '"')
				return false;
			for (int i = pos + 1; ; )
			{
				if (i == this.exprStr.Length)
					return false;

				if (exprStr[i] == '"')
				{
					// Unlike RecognizeString, the token keeps its quotes, so @"Name" yields
					// AtSymbol then a MemberCall whose text includes both quotes.
					tokens.Add(new Token(this.exprStr.Substring(pos, i + 1 - pos), TokenKind.MemberCall));
					pos = i + 1;
					return true;
				}
				i++;
			}
		}

		private bool RecognizeMemberExclamation()
		{
			if (!atTokenStarted || memberTokenStarted)
				return false;

			if (Match('!'))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, 1), TokenKind.MemberExclamation));
				pos++;
				return true;
			}
			return false;
		}

		private bool RecognizeMemberTypeReference()
		{
			if (!memberTokenStarted)
				return false;
			if (pos == this.exprStr.Length - 1)
				return false;
			if (this.exprStr[pos] != '"')
				return false;
			for (int i = pos + 1; ; )
			{
				if (i == this.exprStr.Length)
					return false;

				if (exprStr[i] == '"')
				{
					tokens.Add(new Token(this.exprStr.Substring(pos, i + 1 - pos), TokenKind.TypeReference));
					pos = i + 1;
					return true;
				}
				i++;
			}
		}

		private bool RecognizeDateTime()
		{
			Token previousToken = tokens.Count > 0 ? tokens[tokens.Count - 1] : null;
			if (previousToken != null)
			{
				if (previousToken.Type == TokenKind.Identifier || previousToken.Type == TokenKind.FullStop)
					return false;
			}
			int length = 0;
			if (MatchRegEx(regexDate, out length))
			{
				tokens.Add(new Token(this.exprStr.Substring(pos, length), TokenKind.DateTime));
				pos += length;
				return true;
			}
			return false;
		}

		static Tokenizer()
		{
			RegexOptions ro = RegexOptions.None;
			// Compiled regexes are shared by all instances and built once.
			ro = RegexOptions.Compiled;

			regexId = new Regex(@"\b[a-zA-Z][a-zA-Z0-9_]*\b", ro);
			// The exponent letter is optional inside the trailing group, so "1e5" and "2E-3" are
			// single numbers, and without the letter the group just extends the digit run.
			regexNum = new Regex(@"\b(?:[0-9]*\.)?[0-9]+(([Ee][+-]?)?[0-9]+)?", ro);
			regexFn = new Regex(@"\b(?:[a-zA-Z_][a-zA-Z0-9_]*)(?=\s*\()", ro);
			regexWs = new Regex(@"[ \t\r\n]+", ro);
			regexText = new Regex(@"[^\[]+", ro);
			// Dates are either one- or two-digit groups ending in a four-digit group, or a
			// four-digit group first, joined by '/', '.' or '-'.
			regexDate = new Regex(@"(\d{1,2}([/.-]\d{1,2})+[/.-]\d{4})|(\d{4}([/.-]\d{1,2})+[/.-]\d{1,2})", ro);
		}

		private List<Token> tokens;
		private int pos;
		/// <summary>
		/// True between '[' and ']'; decides whether Text or expression tokens are produced.
		/// </summary>
		private bool braced;
		/// <summary>
		/// Set by '@'; changes how quotes and '!' are read until ']'.
		/// </summary>
		private bool atTokenStarted;
		private bool memberTokenStarted;
		private CompileOptions opts;
		private string exprStr;
		static private Regex regexId;
		static private Regex regexNum;
		static private Regex regexFn;
		static private Regex regexWs;
		static private Regex regexText;
		static private Regex regexDate;

		/// <summary>
		/// Returns the list the constructor filled, not a copy.
		/// </summary>
		public List<Token> Tokens
		{
			get
			{
				return tokens;
			}
		}
	}
}
