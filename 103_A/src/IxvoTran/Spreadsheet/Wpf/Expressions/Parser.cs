/*
 * Builds a parse tree from the lexer's tokens by recursive descent, one method per precedence
 * level: each level parses its tighter operand level first, then loops over its own operators and
 * builds left-associative binary nodes. From loosest to tightest, the levels are = and <>, then <,
 * <=, > and >=, then &, then + and -, then * and /, then ^, then a single postfix %, then primary
 * forms. All methods share the cursor pos. A method that fails puts pos back where it started, so
 * a caller can try another form from the same token.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Common;

namespace IxvoTran.Spreadsheet.Wpf.Expressions
{
	internal class Parser
	{
		/// <summary>
		/// Fetches the token list once; each call to Parse restarts at its first token.
		/// </summary>
		public Parser(Lexer lexer)
		{
			tokens = lexer.GetTokens();
		}

		/// <summary>
		/// Returns null when no expression starts at the first token. Tokens after a complete
		/// expression are left unread: for 1 2 it returns the node for 1, and Done stays false
		/// because a token remains at pos.
		/// </summary>
		public ParseTreeNode Parse()
		{
			pos = 0;

			return ParseExpression();
		}

		/// <summary>
		/// Checks if end of token stream is reached.
		/// </summary>
		/// <returns>
		/// True if there are no more tokens to parse.
		/// </returns>
		public bool Done
		{
			get { return tokens.Done && CurrentToken == null; }
		}

		/// <summary>
		/// Every nested expression starts here: parentheses, function arguments and matrix
		/// elements.
		/// </summary>
		private ParseTreeNode ParseExpression() // binary
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParseCompareOp()) == null)
			{
				pos = savedPos;
				return null;
			}

			return expression;
		}

		private ParseTreeNode ParseCompareOp()
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParseConcat()) == null)
			{
				pos = savedPos;
				return null;
			}

			// Operators fold to the left, so a=b<>c becomes <>(=(a,b),c). If an operator has no
			// right operand, the whole level fails and pos goes back to before the left operand,
			// so 1= yields null rather than 1.
			while (CurrentTokenType == TokenType.OpEqual || CurrentTokenType == TokenType.OpNotEqual) // Optional
			{
				ParseTreeNode compareOp = new ParseTreeNode(CurrentToken);
				// The loop test ensures one of these matches; the node was built from the operator
				// token before it was consumed.
				if (ParseEqualOp() == null && ParseNotEqualOp() == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode second;
				if ((second = ParseConcat()) == null)
				{
					pos = savedPos;
					return null;
				}

				compareOp.Children.Add(expression);
				compareOp.Children.Add(second);

				expression = compareOp;
			}

			return expression;
		}

		private ParseTreeNode ParseConcat()
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParseRelOp()) == null)
			{
				pos = savedPos;
				return null;
			}

			// This level takes the relational operators, and its operands come from ParseRelOp,
			// which handles &, so a&b<c groups as <(&(a,b),c).
			while (CurrentTokenType == TokenType.OpLess || CurrentTokenType == TokenType.OpLessOrEqual ||
				CurrentTokenType == TokenType.OpGreater || CurrentTokenType == TokenType.OpGreaterOrEqual) // Optional
			{
				ParseTreeNode relOp = new ParseTreeNode(CurrentToken);
				if (ParseLessOp() == null && ParseLessOrEqualOp() == null && ParseGreaterOp() == null && ParseGreaterOrEqualOp() == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode second;
				if ((second = ParseRelOp()) == null)
				{
					pos = savedPos;
					return null;
				}

				relOp.Children.Add(expression);
				relOp.Children.Add(second);

				expression = relOp;
			}

			return expression;
		}

		private ParseTreeNode ParseRelOp()
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParseAdditiveExpression()) == null)
			{
				pos = savedPos;
				return null;
			}

			// Concatenation binds tighter than relational operators and looser than + and -, so
			// 1+2&3 is &(+(1,2),3).
			while (CurrentTokenType == TokenType.OpConcat) // Optional
			{
				ParseTreeNode concat = new ParseTreeNode(CurrentToken);
				if (ParseConcatOp() == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode second;
				if ((second = ParseAdditiveExpression()) == null)
				{
					pos = savedPos;
					return null;
				}

				concat.Children.Add(expression);
				concat.Children.Add(second);

				expression = concat;
			}

			return expression;
		}

		private ParseTreeNode ParseAdditiveExpression()
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParseMultiplicativeExpression()) == null)
			{
				pos = savedPos;
				return null;
			}

			while (CurrentTokenType == TokenType.OpPlus || CurrentTokenType == TokenType.OpMinus) // Optional
			{
				ParseTreeNode addOp = new ParseTreeNode(CurrentToken);
				if (ParsePlusOp() == null && ParseMinusOp() == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode second;
				if ((second = ParseMultiplicativeExpression()) == null)
				{
					pos = savedPos;
					return null;
				}

				addOp.Children.Add(expression);
				addOp.Children.Add(second);

				expression = addOp;
			}

			return expression;
		}

		private ParseTreeNode ParseMultiplicativeExpression()
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParseExponentExpression()) == null)
			{
				pos = savedPos;
				return null;
			}

			while (CurrentTokenType == TokenType.OpMultiply || CurrentTokenType == TokenType.OpDivide) // Optional
			{
				ParseTreeNode mulOp = new ParseTreeNode(CurrentToken);
				if (ParseMultOp() == null && ParseDivOp() == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode second;
				if ((second = ParseExponentExpression()) == null)
				{
					pos = savedPos;
					return null;
				}

				mulOp.Children.Add(expression);
				mulOp.Children.Add(second);

				expression = mulOp;
			}

			return expression;
		}

		private ParseTreeNode ParseExponentExpression()
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParseUnaryExpression()) == null)
			{
				pos = savedPos;
				return null;
			}

			// ^ also folds to the left, so 2^3^2 becomes ^(^(2,3),2). Its operands come from the
			// unary level, where a sign is already attached, so -2^2 is ^(-(2),2).
			while (CurrentTokenType == TokenType.OpExponent) // Optional
			{
				ParseTreeNode expOp = new ParseTreeNode(CurrentToken);
				if (ParseExpOp() == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode second;
				if ((second = ParseUnaryExpression()) == null)
				{
					pos = savedPos;
					return null;
				}

				expOp.Children.Add(expression);
				expOp.Children.Add(second);

				expression = expOp;
			}

			return expression;
		}

		private ParseTreeNode ParseUnaryExpression()
		{
			int savedPos = pos;

			ParseTreeNode expression;
			if ((expression = ParsePostfixExpression()) == null)
			{
				pos = savedPos;
				return null;
			}

			ParseTreeNode postfixOp;
			// At most one % is taken, and it wraps the operand in a one-child node; the second %
			// in 5%% is left unread.
			if ((postfixOp = ParsePercent()) != null)
			{
				postfixOp.Children.Add(expression);
				return postfixOp;
			}

			return expression;
		}

		private ParseTreeNode ParsePostfixExpression()
		{
			int savedPos = pos;

			// The order of attempts matters. Ranges come before single numbers, cells and names,
			// because 1:3, A:C and A1:B2 begin with a token those forms would accept alone,
			// leaving the : unread.
			ParseTreeNode primary;
			if ((primary = ParseCellExpression()) != null)
				return primary;

			if ((primary = ParseCellInEx()) != null)
				return primary;

			if ((primary = ParseConstantExpression()) != null)
				return primary;

			if ((primary = ParseFloatExpression()) != null)
				return primary;

			if ((primary = ParseStringExpression()) != null)
				return primary;

			if ((primary = ParseCellIndex()) != null)
				return primary;

			if ((primary = ParseRefName()) != null)
				return primary;

			if ((primary = ParseErrorExpression()) != null)
				return primary;

			// A FunctionCall token must be followed by (, an argument list and ). The arguments,
			// including null entries for empty ones, become the call node's children in order.
			if ((primary = ParseFunctionCallExpression()) != null)
			{
				if (ParseObFunc() == null)
				{
					pos = savedPos;
					return null;
				}

				List<ParseTreeNode> parameters;
				if ((parameters = ParseParameterList()) == null)
				{
					pos = savedPos;
					return null;
				}

				foreach (ParseTreeNode param in parameters)
					primary.Children.Add(param);

				if (ParseCbFunc() == null)
				{
					pos = savedPos;
					return null;
				}

				return primary;
			}

			// A leading sign makes a one-child node over the next primary form only, so --3 nests
			// two minus nodes.
			if (CurrentTokenType == TokenType.OpMinus)
			{
				if ((primary = ParseMinusOp()) == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode unexpr;
				if ((unexpr = ParsePostfixExpression()) == null)
				{
					pos = savedPos;
					return null;
				}

				primary.Children.Add(unexpr);
				return primary;
			}

			if (CurrentTokenType == TokenType.OpPlus)
			{
				if ((primary = ParsePlusOp()) == null)
				{
					pos = savedPos;
					return null;
				}

				ParseTreeNode unexpr;
				if ((unexpr = ParsePostfixExpression()) == null)
				{
					pos = savedPos;
					return null;
				}

				primary.Children.Add(unexpr);
				return primary;
			}

			// A brace matrix gets a synthetic Matrix node at the brace's index. Rows are split by
			// | and elements by ;, and every row must have as many elements as the first. Each row
			// becomes a MatrixRow node at its first element's index. For example, {1;2|3;4} gives
			// two rows of two, {1;2|3} fails, and {} gives a Matrix node with no rows.
			if (CurrentTokenType == TokenType.Ocb)
			{
				primary = new ParseTreeNode(new Token("", TokenType.Matrix, CurrentToken.Index));
				if (ParseOcbFunc() == null)
				{
					pos = savedPos;
					return null;
				}

				List<List<ParseTreeNode>> rows;
				if ((rows = ParseMatrixParams()) == null)
				{
					pos = savedPos;
					return null;
				}

				if (rows.Count > 0)
				{
					int y = rows[0].Count;
					for (int i = 1; i < rows.Count; ++i)
					{
						if (rows[i].Count != y)
						{
							pos = savedPos;
							return null;
						}
					}
				}

				foreach (List<ParseTreeNode> row in rows)
				{
					ParseTreeNode rowNode = new ParseTreeNode(new Token("", TokenType.MatrixRow, row.Count > 0 ? row[0].Token.Index : 0));
					foreach (ParseTreeNode param in row)
					rowNode.Children.Add(param);

					primary.Children.Add(rowNode);
				}

				return primary;
			}

			// Parentheses add no node of their own; the inner node is marked Enclosed, so the
			// grouping stays visible in the tree.
			if (CurrentTokenType == TokenType.Ob)
			{
				if (ParseObFunc() == null)
				{
					pos = savedPos;
					return null;
				}

				if ((primary = ParseExpression()) == null)
				{
					pos = savedPos;
					return null;
				}

				if (ParseCbFunc() == null)
				{
					pos = savedPos;
					return null;
				}

				primary.Enclosed = true;
				return primary;
			}

			pos = savedPos;
			return null;
		}

		/// <summary>
		/// Reads a SheetRef token, the OpSheetRef token, then a range, a single cell or a name. It
		/// returns the OpSheetRef node with the sheet as first child and the reference as second.
		/// </summary>
		private ParseTreeNode ParseCellExpression()
		{
			int savedPos = pos;

			ParseTreeNode sheet;
			if ((sheet = ParseWorksheetRef()) == null)
			{
				pos = savedPos;
				return null;
			}

			ParseTreeNode prefix;
			if ((prefix = ParseSheetRef()) == null)
			{
				pos = savedPos;
				return null;
			}

			ParseTreeNode cell;
			if ((cell = ParseCellInEx()) == null)
			{
				if ((cell = ParseCellIndex()) == null)
					cell = ParseRefName();
			}

			if (cell == null)
			{
				pos = savedPos;
				return null;
			}

			prefix.Children.Add(sheet);
			prefix.Children.Add(cell);

			return prefix;
		}

		/// <summary>
		/// Tries three range forms in turn: cell:cell, column:column and row:row, and both ends
		/// must be of the same form. After each failed form, pos is reset so the next form starts
		/// from the same token.
		/// </summary>
		private ParseTreeNode ParseCellInEx()
		{
			int savedPos = pos;
			
			ParseTreeNode cell = ParseCellIndex();
			if (cell != null)
			{
				ParseTreeNode cellRange = ParseCellRangeOp();
				if (cellRange != null)
				{
					ParseTreeNode second = ParseCellIndex();
					if (second != null)
					{
						cellRange.Children.Add(cell);
						cellRange.Children.Add(second);
						return cellRange;
					}
				}

				pos = savedPos;
			}
			
			ParseTreeNode colCell = ParseCellColumnIndex();
			if (colCell != null)
			{
				ParseTreeNode cellRange = ParseCellRangeOp();
				if (cellRange != null)
				{
					ParseTreeNode second = ParseCellColumnIndex();
					if (second != null)
					{
						cellRange.Children.Add(colCell);
						cellRange.Children.Add(second);
						return cellRange;
					}
				}

				pos = savedPos;
			}

			ParseTreeNode rowCell = ParseCellRowIndex();
			if (rowCell != null)
			{
				ParseTreeNode cellRange = ParseCellRangeOp();
				if (cellRange != null)
				{
					ParseTreeNode second = ParseCellRowIndex();
					if (second != null)
					{
						cellRange.Children.Add(rowCell);
						cellRange.Children.Add(second);
						return cellRange;
					}
				}

				pos = savedPos;
			}

			pos = savedPos;
			return null;
		}

		private ParseTreeNode ParseCellRowIndex()
		{
			// A row end can be a RowIndex token or a number token whose text is a valid row, as in
			// 1:3.
			if (CurrentTokenType == TokenType.RowIndex)
				return ParseToken(TokenType.RowIndex);
			else if (CurrentTokenType == TokenType.IntNumber || CurrentTokenType == TokenType.FloatNumber)
			{
				string text = CurrentToken.Text;
				if (IsRowIndex(text))
					return ParseToken(CurrentTokenType);
			}
			
			return null;
		}

		/// <summary>
		/// Accepts an optional leading $ and then an integer from 1 to Constants.MaxRow. For
		/// example, $12 passes as 12, 0 fails, and 1.5 fails int.TryParse.
		/// </summary>
		private bool IsRowIndex(string number)
		{
			if (string.IsNullOrEmpty(number))
				return false;

			int asInt;
			if (!int.TryParse(number.StartsWith("$") ? number.Substring(1) : number, out asInt))
				return false;

			return asInt >= 1 && asInt <= Constants.MaxRow;
		}

		private ParseTreeNode ParseCellColumnIndex()
		{
			if (CurrentTokenType == TokenType.ColumnIndex)
				return ParseToken(TokenType.ColumnIndex);
			else if (CurrentTokenType == TokenType.Identifier)
			{
				string text = CurrentToken.Text;
				if (IsColumnIndex(text))
					return ParseToken(TokenType.Identifier);
			}
			return null;
		}

		/// <summary>
		/// Accepts one to three ASCII letters in either case whose CellIndex.GetColumnIndex value
		/// is at least 0 and below Constants.MaxColumn; AB passes the letter test and A1 fails it.
		/// </summary>
		private bool IsColumnIndex(string letter)
		{
			if (string.IsNullOrEmpty(letter))
				return false;
			if (letter.Length > 3)
				return false;

			for (int i = 0; i < letter.Length; ++i)
			{
				char c = letter[i];
				if (c < 'a' || c > 'z')
				{
					if (c < 'A' || c > 'Z')
					{
						return false;
					}
				}
			}

			int asInt = CellIndex.GetColumnIndex(letter);
			return asInt >= 0 && asInt < Constants.MaxColumn;
		}

		/// <summary>
		/// Empty parentheses give an empty list. Otherwise arguments are split by comma or
		/// semicolon, and empty ones are kept as null.
		/// </summary>
		private List<ParseTreeNode> ParseParameterList()
		{
			if (CurrentTokenType == TokenType.Cb)
				return new List<ParseTreeNode>();

			return ParseParamElementList(new TokenType[] { TokenType.Cb }, new TokenType[] { TokenType.Comma, TokenType.Semicolon }, true);
		}

		private List<List<ParseTreeNode>> ParseMatrixParams()
		{
			if (ParseCcbFunc() != null)
			{
				return new List<List<ParseTreeNode>>();
			}

			return ParseMatrixRows();
		}

		/// <summary>
		/// Each row ends at | or }. After a row, either } closes the matrix or | must follow. An
		/// empty row, as after the | in {1|}, fails the matrix.
		/// </summary>
		private List<List<ParseTreeNode>> ParseMatrixRows()
		{
			int savedPos = pos;

			List<List<ParseTreeNode>> rows = new List<List<ParseTreeNode>>();
			List<ParseTreeNode> parsedParam = null;
			while ((parsedParam = ParseParamElementList(new TokenType[] { TokenType.Vline, TokenType.Ccb }, new TokenType[] { TokenType.Semicolon }, false)) != null)
			{
				if (parsedParam.Count == 0)
				{
					pos = savedPos;
					return null;
				}

				rows.Add(parsedParam);
				if (ParseCcbFunc() != null)
					return rows;

				if (ParseVLineOp() == null)
				{
					pos = savedPos;
					return null;
				}
			}

			// A failed element list fails the whole matrix.
			pos = savedPos;
			return null;
		}

		/// <summary>
		/// Reads expressions split by any of sepTypes and stops at the first token that is not a
		/// separator, leaving the end token for the caller. An end token at the start gives an
		/// empty list. With allowNulls, an empty element becomes a null entry, so F(1,,2) gives [1,
		/// null, 2] and F(1,) gives [1, null]. Without it, any missing element fails the list and
		/// restores pos.
		/// </summary>
		private List<ParseTreeNode> ParseParamElementList(TokenType[] endTypes, TokenType[] sepTypes, bool allowNulls)
		{
			int savedPos = pos;

			List<ParseTreeNode> parameters = new List<ParseTreeNode>();
			if (Array.IndexOf(endTypes, CurrentTokenType) != -1)
				return parameters;

			ParseTreeNode parsedParam = ParseExpression();
			if (!allowNulls && parsedParam == null)
			{
				pos = savedPos;
				return null;
			}
			parameters.Add(parsedParam);

			while (Array.IndexOf(sepTypes, CurrentTokenType) != -1)
			{
				++pos;
				if ((parsedParam = ParseExpression()) == null)
				{
					if ((Array.IndexOf(endTypes, CurrentTokenType) != -1 || Array.IndexOf(sepTypes, CurrentTokenType) != -1) && allowNulls)
						parameters.Add(null);
					else
					{
						pos = savedPos;
						return null;
					}
				}
				else
					parameters.Add(parsedParam);
			}

			return parameters;
		}

		/// <summary>
		/// Consumes the current token only when it has the given type; otherwise it returns null
		/// without moving pos.
		/// </summary>
		private ParseTreeNode ParseToken(TokenType type)
		{
			if (CurrentTokenType == type)
			{
				ParseTreeNode ptn = new ParseTreeNode(CurrentToken);
				++pos;
				return ptn;
			}

			return null;
		}

		private ParseTreeNode ParseSepFunc()
		{
			return ParseToken(TokenType.Comma);
		}

		private ParseTreeNode ParseOpSep()
		{
			return ParseToken(TokenType.Semicolon);
		}

		private ParseTreeNode ParseObFunc()
		{
			return ParseToken(TokenType.Ob);
		}

		private ParseTreeNode ParseCbFunc()
		{
			return ParseToken(TokenType.Cb);
		}

		private ParseTreeNode ParseOcbFunc()
		{
			return ParseToken(TokenType.Ocb);
		}

		private ParseTreeNode ParseCcbFunc()
		{
			return ParseToken(TokenType.Ccb);
		}

		private ParseTreeNode ParseVLineOp()
		{
			return ParseToken(TokenType.Vline);
		}

		private ParseTreeNode ParsePlusOp()
		{
			return ParseToken(TokenType.OpPlus);
		}

		private ParseTreeNode ParseMinusOp()
		{
			return ParseToken(TokenType.OpMinus);
		}

		private ParseTreeNode ParseMultOp()
		{
			return ParseToken(TokenType.OpMultiply);
		}

		private ParseTreeNode ParseDivOp()
		{
			return ParseToken(TokenType.OpDivide);
		}

		private ParseTreeNode ParsePercent()
		{
			return ParseToken(TokenType.OpPercent);
		}

		private ParseTreeNode ParseConcatOp()
		{
			return ParseToken(TokenType.OpConcat);
		}

		private ParseTreeNode ParseExpOp()
		{
			return ParseToken(TokenType.OpExponent);
		}

		private ParseTreeNode ParseLessOp()
		{
			return ParseToken(TokenType.OpLess);
		}

		private ParseTreeNode ParseLessOrEqualOp()
		{
			return ParseToken(TokenType.OpLessOrEqual);
		}

		private ParseTreeNode ParseGreaterOp()
		{
			return ParseToken(TokenType.OpGreater);
		}

		private ParseTreeNode ParseGreaterOrEqualOp()
		{
			return ParseToken(TokenType.OpGreaterOrEqual);
		}

		private ParseTreeNode ParseEqualOp()
		{
			return ParseToken(TokenType.OpEqual);
		}

		private ParseTreeNode ParseNotEqualOp()
		{
			return ParseToken(TokenType.OpNotEqual);
		}

		private ParseTreeNode ParseCellRangeOp()
		{
			return ParseToken(TokenType.OpCellRange);
		}

		private ParseTreeNode ParseSheetRef()
		{
			return ParseToken(TokenType.OpSheetRef);
		}

		private ParseTreeNode ParseCellIndex()
		{
			return ParseToken(TokenType.CellIndex);
		}

		private ParseTreeNode ParseCellColIndex()
		{
			return ParseToken(TokenType.ColumnIndex);
		}

		private ParseTreeNode ParseCellRowIndex_()
		{
			return ParseToken(TokenType.RowIndex);
		}

		private ParseTreeNode ParseWorksheetRef()
		{
			return ParseToken(TokenType.SheetRef);
		}

		private ParseTreeNode ParseRefName()
		{
			return ParseToken(TokenType.Identifier);
		}

		private ParseTreeNode ParseErrorExpression()
		{
			return ParseToken(TokenType.Error);
		}

		private ParseTreeNode ParseFunctionCallExpression()
		{
			return ParseToken(TokenType.FunctionCall);
		}
		private ParseTreeNode ParseConstantExpression()
		{
			return ParseToken(TokenType.IntNumber);
		}

		private ParseTreeNode ParseStringExpression()
		{
			return ParseToken(TokenType.String);
		}

		private ParseTreeNode ParseFloatExpression()
		{
			return ParseToken(TokenType.FloatNumber);
		}

		private Token CurrentToken
		{
			get { return tokens[pos]; }
		}

		private TokenType CurrentTokenType
		{
			get
			{
				// A null token at pos reads as (TokenType)(-1) instead of throwing, so type checks
				// past the end compare against -1.
				var token = CurrentToken;
				if (token == null)
					return (TokenType)(-1);
				return token.Type;
			}
		}

		private Lexer.TokenList tokens;
		/// <summary>
		/// Index of the next unread token, shared by every parse method.
		/// </summary>
		private int pos;
	}
}
