/*
 * Builds a syntax tree from a token list by recursive descent with backtracking. Each rule saves
 * the current index and tries its alternatives; on failure it rewinds the index and returns null
 * so the caller can try something else. ParseTree expects a sequence of Output…End statements and
 * Empty tokens. Inside a statement the expression rules go from semicolon-joined expressions down
 * through ternary, arrow, logical, bitwise, equality, comparison, additive and multiplicative
 * levels to primary expressions, and each binary level folds repeated operators into left-nested
 * operator nodes. The rules share only the token index and the list of tokens retyped as function
 * calls, and parsing changes Token.Type in place on the caller's tokens.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Scripting
{
  class Parser
  {
    /// <summary>
    /// The caller's token list, held by reference; parsing changes the Type of the identifier
    /// tokens in it that turn out to be function calls.
    /// </summary>
    List<Token> tokens;
    /// <summary>
    /// Index of the next unconsumed token; every rule advances it as it matches and rewinds it to
    /// its own start position when it fails.
    /// </summary>
    int currToken;
    /// <summary>
    /// Identifier tokens this parser has retyped as function calls, so they can be matched as
    /// identifiers again when the same tokens are parsed a second time.
    /// </summary>
    List<Token> retypedCallTokens = new List<Token>();

    /// <summary>
    /// Peeks without consuming. The list indexer throws ArgumentOutOfRangeException once currToken
    /// reaches tokens.Count, so rules that peek after a match rely on a further token, such as the
    /// End closing a statement, being present.
    /// </summary>
    private Token CurrentToken
    { get { return tokens[currToken]; } }

    /// <summary>
    /// Only stores the list; no parsing happens until ParseTree is called.
    /// </summary>
    public Parser(List<Token> tokens)
    {
      this.tokens = tokens;
    }

    /// <summary>
    /// Resetting currToken lets the same parser run again over its tokens. It returns the root
    /// node, or null when any token can be placed neither in a statement nor as an Empty token; an
    /// empty list yields a root with no children.
    /// </summary>
    public SyntaxNode ParseTree()
    {
      currToken = 0;
      return Code_WithoutCurlyBraces();
    }

    // Code →
    //   <Statement> <Code>
    //   | Empty_Token <Code>
    //   | e /* empty string */
    private SyntaxNode Code_WithoutCurlyBraces()
    {
      int startPos = currToken;
      // The root's token is null; its children are, in order, the expression of each statement and
      // each Empty token node.
      SyntaxNode node = new SyntaxNode();
      SyntaxNode childNode = null;

      while (currToken < tokens.Count)
      {
        if ((childNode = Statement()) != null)
        {
          node.Children.Add(childNode);
        }
        else if ((childNode = Match_Empty_Token()) != null)
        {
          node.Children.Add(childNode);
        }
        else
        {
          // A single unplaceable token rewinds to the start and fails the whole block, so
          // ParseTree gives no partial result.
          currToken = startPos;
          return null;
        }
      }

      return node;
    }

    // Statement →
    //   Output_Token <Expression> End_Token
    private SyntaxNode Statement()
    {
      int startPos = currToken;

      if (Match_Output_Token() == null)
      {
        currToken = startPos;
        return null;
      }

      SyntaxNode expressionNode = null;

      if ((expressionNode = Expression()) == null)
      {
        currToken = startPos;
        return null;
      }

      if (Match_End_Token() == null)
      {
        currToken = startPos;
        return null;
      }

      // Only the expression is returned; the Output and End tokens leave no node in the tree.
      return expressionNode;
    }

    // Expression →
    //   <TernaryOperatorExpression>
    //   | <TernaryOperatorExpression> Semicolon <Expression>
    private SyntaxNode Expression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = TernaryOperatorExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // Semicolon-joined expressions nest to the right through the recursive call: a ; b ; c
      // becomes ;(a, ;(b, c)).
      if (CurrentToken.Type == TokenKind.Semicolon)
      {
        // The node is built from the semicolon token before Match_SemicolonToken consumes it, so
        // its token is the semicolon itself.
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_SemicolonToken() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode secondExpression = Expression();
        if (secondExpression != null)
        {
          parentExpressionNode.Children.Add(first);
          parentExpressionNode.Children.Add(secondExpression);
          first = parentExpressionNode;
        }
      }

      return first;
    }

    // <TernaryOperatorExpression> →
    //   <FunctionCallExpression>
    //   | <FunctionCallExpression> ? TernaryValue : TernaryElseValue
    //   | <FunctionCallExpression> ? DefaultEmptyString
    private SyntaxNode TernaryOperatorExpression()
    {
      int startPos = currToken;

      // Match left-hand function.
      SyntaxNode lhs = null;
      if ((lhs = FunctionCallExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // Check for ternary operator: '?'
      if (CurrentToken.Type == TokenKind.QuestionMark)
      {
        // Create a new node for the ternary question mark operator,
        // which holds lhs, middle and rhs as its children.
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        // Match '?' ternary token.
        if (Match_QuestionmarkToken() == null)
        {
          currToken = startPos;
          return null;
        }

        // Match middle value.
        bool doNotMatchColonToken = false;
        SyntaxNode middle = null;
        // The middle and else parts are single tokens of kind TernaryValue and TernaryElseValue,
        // not expressions. c ? X : Y gives ?(c, X, Y), and c ? X with no colon gives ?(c, X).
        if ((middle = Match_TernaryValue()) == null)
        {
          doNotMatchColonToken = true;
          // A DefaultEmptyString token takes the middle position and has no colon part;
          // doNotMatchColonToken stops the colon check from running after it.
          if ((middle = Match_DefaultEmptyString()) == null)
          {
            currToken = startPos;
            return null;
          }
        }

        // Add left and middle to the newly created ternary node.
        parentExpressionNode.Children.Add(lhs);
        parentExpressionNode.Children.Add(middle);

        // A default empty string value has no ':' part.
        if (!doNotMatchColonToken && Match_ColonToken() != null)
        {
          SyntaxNode rhs = null;
          // Once a colon is consumed an else value is required; without one the whole ternary,
          // including lhs, fails and rewinds.
          if ((rhs = Match_TernaryElseValue()) == null)
          {
            currToken = startPos;
            return null;
          }
          parentExpressionNode.Children.Add(rhs);
        }

        lhs = parentExpressionNode;
      }

      return lhs;
    }

    // <ArgumentExpressions> →
    //   <FunctionCallExpression> (ArgumentSeparator <FunctionCallExpression>)*
    //   | e /* empty string */
    private List<SyntaxNode> ArgumentExpressions()
    {
      int startPos = currToken;
      List<SyntaxNode> returnNodes = new List<SyntaxNode>();

      SyntaxNode funcCallNode = null;
      // No first argument gives an empty list rather than null, and the caller then needs the
      // closing parenthesis at the current token.
      if ((funcCallNode = FunctionCallExpression()) == null)
      {
        return returnNodes;
      }

      returnNodes.Add(funcCallNode);
      // Arguments are split by ArgumentSeparator tokens, which are distinct from the Comma of
      // identifier lists. Each argument is parsed at the arrow level, so ternary and semicolon
      // forms are not accepted, and a separator with no argument after it fails the whole list.
      while (CurrentToken.Type == TokenKind.ArgumentSeparator)
      {
        if (Match_ArgumentSeparator() == null)
        {
          currToken = startPos;
          return null;
        }
        if ((funcCallNode = FunctionCallExpression()) == null)
        {
          currToken = startPos;
          return null;
        }

        returnNodes.Add(funcCallNode);
      }
      return returnNodes;
    }

    // <FunctionCallExpression> →
    //   <AssignmentOperatorExpression> Arrow <OrExpression>
    //   | <ArrayIdentifier> Arrow <OrExpression>
    //   | <Identifier> Arrow <OrExpression>
    //   | <OrExpression>
    private SyntaxNode FunctionCallExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      // The alternatives are tried in this order so the longest left-hand form wins: a = b before
      // a, b, and a, b before a alone. Any of them counts only when an Arrow follows.
      if ((first = AssignmentOperatorExpression()) != null ||
          (first = ArrayIdentifier()) != null ||
          (first = Match_Identifier_Token()) != null)
      {
        if (CurrentToken.Type == TokenKind.Arrow)
        {
          // x Arrow y builds Arrow(x, y). The right side is an OrExpression, so a second arrow is
          // left unconsumed for the caller.
          SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

          if (Match_ArrowToken() == null)
          {
            currToken = startPos;
            return null;
          }

          SyntaxNode rhs = null;
          // A dangling arrow with no right side fails the whole expression and rewinds past the
          // left-hand part.
          if ((rhs = OrExpression()) == null)
          {
            currToken = startPos;
            return null;
          }

          parentExpressionNode.Children.Add(first);
          parentExpressionNode.Children.Add(rhs);
          first = parentExpressionNode;
        }
        else
        {
          // Without an arrow, the left-hand match is discarded and the same tokens are parsed
          // again from startPos as an ordinary OrExpression. There, PrimaryExpression also covers
          // assignments, identifier lists, identifiers and calls.
          currToken = startPos;
          if ((first = OrExpression()) == null)
          {
            currToken = startPos;
            return null;
          }
        }
      }
      else if ((first = OrExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      return first;
    }

    // <OrExpression> →
    //   <AndExpression> (|| <AndExpression>)*
    private SyntaxNode OrExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = AndExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // Repeated || fold to the left: a || b || c becomes ||(||(a, b), c). The operator node is
      // created from the current token before it is consumed, as on every binary level below.
      while (CurrentToken.Type == TokenKind.Or)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_OP_Or() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = AndExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <AndExpression> →
    //   <BitwiseOrExpression> (&& <BitwiseOrExpression>)*
    private SyntaxNode AndExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = BitwiseOrExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // And sits one level below Or, so a || b && c groups as ||(a, &&(b, c)).
      while (CurrentToken.Type == TokenKind.And)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_OP_And() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = BitwiseOrExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <BitwiseOrExpression> →
    //   <BitwiseXorExpression> (| <BitwiseXorExpression>)*
    private SyntaxNode BitwiseOrExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = BitwiseXorExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // Bitwise operators bind tighter than && and ||, so a && b | c gives &&(a, |(b, c)).
      while (CurrentToken.Type == TokenKind.BitwiseOr)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_BitwiseOr() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = BitwiseXorExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <BitwiseXorExpression> →
    //   <BitwiseAndExpression> (^ <BitwiseAndExpression>)*
    private SyntaxNode BitwiseXorExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = BitwiseAndExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // |, ^ and & nest in that order, so a | b ^ c & d becomes |(a, ^(b, &(c, d))).
      while (CurrentToken.Type == TokenKind.BitwiseXor)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_BitwiseXor() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = BitwiseAndExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <BitwiseAndExpression> →
    //   <EqualityExpression> (& <EqualityExpression>)*
    private SyntaxNode BitwiseAndExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = EqualityExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // The operands here are equality expressions, so a & b == c gives &(a, ==(b, c)).
      while (CurrentToken.Type == TokenKind.BitwiseAnd)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_BitwiseAnd() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = EqualityExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <EqualityExpression> →
    //   <ComparisonExpression> == <ComparisonExpression>
    //   | <ComparisonExpression> != <ComparisonExpression>
    //   | <ComparisonExpression>
    private SyntaxNode EqualityExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = ComparisonExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // The loop accepts chains of mixed operators: a == b != c becomes !=(==(a, b), c).
      while (CurrentToken.Type == TokenKind.Equal || CurrentToken.Type == TokenKind.NotEqual)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);
        // The loop condition guarantees that one of the two kinds is current, and short-circuiting
        // stops at the first call that matches.
        if (Match_OP_Equal() == null && Match_OP_NotEqual() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = ComparisonExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <ComparisonExpression> →
    //   <AdditiveExpression> < <AdditiveExpression>
    //   | <AdditiveExpression> > <AdditiveExpression>
    //   | <AdditiveExpression> <= <AdditiveExpression>
    //   | <AdditiveExpression> >= <AdditiveExpression>
    //   | <AdditiveExpression>
    private SyntaxNode ComparisonExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = AdditiveExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // Comparisons chain and fold left as well: a < b <= c gives <=(<(a, b), c).
      while (CurrentToken.Type == TokenKind.LessThan ||
             CurrentToken.Type == TokenKind.GreaterThan ||
             CurrentToken.Type == TokenKind.LessThanEqual ||
             CurrentToken.Type == TokenKind.GreaterThanEqual)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        // A Match call consumes only when its kind matches, so exactly one of the four advances
        // past the operator.
        if (Match_OP_LessThan() == null && Match_OP_GreaterThan() == null &&
            Match_OP_LessThanEqual() == null && Match_OP_GreaterThanEqual() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = AdditiveExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <AdditiveExpression> →
    //   <AdditiveExpression> + <MultiplicativeExpression>
    //   | <AdditiveExpression> - <MultiplicativeExpression>
    //   | <MultiplicativeExpression>
    private SyntaxNode AdditiveExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = MultiplicativeExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // This loop supplies the left associativity the grammar writes as left recursion: a - b + c
      // folds to +(-(a, b), c).
      while (CurrentToken.Type == TokenKind.Addition ||
             CurrentToken.Type == TokenKind.Subtraction)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_Addition() == null && Match_Subtraction() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = MultiplicativeExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // <MultiplicativeExpression> →
    //   <MultiplicativeExpression> * <PrimaryExpression>
    //   | <MultiplicativeExpression> / <PrimaryExpression>
    //   | <MultiplicativeExpression> % <PrimaryExpression>
    //   | <MultiplicativeExpression> Power <PrimaryExpression>
    //   | <PrimaryExpression>
    private SyntaxNode MultiplicativeExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = PrimaryExpression()) == null)
      {
        currToken = startPos;
        return null;
      }

      // Power shares the precedence of *, / and % and folds left with them: a * b Power c gives
      // Power(*(a, b), c).
      while (CurrentToken.Type == TokenKind.Multiplication ||
             CurrentToken.Type == TokenKind.Division ||
             CurrentToken.Type == TokenKind.Modulus ||
             CurrentToken.Type == TokenKind.Power)
      {
        SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

        if (Match_Multiplication() == null && Match_Division() == null &&
            Match_Modulus() == null && Match_Power() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode rhs = null;
        if ((rhs = PrimaryExpression()) == null)
        {
          currToken = startPos;
          return null;
        }
        parentExpressionNode.Children.Add(first);
        parentExpressionNode.Children.Add(rhs);
        first = parentExpressionNode;
      }
      return first;
    }

    // ArrayIdentifier →
    //   <Identifier> (, <Identifier>)+
    private SyntaxNode ArrayIdentifier()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      if ((first = Match_Identifier_Token()) == null)
      {
        currToken = startPos;
        return null;
      }

      // A lone identifier is not an identifier list; at least one comma is required, otherwise the
      // rule rewinds.
      if (CurrentToken.Type != TokenKind.Comma)
      {
        currToken = startPos;
        return null;
      }

      // The node takes the first comma's token and holds every identifier as a direct child, so a,
      // b, c gives Comma(a, b, c) and later commas leave no node.
      SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);

      // Add identifier token.
      parentExpressionNode.Children.Add(first);
      while (CurrentToken.Type == TokenKind.Comma)
      {
        if (Match_CommaToken() == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode curr = null;
        // A trailing comma with no identifier after it fails the whole list.
        if ((curr = Match_Identifier_Token()) == null)
        {
          currToken = startPos;
          return null;
        }
        // Add comma token with identifier children.
        parentExpressionNode.Children.Add(curr);
      }
      return parentExpressionNode;
    }

    // <AssignmentOperatorExpression> →
    //   (<ArrayIdentifier> | <Identifier>) = (<ArrayIdentifier> | <Identifier>)
    private SyntaxNode AssignmentOperatorExpression()
    {
      int startPos = currToken;

      SyntaxNode first = null;
      // The list form is tried first so that a, b = … is not cut short after a.
      if ((first = ArrayIdentifier()) == null)
      {
        if ((first = Match_Identifier_Token()) == null)
        {
          currToken = startPos;
          return null;
        }
      }

      if (CurrentToken.Type != TokenKind.Assign)
      {
        currToken = startPos;
        return null;
      }

      // Create a new node for the '=' symbol, holding the left-hand identifiers.
      SyntaxNode parentExpressionNode = new SyntaxNode(CurrentToken);
      // A list's identifiers are moved under the = node and the comma node is dropped, so a, b = …
      // gives =(a, b). An identifier node has no children at this point, so Children.Count tells
      // the two forms apart.
      if (first.Children.Count > 0)
      {
        parentExpressionNode.Children.AddRange(first.Children);
      }
      else
      {
        parentExpressionNode.Children.Add(first);
      }

      // The = node was already built from this Assign token before it is consumed.
      if (Match_EqualToken() == null)
      {
        currToken = startPos;
        return null;
      }

      SyntaxNode rhs = null;
      if ((rhs = ArrayIdentifier()) == null)
      {
        if ((rhs = Match_Identifier_Token()) == null)
        {
          currToken = startPos;
          return null;
        }
      }

      // The result is always a comma-typed node: its first child is the = node and the rest are
      // the right-hand identifiers. For a list the = node is inserted into the right-hand list
      // node, so a, b = c, d gives Comma(=(a, b), c, d).
      if (rhs.Children.Count > 0)
      {
        rhs.Children.Insert(0, parentExpressionNode);
        first = rhs;
      }
      else
      {
        // A single right-hand identifier gets a new comma-typed node, made with a token whose text
        // comes from ResourceStrings. So a = b gives Comma(=(a), b), the same shape as the list
        // case.
        first = new SyntaxNode(new Token(ResourceStrings.nt(17955), TokenKind.Comma));
        first.Children.Add(parentExpressionNode);
        first.Children.Add(rhs);
      }
      return first;
    }

    // PrimaryExpression →
    //   NumberLiteral [Identifier]
    //   | StringLiteral [Identifier]
    //   | NullLiteral
    //   | BooleanLiteral
    //   | DateLiteral
    //   | <AssignmentOperatorExpression>
    //   | <ArrayIdentifier>
    //   | Identifier [( <ArgumentExpressions> )]
    //   | NOT PrimaryExpression
    //   | - PrimaryExpression
    //   | ( <OrExpression> )
    private SyntaxNode PrimaryExpression()
    {
      int startPos = currToken;

      SyntaxNode node = null;
      // Once a literal matches it is returned at once, and the later alternatives are not tried.
      if ((node = Match_NumberLiteral()) != null)
      {
        // An identifier directly after a number literal is attached as the literal's only child
        // rather than starting a new expression; string literals below do the same.
        if (CurrentToken.Type == TokenKind.Identifier)
        {
          node.Children.Add(Match_Identifier_Token());
        }

        return node;
      }

      if ((node = Match_StringLiteral()) != null)
      {
        if (CurrentToken.Type == TokenKind.Identifier)
        {
          node.Children.Add(Match_Identifier_Token());
        }

        return node;
      }

      if ((node = Match_NullLiteral()) != null)
      {
        return node;
      }

      if ((node = Match_BooleanLiteral()) != null)
      {
        return node;
      }

      if ((node = Match_DateLiteral()) != null)
      {
        return node;
      }

      // Assignment and identifier-list forms come before a bare identifier, so the longer form is
      // taken whenever its tokens are present.
      if ((node = AssignmentOperatorExpression()) != null)
      {
        return node;
      }

      if ((node = ArrayIdentifier()) != null)
      {
        return node;
      }

      //
      // <Identifier> or a function call
      if ((node = Match_Identifier_Token()) != null)
      {
        // An identifier followed by ( is a call. The argument nodes become the identifier node's
        // children in order, and the parentheses leave no node.
        if (CurrentToken.Type == TokenKind.LParen)
        {
          if (Match_LParen_Token() == null)
          {
            currToken = startPos;
            return null;
          }

          List<SyntaxNode> argumentExpressions = new List<SyntaxNode>();
          if ((argumentExpressions = ConcatenateExpressionsWithBrackets()) == null)
          {
            currToken = startPos;
            return null;
          }

          // Add all the returned arguments to the identifier node.
          foreach (SyntaxNode item in argumentExpressions)
            node.Children.Add(item);

          if (Match_RParen_Token() == null)
          {
            currToken = startPos;
            return null;
          }

          // Mark as function call.
          node.Token.Type = TokenKind.FunctionCall;
          // Retyping changes the Token object in the caller's list, so both the list and the tree
          // see FunctionCall afterwards. Recording the token, only once, lets
          // Match_Identifier_Token turn it back into an identifier when backtracking or a new
          // ParseTree run reaches it again.
          if (!retypedCallTokens.Contains(node.Token))
            retypedCallTokens.Add(node.Token);
          return node;
        }

        return node;
      }

      //
      // NOT <PrimaryExpression>
      if (CurrentToken.Type == TokenKind.Not)
      {
        // Not and unary minus take a PrimaryExpression operand, so they bind tighter than every
        // binary operator: NOT a && b gives &&(NOT(a), b).
        if ((node = Match_Not()) == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode operand = null;
        if ((operand = PrimaryExpression()) == null)
        {
          currToken = startPos;
          return null;
        }

        node.Children.Add(operand);
        return node;
      }

      //
      // - <PrimaryExpression>
      if (CurrentToken.Type == TokenKind.Subtraction)
      {
        // A unary minus is a Subtraction node with one child, whereas binary subtraction from
        // AdditiveExpression has two; so -a * b gives *(-(a), b).
        if ((node = Match_Subtraction()) == null)
        {
          currToken = startPos;
          return null;
        }

        SyntaxNode operand = null;
        if ((operand = PrimaryExpression()) == null)
        {
          currToken = startPos;
          return null;
        }

        node.Children.Add(operand);
        return node;
      }

      //
      // <BracketedExpression>
      if (CurrentToken.Type == TokenKind.LParen)
      {
        // Inside parentheses only an OrExpression is accepted, so arrows, ternaries and semicolons
        // cannot appear there. The parentheses leave no node, and the grouping shows only in the
        // tree's shape.
        if (Match_LParen_Token() == null)
        {
          currToken = startPos;
          return null;
        }

        if ((node = OrExpression()) == null)
        {
          currToken = startPos;
          return null;
        }

        if (Match_RParen_Token() == null)
        {
          currToken = startPos;
          return null;
        }

        return node;
      }

      // No alternative matched; rewinding lets the caller try something else.
      currToken = startPos;
      return null;
    }

    // <ConcatenateExpressionsWithBrackets> →
    //    <ArgumentExpressions>
    //    | e /* empty string */
    private List<SyntaxNode> ConcatenateExpressionsWithBrackets()
    {
      int startPos = currToken;

      // An immediate ) means an empty argument list; the ) is left for the caller to consume.
      if (CurrentToken.Type == TokenKind.RParen)
        return new List<SyntaxNode>();

      List<SyntaxNode> nodes = null;
      if ((nodes = ArgumentExpressions()) == null)
      {
        currToken = startPos;
        return null;
      }
      return nodes;
    }

    /// <summary>
    /// If CurrentToken.Type == tokenKind then returns a SyntaxNode created
    /// for it and advances; otherwise, returns null.
    /// </summary>
    private SyntaxNode GetASingleTokenNode(TokenKind tokenKind)
    {
      if (CurrentToken.Type == tokenKind)
      {
        // The node refers to the same Token object as the list, so later changes to its Type are
        // seen through both.
        SyntaxNode returnNode = new SyntaxNode(CurrentToken);
        currToken++;
        return returnNode;
      }

      return null;
    }

    private SyntaxNode Match_Empty_Token()
    {
      return GetASingleTokenNode(TokenKind.Empty);
    }
    private SyntaxNode Match_Output_Token()
    {
      return GetASingleTokenNode(TokenKind.Output);
    }
    private SyntaxNode Match_End_Token()
    {
      return GetASingleTokenNode(TokenKind.End);
    }
    private SyntaxNode Match_ArgumentSeparator()
    {
      return GetASingleTokenNode(TokenKind.ArgumentSeparator);
    }
    private SyntaxNode Match_LParen_Token()
    {
      return GetASingleTokenNode(TokenKind.LParen);
    }
    private SyntaxNode Match_RParen_Token()
    {
      return GetASingleTokenNode(TokenKind.RParen);
    }
    private SyntaxNode Match_Addition()
    {
      return GetASingleTokenNode(TokenKind.Addition);
    }
    private SyntaxNode Match_Subtraction()
    {
      return GetASingleTokenNode(TokenKind.Subtraction);
    }
    private SyntaxNode Match_Not()
    {
      return GetASingleTokenNode(TokenKind.Not);
    }
    private SyntaxNode Match_Multiplication()
    {
      return GetASingleTokenNode(TokenKind.Multiplication);
    }
    private SyntaxNode Match_Division()
    {
      return GetASingleTokenNode(TokenKind.Division);
    }
    private SyntaxNode Match_Modulus()
    {
      return GetASingleTokenNode(TokenKind.Modulus);
    }
    private SyntaxNode Match_Power()
    {
      return GetASingleTokenNode(TokenKind.Power);
    }
    private SyntaxNode Match_OP_LessThan()
    {
      return GetASingleTokenNode(TokenKind.LessThan);
    }
    private SyntaxNode Match_OP_GreaterThan()
    {
      return GetASingleTokenNode(TokenKind.GreaterThan);
    }
    private SyntaxNode Match_OP_LessThanEqual()
    {
      return GetASingleTokenNode(TokenKind.LessThanEqual);
    }
    private SyntaxNode Match_OP_GreaterThanEqual()
    {
      return GetASingleTokenNode(TokenKind.GreaterThanEqual);
    }
    private SyntaxNode Match_OP_Equal()
    {
      return GetASingleTokenNode(TokenKind.Equal);
    }
    private SyntaxNode Match_OP_NotEqual()
    {
      return GetASingleTokenNode(TokenKind.NotEqual);
    }
    private SyntaxNode Match_BitwiseAnd()
    {
      return GetASingleTokenNode(TokenKind.BitwiseAnd);
    }
    private SyntaxNode Match_BitwiseOr()
    {
      return GetASingleTokenNode(TokenKind.BitwiseOr);
    }
    private SyntaxNode Match_BitwiseXor()
    {
      return GetASingleTokenNode(TokenKind.BitwiseXor);
    }
    private SyntaxNode Match_OP_And()
    {
      return GetASingleTokenNode(TokenKind.And);
    }
    private SyntaxNode Match_OP_Or()
    {
      return GetASingleTokenNode(TokenKind.Or);
    }
    private SyntaxNode Match_CommaToken()
    {
      return GetASingleTokenNode(TokenKind.Comma);
    }
    private SyntaxNode Match_EqualToken()
    {
      // Matches the assignment token; the == comparison is TokenKind.Equal, which Match_OP_Equal
      // handles.
      return GetASingleTokenNode(TokenKind.Assign);
    }
    private SyntaxNode Match_ArrowToken()
    {
      return GetASingleTokenNode(TokenKind.Arrow);
    }
    private SyntaxNode Match_QuestionmarkToken()
    {
      return GetASingleTokenNode(TokenKind.QuestionMark);
    }
    private SyntaxNode Match_SemicolonToken()
    {
      return GetASingleTokenNode(TokenKind.Semicolon);
    }
    private SyntaxNode Match_ColonToken()
    {
      return GetASingleTokenNode(TokenKind.Colon);
    }
    private SyntaxNode Match_TernaryValue()
    {
      return GetASingleTokenNode(TokenKind.TernaryValue);
    }
    private SyntaxNode Match_DefaultEmptyString()
    {
      return GetASingleTokenNode(TokenKind.DefaultEmptyString);
    }
    private SyntaxNode Match_TernaryElseValue()
    {
      return GetASingleTokenNode(TokenKind.TernaryElseValue);
    }
    private SyntaxNode Match_Identifier_Token()
    {
      // A token retyped to FunctionCall on an earlier pass is turned back into an identifier
      // whenever it is current here. It then matches as an identifier, and becomes FunctionCall
      // again only if PrimaryExpression takes its call path.
      if (retypedCallTokens.Contains(CurrentToken))
        CurrentToken.Type = TokenKind.Identifier;
      return GetASingleTokenNode(TokenKind.Identifier);
    }
    private SyntaxNode Match_StringLiteral()
    {
      return GetASingleTokenNode(TokenKind.StringLiteral);
    }
    private SyntaxNode Match_BooleanLiteral()
    {
      return GetASingleTokenNode(TokenKind.BooleanLiteral);
    }
    private SyntaxNode Match_NullLiteral()
    {
      return GetASingleTokenNode(TokenKind.NullLiteral);
    }
    private SyntaxNode Match_NumberLiteral()
    {
      return GetASingleTokenNode(TokenKind.NumberLiteral);
    }
    private SyntaxNode Match_DateLiteral()
    {
      return GetASingleTokenNode(TokenKind.DateLiteral);
    }
  }

  /// <summary>
  /// Tree node pairing an optional token with ordered children; operator nodes carry the operator
  /// token and hold their operands as children.
  /// </summary>
  class SyntaxNode
  {
    private Token _token;
    private List<SyntaxNode> _children;

    /// <summary>
    /// Used for the root built by Code_WithoutCurlyBraces, whose Token is null.
    /// </summary>
    public SyntaxNode() : this(null) { }

    public SyntaxNode(Token token)
    {
      this._token = token;
      // Children is never null; a leaf just has an empty list.
      this._children = new List<SyntaxNode>();
    }

    /// <summary>
    /// The list itself is exposed, and the parser adds, inserts and moves children through it
    /// directly.
    /// </summary>
    public List<SyntaxNode> Children
    { get { return _children; } }
    public Token Token
    { get { return _token; } }
  }
}
