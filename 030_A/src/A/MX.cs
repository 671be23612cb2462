/*
 * Builds a parse tree from a flat list of syntax tokens in which plain text tokens alternate with
 * statements bracketed by start and end tokens. Execute enters StatementList, and each grammar
 * method calls the next level of higher precedence down to UnaryExp, all sharing one position
 * cursor into the token list. Every method records the cursor on entry and puts it back before
 * returning null, so a failed alternative consumes nothing and the caller can try another.
 * Operator and access rules build nodes whose token is the operator token and whose children are
 * the operands, while parentheses and statement delimiters leave no node. Alongside sit the token
 * and node types, a length-prefixed string table read from an embedded resource, and a 32-bit hash
 * helper.
 */
using A;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;

namespace A
{
    /// <summary>
    /// Represents a recursive descent parser.
    /// </summary>
    internal class ScriptParser
    {
        /// <summary>
        /// The constructor stores the caller's list reference, and UnaryExp changes the Type of
        /// tokens inside it, so the caller sees those changes.
        /// </summary>
        List<SyntaxToken> tokens;
        /// <summary>
        /// Index of the next unread token; all rules read and advance it, and each restores its own
        /// saved value on failure.
        /// </summary>
        int position = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptParser"/> class.
        /// </summary>
        public ScriptParser(List<SyntaxToken> tokens)
        {
            this.tokens = tokens;
        }

        /// <summary>
        /// Executes the recursive descent parser.
        /// </summary>
        /// <returns>Root tree node, or null if the parsing has failed.</returns>
        public ParseTreeNode Execute()
        {
            // Resetting the cursor lets Execute run again on the same parser instance.
            position = 0;
            return StatementList();
        }

        /// <summary>
        /// Top rule: consumes the whole token list as a sequence of statements and text tokens,
        /// each becoming a direct child of an untyped root node.
        /// </summary>
        ParseTreeNode StatementList()
        {
            int oldPos = position;
            ParseTreeNode tree = new ParseTreeNode();
            ParseTreeNode sub = null;

            while (position < tokens.Count)
            {
                if ((sub = Statement()) != null)
                    tree.Children.Add(sub);

                else if ((sub = Text()) != null)
                    tree.Children.Add(sub);

                else
                {
                    // A single token that is neither text nor the start of a valid statement fails
                    // the whole parse; no partial tree is returned.
                    position = oldPos;
                    return null;
                }
            }

            // The root has a null token; an empty token list yields a root with no children rather
            // than null.
            return tree;
        }

        /// <summary>
        /// Requires start token, expression sequence, end token in that order; the delimiters are
        /// consumed but only the expression tree is returned.
        /// </summary>
        ParseTreeNode Statement()
        {
            int oldPos = position;
            if (StatementStart() == null)
            {
                position = oldPos;
                return null;
            }

            ParseTreeNode root = null;
            if ((root = ExpressionSequence()) == null)
            {
                position = oldPos;
                return null;
            }

            if (StatementEnd() == null)
            {
                position = oldPos;
                return null;
            }
            return root;
        }

        /// <summary>
        /// Right-recursive: "a ; b ; c" becomes Separator(a, Separator(b, c)), each Separator node
        /// holding the separator token it was built from.
        /// </summary>
        ParseTreeNode ExpressionSequence()
        {
            int oldPos = position;
            ParseTreeNode returned = null;
            if ((returned = FormattedExpression()) == null)
            {
                position = oldPos;
                return null;
            }

            if (CurToken.Type == TokenType.Separator)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (Separator() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = ExpressionSequence();
                // If nothing parses after the separator, the separator stays consumed and the
                // first expression is returned alone, so a trailing separator before the end token
                // is accepted and dropped.
                if (another != null)
                {
                    root.Children.Add(returned);
                    root.Children.Add(another);
                    returned = root;
                }
            }

            return returned;
        }

