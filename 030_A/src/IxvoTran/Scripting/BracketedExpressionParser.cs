using System;
using System.Collections.Generic;

namespace IxvoTran.Scripting
{
	using TokenType = TokenKind;

	/// <summary>
	/// Recursive-descent parser with backtracking: every rule saves the cursor and restores it
	/// before returning null, so a failed alternative never consumes tokens.
	/// </summary>
	internal class Parser
	{

		public Parser( List<Token> tokens )
		{
			this.tokens = tokens;
		}


		/// <summary>
		/// Resets the cursor, so the same instance can be parsed again. Returns null if any token
		/// is neither text nor a complete bracketed expression.
		/// </summary>
		public ParseTreeNode Document()
		{	
			current = 0;
			return document( );
		}

        // ------------------------------------------------------------------
        #region Private Properties and Methods

		private ParseTreeNode document()
		{
			int save = current;
			ParseTreeNode result = new ParseTreeNode();
			ParseTreeNode newNode = null;
			// An empty token list yields a root with no children. The root node has a null token.
			while( current < tokens.Count )
			{
				if ( ( newNode = expression() ) != null )
					result.Children.Add( newNode );
				else if ( ( newNode = Text() ) != null )
					result.Children.Add( newNode );
				else
				{	current = save; return null; }
			}

			return result;
		}

		private ParseTreeNode expression()
		{
			int save = current;
			if ( Osb() == null )
			{	current = save; return null; }

			ParseTreeNode expr = null;
			if ( ( expr = statementListExpression() ) == null )
			{	current = save; return null; }

			if ( Csb() == null )
			{	current = save; return null; }

			return expr;
		}

		private ParseTreeNode statementListExpression()
		{
			int save = current;
			ParseTreeNode expr = null;
			if ( ( expr = formatExpression() ) == null )
			{	current = save; return null; }

			// Past the end of the list CurrentToken yields a Text token that no rule consumes, so
			// an expression that ends the list with no closing bracket returns null.
			if ( CurrentToken.Type == TokenType.OpExpressionSeparator )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpExpressionSeparator() == null )
				{	current = save; return null; }
				// statementListExpression should be right recursive:
				ParseTreeNode right = statementListExpression();
				// "a ; b ; c" becomes Sep(a, Sep(b, c)), the first statement being always the left
				// child.
				if( right != null )
				{
					op.Children.Add( expr );
					op.Children.Add( right );
					expr = op;
				}
			}

