using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Expressions
{
    /// <summary>
    /// Parses a formula to determine its structure.
    /// </summary>
    internal class Parser
    {
        /// <summary>
        /// The current token.
        /// </summary>
        private Token Current
        { 
            // Reading past the end relies on the token list yielding null rather than throwing;
            // CurrentType and Done both depend on that.
            get { return tokens[index]; }
        }

        private TokenType CurrentType
        {
            get
            {
                Token token = Current;
                // A missing token maps to -1, a value no real TokenType uses, so every type test
                // fails at the end of input.
                return token == null ? (TokenType)(-1) : token.Type;
            }
        }

        private Lexer.TokenList tokens;     // The list of tokens.
        private int index;                  // Index of the processed token.

        /// <summary>
        /// Constructs the parser.
        /// </summary>
        /// <param name="lexer">Lexer containing the tokens to parse.</param>
        public Parser(Lexer lexer)
        {
            tokens = lexer.GetTokens();
        }

        /// <summary>
        /// Parses the expression contained in the token list.
        /// </summary>
        /// <returns>Root of the parse tree.</returns>
        public ParseTreeNode Parse()
        {
            // Parse always restarts from the first token, so calling it twice returns two separate
            // trees for the same list.
            index = 0;
            return ParseExpression();
        }

        /// <summary>
        /// Determines whether the token list is completely parsed.
        /// </summary>
        public bool Done
        {
            get { return tokens.Done && Current == null; }
        }

        /// <summary>
        /// Parses an expression.
        /// </summary>
        /// <returns>Root node of the expression, null on failure.</returns>
        private ParseTreeNode ParseExpression()
        {
            // Every Parse method saves the index on entry and restores it on failure, so a failed
            // attempt consumes no tokens and the next alternative starts from the same place.
            int saved = index;
            ParseTreeNode node = null;

            if ((node = ParseLessGreater()) != null)
            {
                return node;
            }

            index = saved;
            return null;
        }

		/// <summary>
		/// Despite its name, this level handles "=" and "&lt;&gt;", the loosest-binding operators.
		/// Each level's method name is one level off from the operators it actually parses.
		/// </summary>
		private ParseTreeNode ParseLessGreater()
		{
			int saved = index;
			ParseTreeNode node = null;

			if ((node = ParseConcatenate()) != null)
			{
				// *first* = first(): {"=", "<>"}
				// *follow* = follow(*first*) - first(): {} U follow(): {")", ";", ",", "}"}
				while (CurrentType == TokenType.OpEqual || CurrentType == TokenType.OpNotEqual)
				{
					// The node is built from Current before Match advances, so it holds the
					// operator token itself.
					ParseTreeNode temp = new ParseTreeNode(Current);

					if (Match(TokenType.OpEqual) == null && Match(TokenType.OpNotEqual) == null)
					{
						index = saved;
						return null;
					}

					ParseTreeNode node2 = null;
					if ((node2 = ParseConcatenate()) == null)
					{
						index = saved;
						return null;
					}

					// The loop folds repeated operators to the left: a=b<>c becomes (a=b)<>c.
					temp.Children.Add(node);
					temp.Children.Add(node2);

					node = temp;
				}

				return node;
			}

			index = saved;
			return null;
		}

		/// <summary>
		/// Despite its name, this level handles the comparisons "&lt;", "&lt;=", "&gt;" and
		/// "&gt;=".
		/// </summary>
		private ParseTreeNode ParseConcatenate()
		{
			int saved = index;
			ParseTreeNode node = null;

			if ((node = ParseAddSub()) != null)
			{
				// *first* = first(): {"<", "<=", ">", ">="}
				// *follow* = follow(*first*) - first(): {} U follow(): {")", ";", ",", "}", "=", "<>"}
				while (CurrentType == TokenType.OpLess || 
					CurrentType == TokenType.OpLessOrEqual || 
					CurrentType == TokenType.OpGreater || 
					CurrentType == TokenType.OpGreaterOrEqual)
				{
					ParseTreeNode temp = new ParseTreeNode(Current);

					if (Match(TokenType.OpLess) == null &&
						Match(TokenType.OpLessOrEqual) == null &&
						Match(TokenType.OpGreater) == null &&
						Match(TokenType.OpGreaterOrEqual) == null)
					{
						index = saved;
						return null;
					}

					ParseTreeNode node2 = null;
					if ((node2 = ParseAddSub()) == null)
					{
						index = saved;
						return null;
					}

					temp.Children.Add(node);
					temp.Children.Add(node2);

					node = temp;
				}

				return node;
			}

			index = saved;
			return null;
		}

		/// <summary>
		/// Despite its name, this level handles "&amp;", so it binds tighter than comparisons and
		/// looser than "+" and "-".
		/// </summary>
		private ParseTreeNode ParseAddSub()
		{
			int saved = index;
			ParseTreeNode node = null;

			if ((node = ParseMulDiv()) != null)
			{
				// *first* = first(): {"&"}
				while (CurrentType == TokenType.OpConcat)
				{
					ParseTreeNode temp = new ParseTreeNode(Current);

					if (Match(TokenType.OpConcat) == null)
					{
						index = saved;
						return null;
					}

					ParseTreeNode node2 = null;
					if ((node2 = ParseMulDiv()) == null)
					{
						index = saved;
						return null;
					}

					temp.Children.Add(node);
					temp.Children.Add(node2);

					node = temp;
				}

				return node;
			}

			index = saved;
			return null;
		}

		/// <summary>
		/// Despite its name, this level handles binary "+" and "-".
		/// </summary>
		private ParseTreeNode ParseMulDiv()
		{
			int saved = index;
			ParseTreeNode node = null;

			if ((node = ParseUnary()) != null)
			{
				// *first* = first(): {"+", "-"}
				while (CurrentType == TokenType.OpPlus || CurrentType == TokenType.OpMinus)
				{
					ParseTreeNode temp = new ParseTreeNode(Current);

					if (Match(TokenType.OpPlus) == null && Match(TokenType.OpMinus) == null)
					{
						index = saved;
						return null;
					}

					ParseTreeNode node2 = null;
					if ((node2 = ParseUnary()) == null)
					{
						index = saved;
						return null;
					}

					temp.Children.Add(node);
					temp.Children.Add(node2);

					node = temp;
				}

				return node;
			}

			index = saved;
			return null;
		}

		/// <summary>
		/// Despite its name, this level handles "*" and "/".
		/// </summary>
		private ParseTreeNode ParseUnary()
		{
			int saved = index;
			ParseTreeNode node = null;

			if ((node = ParseExponent()) != null)
			{
				// *first* = first(): {"*", "/"}
				while (CurrentType == TokenType.OpMultiply || CurrentType == TokenType.OpDivide)
				{
					ParseTreeNode temp = new ParseTreeNode(Current);

					if (Match(TokenType.OpMultiply) == null && Match(TokenType.OpDivide) == null)
					{
						index = saved;
						return null;
					}

					ParseTreeNode node2 = null;
					if ((node2 = ParseExponent()) == null)
					{
						index = saved;
						return null;
					}

					temp.Children.Add(node);
					temp.Children.Add(node2);

					node = temp;
				}

				return node;
			}

			index = saved;
			return null;
		}

		/// <summary>
		/// "^" is folded to the left like the other operators: 2^3^2 gives (2^3)^2 = 64, not 2^9 =
		/// 512.
		/// </summary>
		private ParseTreeNode ParseExponent()
		{
			int saved = index;
			ParseTreeNode node = null;

			if ((node = ParsePostfix()) != null)
			{
				// *first* = first(): {"^"}
				while (CurrentType == TokenType.OpExponent)
				{
					ParseTreeNode temp = new ParseTreeNode(Current);

					if (Match(TokenType.OpExponent) == null)
					{
						index = saved;
						return null;
					}

					ParseTreeNode node2 = null;
					if ((node2 = ParsePostfix()) == null)
					{
						index = saved;
						return null;
					}

					temp.Children.Add(node);
					temp.Children.Add(node2);

					node = temp;
				}

				return node;
			}

			index = saved;
			return null;
		}

		/// <summary>
		/// At most one "%" is taken. The percent node wraps its operand as its only child.
		/// </summary>
		private ParseTreeNode ParsePostfix()
		{
			int saved = index;
			ParseTreeNode node = null;

			if ((node = ParseValue()) != null)
			{
				// *first* = first(): {"%"}
				ParseTreeNode temp = null;
				if ((temp = ParsePercent()) != null)
				{
					temp.Children.Add(node);
					return temp;
				}
				return node;
			}

			index = saved;
			return null;
		}

        /// <summary>
        /// Parses a Value.
        /// </summary>
        /// <returns>Root node of the value, null on failure.</returns>
        private ParseTreeNode ParseValue()
        {
            int saved = index;
            ParseTreeNode node = null; // Child node.

            // A sheet-qualified reference is tried first, then a range, and a bare cell only after
            // those. If ParseCell ran first, "A1:B2" would stop after A1.
            if ((node = ParseLimRef()) != null)
            {
                return node;
            }

            if ((node = ParseRef()) != null)
            {
                return node;
            }

            if ((node = ParseIntNum()) != null)
            {
                return node;
            }

            if ((node = ParseFloatNum()) != null)
            {
                return node;
            }

            if ((node = ParseString()) != null)
            {
                return node;
            }

            if ((node = ParseCell()) != null)
            {
                return node;
            }

            if ((node = ParseIdentifier()) != null)
            {
                return node;
            }

            if ((node = ParseErrorToken()) != null)
            {
                return node;
            }

			// The function-call token is expected to be followed by "(", its arguments and ")".
			// Any missing part rejects the whole call.
			if ((node = ParseFunctionCall()) != null)
			{
				if (ParseOb() == null)
				{
					index = saved;
					return null;
				}

				// The list created here is replaced by ParseArgumentList's result.
				List<ParseTreeNode> list = new List<ParseTreeNode>();
				if ((list = ParseArgumentList()) == null)
				{
					index = saved;
					return null;
				}

				// Arguments may include null entries for empty slots, as in F(1,,2).
				foreach (ParseTreeNode item in list)
					node.Children.Add(item);

				if (ParseCb() == null)
				{
					index = saved;
					return null;
				}

				return node;
			}

			// A unary sign takes a single value, not a whole product, so -2^2 parses as (-2)^2.
			if (CurrentType == TokenType.OpMinus)
			{
				if ((node = ParseOpMinus()) == null)
				{
					index = saved;
					return null;
				}

				ParseTreeNode node2 = null;
				if ((node2 = ParseValue()) == null)
				{
					index = saved;
					return null;
				}

				node.Children.Add(node2);
				return node;
			}

			if (CurrentType == TokenType.OpPlus)
			{
				if ((node = ParseOpPlus()) == null)
				{
					index = saved;
					return null;
				}

				ParseTreeNode node2 = null;
				if ((node2 = ParseValue()) == null)
				{
					index = saved;
					return null;
				}

				node.Children.Add(node2);
				return node;
			}

			if (CurrentType == TokenType.Ocb)
			{
				// The matrix node gets a synthetic token with empty text, placed at the position
				// of "{".
				node = new ParseTreeNode(new Token("", TokenType.Matrix, Current.Index));
				if (ParseOcb() == null)
				{
					index = saved;
					return null;
				}

				List<List<ParseTreeNode>> rows = null;
				if ((rows = ParseMatrixRowList()) == null)
				{
					index = saved;
					return null;
				}

				// Every row must have as many elements as the first row, so {1;2|3} is rejected.
				if (rows.Count > 0)
				{
					int width = rows[0].Count;
					for (int i = 1; i < rows.Count; i++)
					{
						if (rows[i].Count != width)
						{
							index = saved;
							return null;
						}
					}
				}

				foreach (List<ParseTreeNode> row in rows)
				{
					// An empty row falls back to position 0. Row nodes also carry empty text.
					ParseTreeNode rownode = new ParseTreeNode(new Token("", TokenType.MatrixRow, row.Count > 0 ? row[0].Token.Index : 0));
					foreach (ParseTreeNode rowelem in row)
						rownode.Children.Add(rowelem);
					node.Children.Add(rownode);
				}

				return node;
			}

			if (CurrentType == TokenType.Ob)
			{
				if (ParseOb() == null)
				{
					index = saved;
					return null;
				}

				if ((node = ParseExpression()) == null)
				{
					index = saved;
					return null;
				}

				if (ParseCb() == null)
				{
					index = saved;
					return null;
				}

				// The brackets add no node of their own. The flag on the inner node records that
				// they were there.
				node.Enclosed = true;
				return node;
			}

			index = saved;
			return null; 
        }

        /// <summary>
        /// Parses a reference qualified by a sheet name.
        /// </summary>
        /// <returns>Root node of the sheet reference, null on failure.</returns>
        private ParseTreeNode ParseLimRef()
        {
            // Expects a SheetRef token, then the sheet operator, then a range, a cell or a name.
            // The operator node becomes the root, with the sheet as its first child.
            int saved = index;
            ParseTreeNode sheetNode = null; // The sheet name.
            ParseTreeNode root = null;      // Root of the current reference.
            ParseTreeNode refNode = null;   // The referenced cell, range or name.

            if ((sheetNode = ParseSheetRef()) == null)
            {
                index = saved;
                return null;
            }

            if ((root = ParseSheetRefOp()) == null)
            {
                index = saved;
                return null;
            }

            if ((refNode = ParseRef()) == null)
            {
                // A range is tried before a bare cell so that Sheet!A1:B2 keeps its second corner.
                if ((refNode = ParseCell()) == null)
                {
                    refNode = ParseIdentifier();
                }
            }

            if (refNode == null)
            {
                index = saved;
                return null;
            }

            root.Children.Add(sheetNode);
            root.Children.Add(refNode);

            return root;
        }

        /// <summary>
        /// Parses a Reference.
        /// </summary>
        /// <returns>Root node of the reference, null on failure.</returns>
        private ParseTreeNode ParseRef()
        {
            // Tries cell:cell, then column:column, then row:row. A lone cell, column or row
            // without ":" is not a reference here, and the index is rewound.
            int saved = index;
            ParseTreeNode node = ParseCell();

            if (node != null)
            {
                ParseTreeNode newNode = ParseCellRangeOp();

				if (newNode != null)
				{
					ParseTreeNode otherNode = ParseCell();
					if (otherNode != null)
					{
						newNode.Children.Add(node);
						newNode.Children.Add(otherNode);

						return newNode;
					}
				}
				index = saved;
            }

            ParseTreeNode columnNode = ParseColumnIndex();

            if (columnNode != null)
            {
				ParseTreeNode newNode = ParseCellRangeOp();
				if (newNode != null)
				{
					ParseTreeNode otherNode = ParseColumnIndex();
					if (otherNode != null)
					{
						newNode.Children.Add(columnNode);
						newNode.Children.Add(otherNode);

						return newNode;
					}
				}
				index = saved;
            }

            ParseTreeNode rowNode = ParseRowIndex();

            if (rowNode != null)
            {
				ParseTreeNode newNode = ParseCellRangeOp();
				if (newNode != null)
				{
					ParseTreeNode otherNode = ParseRowIndex();
					if (otherNode != null)
					{
						newNode.Children.Add(rowNode);
						newNode.Children.Add(otherNode);

						return newNode;
					}
				}
				index = saved;
            }

			index = saved;
			return null;
        }

        /// <summary>
        /// Parses a ColumnIndex as a node.
        /// </summary>
        /// <returns>Root node of the column index, null on failure.</returns>
        private ParseTreeNode ParseColumnIndex()
        {
			// Plain identifiers such as "AB" are accepted as columns when they look like one,
			// since the lexer may not have typed them as columns.
			if (CurrentType == TokenType.ColumnIndex)
			{
				return Match(TokenType.ColumnIndex);
			}
			else if (CurrentType == TokenType.Identifier)
			{
				string text = Current.Text;
				if (IsColumnIndex(text))
				{
					return Match(TokenType.Identifier);
				}
			}

            return null;
        }

		private bool IsColumnIndex(string text)
		{
			// Only one to three ASCII letters can name a column.
			if (string.IsNullOrEmpty(text) || text.Length > 3) {
				return false;
			}

			int index;
			for (int i = 0; i < text.Length; ++i)
			{
				char c = text[i];
				if ((c < 'a' || c > 'z') && (c < 'A' || c > 'Z'))
				{
					return false;
				}
			}

			index = CellIndex.GetColumnIndex(text);
			// The column index is zero-based and must lie below Constants.MaxColumn.
			return index >= 0 && index < Constants.MaxColumn;
		}

		/// <summary>
		/// Parses a RowIndex as a node.
		/// </summary>
		/// <returns>Root node of the row index, null on failure.</returns>
		private ParseTreeNode ParseRowIndex()
        {
			if (CurrentType == TokenType.RowIndex)
			{
				return Match(TokenType.RowIndex);
			}
			else if (CurrentType == TokenType.IntNumber || CurrentType == TokenType.FloatNumber)
			{
				string text = Current.Text;
				if (IsRowIndex(text))
				{
					// Matches on the current type, so the node keeps the original number token.
					return Match(CurrentType);
				}
			}

            return null;
        }

		private bool IsRowIndex(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}

			int index;
			// A leading "$" for an absolute row is stripped before parsing.
			if (!int.TryParse(text.StartsWith("$") ? text.Substring(1) : text, out index))
			{
				return false;
			}

			// Rows are one-based: 1 up to Constants.MaxRow, inclusive.
			return index >= 1 && index <= Constants.MaxRow;
		}

		private List<ParseTreeNode> ParseArgumentList()
		{
			// "F()" gives an empty list, which is different from a single empty argument.
			if (CurrentType == TokenType.Cb)
			{
				return new List<ParseTreeNode>();
			}

			// Both "," and ";" separate arguments, and empty arguments are allowed.
			return ParseElementList(new TokenType[] { TokenType.Cb }, new TokenType[] { TokenType.Comma, TokenType.Semicolon }, true);
		}

		private List<List<ParseTreeNode>> ParseMatrixRowList()
		{
			// "{}" gives zero rows. This passes the width check and yields an empty matrix node.
			if (ParseCcb() != null)
			{
				return new List<List<ParseTreeNode>>();
			}

			return ParseMatrixRowListTail();
		}

		private List<List<ParseTreeNode>> ParseMatrixRowListTail()
		{
			int saved = index;
			List<List<ParseTreeNode>> result = new List<List<ParseTreeNode>>();

			List<ParseTreeNode> args;
			// Rows are split by "|" and elements by ";". Empty elements are not allowed inside a
			// matrix.
			while ((args = ParseElementList(new TokenType[] { TokenType.Vline, TokenType.Ccb }, new TokenType[] { TokenType.Semicolon }, false)) != null)
			{
				// An empty row such as "{1|}" fails the whole matrix.
				if (args.Count == 0)
				{
					index = saved;
					return null;
				}

				result.Add(args);

				if (ParseCcb() != null)
				{
					return result;
				}

				if (ParseVline() == null)
				{
					index = saved;
					return null;
				}
			}

			// Reached only when an element list fails. The index is restored and null is
			// returned, so the whole matrix fails.
			index = saved;
			return null;
		}

		private List<ParseTreeNode> ParseElementList(TokenType[] terminators, TokenType[] separators, bool emptyElements)
		{
			int saved = index;
			// *first*
			List<ParseTreeNode> args = new List<ParseTreeNode>();

			// If the list starts with a terminator, the result is empty and no token is consumed.
			if (Array.IndexOf<TokenType>(terminators, CurrentType) != -1)
			{
				return args;
			}

			ParseTreeNode node = null;
			if ((node = ParseExpression()) == null && !emptyElements)
			{
				index = saved;
				return null;
			}

			// When empty elements are allowed, a failed first expression adds null, so "(,1)"
			// gives [null, 1].
			args.Add(node);

			while (Array.IndexOf<TokenType>(separators, CurrentType) != -1)
			{
				// Skips the separator without checking it again, because the loop condition
				// already matched it.
				++index;
				if ((node = ParseExpression()) == null)
				{
					// An empty slot counts only when it is followed directly by a separator or
					// terminator. Anything else fails the whole list.
					if ((Array.IndexOf<TokenType>(terminators, CurrentType) != -1 || Array.IndexOf<TokenType>(separators, CurrentType) != -1) && emptyElements)
					{
						args.Add(null);
					}
					else
					{
						index = saved;
						return null;
					}
				}
				else
				{
					args.Add(node);
				}
			}

			return args;
		}
		#region TerminalGetting
		private ParseTreeNode ParseComma()
		{
			return Match(TokenType.Comma);
		}

		/// <summary>
		/// Parses a semicolon.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseSemicolon()
		{
			return Match(TokenType.Semicolon);
		}

		/// <summary>
		/// Parses an opening round bracket.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseOb()
		{
			return Match(TokenType.Ob);
		}

		/// <summary>
		/// Parses a Cb.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseCb()
		{
			return Match(TokenType.Cb);
		}

		/// <summary>
		/// Parses an Ocb.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseOcb()
		{
			return Match(TokenType.Ocb);
		}

		/// <summary>
		/// Parses a Ccb.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseCcb()
		{
			return Match(TokenType.Ccb);
		}

		/// <summary>
		/// Parses a vline.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseVline()
		{
			return Match(TokenType.Vline);
		}

		/// <summary>
		/// Parses an OpPlus.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseOpPlus()
		{
			return Match(TokenType.OpPlus);
		}

		/// <summary>
		/// Parses an OpMinus.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseOpMinus()
		{
			return Match(TokenType.OpMinus);
		}

		/// <summary>
		/// Parses an OpMultiply.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseOpMultiply()
		{
			return Match(TokenType.OpMultiply);
		}

		/// <summary>
		/// Parses an OpDivide.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseOpDivide()
		{
			return Match(TokenType.OpDivide);
		}

		/// <summary>
		/// Parses an OpPercent.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParsePercent()
		{
			return Match(TokenType.OpPercent);
		}

		private ParseTreeNode ParseOpConcat()
		{
			return Match(TokenType.OpConcat);
		}

		private ParseTreeNode ParseOpExponent()
		{
			return Match(TokenType.OpExponent);
		}

		private ParseTreeNode ParseOpLess()
		{
			return Match(TokenType.OpLess);
		}

		private ParseTreeNode ParseOpLessOrEqual()
		{
			return Match(TokenType.OpLessOrEqual);
		}

		private ParseTreeNode ParseOpGreater()
		{
			return Match(TokenType.OpGreater);
		}

		private ParseTreeNode ParseOpGreaterOrEqual()
		{
			return Match(TokenType.OpGreaterOrEqual);
		}

		private ParseTreeNode ParseOpEqual()
		{
			return Match(TokenType.OpEqual);
		}

		private ParseTreeNode ParseOpNotEqual()
		{
			return Match(TokenType.OpNotEqual);
		}

		/// <summary>
		/// Parses a cell range operator.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseCellRangeOp()
		{
			return Match(TokenType.OpCellRange);
		}

		/// <summary>
		/// Parses an OpSheetRef.
		/// </summary>
		/// <returns>Node containing the parsed data.</returns>
		private ParseTreeNode ParseSheetRefOp()
		{
			return Match(TokenType.OpSheetRef);
		}

		/// <summary>
		/// Parses a cell as a node.
		/// </summary>
		/// <returns>Root node of the cell index, null on failure.</returns>
		private ParseTreeNode ParseCell()
		{
			return Match(TokenType.CellIndex);
        }

		private ParseTreeNode ParseColIndexRange()
		{
			return Match(TokenType.ColumnIndex);
        }

		private ParseTreeNode ParseIndRowRange()
		{
			return Match(TokenType.RowIndex);
		}

		private ParseTreeNode ParseSheetRef()
		{
			return Match(TokenType.SheetRef);
		}

		private ParseTreeNode ParseIdentifier()
		{
			return Match(TokenType.Identifier);
		}

		private ParseTreeNode ParseErrorToken()
		{
			return Match(TokenType.Error);
		}

		private ParseTreeNode ParseFunctionCall()
		{
			return Match(TokenType.FunctionCall);
		}

		/// <summary>
		/// Parses an integral number.
		/// </summary>
		/// <returns>Node containing the number, null on failure.</returns>
		private ParseTreeNode ParseIntNum()
		{
			return Match(TokenType.IntNumber);
		}

		/// <summary>
		/// Parses a string.
		/// </summary>
		/// <returns>Node containing the string, null on failure.</returns>
		private ParseTreeNode ParseString()
		{
			return Match(TokenType.String);
		}

		/// <summary>
		/// Parses a floating-point number.
		/// </summary>
		/// <returns>Node containing the number, null on failure.</returns>
		private ParseTreeNode ParseFloatNum()
		{
			return Match(TokenType.FloatNumber);
        }

		/// <summary>
		/// Places the current token in a parse tree node and advances to the next token.
		/// </summary>
		/// <param name="type">Type of the token to match.</param>
		/// <returns>Node containing the matched token, null if the current token is of another type.</returns>
		private ParseTreeNode Match(TokenType type)
        {
			// Match is the only place that advances the index outside ParseElementList.
			if (CurrentType == type)
            {
				ParseTreeNode node = new ParseTreeNode(Current);
				index++;

				return node;
			}

            return null;
        }
		#endregion

	}
}
