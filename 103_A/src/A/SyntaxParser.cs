/*
 * A backtracking recursive-descent parser that turns the lexer token list into a SyntaxTreeNode
 * tree. Each precedence level calls the next-tighter one for its operands, from relation down
 * through comparison, concatenation, additive, multiplicative, power, postfix and term. All
 * methods share the position cursor. Each one saves the cursor on entry and restores it before
 * returning null, so a caller can try another alternative from the same token. Parse restarts at
 * token 0 and reads one expression; it does not require every token to be consumed, and callers
 * check Done for that.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace         A
{
    /// <summary>
    /// A recursive descent parser that builds <see cref="SyntaxTreeNode">syntactic trees</see> from a token stream.
    /// </summary>
    internal class SyntaxParser
    {
        /// <summary>
        /// This is the indexable token sequence produced by the SIP passed to the constructor.
        /// Every read goes through its indexer at the current position.
        /// </summary>
        private SIP.PIP tokens;
        /// <summary>
        /// This is the index of the next unread token. Only Read and the separator skip in
        /// ParseList advance it; failures roll it back.
        /// </summary>
        private int position;

        /// <summary>
        /// Initializes the parser.
        /// </summary>
        public SyntaxParser(SIP tokens)
        {
            // YP is called once here, and the parser keeps only its result.
            this.tokens = tokens.YP();
        }

        public SyntaxTreeNode Parse()
        {
            // Resetting to 0 means each call re-parses from the first token.
            position = 0;
            return ParseExpression();
        }

        /// <summary>
        /// This is the loosest level; it delegates to ParseRelation and resets the cursor on
        /// failure.
        /// </summary>
        private SyntaxTreeNode ParseExpression()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParseRelation()) == null)
            {
                position = oldPosition;
                return null;
            }
            return result;
        }

        private SyntaxTreeNode ParseRelation()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParseComparison()) == null)
            {
                position = oldPosition;
                return null;
            }

            // Each binary level follows this pattern. It parses a left operand, and while the
            // current token is one of the level's operators, it makes that token the parent of the
            // tree so far and a new right operand. As a result, operators of one level group left
            // to right, so a KN b KN c becomes KN(KN(a, b), c).
            while (CurrentType == QIP.KN || CurrentType == QIP.CN)
            {
                // The operator node wraps the current token before it is consumed. The Read calls
                // below only advance past it, and their returned nodes are dropped.
                SyntaxTreeNode node = new SyntaxTreeNode(CurrentToken);
                if (ReadFirstRelation() == null && ReadSecondRelation() == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode right = null;
                // The right operand is parsed at the next-tighter level, so tighter operators bind
                // first.
                if ((right = ParseComparison()) == null)
                {
                    // A missing right operand rolls back the entire chain built so far, not just
                    // the operator.
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private SyntaxTreeNode ParseComparison()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParseConcatenation()) == null)
            {
                position = oldPosition;
                return null;
            }

            // These are the four token types accepted at the comparison level.
            while (CurrentType == QIP.BN || CurrentType == QIP.JN || CurrentType == QIP.EN || CurrentType == QIP.VN)
            {
                SyntaxTreeNode node = new SyntaxTreeNode(CurrentToken);
                if (ReadFirstComparison() == null &&
                    ReadSecondComparison() == null &&
                    ReadThirdComparison() == null &&
                    ReadFourthComparison() == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode right = null;
                if ((right = ParseConcatenation()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private SyntaxTreeNode ParseConcatenation()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParseAdditive()) == null)
            {
                position = oldPosition;
                return null;
            }

            // Only LN tokens join operands at the concatenation level.
            while (CurrentType == QIP.LN)
            {
                SyntaxTreeNode node = new SyntaxTreeNode(CurrentToken);
                if (ReadConcatenation() == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode right = null;
                if ((right = ParseAdditive()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private SyntaxTreeNode ParseAdditive()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParseMultiplicative()) == null)
            {
                position = oldPosition;
                return null;
            }

            // Example: a HN b TN c parses b TN c inside ParseMultiplicative first, giving HN(a,
            // TN(b, c)).
            while (CurrentType == QIP.HN || CurrentType == QIP.XN)
            {
                SyntaxTreeNode node = new SyntaxTreeNode(CurrentToken);
                if (ReadFirstAdditive() == null && ReadSecondAdditive() == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode right = null;
                if ((right = ParseMultiplicative()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private SyntaxTreeNode ParseMultiplicative()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParsePower()) == null)
            {
                position = oldPosition;
                return null;
            }

            // TN and FN bind tighter than the additive operators and looser than ON.
            while (CurrentType == QIP.TN || CurrentType == QIP.FN)
            {
                SyntaxTreeNode node = new SyntaxTreeNode(CurrentToken);
                if (ReadFirstMultiplicative() == null && ReadSecondMultiplicative() == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode right = null;
                if ((right = ParsePower()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private SyntaxTreeNode ParsePower()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParsePostfix()) == null)
            {
                position = oldPosition;
                return null;
            }

            // ON operators also group left to right at this level, so a ON b ON c becomes ON(ON(a,
            // b), c).
            while (CurrentType == QIP.ON)
            {
                SyntaxTreeNode node = new SyntaxTreeNode(CurrentToken);
                if (ReadPower() == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode right = null;
                if ((right = ParsePostfix()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                node.Children.Add(result);
                node.Children.Add(right);
                result = node;
            }
            return result;
        }

        private SyntaxTreeNode ParsePostfix()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ParseTerm()) == null)
            {
                position = oldPosition;
                return null;
            }

            SyntaxTreeNode postfix = null;
            // At most one AN token is accepted after a term, and it becomes the parent of that
            // term.
            if ((postfix = ReadPostfix()) != null)
            {
                postfix.Children.Add(result);
                return postfix;
            }
            return result;
        }

        /// <summary>
        /// This tries the term forms in a fixed order and returns the first that matches. A failed
        /// attempt leaves the cursor where it was.
        /// </summary>
        private SyntaxTreeNode ParseTerm()
        {
            int oldPosition = position;
            SyntaxTreeNode result = null;
            if ((result = ReadFirstLiteral()) != null)
                return result;
            if ((result = ReadSecondLiteral()) != null)
                return result;
            if ((result = ReadString()) != null)
                return result;
            // Sheet references and ranges are tried before a lone cell. If ReadCell ran first, the
            // cell that begins a range would be taken alone and the range operator left unparsed.
            // A failed range attempt restores the cursor so ReadCell can re-read the same cell.
            if ((result = ParseSheetReference()) != null)
                return result;
            if ((result = ParseCellRange()) != null)
                return result;
            if ((result = ReadCell()) != null)
                return result;
            if ((result = ReadThirdLiteral()) != null)
                return result;
            if ((result = ReadFourthLiteral()) != null)
                return result;

            // A function call needs a name token, a left parenthesis, an argument list and a right
            // parenthesis. Each argument becomes a child of the name node, and skipped arguments
            // are null children.
            if ((result = ReadFunctionName()) != null)
            {
                if (ReadLeftParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }

                List<SyntaxTreeNode> arguments;
                if ((arguments = ParseArguments()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                foreach (SyntaxTreeNode argument in arguments)
                    result.Children.Add(argument);

                if (ReadRightParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }
                return result;
            }

            // The unary form takes its operand from ParseTerm, not ParsePostfix. It therefore
            // binds tighter than ON and AN: XN a ON b parses as ON(XN(a), b).
            if (CurrentType == QIP.XN)
            {
                if ((result = ReadSecondAdditive()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode operand = null;
                if ((operand = ParseTerm()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                result.Children.Add(operand);
                return result;
            }

            if (CurrentType == QIP.HN)
            {
                if ((result = ReadFirstAdditive()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                SyntaxTreeNode operand = null;
                if ((operand = ParseTerm()) == null)
                {
                    position = oldPosition;
                    return null;
                }
                result.Children.Add(operand);
                return result;
            }

            // An array literal is introduced by an O token.
            if (CurrentType == QIP.O)
            {
                // The array node gets a synthetic V token with empty text. It is created before
                // ReadArrayStart consumes the O token so that it can take that token's index.
                result = new SyntaxTreeNode(new LexerToken("", QIP.V, CurrentToken.Index));
                if (ReadArrayStart() == null)
                {
                    position = oldPosition;
                    return null;
                }

                List<List<SyntaxTreeNode>> rows = null;
                if ((rows = ParseArrayRows()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                // Arrays must be rectangular: if any row's item count differs from the first
                // row's, such as rows of 2 and 1 items, the whole array fails.
                if (rows.Count > 0)
                {
                    int columns = rows[0].Count;
                    for (int i = 1; i < rows.Count; i++)
                    {
                        if (rows[i].Count != columns)
                        {
                            position = oldPosition;
                            return null;
                        }
                    }
                }

                foreach (List<SyntaxTreeNode> row in rows)
                {
                    // Each row is wrapped in a synthetic WN node whose index is its first item's
                    // index. Row items are never null here because the array list disallows
                    // empties.
                    SyntaxTreeNode rowNode = new SyntaxTreeNode(new LexerToken("", QIP.WN, row.Count > 0 ? row[0].Token.Index : 0));
                    foreach (SyntaxTreeNode item in row)
                        rowNode.Children.Add(item);
                    result.Children.Add(rowNode);
                }
                return result;
            }

            // A parenthesized expression resets to the top level inside the parentheses.
            if (CurrentType == QIP.U)
            {
                if (ReadLeftParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }

                if ((result = ParseExpression()) == null)
                {
                    position = oldPosition;
                    return null;
                }

                if (ReadRightParenthesis() == null)
                {
                    position = oldPosition;
                    return null;
                }
                // No node is created for the parentheses. The inner expression is returned with
                // Enclosed set, so the grouping is still visible to later tree walks.
                result.Enclosed = true;
                return result;
            }

            position = oldPosition;
            return null;
        }

        /// <summary>
        /// A sheet reference is a UN token, a DN separator, and then a cell range or a single cell.
        /// The separator node becomes the parent of the sheet name and the target.
        /// </summary>
        private SyntaxTreeNode ParseSheetReference()
        {
            int oldPosition = position;
            SyntaxTreeNode sheet = null;
            if ((sheet = ReadSheetName()) == null)
            {
                position = oldPosition;
                return null;
            }

            SyntaxTreeNode result = null;
            if ((result = ReadSheetSeparator()) == null)
            {
                position = oldPosition;
                return null;
            }

            SyntaxTreeNode target = null;
            // A range is preferred over a single cell for the same reason as in ParseTerm.
            if ((target = ParseCellRange()) == null)
                target = ReadCell();

            if (target == null)
            {
                position = oldPosition;
                return null;
            }
            result.Children.Add(sheet);
            result.Children.Add(target);
            return result;
        }

        /// <summary>
        /// A cell range is exactly two SN tokens joined by a GN token. The operator node is the
        /// parent of both cells.
        /// </summary>
        private SyntaxTreeNode ParseCellRange()
        {
            int oldPosition = position;
            SyntaxTreeNode first = null;
            if ((first = ReadCell()) == null)
            {
                position = oldPosition;
                return null;
            }

            SyntaxTreeNode result = null;
            if ((result = ReadRangeOperator()) == null)
            {
                position = oldPosition;
                return null;
            }

            SyntaxTreeNode second = null;
            if ((second = ReadCell()) == null)
            {
                position = oldPosition;
                return null;
            }

            result.Children.Add(first);
            result.Children.Add(second);
            return result;
        }

        private List<SyntaxTreeNode> ParseArguments()
        {
            if (CurrentType == QIP.I)
                return new List<SyntaxTreeNode>();
            return ParseList(new QIP[] { QIP.I }, new QIP[] { QIP.WP, QIP.MN }, true);
        }

        private List<List<SyntaxTreeNode>> ParseArrayRows()
        {
            // An immediate K token gives an array with no rows.
            if (ReadArrayEnd() != null)
                return new List<List<SyntaxTreeNode>>();
            return ParseArrayRowList();
        }

        private List<List<SyntaxTreeNode>> ParseArrayRowList()
        {
            int oldPosition = position;
            List<List<SyntaxTreeNode>> res = new List<List<SyntaxTreeNode>>();
            List<SyntaxTreeNode> line = null;
            // Rows are lists of MN-separated items ending at J or K, with no empty items. A row
            // that ends straight away is rejected. After each row, either K ends the array or J
            // must introduce another row; anything else fails.
            while ((line = ParseList(new QIP[] { QIP.J, QIP.K }, new QIP[] { QIP.MN }, false)) != null)
            {
                if (line.Count == 0)
                {
                    position = oldPosition;
                    return null;
                }

                res.Add(line);
                if (ReadArrayEnd() != null)
                    return res;

                if (ReadRowSeparator() == null)
                {
                    position = oldPosition;
                    return null;
                }
            }
            position = oldPosition;
            return null;
        }

        /// <summary>
        /// This parses a separated list of expressions. An immediate terminator gives an empty list
        /// without consuming it. The terminator itself is never consumed here and is left for the
        /// caller.
        /// </summary>
        private List<SyntaxTreeNode> ParseList(QIP[] terminators, QIP[] separators, bool allowEmpty)
        {
            int oldPosition = this.position;
            List<SyntaxTreeNode> res = new List<SyntaxTreeNode>();
            if (Array.IndexOf(terminators, CurrentType) != -1)
                return res;

            SyntaxTreeNode line = ParseExpression();
            // With allowEmpty true, a missing first item is stored as null. For example, an
            // argument list starting with a separator yields [null, ...].
            if (!allowEmpty && line == null)
            {
                this.position = oldPosition;
                return null;
            }
            res.Add(line);

            while (Array.IndexOf(separators, CurrentType) != -1)
            {
                // The separator is consumed directly, without creating a node.
                this.position++;
                if ((line = ParseExpression()) == null)
                {
                    // An empty slot is accepted only when empties are allowed and the next token
                    // is another terminator or separator. For example, a WP WP b in an argument
                    // list yields [a, null, b]. SyntaxTreeNode.I visits such null children through
                    // O(null) and K(null).
                    if ((Array.IndexOf(terminators, CurrentType) == -1 && Array.IndexOf(separators, CurrentType) == -1) || !allowEmpty)
                    {
                        this.position = oldPosition;
                        return null;
                    }

                    res.Add(null);
                }
                else
                    res.Add(line);
            }

            return res;
        }

        /// <summary>
        /// This is the only way a single token is consumed. It advances the cursor and wraps the
        /// token in a node only when the type matches; otherwise nothing moves.
        /// </summary>
        private SyntaxTreeNode Read(QIP type)
        {
            if (CurrentType == type)
            {
                SyntaxTreeNode node = new SyntaxTreeNode(this.CurrentToken);
                this.position++;
                return node;
            }
            return null;
        }

        /// <summary>
        /// Each Read helper below consumes one token of one fixed QIP type through Read.
        /// </summary>
        private SyntaxTreeNode ReadLeftParenthesis()
        {
            return Read(QIP.U);
        }

        private SyntaxTreeNode ReadRightParenthesis()
        {
            return Read(QIP.I);
        }

        private SyntaxTreeNode ReadArrayStart()
        {
            return Read(QIP.O);
        }

        private SyntaxTreeNode ReadArrayEnd()
        {
            return Read(QIP.K);
        }

        private SyntaxTreeNode ReadRowSeparator()
        {
            return Read(QIP.J);
        }

        private SyntaxTreeNode ReadFirstAdditive()
        {
            return Read(QIP.HN);
        }

        private SyntaxTreeNode ReadSecondAdditive()
        {
            return Read(QIP.XN);
        }

        private SyntaxTreeNode ReadFirstMultiplicative()
        {
            return Read(QIP.TN);
        }

        private SyntaxTreeNode ReadSecondMultiplicative()
        {
            return Read(QIP.FN);
        }

        private SyntaxTreeNode ReadPostfix()
        {
            return Read(QIP.AN);
        }

        private SyntaxTreeNode ReadConcatenation()
        {
            return Read(QIP.LN);
        }

        private SyntaxTreeNode ReadPower()
        {
            return Read(QIP.ON);
        }

        private SyntaxTreeNode ReadFirstComparison()
        {
            return Read(QIP.BN);
        }

        private SyntaxTreeNode ReadSecondComparison()
        {
            return Read(QIP.JN);
        }

        private SyntaxTreeNode ReadThirdComparison()
        {
            return Read(QIP.EN);
        }

        private SyntaxTreeNode ReadFourthComparison()
        {
            return Read(QIP.VN);
        }

        private SyntaxTreeNode ReadFirstRelation()
        {
            return Read(QIP.KN);
        }

        private SyntaxTreeNode ReadSecondRelation()
        {
            return Read(QIP.CN);
        }

        private SyntaxTreeNode ReadRangeOperator()
        {
            return Read(QIP.GN);
        }

        private SyntaxTreeNode ReadSheetSeparator()
        {
            return Read(QIP.DN);
        }

        private SyntaxTreeNode ReadCell()
        {
            return Read(QIP.SN);
        }

        private SyntaxTreeNode ReadSheetName()
        {
            return Read(QIP.UN);
        }

        private SyntaxTreeNode ReadThirdLiteral()
        {
            return Read(QIP.NN);
        }

        private SyntaxTreeNode ReadFourthLiteral()
        {
            return Read(QIP.PN);
        }

        private SyntaxTreeNode ReadFunctionName()
        {
            return Read(QIP.ZN);
        }

        private SyntaxTreeNode ReadFirstLiteral()
        {
            return Read(QIP.QN);
        }

        private SyntaxTreeNode ReadString()
        {
            return Read(QIP.IN);
        }

        private SyntaxTreeNode ReadSecondLiteral()
        {
            return Read(QIP.RN);
        }

        /// <summary>
        /// Determines whether the last token has been read.
        /// </summary>
        public bool Done
        {
            get 
            {
                // Parsing is complete only when the token source reports done and no token remains
                // at the cursor.
                return tokens.Done && this.CurrentToken == null;
            }
        }      

        private LexerToken CurrentToken
        {
            get
            {
                return tokens[position];
            }
        }
        
        private QIP CurrentType
        {
            get
            {
                LexerToken token = this.CurrentToken;
                // A null token maps to the cast value (QIP)(-1) instead of being dereferenced.
                // This lets type checks at or past the end run without a null reference.
                return token == null ? (QIP)(-1) : token.Type;
            }
        }
    }        
}
