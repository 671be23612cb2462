/*
 * A recursive-descent parser that turns a flat Token list into a tree of ParseTreeNode objects. A
 * document is a run of Text tokens and bracketed expressions (Osb … Csb). Each expression descends
 * through one method per precedence level: statement separator, format, assignment,
 * conditional-or, conditional-and, or, xor, and, equality, relational, additive, multiplicative,
 * and finally unary. Binary levels build nodes whose token is the operator and whose two children
 * are the operands. The only shared state is the cursor `current`. Every rule saves it on entry
 * and restores it on failure, so a caller can try another alternative from the same point.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Scripting
{
	internal class Parser
	{
		/// <summary>
		/// Past the end of the list CurrentToken yields a Ws token, which no rule accepts, so input
		/// that ends inside an expression returns null.
		/// </summary>
		List<Token> tokens;
		/// <summary>
		/// Index of the next unread token. ParseCurrent is the only place it moves forward.
		/// </summary>
		int current = 0;

		public Parser(List<Token> tokens)
		{
			this.tokens = tokens;
		}

		/// <summary>
		/// Resets the cursor so the same parser can run again. An empty token list gives a document
		/// node with no children.
		/// </summary>
		public ParseTreeNode Document()
		{
			current = 0;
			return document();
		}

		private ParseTreeNode document()
		{
			int start = current;
			ParseTreeNode document = new ParseTreeNode();

			ParseTreeNode expr = null;
			while (current < tokens.Count)
			{
				if ((expr = expression()) != null)
					document.Children.Add(expr);
				else if ((expr = Text()) != null)
					document.Children.Add(expr);
				else
				{
					// A single position that is neither Text nor a complete bracketed expression
					// discards the whole document and returns null.
					current = start;
					return null;
				}
			}

			return document;
		}

		/// <summary>
		/// The brackets are consumed but not kept in the tree. The node returned is the inner
		/// statement list.
		/// </summary>
		private ParseTreeNode expression()
		{
			int start = current;

			if (Osb() == null)
			{
				current = start;
				return null;
			}

			ParseTreeNode expr = null;
			if ((expr = statementListExpression()) == null)
			{
				current = start;
				return null;
			}

			if (Csb() == null)
			{
				current = start;
				return null;
			}

			return expr;
		}

		/// <summary>
		/// Right-recursive, so a;b;c becomes sep(a, sep(b, c)). If nothing parses after a
		/// separator, the separator stays consumed and only the left expression is returned.
		/// </summary>
		private ParseTreeNode statementListExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = formatExpression()) == null)
			{
				current = start;
				return null;
			}

			if (CurrentToken.Type == TokenType.OpExpressionSeparator)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpExpressionSeparator() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = statementListExpression();
				if (lastExpr != null)
				{
					newExpr.Children.Add(expr);
					newExpr.Children.Add(lastExpr);
					expr = newExpr;
				}
			}

			return expr;
		}

		/// <summary>
		/// The node holds the value, then the Format or Discard token, then an optional Culture
		/// token. A culture marker is looked for only after a Format token, never after Discard.
		/// </summary>
		private ParseTreeNode formatExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = assignmentExpression()) == null)
			{
				current = start;
				return null;
			}

			if (CurrentToken.Type == TokenType.OpFormat)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpFormat() == null)
				{
					current = start;
					return null;
				}

				bool discard = false;
				ParseTreeNode formatExpr = null;
				if ((formatExpr = Format()) == null)
				{
					discard = true;
					if ((formatExpr = Discard()) == null)
					{
						current = start;
						return null;
					}
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(formatExpr);

				// OpCulture consumes the marker when present. A marker not followed by a Culture
				// token fails the whole format expression.
				if (!discard && OpCulture() != null)
				{
					ParseTreeNode cultureExpr = null;
					if ((cultureExpr = Culture()) == null)
					{
						current = start;
						return null;
					}
					newExpr.Children.Add(cultureExpr);
				}

				expr = newExpr;
			}

			return expr;
		}

		/// <summary>
		/// Returns an empty list, not null, when the first item fails to parse. null means a comma
		/// was not followed by a valid item.
		/// </summary>
		private List<ParseTreeNode> assignmentListExpression()
		{
			int start = current;
			List<ParseTreeNode> exprs = new List<ParseTreeNode>();
			ParseTreeNode expr = null;

			if ((expr = assignmentExpression()) == null)
				return exprs;

			exprs.Add(expr);

			while (CurrentToken.Type == TokenType.Comma)
			{
				if (Comma() == null)
				{
					current = start;
					return null;
				}

				if ((expr = assignmentExpression()) == null)
				{
					current = start;
					return null;
				}

				exprs.Add(expr);
			}

			return exprs;	
		}

		/// <summary>
		/// Tries a dotted path or a plain identifier as the assignment target. If no OpAssign
		/// follows, it rewinds and reparses everything as a conditional-or expression, so an input
		/// like x + 1 still parses. The right-hand side is only a conditional-or expression.
		/// </summary>
		private ParseTreeNode assignmentExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = dotExpression()) != null || (expr = Identifier()) != null)
			{
				if (CurrentToken.Type == TokenType.OpAssign)
				{
					ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

					if (OpAssign() == null)
					{
						current = start;
						return null;
					}

					ParseTreeNode assignExpr = null;
					if ((assignExpr = conditionalOrExpression()) == null)
					{
						current = start;
						return null;
					}

					newExpr.Children.Add(expr);
					newExpr.Children.Add(assignExpr);
					expr = newExpr;
				}
				else
				{
					current = start;

					if ((expr = conditionalOrExpression()) == null)
					{
						current = start;
						return null;
					}
				}
			}
			else if ((expr = conditionalOrExpression()) == null)
			{
				current = start;
				return null;
			}

			return expr;
		}

		/// <summary>
		/// Left-associative loop: a || b || c becomes or(or(a, b), c). The lower binary levels
		/// below repeat this same pattern with tighter-binding operators.
		/// </summary>
		private ParseTreeNode conditionalOrExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = conditionalAndExpression()) == null)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpConditionalOr)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpConditionalOr() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = conditionalAndExpression()) == null)
				{
					current = start;
					return null;
				}
			
				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;

		}

		/// <summary>
		/// Binds tighter than conditional-or and looser than the or level.
		/// </summary>
		private ParseTreeNode conditionalAndExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = orExpression()) == null)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpConditionalAnd)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpConditionalAnd() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = orExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;

		}

		/// <summary>
		/// Sits between conditional-and and xor in precedence.
		/// </summary>
		private ParseTreeNode orExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = xorExpression()) == null)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpOr)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpOr() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = xorExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;
		}

		/// <summary>
		/// Sits between or and and in precedence.
		/// </summary>
		private ParseTreeNode xorExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = andExpression()) == null)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpXor)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpXor() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = andExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;
		}

		/// <summary>
		/// The tightest of the logical levels. Its operands are equality expressions.
		/// </summary>
		private ParseTreeNode andExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = equalityExpression()) == null)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpAnd)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpAnd() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = equalityExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;
		}

		private ParseTreeNode equalityExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = relationalExpression()) == null)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpEqual || CurrentToken.Type == TokenType.OpNotEqual)
			{
				// The node is built from the operator token before it is consumed. Either OpEqual
				// or OpNotEqual then advances, so the node holds whichever operator was present.
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpEqual() == null && OpNotEqual() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = relationalExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;
		}

		private ParseTreeNode relationalExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = additiveExpression()) == null)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpLess || CurrentToken.Type == TokenType.OpLessOrEqual ||
				CurrentToken.Type == TokenType.OpGreater || CurrentToken.Type == TokenType.OpGreaterOrEqual)
			{
				// Same pattern as equality: the node captures the current operator, then whichever
				// of the four matches consumes it.
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpLess() == null && OpLessOrEqual() == null && OpGreater() == null && OpGreaterOrEqual() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = additiveExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;
		}

		private ParseTreeNode additiveExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = multiplicativeExpression()) == null)
			{
				current = start;
				return null;
			}

			// Same pattern as equality: the node captures OpAdd or OpSubtract before one of them
			// consumes it. Binary minus is handled here, while a leading minus is handled in
			// unaryExpression.
			while (CurrentToken.Type == TokenType.OpAdd || CurrentToken.Type == TokenType.OpSubtract)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpAdd() == null && OpSubtract() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = multiplicativeExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}

			return expr;
		}

		private ParseTreeNode multiplicativeExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = unaryExpression()) == null)
			{
				current = start;
				return null;
			}

			// Same pattern again for multiply, divide and mod. Operands are unary expressions, so
			// they bind tightest of all binary operators.
			while (CurrentToken.Type == TokenType.OpMultiply || CurrentToken.Type == TokenType.OpDivide || CurrentToken.Type == TokenType.OpMod)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpMultiply()  == null && OpDivide() == null && OpMod() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode lastExpr = null;
				if ((lastExpr = unaryExpression()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(lastExpr);
				expr = newExpr;
			}
		
			return expr;
		}

		/// <summary>
		/// At least one dot is required, so a bare identifier fails here and is left to the
		/// callers' identifier branch. a.b.c becomes dot(dot(a, b), c).
		/// </summary>
		private ParseTreeNode dotExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			if ((expr = Identifier()) == null)
			{
				current = start;
				return null;
			}

			if (CurrentToken.Type != TokenType.OpDot)
			{
				current = start;
				return null;
			}

			while (CurrentToken.Type == TokenType.OpDot)
			{
				ParseTreeNode newExpr = new ParseTreeNode(CurrentToken);

				if (OpDot() == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode last = null;
				if ((last = Identifier()) == null)
				{
					current = start;
					return null;
				}

				newExpr.Children.Add(expr);
				newExpr.Children.Add(last);
				expr = newExpr;
			}

			return expr;
		}

		private ParseTreeNode unaryExpression()
		{
			int start = current;
			ParseTreeNode expr = null;

			// The order of attempts matters: dotExpression runs before Identifier so that a.b is
			// not taken as just a.
			if ((expr = FloatNumber()) != null)
				return expr;

			if ((expr = IntNumber()) != null)
				return expr;

			if ((expr = Null()) != null)
				return expr;

			if ((expr = String()) != null)
				return expr;

			if ((expr = Color()) != null)
				return expr;

			if ((expr = dotExpression()) != null)
				return expr;

			if ((expr = Identifier()) != null)
			{
				// An identifier followed by Ob is a function call. Its arguments become children
				// of the identifier node, and each argument is an assignment-level expression.
				if (CurrentToken.Type == TokenType.Ob)
				{
					if (Ob() == null)
					{
						current = start;
						return null;
					}

					List<ParseTreeNode> paramList = new List<ParseTreeNode>();
					if ((paramList = this.paramList()) == null)
					{
						current = start;
						return null;
					}

					foreach (ParseTreeNode n in paramList)
						expr.Children.Add(n);
				
					if (Cb() == null)
					{
						current = start;
						return null;
					}

					// This retypes the Token object stored in the shared list, so the change
					// outlives this call and stays in place if an outer rule later backtracks.
					expr.Token.Type = TokenType.FunctionCall;

					return expr;
				}

				return expr;
			}

			// Prefix not produces the operator node with a single child. The recursion lets
			// prefixes nest, for example not not x.
			if (CurrentToken.Type == TokenType.OpNot)
			{
				if ((expr = OpNot()) == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode last = null;
				if ((last = unaryExpression()) == null)
				{
					current = start;
					return null;
				}

				expr.Children.Add(last);
				return expr;
			}

			// Unary minus reuses the OpSubtract token. It differs from the binary form only by
			// having one child instead of two.
			if (CurrentToken.Type == TokenType.OpSubtract)
			{
				if ((expr = OpSubtract()) == null)
				{
					current = start;
					return null;
				}

				ParseTreeNode last = null;
				if ((last = unaryExpression()) == null)
				{
					current = start;
					return null;
				}

				expr.Children.Add(last);
				return expr;
			}

			// Parentheses group without adding a node. Only a conditional-or expression is allowed
			// inside, so assignment, format and separators are not accepted there.
			if (CurrentToken.Type == TokenType.Ob)
			{
				if (Ob() == null)
				{
					current = start;
					return null;
				}

				if ((expr = conditionalOrExpression()) == null)
				{
					current = start;
					return null;
				}

				if (Cb() == null)
				{
					current = start;
					return null;
				}

				return expr;
			}

			current = start;
			return null;
		}

		/// <summary>
		/// Checks for Cb without consuming it, so an empty argument list returns an empty list and
		/// the caller then consumes the closing bracket.
		/// </summary>
		private List<ParseTreeNode> paramList()
		{
			int start = current;

			if (CurrentToken.Type == TokenType.Cb)
				return new List<ParseTreeNode>();

			List<ParseTreeNode> exprs = null;
			if ((exprs = assignmentListExpression()) == null)
			{
				current = start;
				return null;
			}

			return exprs;
		}

		/// <summary>
		/// Consumes exactly one token if its type matches, and wraps that same Token instance in a
		/// new node. Otherwise it returns null without moving the cursor.
		/// </summary>
		ParseTreeNode ParseCurrent(TokenType type)
		{
			if (CurrentToken.Type == type)
			{
				ParseTreeNode node = new ParseTreeNode(CurrentToken);
				current++;
				return node;
			}
			
			return null;
		}

		ParseTreeNode Text() { return ParseCurrent(TokenType.Text); }
		ParseTreeNode Osb() { return ParseCurrent(TokenType.Osb); }
		ParseTreeNode Csb() { return ParseCurrent(TokenType.Csb); }
		ParseTreeNode Comma() { return ParseCurrent(TokenType.Comma); }
		ParseTreeNode Ob() { return ParseCurrent(TokenType.Ob); }
		ParseTreeNode Cb() { return ParseCurrent(TokenType.Cb); }
		ParseTreeNode OpAdd() { return ParseCurrent(TokenType.OpAdd); }
		ParseTreeNode OpSubtract() { return ParseCurrent(TokenType.OpSubtract); }
		ParseTreeNode OpNot() { return ParseCurrent(TokenType.OpNot); } 
		ParseTreeNode OpMultiply() { return ParseCurrent(TokenType.OpMultiply); }
		ParseTreeNode OpDivide() { return ParseCurrent(TokenType.OpDivide); }
		ParseTreeNode OpMod() { return ParseCurrent(TokenType.OpMod); }
		ParseTreeNode OpLess() { return ParseCurrent(TokenType.OpLess); }
		ParseTreeNode OpLessOrEqual() { return ParseCurrent(TokenType.OpLessOrEqual); }
		ParseTreeNode OpGreater() { return ParseCurrent(TokenType.OpGreater); }
		ParseTreeNode OpGreaterOrEqual() { return ParseCurrent(TokenType.OpGreaterOrEqual); }
		ParseTreeNode OpEqual() { return ParseCurrent(TokenType.OpEqual); }
		ParseTreeNode OpNotEqual() { return ParseCurrent(TokenType.OpNotEqual); }
		ParseTreeNode OpAnd() { return ParseCurrent(TokenType.OpAnd); }
		ParseTreeNode OpOr() { return ParseCurrent(TokenType.OpOr); }
		ParseTreeNode OpXor() { return ParseCurrent(TokenType.OpXor); }
		ParseTreeNode OpConditionalAnd() { return ParseCurrent(TokenType.OpConditionalAnd); }
		ParseTreeNode OpConditionalOr() { return ParseCurrent(TokenType.OpConditionalOr); }
		ParseTreeNode OpDot() { return ParseCurrent(TokenType.OpDot); }
		ParseTreeNode OpAssign() { return ParseCurrent(TokenType.OpAssign); }
		ParseTreeNode OpFormat() { return ParseCurrent(TokenType.OpFormat); }
		ParseTreeNode OpExpressionSeparator() { return ParseCurrent(TokenType.OpExpressionSeparator); }
		ParseTreeNode OpCulture() { return ParseCurrent(TokenType.OpCulture); }
		ParseTreeNode Format() { return ParseCurrent(TokenType.Format); }
		ParseTreeNode Discard() { return ParseCurrent(TokenType.Discard); }
		ParseTreeNode Culture() { return ParseCurrent(TokenType.Culture); }
		// A token retyped as FunctionCall by an earlier run still reads as an identifier.
		ParseTreeNode Identifier() { return ParseCurrent(TokenType.Identifier) ?? ParseCurrent(TokenType.FunctionCall); }
		ParseTreeNode IntNumber() { return ParseCurrent(TokenType.IntNumber); }
		ParseTreeNode String() { return ParseCurrent(TokenType.String); }
		ParseTreeNode Null() { return ParseCurrent(TokenType.Null); }
		ParseTreeNode FloatNumber() { return ParseCurrent(TokenType.FloatNumber); }
		ParseTreeNode Color() { return ParseCurrent(TokenType.Color); }

		Token CurrentToken { get { return current < tokens.Count ? tokens[current] : new Token("", TokenType.Ws); } }

	}
}
