/*
 * Parses the tokens of a Tokenizer into a tree of Node objects by recursive descent, with one
 * method per grammar rule, from Equality (loosest) down through Comparison, Concatenation,
 * Additive, Multiplicative, Exponent and Postfix to Atom. Each binary level loops so that repeated
 * operators build left-associative nodes: the node holds the operator token, and its two children
 * are the left and right operands. All rules share the position cursor into the lazily filled
 * token list. A rule that fails puts position back where it started and returns null, so the
 * caller can try another alternative on the same tokens. Call Parse, then check Done to learn
 * whether every token was consumed.
 */
namespace A 
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using IxvoTran.Spreadsheet.Wpf.Expressions;


    /// <summary>
    /// Represents a parser for expression tokens.
    /// </summary>
    class Parser
    {
        /// <summary>
        /// Indexed lazily by position; the list it reads holds no Space or Comment tokens, because
        /// the tokenizer's Add keeps those out, so the parser never sees whitespace.
        /// </summary>
        Tokenizer.TokenEnumerable tokens;
        /// <summary>
        /// Index of the current token in that list, shared by every rule; each rule either advances
        /// past exactly what it consumed or restores the value it saw on entry.
        /// </summary>
        int position;

        /// <summary>
        /// Initializes a new instance of the <see cref="Parser"/> class.
        /// </summary>
        /// <param name="tokens">The <see cref="Tokenizer"/> to parse.</param>
        public Parser(Tokenizer tokens) 
        {
            this.tokens = tokens.GetTokens();
        }

        /// <summary>
        /// Parses the expression.
        /// </summary>
        /// <returns>A parse tree representing the expression, or null
        /// if the tokens do not form a valid expression.</returns>
        /// <exception cref="ExpressionException">The expression could
        /// not be parsed because it contained invalid tokens.</exception>
        public Node Parse()
        {
            // Resetting the cursor lets Parse run again over the same tokens; tokens already read
            // stay cached in the tokenizer. Parse stops after the longest leading expression it
            // can build, so trailing tokens are left for Done to report.
            position = 0;
            return Expr();
        }

        /// <summary>
        /// Entry to the precedence chain; an expression is whatever Equality accepts.
        /// </summary>
        Node Expr() 
        {
            int priorIndex = position;

            Node lhs = null;
            if ((lhs = Equality()) == null)
            {
                position = priorIndex;
                return null;
            }

            return lhs;
        }

        Node Equality()
        {
            int priorIndex = position;

            Node lhs = null;
            if ((lhs = Comparison()) == null)
            {
                position = priorIndex;
                return null;
            }

            // LtE shares this loosest level with Eq, while Lt, GtE, Gt and NEq sit one level
            // tighter, so "1<2<=3" parses as LtE(Lt(1,2),3).
            while (CurrentType == TokenType.Eq || CurrentType == TokenType.LtE)
            {
                // The operator node is built from the current token before it is consumed; the
                // node that Symbol returns for the same token is discarded.
                Node opNode = new Node(Token);
                if (Equal() == null && LessThanEq() == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node rhs = null;
                if ((rhs = Comparison()) == null)
                {
                    // A missing right operand fails the whole level, including the left operand
                    // already parsed: "1=" yields null with position back at the start.
                    position = priorIndex;
                    return null;
                }

                // Folding the result into lhs makes "1=2=3" become Eq(Eq(1,2),3).
                opNode.Children.Add(lhs);
                opNode.Children.Add(rhs);
                lhs = opNode;
            }

            return lhs;
        }

        Node Comparison()
        {
            int priorIndex = position;

            Node lhs = null;
            if ((lhs = Concatenation()) == null)
            {
                position = priorIndex;
                return null;
            }

            // All four operators share one precedence level and associate to the left.
            while (CurrentType == TokenType.Lt || CurrentType == TokenType.GtE ||
                CurrentType == TokenType.Gt || CurrentType == TokenType.NEq)
            {
                Node opNode = new Node(Token);
                if (LessThan() == null && GreaterThanEq() == null &&
                    GreaterThan() == null && NotEqual() == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node rhs = null;
                if ((rhs = Concatenation()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                opNode.Children.Add(lhs);
                opNode.Children.Add(rhs);
                lhs = opNode;
            }

            return lhs;
        }

        Node Concatenation()
        {
            int priorIndex = position;

            Node lhs = null;
            if ((lhs = Additive()) == null)
            {
                position = priorIndex;
                return null;
            }

            // Concatenation binds looser than + and -, so "1+2&3" becomes Concat(Plus(1,2),3).
            while (CurrentType == TokenType.Concat)
            {
                Node opNode = new Node(Token);
                if (Concat() == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node rhs = null;
                if ((rhs = Additive()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                opNode.Children.Add(lhs);
                opNode.Children.Add(rhs);
                lhs = opNode;
            }

            return lhs;
        }

        Node Additive()
        {
            int priorIndex = position;

            Node lhs = null;
            if ((lhs = Multiplicative()) == null)
            {
                position = priorIndex;
                return null;
            }

            // "1-2-3" becomes Minus(Minus(1,2),3), so the left pair is evaluated first.
            while (CurrentType == TokenType.Plus || CurrentType == TokenType.Minus)
            {
                Node opNode = new Node(Token);
                if (Plus() == null && Minus() == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node rhs = null;
                if ((rhs = Multiplicative()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                opNode.Children.Add(lhs);
                opNode.Children.Add(rhs);
                lhs = opNode;
            }

            return lhs;
        }

        Node Multiplicative()
        {
            int priorIndex = position;

            Node lhs = null;
            if ((lhs = Exponent()) == null)
            {
                position = priorIndex;
                return null;
            }

            // Multiply and Divide bind tighter than Plus and Minus because Additive calls this
            // method for each of its operands.
            while (CurrentType == TokenType.Multiply || CurrentType == TokenType.Divide)
            {
                Node opNode = new Node(Token);
                if (Multiply() == null && Divide() == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node rhs = null;
                if ((rhs = Exponent()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                opNode.Children.Add(lhs);
                opNode.Children.Add(rhs);
                lhs = opNode;
            }

            return lhs;
        }

        Node Exponent()
        {
            int priorIndex = position;

            Node lhs = null;
            if ((lhs = Postfix()) == null)
            {
                position = priorIndex;
                return null;
            }

            // Power loops like the other levels, so it is left-associative: "2^3^2" becomes
            // Power(Power(2,3),2). Its operands come from Postfix, so "2^3%" becomes
            // Power(2,Percent(3)).
            while (CurrentType == TokenType.Power)
            {
                Node opNode = new Node(Token);
                if (PowerToken() == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node rhs = null;
                if ((rhs = Postfix()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                opNode.Children.Add(lhs);
                opNode.Children.Add(rhs);
                lhs = opNode;
            }

            return lhs;
        }

        Node Postfix()
        {
            int priorIndex = position;

            Node operand = null;
            if ((operand = Atom()) == null)
            {
                position = priorIndex;
                return null;
            }

            Node opNode = null;
            // At most one % is applied; in "5%%" the second % matches no operator loop and is left
            // unconsumed.
            if ((opNode = Percent()) != null)
            {
                opNode.Children.Add(operand);
                return opNode;
            }

            return operand;
        }

        /// <summary>
        /// Alternatives are tried in a fixed order, and the first one that succeeds wins. Each
        /// alternative that fails leaves position unchanged, so the next alternative starts on the
        /// same token.
        /// </summary>
        Node Atom() 
        {
            int priorIndex = position;

            Node node;

            // Handle the simple cases
            if ((node = Range()) != null)
                return node;
            if ((node = Decimal()) != null)
                return node;
            if ((node = String()) != null)
                return node;
            if ((node = SheetReference()) != null)
                return node;
            // CellRange has to come before CellReference, because a lone CellReference would take
            // the first reference of "A1:B2" and leave the colon unparsed.
            if ((node = CellRange()) != null)
                return node;
            if ((node = CellReference()) != null)
                return node;
            if ((node = Number()) != null)
                return node;
            if ((node = Name()) != null)
                return node;

            // Handle function calls
            if ((node = Function()) != null)
            {
                // A function token must be followed by '('. Empty argument slots come back as null
                // entries, so "SUM(1,,2)" gets the children [1, null, 2]; Node.Accept passes such
                // null children to the visitor as null.
                if (LParen() == null)
                {
                    position = priorIndex;
                    return null;
                }

                List<Node> exprList = new List<Node>();
                if ((exprList = ExprList()) == null)
                {
                    position = priorIndex;
                    return null;
                }
                // Arguments become children in source order.
                foreach (Node expr in exprList)
                    node.Children.Add(expr);

                if (RParen() == null)
                {
                    position = priorIndex;
                    return null;
                }

                return node;
            }

            // Handle unary signs
            if (CurrentType == TokenType.Minus)
            {
                // The operand is an Atom, not a Postfix or Exponent, so the sign binds tightest:
                // "-2^2" becomes Power(Minus(2),2), and "-5%" becomes Percent(Minus(5)). A unary
                // Minus node has one child, while a binary one has two.
                if ((node = Minus()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node operand = null;
                if ((operand = Atom()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                node.Children.Add(operand);
                return node;
            }

            if (CurrentType == TokenType.Plus)
            {
                // Unary plus is handled the same way and leaves a Plus node with a single child.
                if ((node = Plus()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                Node operand = null;
                if ((operand = Atom()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                node.Children.Add(operand);
                return node;
            }

            // Array constant
            if (CurrentType == TokenType.ArrayConstantStart)
            {
                // The node takes the index of the '{' token, which is read before
                // ArrayConstantStart consumes it; its text is empty.
                node = new Node(new Token("", TokenType.ArrayConstant, Token.Index));

                if (ArrayConstantStart() == null)
                {
                    position = priorIndex;
                    return null;
                }

                List<List<Node>> arrayList = null;
                // For "{}" ArrayItems returns an empty list, so the ArrayConstant node ends up
                // with no children.
                if ((arrayList = ArrayItems()) == null)
                {
                    position = priorIndex;
                    return null;
                }
            
                // Every row must have the same length as the first row: "{1;2|3}" fails, while
                // "{1;2|3;4}" passes.
                if (arrayList.Count > 0)
                {
                    int columnCount = arrayList[0].Count;
                    for (int i = 1; i < arrayList.Count; i++)
                    {
                        if (arrayList[i].Count != columnCount)
                        {
                            position = priorIndex;
                            return null;
                        }
                    }
                }

                // Each row list becomes one ArrayColumn child, in order, with the row's values as
                // its children: "{1;2|3;4}" gives ArrayConstant[ArrayColumn[1,2],
                // ArrayColumn[3,4]].
                foreach(List<Node> column in arrayList)
                {
                    // The index is taken from the first value's token, falling back to 0 for an
                    // empty list.
                    Node columnNode = new Node(new Token("", TokenType.ArrayColumn, column.Count > 0 ? column[0].Token.Index : 0));
                    foreach (Node value in column)
                        columnNode.Children.Add(value);
                    node.Children.Add(columnNode);
                }

                return node;
            }

            // Check for an enclosed expression
            if (CurrentType == TokenType.LParen)
            {
                if (LParen() == null)
                {
                    position = priorIndex;
                    return null;
                }

                if ((node = Expr()) == null)
                {
                    position = priorIndex;
                    return null;
                }

                if (RParen() == null)
                {
                    position = priorIndex;
                    return null;
                }

                // Parentheses create no node of their own; this flag on the inner node is the only
                // trace of them in the tree, as in "(1+2)*3", which becomes Multiply(Plus(1,2)
                // enclosed, 3).
                node.Enclosed = true;
                return node;
            }

            // No alternative matched, for example at ')', at ',' or at the end of input.
            position = priorIndex;
            return null;
        }

        /// <summary>
        /// Matches a sheet token, then a Bang token, then a range or a single reference, and
        /// returns the Bang node with children [sheet, reference]. The tokenizer produces Bang from
        /// both '!' and '.'.
        /// </summary>
        Node SheetReference() 
        {
            int priorIndex = position;

            Node sheet = null;
            if ((sheet = Sheet()) == null)
            {
                position = priorIndex;
                return null;
            }

            Node op = null;
            if ((op = Bang()) == null)
            {
                position = priorIndex;
                return null;
            }

            Node reference = null;
            // When CellRange fails it restores position to just after the Bang, so CellReference
            // retries from that same token.
            if ((reference = CellRange()) == null)
                reference = CellReference();

            if (reference == null)
            {
                position = priorIndex;
                return null;
            }

            op.Children.Add(sheet);
            op.Children.Add(reference);
            return op;
        }

        /// <summary>
        /// Both ends must be CellReference tokens; the result is the Colon node with children
        /// [start, end].
        /// </summary>
        Node CellRange() 
        {
            int priorIndex = position;

            Node start = null;
            if ((start = CellReference()) == null)
            {
                position = priorIndex;
                return null;
            }

            Node op = null;
            if ((op = Colon()) == null)
            {
                position = priorIndex;
                return null;
            }

            Node end = null;
            if ((end = CellReference()) == null)
            {
                position = priorIndex;
                return null;
            }

            op.Children.Add(start);
            op.Children.Add(end);
            return op;
        }

        List<Node> ExprList()
        {
            // An immediate ')' gives an empty list, so "F()" has no children, whereas "F(,)"
            // yields [null, null].
            if (CurrentType == TokenType.RParen)
                return new List<Node>();

            // ',' and ';' both separate function arguments, and empty slots are allowed.
            return ExprList(new TokenType[] { TokenType.RParen }, new TokenType[] { TokenType.FunctionArgSep, TokenType.FunctionArg2DimSep }, true);
        }

        List<List<Node>> ArrayItems()
        {
            // ArrayConstantEnd consumes the '}' on success, so Atom does not look for it again.
            if (ArrayConstantEnd() != null)
                return new List<List<Node>>();
            
            return ArrayRows();
        }

        /// <summary>
        /// Rows are separated by '|' and the items inside a row by ';'. Empty items are rejected,
        /// and a separator, such as ',', that isn't part of this grammar makes the constant fail.
        /// </summary>
        List<List<Node>> ArrayRows()
        {
            int priorIndex = position;

            List<List<Node>> items = new List<List<Node>>();
            List<Node> row = null;
            while ((row = ExprList(new TokenType[] { TokenType.ArrayRowSeparator, TokenType.ArrayConstantEnd }, new TokenType[] { TokenType.FunctionArg2DimSep }, false)) != null)
            {
                // An empty row appears when a row starts at '|' or '}', as in "{1|}" or "{|1}".
                if (row.Count == 0)
                {
                    position = priorIndex;
                    return null;
                }

                items.Add(row);
                if (ArrayConstantEnd() != null)
                    return items;

                // After a row only '}' or '|' may follow, so "{1,2}" fails here at the ','.
                if (ArrayRowSeparator() == null)
                {
                    position = priorIndex;
                    return null;
                }
            }

            position = priorIndex;
            return null;
        }

        /// <summary>
        /// staticOperators end the list and are checked without being consumed; the separators in
        /// operatorList are consumed; allowEmpty decides whether an empty slot becomes a null entry
        /// or fails the whole list.
        /// </summary>
        List<Node> ExprList(TokenType[] staticOperators, TokenType[] operatorList, bool allowEmpty)
        {
            int priorIndex = position;

            List<Node> exprList = new List<Node>();

            // Check for first expression in a list
            if (Array.IndexOf<TokenType>(staticOperators, CurrentType) != -1)
                return exprList;

            Node expr = Expr();
            // With allowEmpty set, the first slot is added even when it is null, so "F(,1)" yields
            // [null, 1].
            if (!allowEmpty && expr == null)
            {
                position = priorIndex;
                return null;
            }

            exprList.Add(expr);

            while (Array.IndexOf<TokenType>(operatorList, CurrentType) != -1)
            {
                // The separator is skipped by advancing position directly; it produces no node.
                ++position;
                if ((expr = Expr()) == null)
                {
                    // A slot counts as empty only when the next token is a terminator or another
                    // separator. Anything else that fails to parse, as in "F(1,%)", fails the
                    // list.
                    if ((Array.IndexOf<TokenType>(staticOperators, CurrentType) != -1 || Array.IndexOf<TokenType>(operatorList, CurrentType) != -1) && allowEmpty)
                        exprList.Add(null);
                    else
                    {
                        position = priorIndex;
                        return null;
                    }
                }
                else
                    exprList.Add(expr);
            }

            return exprList;
        }

        /// <summary>
        /// Matches exactly one token of the given type. It wraps that Token object in a fresh Node
        /// and advances; on a mismatch it returns null and leaves position alone. Every
        /// single-token helper below delegates here.
        /// </summary>
        Node Symbol(TokenType type)
        {
            if (CurrentType == type)
            {
                Node node = new Node(Token);
                position++;
                return node;
            }

            return null;
        }

        Node LParen()
        {
            return Symbol(TokenType.LParen);
        }

        Node RParen()
        {
            return Symbol(TokenType.RParen);
        }

        Node ArrayConstantStart()
        {
            return Symbol(TokenType.ArrayConstantStart);
        }

        Node ArrayConstantEnd()
        {
            return Symbol(TokenType.ArrayConstantEnd);
        }

        Node ArrayRowSeparator()
        {
            return Symbol(TokenType.ArrayRowSeparator);
        }

        Node Plus()
        {
            return Symbol(TokenType.Plus);
        }

        Node Minus()
        {
            return Symbol(TokenType.Minus);
        }

        Node Multiply()
        {
            return Symbol(TokenType.Multiply);
        }

        Node Divide()
        {
            return Symbol(TokenType.Divide);
        }

        Node Percent()
        {
            return Symbol(TokenType.Percent);
        }

        Node Concat()
        {
            return Symbol(TokenType.Concat);
        }

        Node PowerToken()
        {
            return Symbol(TokenType.Power);
        }

        Node LessThan()
        {
            return Symbol(TokenType.Lt);
        }

        Node GreaterThanEq()
        {
            return Symbol(TokenType.GtE);
        }

        Node GreaterThan()
        {
            return Symbol(TokenType.Gt);
        }

        Node NotEqual()
        {
            return Symbol(TokenType.NEq);
        }

        Node Equal()
        {
            return Symbol(TokenType.Eq);
        }

        Node LessThanEq()
        {
            return Symbol(TokenType.LtE);
        }

        Node Colon()
        {
            return Symbol(TokenType.Colon);
        }

        Node Bang()
        {
            return Symbol(TokenType.Bang);
        }

        Node CellReference()
        {
            return Symbol(TokenType.CellReference);
        }

        Node Sheet()
        {
            return Symbol(TokenType.Sheet);
        }

        Node Number()
        {
            return Symbol(TokenType.Number);
        }

        Node Name()
        {
            return Symbol(TokenType.Name);
        }

        Node Function()
        {
            return Symbol(TokenType.Function);
        }

        Node Range()
        {
            return Symbol(TokenType.Range);
        }

        Node String()
        {
            return Symbol(TokenType.String);
        }

        Node Decimal()
        {
            return Symbol(TokenType.Decimal);
        }

        /// <summary>
        /// Gets a value indicating whether the parser is done.
        /// </summary>
        /// <value><c>true</c> if done; otherwise, <c>false</c>.</value>
        public bool Done
        {
            get 
            {
                // Done is true only when the tokenizer has consumed all the text and no token
                // remains at the parser's position; after parsing "1)", the ')' is left over and
                // Done is false.
                bool result = tokens.Done;
                return result && Token == null; 
            }
        }

        Token Token 
        {
            // The indexer tokenizes on demand, so reading this may throw ExpressionException for
            // an unknown character; it returns null past the last token.
            get { return tokens[position]; }
        }

        TokenType CurrentType 
        {
            // At the end of input the type is (TokenType)(-1), so type tests there compare against
            // that value instead of dereferencing a null token.
            get { return Token == null ? (TokenType)(-1) : Token.Type; }
        }
    }
}
