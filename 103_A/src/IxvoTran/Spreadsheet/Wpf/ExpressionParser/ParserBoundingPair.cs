/*
 * Turns the token sequence from the formula analyzer into a tree of ParseTreeNode objects by
 * recursive descent with backtracking. Parse starts at IsEqualNotEqual, and each precedence level
 * calls the next tighter one for its operands: equality, relational, ampersand, additive,
 * multiplicative, exponent, postfix percent, then NegativeNode for single terms. All rules share
 * the CurrentRecord cursor. A rule that fails puts the cursor back where it found it and returns
 * null, so its caller can try another alternative from the same token. A binary operator becomes a
 * node built from its own token, with the operands as its two children.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf.ExpressionParser
{
    internal class ParserBoundingPair
    {
        /// <summary>
        /// Token source obtained once in the constructor; rules never read it directly but through
        /// Record, which indexes it with CurrentRecord.
        /// </summary>
        private IExpressionParser.ExpressionFormulaAnalyzer Formula;
        /// <summary>
        /// Position of the next unread token, shared by all rules. Only NextNodeSoReference and the
        /// separator skip in ZeroOrMore move it forward; rules move it back by restoring the value
        /// they saved on entry.
        /// </summary>
        private int CurrentRecord;

        /// <summary>
        /// Takes the analyzer once; every later Parse call reads that same analyzer again from its
        /// first token.
        /// </summary>
        public ParserBoundingPair(IExpressionParser Parser)
        {
            Formula = Parser.MyFormulaAnalyzer();
        }

        /// <summary>
        /// Rewinds to the first token and parses one full expression. Returns the root node, or
        /// null if no expression starts there; it does not check that every token was used, which
        /// Done reports afterwards.
        /// </summary>
        public Expressions.ParseTreeNode Parse()
        {
            CurrentRecord = 0;
            return IsEqualNotEqual();
        }

        /// <summary>
        /// Top rule of the grammar, reentered for bracketed subexpressions, function arguments and
        /// matrix elements; it returns the result of ArrayFormulaBrackets unchanged.
        /// </summary>
        private Expressions.ParseTreeNode IsEqualNotEqual()
        {
            int record = CurrentRecord;

            Expressions.ParseTreeNode squareBracket = null;

            if ((squareBracket = ArrayFormulaBrackets()) == null)
            {
                CurrentRecord = record;
                return null;
            }

            return squareBracket;
        }

        /// <summary>
        /// Equality level: parses one relational operand, then folds each following EqualNode or
        /// NotEqualNode token and its right operand into a new node whose left child is everything
        /// parsed so far, so a = b &lt;&gt; c becomes (a = b) &lt;&gt; c.
        /// </summary>
        private Expressions.ParseTreeNode ArrayFormulaBrackets()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode rArgument = null, lArgument = null;

            if ((lArgument = GreaterOrNotEqual()) == null)
            {
                CurrentRecord = record;
                return null;
            }

            while (WhatType == TokenType.NotEqualNode || WhatType == TokenType.EqualNode)
            {
                // The node takes the operator token itself, so it is built before the operator is
                // consumed.
                Expressions.ParseTreeNode cNode = new Expressions.ParseTreeNode(Record);

                if (EqualNode() == null)
                {
                    if (NotEqualNode() == null)
                    {
                        CurrentRecord = record;
                        return null;
                    }
                }

                // If no operand follows an operator, the whole chain is dropped: the cursor goes
                // back to where this level started, not to just before the dangling operator.
                if ((rArgument = GreaterOrNotEqual()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                // Children are always left operand then right operand, here and at every other
                // binary level.
                cNode.Children.Add(lArgument);
                cNode.Children.Add(rArgument);

                lArgument = cNode;
            }

            return lArgument;
        }

        /// <summary>
        /// Relational level: the same left-folding loop for LessorNode, GreaterNode, LessorEqual
        /// and GreaterorEequal tokens, with ampersand-level operands, so a &lt; b &gt;= c becomes
        /// (a &lt; b) &gt;= c.
        /// </summary>
        private Expressions.ParseTreeNode GreaterOrNotEqual()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode lArgument = null;

            lArgument = IsLessEqual();
            if (lArgument == null)
            {
                CurrentRecord = record;
                return null;
            }

            Expressions.ParseTreeNode rArgument = null;
            while (WhatType == TokenType.GreaterorEequal || WhatType == TokenType.GreaterNode ||
                WhatType == TokenType.LessorEqual || WhatType == TokenType.LessorNode)
            {
                Expressions.ParseTreeNode cNode = new Expressions.ParseTreeNode(Record);
                // The four single-token matches are tried in turn; the loop condition already
                // guarantees that one of them succeeds.
                if (LessorNode() == null)
                {
                    if (GreaterNode() == null)
                    {
                        if (LessorOrEqual() == null)
                        {
                            if (GreaterOrEqual() == null)
                            {
                                CurrentRecord = record;
                                return null;
                            }
                        }
                    }
                }

                if ((rArgument = IsLessEqual()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                cNode.Children.Add(lArgument);
                cNode.Children.Add(rArgument);

                lArgument = cNode;
            }

            return lArgument;
        }

        /// <summary>
        /// Ampersand level, whatever its name says: operands come from AdditionNode, so a &amp; b +
        /// c groups as a &amp; (b + c).
        /// </summary>
        private Expressions.ParseTreeNode IsLessEqual()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode lArgument = AdditionNode();
            if (lArgument == null)
            {
                CurrentRecord = record;
                return null;
            }

            Expressions.ParseTreeNode rArgument = null;
            while (WhatType == TokenType.AmpersandNode)
            {
                Expressions.ParseTreeNode cnode = new Expressions.ParseTreeNode(Record);
                if (AmpersandNode() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                if ((rArgument = AdditionNode()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                cnode.Children.Add(lArgument);
                cnode.Children.Add(rArgument);

                lArgument = cnode;
            }

            return lArgument;
        }

        /// <summary>
        /// Additive level. Left folding makes subtraction associate to the left: for 1 - 2 - 3 the
        /// first pass builds (1 - 2), and the second pass makes that the left child of a new node,
        /// giving (1 - 2) - 3.
        /// </summary>
        private Expressions.ParseTreeNode AdditionNode()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode lArgument = MultiplicationNode();
            if (lArgument == null)
            {
                CurrentRecord = record;
                return null;
            }

            Expressions.ParseTreeNode rArgument = null;
            while (WhatType == TokenType.AdditionNode || WhatType == TokenType.SubtractionNode)
            {
                Expressions.ParseTreeNode cnode = new Expressions.ParseTreeNode(Record);
                if (Plus() == null)
                {
                    if (SubtractionNode() == null)
                    {
                        CurrentRecord = record;
                        return null;
                    }
                }

                if ((rArgument = MultiplicationNode()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                cnode.Children.Add(lArgument);
                cnode.Children.Add(rArgument);

                lArgument = cnode;
            }

            return lArgument;
        }

        /// <summary>
        /// Multiplicative level, binding tighter than addition, so in 1 + 2 * 3 the multiplication
        /// node ends up as the right child of the addition node.
        /// </summary>
        private Expressions.ParseTreeNode MultiplicationNode()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode lArgument = ExponentNode();
            if (lArgument == null)
            {
                CurrentRecord = record;
                return null;
            }

            Expressions.ParseTreeNode rArgument = null;
            while (WhatType == TokenType.MultiplicationNode || WhatType == TokenType.DivisionNode)
            {
                Expressions.ParseTreeNode cnode = new Expressions.ParseTreeNode(Record);
                // Because of short-circuit evaluation, DivisionNode is tried only when Times did
                // not match, so at most one token is consumed here.
                if (Times() == null && DivisionNode() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                if ((rArgument = ExponentNode()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                cnode.Children.Add(lArgument);
                cnode.Children.Add(rArgument);

                lArgument = cnode;
            }

            return lArgument;
        }

        /// <summary>
        /// Exponent level, also folded to the left: 2 ^ 3 ^ 2 becomes (2 ^ 3) ^ 2. Operands come
        /// from UnaryNode, so a percent sign on either side is applied before the power.
        /// </summary>
        private Expressions.ParseTreeNode ExponentNode()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode lArgument = UnaryNode();
            if (lArgument == null)
            {
                CurrentRecord = record;
                return null;
            }

            Expressions.ParseTreeNode rArgument = null;
            while (WhatType == TokenType.ExponentNode)
            {
                Expressions.ParseTreeNode cnode = new Expressions.ParseTreeNode(Record);
                if (Exponent() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                if ((rArgument = UnaryNode()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                cnode.Children.Add(lArgument);
                cnode.Children.Add(rArgument);

                lArgument = cnode;
            }

            return lArgument;
        }

        /// <summary>
        /// Parses one term with NegativeNode, then at most one PercentNode token after it.
        /// </summary>
        private Expressions.ParseTreeNode UnaryNode()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode lArgument = NegativeNode();

            if (lArgument == null)
            {
                CurrentRecord = record;
                return null;
            }

            Expressions.ParseTreeNode rArgument = null;

            // The percent node becomes the parent with the term as its only child, so 5% gives a
            // PercentNode over the 5. A second percent token is left unread.
            if ((rArgument = PercentNode()) != null)
            {
                rArgument.Children.Add(lArgument);
                return rArgument;
            }

            return lArgument;
        }

        /// <summary>
        /// Term level: tries the alternatives in a fixed order and returns the first that matches.
        /// Two-part forms come first because the single-token matches further down would otherwise
        /// take only the first token of a range and leave the rest unread by this rule.
        /// </summary>
        private Expressions.ParseTreeNode NegativeNode()
        {
            int record = CurrentRecord;

            Expressions.ParseTreeNode squareBracket;
            if ((squareBracket = BracketNode()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = DoubleDoubleQuote()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = RowRelative()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = RowAbsolute()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = FunctionGroup()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = DoubleQuote()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = ColumnName()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = Operand()) != null)
            {
                return squareBracket;
            }
            else if ((squareBracket = FunctionName()) != null)
            {
                if (OpenBracket() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                List<Expressions.ParseTreeNode> parameters;
                if ((parameters = Arguments()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                // Empty arguments arrive from ZeroOrMore as null entries and are added as null
                // children, so later arguments keep their positions.
                foreach (Expressions.ParseTreeNode parameter in parameters)
                {
                    squareBracket.Children.Add(parameter);
                }

                if (CloseBracket() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                return squareBracket;
            }
            else if (WhatType == TokenType.SubtractionNode)
            {
                if ((squareBracket = SubtractionNode()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                Expressions.ParseTreeNode innerTerm = null;
                if ((innerTerm = NegativeNode()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                squareBracket.Children.Add(innerTerm);
                return squareBracket;
            }
            else if (WhatType == TokenType.AdditionNode)
            {
                if ((squareBracket = Plus()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                Expressions.ParseTreeNode innerTerm = null;
                if ((innerTerm = NegativeNode()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                squareBracket.Children.Add(innerTerm);
                return squareBracket;
            }
            else if (WhatType == TokenType.OpenSquareBrackets)
            {
                // The MatrixNode has empty text and takes the index of the opening token, read
                // before OpenSquareBrace moves past it.
                Expressions.ParseTreeNode matrixNode = new Expressions.ParseTreeNode(new Token("", TokenType.MatrixNode, Record.Index));
                if (OpenSquareBrace() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                List<List<Expressions.ParseTreeNode>> matrix = null;

                if ((matrix = Matrix()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                // Every row must have as many elements as the first: rows of 2, 2 and 3 elements
                // fail the whole literal. An empty matrix skips this check and yields a MatrixNode
                // without children.
                if (matrix.Count > 0)
                {
                    int cols = matrix[0].Count;
                    for (int i = 1; i < matrix.Count; i++)
                    {
                        if (matrix[i].Count != cols)
                        {
                            CurrentRecord = record;
                            return null;
                        }
                    }
                }

                foreach (List<Expressions.ParseTreeNode> row in matrix)
                {
                    // Row nodes have empty text; their index is that of the row's first element,
                    // or 0 for an empty row.
                    Expressions.ParseTreeNode matrixRow = new Expressions.ParseTreeNode(new Token("", TokenType.MatrixBracket, (row.Count > 0 ? row[0].Token.Index : 0)));
                    foreach (Expressions.ParseTreeNode col in row)
                    {
                        matrixRow.Children.Add(col);
                    }

                    matrixNode.Children.Add(matrixRow);
                }

                return matrixNode;
            }
            else if (WhatType == TokenType.OpenBracket)
            {
                if (OpenBracket() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                if ((squareBracket = IsEqualNotEqual()) == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                if (CloseBracket() == null)
                {
                    CurrentRecord = record;
                    return null;
                }

                // No node is made for the brackets; the Enclosed flag on the inner node is the
                // only record of them in the tree.
                squareBracket.Enclosed = true;
                return squareBracket;
            }

            // No alternative matched, so the cursor is put back and the caller sees the same
            // token.
            CurrentRecord = record;
            return null;
        }

        /// <summary>
        /// Matches a QuoteNode token, then a ClosedBracket token, then a second part that is a
        /// DoubleDoubleQuote range, a NodeType token or a ColumnRelativeRange token. The
        /// ClosedBracket node is returned with the QuoteNode and the second part as its children;
        /// any missing piece rewinds the cursor and returns null.
        /// </summary>
        private Expressions.ParseTreeNode BracketNode()
        {
            int record = CurrentRecord;
            Expressions.ParseTreeNode firstQuote = QuoteNode();
            if (firstQuote == null)
            {
                CurrentRecord = record;
                return null;
            }

            Expressions.ParseTreeNode bracketNode = null;
            if ((bracketNode = MysteryBracket()) == null)
            {
                CurrentRecord = record;
                return null;
            }
            Expressions.ParseTreeNode secondQuote = null;
            if ((secondQuote = DoubleDoubleQuote()) == null)
            {
                if ((secondQuote = DoubleQuote()) == null)
                {
                    secondQuote = ColumnName();
                }
            }

            if (secondQuote == null)
            {
                CurrentRecord = record;
                return null;
            }

            bracketNode.Children.Add(firstQuote);
            bracketNode.Children.Add(secondQuote);

            return bracketNode;
        }

        /// <summary>
        /// Matches a two-sided range in one of three shapes, tried in order: NodeType tokens on
        /// both sides, valid columns on both sides, or valid rows on both sides, each pair joined
        /// by the token RangeOperator matches. The joining node is returned with the two sides as
        /// its children.
        /// </summary>
        private Expressions.ParseTreeNode DoubleDoubleQuote()
        {
            int record = CurrentRecord;

            Expressions.ParseTreeNode firstDoubleQuote = DoubleQuote();

            Expressions.ParseTreeNode bracketNode = null, secondDoubleQuote = null;
            if (firstDoubleQuote != null)
            {
                if ((bracketNode = RangeOperator()) != null)
                {
                    if ((secondDoubleQuote = DoubleQuote()) != null)
                    {
                        bracketNode.Children.Add(firstDoubleQuote);
                        bracketNode.Children.Add(secondDoubleQuote);

                        return bracketNode;
                    }
                }

                // Rewinding here lets the next shape start again from the first token of the
                // range.
                CurrentRecord = record;

            }

            // Both sides must pass Column, so a ColumnRelativeRange token whose text is not a
            // valid column makes this shape fail.
            Expressions.ParseTreeNode firstColumn = Column();
            if (firstColumn != null)
            {
                if ((bracketNode = RangeOperator()) != null)
                {
                    Expressions.ParseTreeNode secondColumn = Column();
                    if (secondColumn != null)
                    {
                        bracketNode.Children.Add(firstColumn);
                        bracketNode.Children.Add(secondColumn);

                        return bracketNode;
                    }
                }
                CurrentRecord = record;
            }

            Expressions.ParseTreeNode firstRow = Row();

            if (firstRow != null)
            {
                Expressions.ParseTreeNode bracketInnerNode = RangeOperator();
                if (bracketInnerNode != null)
                {
                    Expressions.ParseTreeNode secondRow = Row();
                    if (secondRow != null)
                    {
                        bracketInnerNode.Children.Add(firstRow);
                        bracketInnerNode.Children.Add(secondRow);

                        return bracketInnerNode;
                    }
                }
                CurrentRecord = record;
            }

            CurrentRecord = record;
            return null;
        }

        /// <summary>
        /// Accepts a ColumnRange token as it is, and a ColumnRelativeRange token only when its text
        /// passes IsValidColumn.
        /// </summary>
        private Expressions.ParseTreeNode Column()
        {
            if (WhatType == TokenType.ColumnRange)
            {
                return NextNodeSoReference(TokenType.ColumnRange);
            }
            if (WhatType == TokenType.ColumnRelativeRange)
            {
                string bracket = Record.Text;

                if (IsValidColumn(bracket))
                {
                    return NextNodeSoReference(TokenType.ColumnRelativeRange);
                }
            }
            return null;
        }

        /// <summary>
        /// A valid column name here is one to three ASCII letters whose index from
        /// CellIndex.GetColumnIndex lies from 0 up to but not including Constants.MaxColumn. A
        /// digit or $ sign fails the letter check before any index is computed.
        /// </summary>
        private bool IsValidColumn(string str)
        {
            if (string.IsNullOrEmpty(str) || str.Length > 3)
            {
                return false;
            }

            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                if ((ch < 'a' || ch > 'z') && (ch < 'A' || ch > 'Z'))
                {
                    return false;
                }
            }

            var columnIndex = CellIndex.GetColumnIndex(str);
            return columnIndex >= 0 && columnIndex < Constants.MaxColumn;
        }

        /// <summary>
        /// Accepts a RowRange token as it is, and a RowRangeRelative or RowRangeAbsolute token only
        /// when its text passes IsValidRow.
        /// </summary>
        private Expressions.ParseTreeNode Row()
        {
            if (WhatType == TokenType.RowRange)
            {
                return NextNodeSoReference(TokenType.RowRange);
            }
            if (WhatType == TokenType.RowRangeRelative || WhatType == TokenType.RowRangeAbsolute)
            {
                string bracket = Record.Text;

                if (IsValidRow(bracket))
                {
                    // WhatType is the type just checked, so this match always succeeds and keeps
                    // the token's own type.
                    return NextNodeSoReference(WhatType);
                }
            }

            return null;
        }

        /// <summary>
        /// Valid row text is an integer, optionally after one leading $, from 1 to Constants.MaxRow
        /// inclusive. For $12 the $ is removed and 12 is parsed; 0 and text that does not parse are
        /// rejected.
        /// </summary>
        private bool IsValidRow(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            if (!int.TryParse(str.StartsWith("$") ? str.Substring(1): str, out int rowNum))
            {
                return false;
            }

            return rowNum >= 1 && rowNum <= Constants.MaxRow;
        }

        /// <summary>
        /// An immediate CloseBracket gives an empty list, so a call with no arguments has no
        /// children. Otherwise arguments are read with Colon or Semicolon between them, and empty
        /// arguments are allowed; the CloseBracket itself is left for the caller.
        /// </summary>
        private List<Expressions.ParseTreeNode> Arguments()
        {
            if (WhatType == TokenType.CloseBracket)
            {
                return new List<Expressions.ParseTreeNode>();
            }
            else
            {
                return ZeroOrMore(new TokenType[] { TokenType.CloseBracket },
                    new TokenType[] { TokenType.Colon, TokenType.Semicolon }, true);
            }
        }

        /// <summary>
        /// Reads the rows of a matrix literal after its opening token. A SquareBrackets token ends
        /// the literal, a CloseSquareBrackets token separates rows, and Semicolon separates
        /// elements within a row. A SquareBrackets token straight away yields an empty list.
        /// </summary>
        private List<List<Expressions.ParseTreeNode>> Matrix()
        {
            if (SquareBrace() != null)
            {
                return new List<List<Expressions.ParseTreeNode>>();
            }
            else
            {
                int record = this.CurrentRecord;
                var matrix = new List<List<Expressions.ParseTreeNode>>();

                List<Expressions.ParseTreeNode> cols = null;
                while ((cols = ZeroOrMore(
                    new TokenType[] { TokenType.CloseSquareBrackets, TokenType.SquareBrackets },
                    new TokenType[] { TokenType.Semicolon },
                    false)) != null)
                {
                    // A row that begins at a terminating token has no elements and fails the whole
                    // matrix.
                    if (cols.Count == 0) { this.CurrentRecord = record; return null; }

                    matrix.Add(cols);

                    if (SquareBrace() != null) return matrix;
                    // After a CloseSquareBrackets the loop reads the next row; any other token
                    // after a row fails the matrix.
                    if (CloseSquareBrace() == null) { this.CurrentRecord = record; return null; }
                }

                // Reached when a row cannot be read as elements separated by Semicolon.
                this.CurrentRecord = record;
                return null;
            }
        }

        /// <summary>
        /// Reads top-level expressions separated by any of the seperators types and stops before
        /// the terminator, which it does not consume. With isSeperator true an empty element
        /// becomes a null entry, so 1;;2 before a CloseBracket gives [1, null, 2]; with it false
        /// any empty element fails the list and rewinds.
        /// </summary>
        private List<Expressions.ParseTreeNode> ZeroOrMore(TokenType[] terminals, TokenType[] seperators, bool isSeperator)
        {
            int record = this.CurrentRecord;

            var terms = new List<Expressions.ParseTreeNode>();

            // A terminal at the start gives an empty list, which Matrix treats as an error.
            if (Array.IndexOf(terminals, WhatType) != -1)
            {
                return terms;
            }

            Expressions.ParseTreeNode term = IsEqualNotEqual();

            // With isSeperator true a missing first element is still added, as null, whatever
            // token follows.
            if (!isSeperator && term == null) { this.CurrentRecord = record; return null; }

            terms.Add(term);

            while (Array.IndexOf(seperators, WhatType) != -1)
            {
                // Steps over the separator token directly; no node is made for it.
                this.CurrentRecord++;
                term = IsEqualNotEqual();
                if (term == null)
                {
                    // An empty element is accepted only when a terminal or another separator
                    // follows it; otherwise the whole list fails.
                    if ((Array.IndexOf(terminals, WhatType) != -1 || Array.IndexOf(seperators, WhatType) != -1) && isSeperator)
                    {
                        terms.Add(null);
                    }
                    else
                    {
                        this.CurrentRecord = record; return null;
                    }
                }
                else
                {
                    terms.Add(term);
                }
            }

            return terms;
        }

        /// <summary>
        /// Consumes one token of the given type: if the current token matches, it is wrapped in a
        /// new node and the cursor moves past it; otherwise nothing is consumed and null is
        /// returned.
        /// </summary>
        private Expressions.ParseTreeNode NextNodeSoReference(TokenType type)
        {
            if (WhatType == type)
            {
                Expressions.ParseTreeNode NewNode = new Expressions.ParseTreeNode(Record);
                this.CurrentRecord++;

                return NewNode;
            }

            return null;
        }

        /// <summary>
        /// Each method from here on matches exactly one token type through NextNodeSoReference; the
        /// type argument, not the method name, decides what matches.
        /// </summary>
        private Expressions.ParseTreeNode OpenBracket()
        {
            return NextNodeSoReference(TokenType.OpenBracket);
        }

        private Expressions.ParseTreeNode CloseBracket()
        {
            return NextNodeSoReference(TokenType.CloseBracket);
        }

        private Expressions.ParseTreeNode OpenSquareBrace()
        {
            return NextNodeSoReference(TokenType.OpenSquareBrackets);
        }

        private Expressions.ParseTreeNode SquareBrace()
        {
            return NextNodeSoReference(TokenType.SquareBrackets);
        }

        private Expressions.ParseTreeNode CloseSquareBrace()
        {
            return NextNodeSoReference(TokenType.CloseSquareBrackets);
        }

        private Expressions.ParseTreeNode Plus()
        {
            return NextNodeSoReference(TokenType.AdditionNode);
        }

        private Expressions.ParseTreeNode SubtractionNode()
        {
            return NextNodeSoReference(TokenType.SubtractionNode);
        }

        private Expressions.ParseTreeNode Times()
        {
            return NextNodeSoReference(TokenType.MultiplicationNode);
        }

        private Expressions.ParseTreeNode DivisionNode()
        {
            return NextNodeSoReference(TokenType.DivisionNode);
        }

        private Expressions.ParseTreeNode PercentNode()
        {
            return NextNodeSoReference(TokenType.PercentNode);
        }

        private Expressions.ParseTreeNode AmpersandNode()
        {
            return NextNodeSoReference(TokenType.AmpersandNode);
        }

        private Expressions.ParseTreeNode Exponent()
        {
            return NextNodeSoReference(TokenType.ExponentNode);
        }

        private Expressions.ParseTreeNode LessorNode()
        {
            return NextNodeSoReference(TokenType.LessorNode);
        }

        private Expressions.ParseTreeNode GreaterNode()
        {
            return NextNodeSoReference(TokenType.GreaterNode);
        }

        private Expressions.ParseTreeNode LessorOrEqual()
        {
            return NextNodeSoReference(TokenType.LessorEqual);
        }

        private Expressions.ParseTreeNode GreaterOrEqual()
        {
            return NextNodeSoReference(TokenType.GreaterorEequal);
        }

        private Expressions.ParseTreeNode EqualNode()
        {
            return NextNodeSoReference(TokenType.EqualNode);
        }

        private Expressions.ParseTreeNode NotEqualNode()
        {
            return NextNodeSoReference(TokenType.NotEqualNode);
        }

        /// <summary>
        /// The rules above depend on these pairings: RangeOperator matches CloseOpenBracket,
        /// MysteryBracket matches ClosedBracket, DoubleQuote matches NodeType and ColumnName
        /// matches ColumnRelativeRange.
        /// </summary>
        private Expressions.ParseTreeNode RangeOperator()
        {
            return NextNodeSoReference(TokenType.CloseOpenBracket);
        }

        private Expressions.ParseTreeNode MysteryBracket()
        {
            return NextNodeSoReference(TokenType.ClosedBracket);
        }

        private Expressions.ParseTreeNode QuoteNode()
        {
            return NextNodeSoReference(TokenType.QuoteNode);
        }

        private Expressions.ParseTreeNode DoubleQuote()
        {
            return NextNodeSoReference(TokenType.NodeType);
        }

        private Expressions.ParseTreeNode ColumnName()
        {
            return NextNodeSoReference(TokenType.ColumnRelativeRange);
        }

        private Expressions.ParseTreeNode Operand()
        {
            return NextNodeSoReference(TokenType.Operand);
        }

        private Expressions.ParseTreeNode FunctionName()
        {
            return NextNodeSoReference(TokenType.FunctionName);
        }

        private Expressions.ParseTreeNode RowRelative()
        {
            return NextNodeSoReference(TokenType.RowRangeRelative);
        }

        private Expressions.ParseTreeNode FunctionGroup()
        {
            return NextNodeSoReference(TokenType.FunctionGroup);
        }

        private Expressions.ParseTreeNode RowAbsolute()
        {
            return NextNodeSoReference(TokenType.RowRangeAbsolute);
        }

        /// <summary>
        /// True when the analyzer reports Done and no token is at the cursor.
        /// </summary>
        public bool Done
        {
            get { return this.Formula.Done && this.Record == null; }
        }

        /// <summary>
        /// Token at the cursor; a null result is treated as the end of input throughout the class.
        /// </summary>
        private Token Record
        {
            get { return this.Formula[this.CurrentRecord]; }
        }

        /// <summary>
        /// Type of the current token, or the value cast from -1 when there is none, so lookahead at
        /// the end of input needs no null check.
        /// </summary>
        private TokenType WhatType
        {
            get { Token record = this.Record; return record == null ? (TokenType)(-1) : record.Type; }
        }
    }

}