        /// <summary>
        /// Parses an expression with an optional format suffix; the result is a FormatSeparator
        /// node with children [expression, specifier or alternative, optional argument].
        /// </summary>
        ParseTreeNode FormattedExpression()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = AssignmentExp()) == null)
            {
                position = oldPos;
                return null;
            }

            if (CurToken.Type == TokenType.FormatSeparator)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (FormatSeparator() == null)
                {
                    position = oldPos;
                    return null;
                }

                bool alternative = false;
                ParseTreeNode another = null;
                // A specifier is tried first; the alternative is taken only when no specifier
                // follows the format separator.
                if ((another = FormatSpecifier()) == null)
                {
                    alternative = true;
                    if ((another = FormatAlternative()) == null)
                    {
                        position = oldPos;
                        return null;
                    }
                }
                root.Children.Add(returned);
                root.Children.Add(another);

                // Only the specifier form may carry an argument; after an alternative, an argument
                // separator is left unconsumed for the caller.
                if (!alternative)
                {
                    // An argument separator with no argument after it fails the whole formatted
                    // expression and rewinds.
                    if (FormatArgumentSeparator() != null)
                    {
                        ParseTreeNode second = null;
                        if ((second = FormatArgument()) == null)
                        {
                            position = oldPos;
                            return null;
                        }

                        root.Children.Add(second);
                    }
                }

                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Comma-separated expressions inside a call; returns an empty list when there is no first
        /// expression, and null when a comma is not followed by an expression.
        /// </summary>
        List<ParseTreeNode> ArgumentList()
        {
            int oldPos = position;

            List<ParseTreeNode> expList = new List<ParseTreeNode>();

            ParseTreeNode exp = null;
            if ((exp = AssignmentExp()) == null)
            {
                // AssignmentExp has already restored the cursor, so nothing is consumed here.
                return expList;
            }
            expList.Add(exp);

            while (CurToken.Type == TokenType.Comma)
            {
                if (Comma() == null)
                {
                    position = oldPos;
                    return null;
                }

                if ((exp = AssignmentExp()) == null)
                {
                    position = oldPos;
                    return null;
                }
                expList.Add(exp);
            }

            return expList;
        }

        /// <summary>
        /// An assignment is a qualified access, member access or identifier followed by an Assign
        /// token; anything else is parsed as a plain LogicalOrExp.
        /// </summary>
        ParseTreeNode AssignmentExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            // Longest form first: QualifiedAccess begins with a member access or identifier, and
            // MemberAccess begins with an identifier, so trying a shorter form first would stop
            // early and miss the Assign token.
            if ((returned = QualifiedAccess()) != null || (returned = MemberAccess()) != null || (returned = Identifier()) != null)
            {
                if (CurToken.Type == TokenType.Assign)
                {
                    ParseTreeNode root = new ParseTreeNode(CurToken);
                    if (AssignOp() == null)
                    {
                        position = oldPos;
                        return null;
                    }

                    ParseTreeNode another = null;
                    // The right side is a LogicalOrExp, so it cannot contain another Assign; in "a
                    // = b = c" the second Assign stays unconsumed.
                    if ((another = LogicalOrExp()) == null)
                    {
                        position = oldPos;
                        return null;
                    }

                    root.Children.Add(returned);
                    root.Children.Add(another);
                    returned = root;
                }
                else
                {
                    // The left side was only a probe; rewinding lets LogicalOrExp parse it again
                    // as an operand, as in "a + 1".
                    position = oldPos;
                    if ((returned = LogicalOrExp()) == null)
                    {
                        position = oldPos;
                        return null;
                    }
                }
            }
            else if ((returned = LogicalOrExp()) == null)
            {
                position = oldPos;
                return null;
            }

            return returned;
        }

        /// <summary>
        /// Lowest binary precedence. Each loop pass wraps the tree so far as the left child, making
        /// operators left-associative: "a Or b Or c" becomes Or(Or(a, b), c).
        /// </summary>
        ParseTreeNode LogicalOrExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = LogicalAndExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.Or)
            {
                // The operator node takes the current token before it is consumed, so the node and
                // the list share that token object.
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (OrOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = LogicalAndExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Binds tighter than Or and looser than the bitwise operators, with the same left-to-right
        /// loop.
        /// </summary>
        ParseTreeNode LogicalAndExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = BitwiseOrExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.And)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (AndOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = BitwiseOrExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Bitwise levels run from loosest to tightest: BitwiseOr, then BitwiseXor, then
        /// BitwiseAnd, all above equality.
        /// </summary>
        ParseTreeNode BitwiseOrExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = BitwiseXorExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.BitwiseOr)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (BitwiseOrOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = BitwiseXorExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Operands are BitwiseAnd expressions, so BitwiseAnd groups before BitwiseXor.
        /// </summary>
        ParseTreeNode BitwiseXorExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = BitwiseAndExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.BitwiseXor)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (BitwiseXorOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = BitwiseAndExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Operands are equality expressions, so a comparison groups before BitwiseAnd.
        /// </summary>
        ParseTreeNode BitwiseAndExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = EqualityExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.BitwiseAnd)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (BitwiseAndOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = EqualityExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Equal and NotEqual share one level and chain left to right.
        /// </summary>
        ParseTreeNode EqualityExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = RelationalExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.Equal || CurToken.Type == TokenType.NotEqual)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                // The loop test guarantees one of the two tokens is current, and short-circuiting
                // consumes exactly that one.
                if (EqualOp() == null && NotEqualOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = RelationalExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// The four comparisons share one level, so "a &lt; b &lt; c" parses as Less(Less(a, b),
        /// c).
        /// </summary>
        ParseTreeNode RelationalExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = AdditiveExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.Less || CurToken.Type == TokenType.LessOrEqual || CurToken.Type == TokenType.Greater || CurToken.Type == TokenType.GreaterOrEqual)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                // Exactly one of these calls matches, since the loop test already checked the
                // current token type.
                if (LessOp() == null && LessOrEqualOp() == null && GreaterOp() == null && GreaterOrEqualOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = AdditiveExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Plus and Minus share one level: "1 - 2 - 3" becomes Minus(Minus(1, 2), 3), so the tree
        /// computes (1 - 2) - 3 = -4.
        /// </summary>
        ParseTreeNode AdditiveExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = MultiplicativeExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.Plus || CurToken.Type == TokenType.Minus)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (PlusOp() == null && MinusOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = MultiplicativeExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Power shares this level with Multiply, Divide and Modulo, so it groups left to right
        /// with them rather than binding tighter: a Multiply b Power c becomes Power(Multiply(a,
        /// b), c).
        /// </summary>
        ParseTreeNode MultiplicativeExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = UnaryExp()) == null)
            {
                position = oldPos;
                return null;
            }

            while (CurToken.Type == TokenType.Multiply || CurToken.Type == TokenType.Divide || CurToken.Type == TokenType.Modulo || CurToken.Type == TokenType.Power)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                if (MultiplyOp() == null && DivideOp() == null && ModuloOp() == null && PowerOp() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                if ((another = UnaryExp()) == null)
                {
                    position = oldPos;
                    return null;
                }

                root.Children.Add(returned);
                root.Children.Add(another);
                returned = root;
            }

            return returned;
        }

        /// <summary>
        /// Parses identifiers joined by dots into one flat Dot node: "a.b.c" becomes Dot(a, b, c),
        /// not nested nodes.
        /// </summary>
        ParseTreeNode MemberAccess()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = Identifier()) == null)
            {
                position = oldPos;
                return null;
            }

            // An identifier without a following dot is not a member access; rewinding lets the
            // caller try Identifier instead.
            if (CurToken.Type != TokenType.Dot)
            {
                position = oldPos;
                return null;
            }

            // The node uses the first dot token; later dots are consumed but not stored.
            ParseTreeNode root = new ParseTreeNode(CurToken);
            root.Children.Add(returned);
            while (CurToken.Type == TokenType.Dot)
            {
                if (Dot() == null)
                {
                    position = oldPos;
                    return null;
                }

                ParseTreeNode another = null;
                // A dot not followed by an identifier fails the whole access and rewinds past the
                // first identifier.
                if ((another = Identifier()) == null)
                {
                    position = oldPos;
                    return null;
                }
                root.Children.Add(another);
            }

            return root;
        }

        /// <summary>
        /// Parses a left part, a TypeSeparator token, then a right part, each part being a member
        /// access or a single identifier.
        /// </summary>
        ParseTreeNode QualifiedAccess()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            if ((returned = MemberAccess()) == null)
            {
                if ((returned = Identifier()) == null)
                {
                    position = oldPos;
                    return null;
                }
            }

            if (CurToken.Type != TokenType.TypeSeparator)
            {
                position = oldPos;
                return null;
            }

            ParseTreeNode root = new ParseTreeNode(CurToken);
            // The left part is flattened: a Dot node contributes its identifiers directly, while a
            // lone identifier is added as is.
            if (returned.Children.Count > 0)
                root.Children.AddRange(returned.Children);
            else
                root.Children.Add(returned);

            if (TypeSeparator() == null)
            {
                position = oldPos;
                return null;
            }

            ParseTreeNode another = null;
            if ((another = MemberAccess()) == null)
            {
                if ((another = Identifier()) == null)
                {
                    position = oldPos;
                    return null;
                }
            }

            // With a dotted right part, "a.b TS c.d" becomes Dot(TS(a, b), c, d), reusing the
            // right part's Dot node with the TypeSeparator node put first.
            if (another.Children.Count > 0)
            {
                another.Children.Insert(0, root);
                returned = another;
            }
            else
            {
                // With a single right identifier, "a TS c" becomes Dot(TS(a), c) under a newly
                // made Dot node whose text comes from the string table.
                returned = new ParseTreeNode(new SyntaxToken(StringTable.Get(491), TokenType.Dot));
                returned.Children.Add(root);
                returned.Children.Add(another);
            }

            return returned;
        }

        /// <summary>
        /// Tries its forms in a fixed order and returns the first that matches; the order decides
        /// what a token sequence means.
        /// </summary>
        ParseTreeNode UnaryExp()
        {
            int oldPos = position;
            ParseTreeNode returned = null;

            // A keyword may take one directly following identifier as its only child.
            if ((returned = Keyword()) != null)
            {
                if (CurToken.Type == TokenType.Identifier)
                    returned.Children.Add(Identifier());
                return returned;
            }

            // A reference takes an optional following identifier the same way a keyword does.
            if ((returned = Reference()) != null)
            {
                if (CurToken.Type == TokenType.Identifier)
                    returned.Children.Add(Identifier());
                return returned;
            }

            if ((returned = NumberLiteral()) != null)
                return returned;

            if ((returned = StringLiteral()) != null)
                return returned;

            if ((returned = DateTimeLiteral()) != null)
                return returned;

            // QualifiedAccess is tried before MemberAccess and MemberAccess before Identifier, so
            // a longer access is not cut short at its first identifier.
            if ((returned = QualifiedAccess()) != null)
                return returned;

            if ((returned = MemberAccess()) != null)
                return returned;

            // Only a bare identifier can become a call; a dotted access was already returned
            // above, so a parenthesis after it is left for the caller.
            if ((returned = Identifier()) != null)
            {
                if (CurToken.Type == TokenType.LeftParen)
                {
                    if (LeftParen() == null)
                    {
                        position = oldPos;
                        return null;
                    }

                    // This empty list is replaced at once by the result of Arguments.
                    List<ParseTreeNode> paramList = new List<ParseTreeNode>();
                    if ((paramList = Arguments()) == null)
                    {
                        position = oldPos;
                        return null;
                    }
                    // Arguments become the identifier node's children in source order, so a call
                    // node is the identifier's token with one child per argument.
                    foreach (ParseTreeNode param in paramList)
                    {
                        returned.Children.Add(param);
                    }

                    if (RightParen() == null)
                    {
                        position = oldPos;
                        return null;
                    }

                    // This changes the type on the token object itself, which is the same object
                    // held in the token list. The list also shows FunctionCall afterwards, so
                    // Identifier() matches FunctionCall too for a later Execute over the same list.
                    returned.Token.Type = TokenType.FunctionCall;

                    return returned;
                }
                return returned;
            }

            // Prefix Not takes a single unary operand, and the recursion lets prefixes stack, as
            // in Not Not a.
            if (CurToken.Type == TokenType.Not)
            {
                if ((returned = NotOp()) == null)
                {
                    position = oldPos;
                    return null;
                }
                ParseTreeNode exp = null;
                if ((exp = UnaryExp()) == null)
                {
                    position = oldPos;
                    return null;
                }
                returned.Children.Add(exp);
                return returned;
            }
            // Unary minus yields a Minus node with one child, while subtraction yields two; child
            // count is what tells them apart.
            if (CurToken.Type == TokenType.Minus)
            {
                if ((returned = MinusOp()) == null)
                {
                    position = oldPos;
                    return null;
                }
                ParseTreeNode exp = null;
                if ((exp = UnaryExp()) == null)
                {
                    position = oldPos;
                    return null;
                }
                returned.Children.Add(exp);
                return returned;
            }
            // Parentheses leave no node: the inner tree is returned directly. The inside is a
            // LogicalOrExp, so assignments, formats and separators are not accepted there.
            if (CurToken.Type == TokenType.LeftParen)
            {
                if (LeftParen() == null)
                {
                    position = oldPos;
                    return null;
                }
                if ((returned = LogicalOrExp()) == null)
                {
                    position = oldPos;
                    return null;
                }
                if (RightParen() == null)
                {
                    position = oldPos;
                    return null;
                }
                return returned;
            }

            // No form matched, so the cursor is restored and the caller sees no consumption.
            position = oldPos;
            return null;
        }

        /// <summary>
        /// An immediately closing parenthesis gives an empty argument list without consuming the
        /// parenthesis, which the caller then matches.
        /// </summary>
        List<ParseTreeNode> Arguments()
        {
            int oldPos = position;
            if (CurToken.Type == TokenType.RightParen)
            {
                return new List<ParseTreeNode>();
            }

            List<ParseTreeNode> parsedList = null;
            if ((parsedList = ArgumentList()) == null)
            {
                position = oldPos;
                return null;
            }

            return parsedList;
        }

        /// <summary>
        /// Matches one token of the given type, wrapping the same token object in a new node. Only
        /// a match advances the cursor, so a miss needs no restore.
        /// </summary>
        ParseTreeNode Token(TokenType type)
        {
            if (CurToken.Type == type)
            {
                ParseTreeNode root = new ParseTreeNode(CurToken);
                position++;
                return root;
            }

            return null;
        }

        ParseTreeNode Text() { return Token(TokenType.Text); }
        ParseTreeNode StatementStart() { return Token(TokenType.StatementStart); }
        ParseTreeNode StatementEnd() { return Token(TokenType.StatementEnd); }
        ParseTreeNode Comma() { return Token(TokenType.Comma); }
        ParseTreeNode LeftParen() { return Token(TokenType.LeftParen); }
        ParseTreeNode RightParen() { return Token(TokenType.RightParen); }
        ParseTreeNode PlusOp() { return Token(TokenType.Plus); }
        ParseTreeNode MinusOp() { return Token(TokenType.Minus); }
        ParseTreeNode NotOp() { return Token(TokenType.Not); }
        ParseTreeNode MultiplyOp() { return Token(TokenType.Multiply); }
        ParseTreeNode DivideOp() { return Token(TokenType.Divide); }
        ParseTreeNode ModuloOp() { return Token(TokenType.Modulo); }
        ParseTreeNode PowerOp() { return Token(TokenType.Power); }
        ParseTreeNode LessOp() { return Token(TokenType.Less); }
        ParseTreeNode LessOrEqualOp() { return Token(TokenType.LessOrEqual); }
        ParseTreeNode GreaterOp() { return Token(TokenType.Greater); }
        ParseTreeNode GreaterOrEqualOp() { return Token(TokenType.GreaterOrEqual); }
        ParseTreeNode EqualOp() { return Token(TokenType.Equal); }
        ParseTreeNode NotEqualOp() { return Token(TokenType.NotEqual); }
        ParseTreeNode BitwiseAndOp() { return Token(TokenType.BitwiseAnd); }
        ParseTreeNode BitwiseXorOp() { return Token(TokenType.BitwiseXor); }
        ParseTreeNode BitwiseOrOp() { return Token(TokenType.BitwiseOr); }
        ParseTreeNode AndOp() { return Token(TokenType.And); }
        ParseTreeNode OrOp() { return Token(TokenType.Or); }
        ParseTreeNode Dot() { return Token(TokenType.Dot); }
        ParseTreeNode TypeSeparator() { return Token(TokenType.TypeSeparator); }
        ParseTreeNode AssignOp() { return Token(TokenType.Assign); }
        ParseTreeNode FormatSeparator() { return Token(TokenType.FormatSeparator); }
        ParseTreeNode Separator() { return Token(TokenType.Separator); }
        ParseTreeNode FormatArgumentSeparator() { return Token(TokenType.FormatArgumentSeparator); }
        ParseTreeNode FormatSpecifier() { return Token(TokenType.FormatSpecifier); }
        ParseTreeNode FormatAlternative() { return Token(TokenType.FormatAlternative); }
        ParseTreeNode FormatArgument() { return Token(TokenType.FormatArgument); }
        /// <summary>
        /// A token already retyped to FunctionCall by an earlier run still counts as an identifier.
        /// </summary>
        ParseTreeNode Identifier() { return Token(TokenType.Identifier) ?? Token(TokenType.FunctionCall); }
        ParseTreeNode Reference() { return Token(TokenType.Reference); }
        ParseTreeNode StringLiteral() { return Token(TokenType.String); }
        ParseTreeNode NumberLiteral() { return Token(TokenType.Number); }
        ParseTreeNode Keyword() { return Token(TokenType.Keyword); }
        ParseTreeNode DateTimeLiteral() { return Token(TokenType.DateTime); }

        /// <summary>
        /// At or past the end of the list this gives a token of type Unknown, which no rule
        /// matches.
        /// </summary>
        SyntaxToken CurToken
        {
            get { return position < tokens.Count ? tokens[position] : new SyntaxToken(string.Empty, TokenType.Unknown); }
        }
    }

    /// <summary>
    /// Represents a parse tree node.
    /// </summary>
    internal class ParseTreeNode
    {
        /// <summary>
        /// Null for the root made by StatementList; other nodes hold the token they were built
        /// from.
        /// </summary>
        SyntaxToken token;
        /// <summary>
        /// Created in the constructor and never replaced, so it is never null.
        /// </summary>
        List<ParseTreeNode> children;

        /// <summary>
        /// Initializes a new instance of <see cref="ParseTreeNode"/> class.
        /// </summary>
        public ParseTreeNode() : this(null) {}

        /// <summary>
        /// Initializes a new instance of <see cref="ParseTreeNode"/> class.
        /// </summary>
        /// <param name="token">Syntax token associated with the tree node</param>
        public ParseTreeNode(SyntaxToken token)
        {
            this.token = token;
            children = new List<ParseTreeNode>();
        }

        /// <summary>
        /// Gets a <see cref="List{ParseTreeNode}"/> object that contains the child nodes of the current tree node.
        /// </summary>
        public List<ParseTreeNode> Children
        {
            // Returns the live list; the parser builds trees by adding to and inserting into it
            // directly.
            get { return children; }
        }
        /// <summary>
        /// Gets the <see cref="SyntaxToken">syntax token</see> associated with the current tree node.
        /// </summary>
        public SyntaxToken Token
        {
            // The same token object as in the parser's list, so changing its Type here also
            // changes the list.
            get { return token; }
        }

    }
    /// <summary>
    /// Supplies strings by byte offset into one length-prefixed blob loaded once, when the type is
    /// first used.
    /// </summary>
    internal class StringTable
    {
        /// <summary>
        /// Holds the table bytes; Get reads length prefixes and UTF-16 text from it.
        /// </summary>
        internal static readonly byte[] Data;
        static StringTable()
        {
            if (Data == null)
            {
                // The resource name is stored Base64-encoded and is decoded to UTF-8 text before
                // the lookup.
                string resourceName = "TWluZEZ1c2lvbi5TY3JpcHRpbmck";
                byte[] bytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The resource stream is passed through BAR.PR, and the bytes it returns become
                // the table.
                Data = BAR.PR(97L, stream);
            }
        }

        /// <summary>
        /// Reads a big-endian length prefix of 1, 2 or 4 bytes at the offset, then that many bytes
        /// of UTF-16 text after it.
        /// </summary>
        internal static string Get(int offset)
        {
            int length;
            // Top bit clear: a one-byte length of 0 to 127. For example, 0x0A gives 10 bytes,
            // which is 5 characters starting at offset + 1.
            if ((Data[offset] & 128) == 0)
            {
                length = Data[offset];
                offset++;
            }
            else if ((Data[offset] & 64) == 0)
            {
                // Top bits 10: a 14-bit length over two bytes. For example, 0x81 0x04 gives (0x01
                // << 8) | 0x04 = 260 bytes starting at offset + 2.
                length = (Data[offset] & ~0x80) << 8;
                length |= Data[offset + 1];
                offset += 2;
            }
            else
            {
                // Top bits 11: the low six bits plus three more bytes form a 30-bit length, with
                // text starting at offset + 4.
                length = (Data[offset] & ~0xC0) << 24;
                length |= Data[offset + 1] << 16;
                length |= Data[offset + 2] << 8;
                length |= Data[offset + 3];
                offset += 4;
            }
            // A zero length returns the empty string without reading any text bytes.
            if (length < 1)
                return string.Empty;
            // The length counts bytes, not characters; Encoding.Unicode reads them as
            // little-endian UTF-16, two bytes per character.
            string text = System.Text.Encoding.Unicode.GetString(Data, offset, length);
            // Interning makes repeated reads of an equal string return one shared instance.
            return string.Intern(text);
        }
    }
    /// <summary>
    /// Represents a syntax token.
    /// </summary>
    internal class SyntaxToken
    {
        string text;
        TokenType type;

        /// <summary>
        /// Initializes a new instance of <see cref="SyntaxToken"/> class with specified parameters.
        /// </summary>
        /// <param name="text">Token contents.</param>
        /// <param name="type">Token type.</param>
        public SyntaxToken(string text, TokenType type)
        {
            this.text = text;
            this.type = type;
        }

        /// <summary>
        /// Overriden. Returns a string representation of the object.
        /// </summary>
        public override string ToString()
        {
            // The format string comes from the table and receives the token text as argument 0 and
            // the type as argument 1.
            return string.Format(StringTable.Get(1560), text, type);
        }

        /// <summary>
        /// Gets token text as a <see cref="string"/> object.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
        }

        /// <summary>
        /// Gets or sets token type.
        /// </summary>
        public TokenType Type
        {
            get { return type; }
            // Settable because UnaryExp retypes an identifier token to FunctionCall once its call
            // has been parsed.
            set { type = value; }
        }
    }

    /// <summary>
    /// Provides the structure for using Fowler/Noll/Vo hash calculation.
    /// </summary>
    internal sealed class FnvHash
    {
        /// <summary>
        /// Calculates a 32-bit unsigned integer hash code for a <see cref="System.String"/> object passed as a parameter.
        /// </summary>
        /// <param name="s">A case-sensitive <see cref="string"/> object for which to obtain a hash code.</param>
        /// <returns>Returns an unsigned integer hash code.</returns>
        internal static uint Compute(string s)
        {
            // A null string hashes to 0.
            uint hash = default(uint);
            if (s != null)
            {
                // An empty string returns this starting value unchanged.
                hash = 2166136261;
                for (int i = 0; i < s.Length; i++)
                {
                    // Each UTF-16 character value is XORed in before the multiply, so characters
                    // above 0xFF differ from hashing the string's bytes.
                    hash = (s[i] ^ hash) * 16777619;
                }
            }
            return hash;
        }
    }

    /// <summary>
    /// The parser matches neither Whitespace nor Unknown; FunctionCall is only assigned after a
    /// call has been parsed, and Identifier() still matches it.
    /// </summary>
    internal enum TokenType
    {
        Text,
        Number,
        Whitespace,
        StatementStart,
        StatementEnd,
        LeftParen,
        RightParen,
        Identifier,
        FunctionCall,
        Unknown,
        Keyword,
        Reference,
        String,
        DateTime,
        Plus,
        Minus,
        Multiply,
        Divide,
        Modulo,
        Less,
        Greater,
        Equal,
        NotEqual,
        LessOrEqual,
        GreaterOrEqual,
        Not,
        BitwiseAnd,
        BitwiseXor,
        Power,
        BitwiseOr,
        And,
        Or,
        Dot,
        TypeSeparator,
        Assign,
        Comma,
        FormatSeparator,
        FormatSpecifier,
        FormatAlternative,
        FormatArgumentSeparator,
        FormatArgument,
        /// <summary>
        /// Splits several expressions inside one statement; ExpressionSequence nests them to the
        /// right.
        /// </summary>
        Separator
    }
}