			return expr;
		}

		private ParseTreeNode formatExpression()
		{
			int save = current;
			ParseTreeNode expr = null;
			if ( ( expr = assignmentExpression() ) == null )
			{	current = save; return null; }

			// The format operator binds looser than assignment, so "x = 1 : f" formats the whole
			// assignment.
			if ( CurrentToken.Type == TokenType.OpFormat )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpFormat() == null )
				{	current = save; return null; }
				
				bool discarding = false;
				ParseTreeNode stringFormat = null;
				// A Discard token may stand in place of a format string. In that case no culture
				// suffix is parsed.
				if ( (stringFormat = Format()) == null )
				{	
					discarding = true;
					if( (stringFormat = Discard()) == null )
					{	current = save; return null; }
				}
				
				// Children are in the order operand, format or discard, then an optional culture,
				// so a consumer can tell by count whether a culture is present.
				op.Children.Add( expr );
				op.Children.Add( stringFormat );

				// culture
				if ( !discarding )
				{
					if ( OpCulture() != null )
					{
						ParseTreeNode culture = null;
						if( (culture = Culture()) == null )
						{	current = save; return null; }

						op.Children.Add( culture );
					}
				}

				expr = op;
			}
			
			return expr;
		}

		private List<ParseTreeNode> assignmentListExpression()
		{
			int save = current;

			List<ParseTreeNode> result = new List<ParseTreeNode>();
			
			ParseTreeNode expr = null;
			// Returns an empty list, not null, when the first item fails; null only comes from a
			// comma that is not followed by an item.
			if ( ( expr = assignmentExpression() ) == null )
			{
				return result;
			}
			result.Add( expr );
			while ( CurrentToken.Type == TokenType.Comma )
			{
				if ( Comma() == null )
				{	current = save; return null; }

				if ( ( expr = assignmentExpression() ) == null )
				{	current = save; return null; }
				result.Add( expr );
			}
				
			return result;
		}

		private ParseTreeNode assignmentExpression()
		{
			int save = current;
			ParseTreeNode expr = null;
			// This probes for an assignable target only. Without a following assign operator the
			// cursor is rewound and the whole thing is parsed again as an ordinary expression, so
			// "a.b + 1" is not cut short at "a.b".
			if( ( ( expr = referenceExpression() ) != null ) || 
				( ( expr = dotExpression() )       != null ) || 
				( ( expr = Identifier() )          != null ) )
			{
				if ( CurrentToken.Type == TokenType.OpAssign )
				{
					ParseTreeNode op = new ParseTreeNode( CurrentToken );
					if ( OpAssign() == null )
					{	current = save; return null; }

					ParseTreeNode value = null;
					// The right side is a conditional-or expression, so chained assignments such
					// as "a = b = c" are not accepted.
					if ( ( value = conditionalOrExpression() ) == null )
					{	current = save; return null; }

					op.Children.Add( expr );
					op.Children.Add( value );
					expr = op;
				}
				else
				{	
					current = save;
					if ( ( expr = conditionalOrExpression() ) == null )
					{	current = save; return null; }
				}
			}
			else if ( ( expr = conditionalOrExpression() ) == null )
			{	current = save; return null; }

			return expr;
		}

		/// <summary>
		/// The binary levels below all loop left-associatively: "a || b || c" becomes Or(Or(a, b),
		/// c). Precedence runs from || (loosest) down through &amp;&amp;, |, ^, &amp;, equality,
		/// relational, additive and multiplicative.
		/// </summary>
		private ParseTreeNode conditionalOrExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = conditionalAndExpression() ) == null )
			{	current = save; return null; }

			while ( CurrentToken.Type == TokenType.OpConditionalOr )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpConditionalOr() == null )
				{	current = save; return null; }

				ParseTreeNode expr = null;
				if ( ( expr = conditionalAndExpression() ) == null )
				{	current = save; return null; }

				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}

			return result;
		}

		private ParseTreeNode conditionalAndExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = orExpression() ) == null )
			{	current = save; return null; }

			while ( CurrentToken.Type == TokenType.OpConditionalAnd )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpConditionalAnd() == null )
				{	current = save; return null; }
				
				ParseTreeNode expr = null;
				if ( ( expr = orExpression() ) == null )
				{	current = save; return null; }
				
				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}

			return result;
		}

		private ParseTreeNode orExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = xorExpression() ) == null )
			{	current = save; return null; }

			while ( CurrentToken.Type == TokenType.OpOr )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpOr() == null )
				{	current = save; return null; }
				
				ParseTreeNode expr = null;
				if ( ( expr = xorExpression() ) == null )
				{	current = save; return null; }
				
				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}
			return result;
		}

		private ParseTreeNode xorExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = andExpression() ) == null )
			{ current = save; return null; }

			while ( CurrentToken.Type == TokenType.OpXor )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpXor() == null )
				{	current = save; return null; }
				
				ParseTreeNode expr = null;
				if ( ( expr = andExpression() ) == null )
				{	current = save; return null; }
				
				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}

			return result;
		}

		private ParseTreeNode andExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = equalityExpression() ) == null )
			{ current = save; return null; }

			while ( CurrentToken.Type == TokenType.OpAnd )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpAnd() == null )
				{	current = save; return null; }
				
				ParseTreeNode expr = null;
				if ( ( expr = equalityExpression() ) == null )
				{	current = save; return null; }
				
				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}

			return result;
		}

		private ParseTreeNode equalityExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = relationalExpression() ) == null )
			{ current = save; return null; }

			while ( CurrentToken.Type == TokenType.OpEqual || 
					CurrentToken.Type == TokenType.OpNotEqual )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				// The loop condition has already confirmed one of the two tokens, so exactly one
				// of these consumes it. Op keeps the actual token kind.
				if ( OpEqual() == null && OpNotEqual() == null )
				{	current = save; return null; }
				
				ParseTreeNode expr = null;
				if ( ( expr = relationalExpression() ) == null )
				{	current = save; return null; }
				
				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
				}

			return result;
		}

		private ParseTreeNode relationalExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = additiveExpression() ) == null )
			{	current = save; return null; }

			while ( CurrentToken.Type == TokenType.OpLess ||
					CurrentToken.Type == TokenType.OpLessOrEqual ||
					CurrentToken.Type == TokenType.OpGreater ||
					CurrentToken.Type == TokenType.OpGreaterOrEqual )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpLess() == null && OpLessOrEqual() == null &&
					 OpGreater() == null && OpGreaterOrEqual() == null )
				{	current = save; return null; }
				
				ParseTreeNode expr = null;
				if ( ( expr = additiveExpression() ) == null )
				{	current = save; return null; }
				
				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}

			return result;
		}

		private ParseTreeNode additiveExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = multiplicativeExpression() ) == null )
			{	current = save; return null; }
			
			while ( CurrentToken.Type == TokenType.OpAdd  || 
					CurrentToken.Type == TokenType.OpSubtract )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpAdd() == null && OpSubtract() == null )
				{	current = save; return null; }

				ParseTreeNode expr = null;
				if ( ( expr = multiplicativeExpression() ) == null )
				{	current = save; return null; }

				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}

			return result;
		}
		
		private ParseTreeNode multiplicativeExpression()
		{
			int save = current;

			ParseTreeNode result = null;
			if ( ( result = unaryExpression() ) == null )
			{ current = save; return null; }
			
			// Power shares the multiplicative level and is left-associative: "2 ^ 3 ^ 2" becomes
			// Pow(Pow(2, 3), 2).
			while ( CurrentToken.Type == TokenType.OpMultiply ||
					CurrentToken.Type == TokenType.OpDivide   || 
					CurrentToken.Type == TokenType.OpMod      || 
					CurrentToken.Type == TokenType.OpPower           )
			{
				ParseTreeNode op = new ParseTreeNode( CurrentToken );
				if ( OpMultiply() == null && OpDivide() == null &&
					 OpMod() == null && OpPower() == null )
				{ current = save; return null; }
				
				ParseTreeNode expr = null;
				if ( ( expr = unaryExpression() ) == null )
				{	current = save; return null; }
				
				op.Children.Add( result );
				op.Children.Add( expr );
				result = op;
			}

			return result;
		}

		/// <summary>
		/// Flattens a dotted chain into a single Dot node whose children are all the identifiers in
		/// order. For "a.b.c" that is Dot(a, b, c). A bare identifier fails here, so callers try
		/// Identifier() after it.
		/// </summary>
		private ParseTreeNode dotExpression()
		{
			int save = current;

			ParseTreeNode id = Identifier();
			if ( id == null )
			{ current = save; return null;	}

			if( CurrentToken.Type != TokenType.OpDot )
			{ current = save; return null; }

			ParseTreeNode op = new ParseTreeNode( CurrentToken );
			op.Children.Add( id );
			// A trailing dot with no identifier after it fails the whole chain, not just the last
			// segment.
			while( CurrentToken.Type == TokenType.OpDot )
			{
				if ( OpDot() == null )
				{	current = save; return null; }

				ParseTreeNode expr = Identifier();
				if ( expr == null )
				{	current = save; return null; }

				op.Children.Add( expr );
			}
			return op;
		}

		private ParseTreeNode referenceExpression()
		{
			int save = current;

			ParseTreeNode left = dotExpression();
			if ( left == null )
			{
				left = Identifier();
				if( left == null )
				{	current = save; return null; }
			}

			if( CurrentToken.Type != TokenType.OpReference )
			{ current = save; return null; }

			ParseTreeNode op = new ParseTreeNode( CurrentToken );
			// A dotted left side is spliced in as its identifiers. A lone identifier has no
			// children and is added itself.
			if( left.Children.Count > 0 )
				op.Children.AddRange( left.Children );
			else
				op.Children.Add( left );

			if ( OpReference() == null )
			{	current = save; return null; }

			ParseTreeNode right = dotExpression();
			if( right == null )
			{
				right = Identifier();
				if ( right == null )
				{	current = save; return null; }
			}

			// The Reference node becomes the first child of the right-hand Dot node. For "a.b ->
			// c.d" the result is Dot(Ref(a, b), c, d). A single right identifier gets a synthetic
			// Dot node so the result is always Dot-rooted.
			if( right.Children.Count > 0 )
			{	
				right.Children.Insert( 0, op );
				left = right;
			}
			else
			{
				ParseTreeNode dotOp = new ParseTreeNode( new Token(".", TokenType.OpDot ) );
				dotOp.Children.Add( op );
				dotOp.Children.Add( right );
				left = dotOp;
			}

			return left;
		}

		private ParseTreeNode unaryExpression()
		{
			int save = current;

			ParseTreeNode expr = null;
			// A number directly followed by an identifier takes it as a child, so "10 px" parses
			// as one node with the unit as its child.
			if ( ( expr = FloatNumber() ) != null )
			{	
				if( CurrentToken.Type == TokenType.Identifier )
					expr.Children.Add( Identifier() );
				return expr;
			}
			else if ( ( expr = IntNumber() ) != null )
			{	
				if( CurrentToken.Type == TokenType.Identifier )
					expr.Children.Add( Identifier() );
				return expr;
			}
			else if ( ( expr = Null() ) != null )
				return expr;
			else if ( ( expr = String() ) != null )
				return expr;
			else if ( ( expr = Color() ) != null )
				return expr;
			else if ( ( expr = referenceExpression() ) != null )
				return expr; 
			else if ( ( expr = dotExpression() ) != null )
				return expr;
			else if ( ( expr = Identifier() ) != null )
			{
				if ( CurrentToken.Type == TokenType.Ob )
				{
					if ( Ob() == null )
					{	current = save; return null; }

					List<ParseTreeNode> parameters = null;
					if ( ( parameters = paramList() ) == null )
					{	current = save; return null; }
					foreach( ParseTreeNode param in parameters )
						expr.Children.Add( param );
					
					if( Cb() == null )
					{	current = save; return null; }

					// Changes the type of the shared Token object in place, so anything else
					// holding this token also sees FunctionCall.
					expr.Token.Type = TokenType.FunctionCall;
					return expr;
				}
				else return expr;
			}
			else if ( CurrentToken.Type == TokenType.OpNot )
			{
				if ( ( expr = OpNot() ) == null )
				{	current = save; return null; }

				ParseTreeNode operand = null;
				if ( ( operand = unaryExpression() ) == null )
				{	current = save; return null; }

				expr.Children.Add( operand );
				return expr;
			}
			else if ( CurrentToken.Type == TokenType.OpSubtract )
			{
				if ( ( expr = OpSubtract() ) == null )
				{	current = save; return null; }

				ParseTreeNode operand = null;
				if ( ( operand = unaryExpression() ) == null )
				{	current = save; return null; }

				expr.Children.Add( operand );
				return expr;
			}
			else if( CurrentToken.Type == TokenType.Ob )
			{
				// Parentheses admit only a conditional-or expression. Assignment, format and
				// statement lists are not allowed inside them.
				if ( Ob() == null )
				{	current = save; return null; }

				if( ( expr = conditionalOrExpression() ) == null )
				{	current = save; return null; }

				if( Cb() == null )
				{	current = save; return null; }

				return expr;
			}
			else
			{	
				current = save;								
				return null;
			}
		}

		private List<ParseTreeNode> paramList()
		{
			int save = current;
				
			// Checks for an empty argument list first because assignmentListExpression would
			// return an empty list anyway, but checking here avoids parsing an argument attempt.
			if ( CurrentToken.Type == TokenType.Cb )
				return new List<ParseTreeNode>();
			
			List<ParseTreeNode> result = null;
			if ( ( result = assignmentListExpression() ) == null )
			{	current = save; return null; }
			
			return result;
		}

		/// <summary>
		/// Consumes and wraps the token only if it has the expected type. Otherwise it returns null
		/// and leaves the cursor unchanged.
		/// </summary>
		private ParseTreeNode ParseCurrent( TokenType type )
		{
			if( current < tokens.Count && CurrentToken.Type == type )
			{
				ParseTreeNode result = new ParseTreeNode( CurrentToken );
				++current;
				return result;
			}
			return null;
		}

		private ParseTreeNode Text()
		{	return ParseCurrent( TokenType.Text );	}

		private ParseTreeNode Osb()
		{	return ParseCurrent( TokenType.Osb );	}

		private ParseTreeNode Csb()
		{	return ParseCurrent( TokenType.Csb );	}

		private ParseTreeNode Comma()
		{	return ParseCurrent( TokenType.Comma );	}
		

		private ParseTreeNode Ob()
		{	return ParseCurrent( TokenType.Ob );	}

		private ParseTreeNode Cb()
		{	return ParseCurrent( TokenType.Cb );	}


		private ParseTreeNode OpAdd()
		{	return ParseCurrent( TokenType.OpAdd );	}
 		
		private ParseTreeNode OpSubtract()
		{	return ParseCurrent( TokenType.OpSubtract );	}

		private ParseTreeNode OpNot()
		{	return ParseCurrent( TokenType.OpNot );	}

		private ParseTreeNode OpMultiply()
		{	return ParseCurrent( TokenType.OpMultiply );	}

		private ParseTreeNode OpDivide()
		{	return ParseCurrent( TokenType.OpDivide );	}

		private ParseTreeNode OpMod()
		{	return ParseCurrent( TokenType.OpMod );	}

		private ParseTreeNode OpPower()
		{	return ParseCurrent( TokenType.OpPower );	}

		private ParseTreeNode OpLess()
		{	return ParseCurrent( TokenType.OpLess );	}

		private ParseTreeNode OpLessOrEqual()
		{	return ParseCurrent( TokenType.OpLessOrEqual );	}

		private ParseTreeNode OpGreater()
		{	return ParseCurrent( TokenType.OpGreater );	}

		private ParseTreeNode OpGreaterOrEqual()
		{	return ParseCurrent( TokenType.OpGreaterOrEqual );	}

		private ParseTreeNode OpEqual()
		{	return ParseCurrent( TokenType.OpEqual );	}

		private ParseTreeNode OpNotEqual()
		{	return ParseCurrent( TokenType.OpNotEqual );	}

		private ParseTreeNode OpAnd()
		{	return ParseCurrent( TokenType.OpAnd );	}

		private ParseTreeNode OpOr()
		{	return ParseCurrent( TokenType.OpOr );	}

		private ParseTreeNode OpXor()
		{	return ParseCurrent( TokenType.OpXor );	}

		private ParseTreeNode OpConditionalAnd()
		{	return ParseCurrent( TokenType.OpConditionalAnd );	}

		private ParseTreeNode OpConditionalOr()
		{	return ParseCurrent( TokenType.OpConditionalOr );	}

		private ParseTreeNode OpDot()
		{	return ParseCurrent( TokenType.OpDot );	}

		private ParseTreeNode OpReference()
		{	return ParseCurrent( TokenType.OpReference );	}

		private ParseTreeNode OpAssign()
		{	return ParseCurrent( TokenType.OpAssign );	}

		private ParseTreeNode OpFormat()
		{	return ParseCurrent( TokenType.OpFormat );	}

		private ParseTreeNode OpExpressionSeparator()
		{   return ParseCurrent( TokenType.OpExpressionSeparator ); }

		private ParseTreeNode OpCulture()
		{	return ParseCurrent( TokenType.OpCulture );	}

		private ParseTreeNode Format()
		{	return ParseCurrent( TokenType.Format );	}

		private ParseTreeNode Discard()
		{	return ParseCurrent( TokenType.Discard );	}

		private ParseTreeNode Culture()
		{	return ParseCurrent( TokenType.Culture );	}


		// A token retyped as FunctionCall by an earlier run still reads as an identifier.
		private ParseTreeNode Identifier()
		{	return ParseCurrent( TokenType.Identifier ) ?? ParseCurrent( TokenType.FunctionCall );	}

		private ParseTreeNode IntNumber()
		{	return ParseCurrent( TokenType.IntNumber );	}

		private ParseTreeNode String()
		{	return ParseCurrent( TokenType.String );	}

		private ParseTreeNode Null()
		{	return ParseCurrent( TokenType.Null );	}

		private ParseTreeNode FloatNumber()
		{	return ParseCurrent( TokenType.FloatNumber );	}

		private ParseTreeNode Color()
		{	return ParseCurrent( TokenType.Color );	}


		private Token CurrentToken
		{
			get
			{
				return current < tokens.Count ? tokens[current] : new Token( "", TokenType.Text );
			}
		}

        // fields
		private List<Token> tokens;
		private int current;

        #endregion Private Properties and Methods
    }
}
